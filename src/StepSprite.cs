/*
 * Serializable sprite, score and color triple editable in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class StepSprite
{
    public Sprite sprite;
    public int score;
    public Color color;
}
