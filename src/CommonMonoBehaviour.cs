/*
 * Plays and stops sounds by name. Init gives each configured AudioGeneric its own AudioSource on
 * this object and picks up the system volume parameter. PlayAudio and StopAudio then find an entry
 * by its Hash and drive that source. Names with no matching entry are ignored. AudioGeneric holds
 * the per-sound settings.
 */
using UnityEngine;

public class AudioController : MimelixMonoBehaviour 
{
    public static AudioController Instance; 

    public AudioGeneric[] Audios;

    [HideInInspector]
    public TemplateUtParameter SystemVolume;

    void Awake() 
    {
        Instance = this;    
    }   

    public void Init() 
    {
        for ( var i = 0; i < Audios.Length; ++i ) 
        {
            // Init must run before PlayAudio or StopAudio, since Source and SystemVolume stay null
            // until then.
            Audios[ i ].Source = gameObject.AddComponent< AudioSource >();
        }

        SystemVolume = GUIWrapper.Instance.ParameterSystemVolumeSound;
    }

    public void PlayAudio( string name ) 
    {
        AudioGeneric audio = GetAudioByHash( name );

        if ( audio == null ) 
        {
            return;
        }

        audio.Source.clip = audio.Clip;

        // A single-mode sound that is already playing is not restarted; any other sound starts
        // over.
        if ( audio.Source.isPlaying && audio.IsSingleMode )
        {
            return;
        }

        // The per-sound Volume (0 to 1) is scaled by the integer system volume. For example, 0.5 ×
        // 1 gives 0.5, while a system volume of 0 mutes the sound.
        float audiovolume = audio.Volume * SystemVolume.ValueAsInteger;

        audio.Source.volume = audiovolume;

        audio.Source.loop = audio.Loop;

        audio.Source.Play();
    }

     public void StopAudio( string name )
    {
        AudioGeneric audio = GetAudioByHash( name );

        if ( audio == null ) 
        {
            return;
        }

        audio.Source.loop = false;
        audio.Source.Stop();
    }

    private AudioGeneric GetAudioByHash( string name ) 
    {
        // Linear search; if names repeat, the first matching entry wins.
        for ( var i = 0; i < Audios.Length; ++i ) 
        {
            if ( Audios[ i ].Hash == name ) 
            {
                return Audios[ i ];
            }
        }

        return null;
    }
}

[System.Serializable]
public class AudioGeneric
{
    public string Hash;

    public AudioClip Clip;

    public bool Loop;

    public bool IsSingleMode;

    [Range( 0f, 1f )]
    public float Volume;

    [HideInInspector]
    public AudioSource Source;
}
