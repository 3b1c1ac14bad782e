/*
 * Sets up a sound from an XML tag and plays it when asked. OnSetup finds the clip through the
 * resource templates and picks a volume parameter from the tag. Play later reads both and plays
 * the clip once at the main camera's position. Volume is 1.0 when the tag gives none.
 */
using System;
using org.unixtimestamp;
using UnityEngine;

public class TemplateUtSound : TemplateBase
{
    private AudioClip         mAudioClip;
    /// <summary>
    /// Full volume by default; replaced when the tag has a "volume" or "parameter" attribute.
    /// </summary>
    private IParameter        mVolume = new ParameterBase() { Value = 1.0f };

    public TemplateUtSound()
    {
    }

    public override void OnSetup( UTXmlParser.Tag tag )
    {
        UnityEngine.Debug.Log ("IT IS START OF TemplateUtSound __________");

        UTXmlParser.Attribute audioclip = tag.FindAttribute( "audioclip" );
        if ( audioclip != null )
        {
            mAudioClip = TemplateUtResource.FindResource( audioclip.Value ).AsAudio;
        }
        
        UTXmlParser.Attribute volume = tag.FindAttribute( "volume" );
        if ( volume != null )
        {
            // A literal number is wrapped in a fixed parameter, and any other text is taken as the
            // name of a parameter template. For example, volume="0.5" gives a fixed 0.5, while
            // volume="MusicLevel" links to that template's value.
            if ( volume.Value.IsFloat() == true )
            {
                mVolume = new ParameterBase() { Value = volume.Value.AsFloat() };
            }
            else if ( volume.Value.IsInteger() == true )
            {
                mVolume = new ParameterBase() { Value = volume.Value.AsInteger() };
            }
            else
            {
                mVolume = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>( volume.Value );
            }
        }

        // This is checked after "volume", so when both attributes are present "parameter" wins.
        UTXmlParser.Attribute parameter = tag.FindAttribute( "parameter" );
        if ( parameter != null )
        {
            mVolume = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>( parameter.Value );
        }
    }

    public void Play()
    {
        if ( mAudioClip == null )
        {
            Debug.LogError( string.Format( "TemplateUtSound: couldn't found audioclip '{0}'", Tag.FindAttribute( "audioclip" ) != null ? Tag.FindAttribute( "audioclip" ).Value : name ) );
            return;
        }

        // The parameter may hold an integer or a float; an integer such as 1 is passed to
        // PlayClipAtPoint as full volume.
        if ( mVolume.IsInteger == true )
        {
            AudioSource.PlayClipAtPoint( mAudioClip, Camera.main.transform.position, mVolume.ValueAsInteger );
        }
        else if ( mVolume.IsFloat == true )
        {
            AudioSource.PlayClipAtPoint( mAudioClip, Camera.main.transform.position, mVolume.ValueAsFloat );
        }
        else
        {
            Debug.LogError( string.Format( "TemplateUtSound: volume parameter has incorrect type '{0}'", Tag.FindAttribute( "volume" ).Value ) );
        }
    }
}
