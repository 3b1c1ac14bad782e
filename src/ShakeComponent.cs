/*
 * Holds no code; ShakeController's shakes property collects it by type.
 */
using UnityEngine;

public class ShakeComponent : MimelixMonoBehaviour
{
}
