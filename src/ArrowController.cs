/*
 * Empty MimelixMonoBehaviour subclass that adds no fields or behaviour of its own.
 */
using UnityEngine;

public class ArrowController : MimelixMonoBehaviour {

	public ArrowController()
	{

	}

}
