/*
 * Serialized level setup: for each object hash, a random count range and a pool size.
 */
using UnityEngine;
using System;

[Serializable]
public class LevelGenerationData
{
    public LevelObjectsData[] Objects;
}
[Serializable]
public class LevelObjectsData
{
    public string Hash;
    public int CountMin;
    public int CountMax;
    public int CountPool;
}
