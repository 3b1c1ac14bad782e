/*
 * Subclass of MimelixMonoBehaviour that declares no members of its own.
 */
using UnityEngine;

public class CornerGeneric : MimelixMonoBehaviour 
{

}
