/*
 * Takes two gameplay tracks from GUIWrapper and plays one at random. Init must run before
 * PlayRandomMusic, or both slots stay null.
 */
using UnityEngine;

public class MusicController : MimelixMonoBehaviour {
	public static MusicController Instance;
	public TemplateUtMusic[] Music = new TemplateUtMusic[2];
	
	// Use this for initialization
	public void Init () {
		Music[0] = GUIWrapper.Instance.MusicGameplayOne;
		Music[1] = GUIWrapper.Instance.MusicGameplayTwo;
	}
	
	public void PlayRandomMusic () {
		// Integer Random.Range excludes the max, so r is 0 or 1.
		int r = Random.Range(0, Music.Length);
		Music [r].Play();
	}
	
	void Awake () {
		Instance = this;
	}
}
