/*
 * Publishes itself as Instance on Awake and holds the bot and center transforms.
 */
using UnityEngine;

public class BackgroundGame : MimelixMonoBehaviour
{
	public static BackgroundGame Instance;
    public Transform bot, center;
    
	void Awake ()
	{
		Instance = this;	
	}
	

}
