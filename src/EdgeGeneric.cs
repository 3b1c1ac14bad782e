using UnityEngine;

/// <summary>
/// An empty type, used only to tag pooled edge objects.
/// </summary>
public class EdgeGeneric : MimelixMonoBehaviour 
{
}
