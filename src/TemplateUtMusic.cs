/*
 * Plays looping background music with cross-fades, using a static current/next pair so only one
 * instance is current at a time. Play starts a track at volume 0 when nothing is current, or
 * otherwise queues it as next. Each frame, Update fades the current track toward its target
 * volume, or down to 0 while another waits. It then hands over by clearing both slots and calling
 * Play on the waiting one. After Stop clears both slots, every instance fades its own volume to 0.
 */
using UnityEngine;
using System;

public class TemplateUtMusic : TemplateBase
{

    private AudioSource mAudioSource;
    /// <summary>
    /// Shared by every instance: the track now playing and the one waiting to take over after the
    /// fade-out.
    /// </summary>
    private static TemplateUtMusic mCurrentTemplateUtMusic;
    private static TemplateUtMusic mNextTemplateUtMusic;
    /// <summary>
    /// The volume last applied to the source. Update compares it with targets by exact equality,
    /// which works because FadeVolume snaps to the target.
    /// </summary>
    private float mCurrentVolume;

    /// <summary>
    /// The target volume. It may be replaced by a TemplateUtParameter, and Update then follows
    /// changes to that parameter every frame.
    /// </summary>
    private IParameter mVolume = new ParameterBase { Value = 1.0f };
    /// <summary>
    /// The time, in seconds, that a full change from 0 to 1 takes.
    /// </summary>
    private ParameterBase mFade = new ParameterBase { Value = 1.0f };

    public override void OnSetup(UTXmlParser.Tag tag)
    {

        Debug.Log("IT IS START OF TemplateUtMusic __________");

        UTXmlParser.Attribute audioClipAttribute = tag.FindAttribute("audioclip");
        if (audioClipAttribute != null)
        {
            mAudioSource = gameObject.AddComponent<AudioSource>();
            mAudioSource.playOnAwake = false;
            mAudioSource.loop = true;
            mAudioSource.clip = TemplateUtResource.FindResource(audioClipAttribute.Value).AsAudio;
        }

        UTXmlParser.Attribute volumeAttribute = tag.FindAttribute("volume");
        if (volumeAttribute != null)
        {
            if (volumeAttribute.Value.IsFloat())
            {
                mVolume.Value = volumeAttribute.Value.AsFloat();
            }
            else if (volumeAttribute.Value.IsInteger())
            {
                mVolume.Value = volumeAttribute.Value.AsInteger();
            }
            else
            {
                // Text that is not a number is taken as the name of a TemplateUtParameter template
                // to use as the volume.
                mVolume = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>(volumeAttribute.Value);
            }
        }

        UTXmlParser.Attribute fadeAttribute = tag.FindAttribute("fade");
        if (fadeAttribute != null)
        {
            if (fadeAttribute.Value.IsFloat())
            {
                mFade.Value = fadeAttribute.Value.AsFloat();
            }
            else if (fadeAttribute.Value.IsInteger())
            {
                mFade.Value = fadeAttribute.Value.AsInteger();
            }
            else
            {
                Debug.LogError(string.Format("TemplateUtMusic: fade has incorrect value '{0}'", fadeAttribute.Value));
            }
        }

        UTXmlParser.Attribute parameterAttribute = tag.FindAttribute("parameter");
        if (parameterAttribute != null)
        {
            // This is read after volume, so a parameter attribute overrides any volume setting.
            mVolume = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>(parameterAttribute.Value);
        }
    }

    public void Play()
    {
        if (mAudioSource == null)
        {
            Debug.LogError(string.Format("TemplateUtMusic: couldn't initialize audiosource '{0}'", name));
            return;
        }
        if (mAudioSource.GetComponent<AudioSource>() == null)
        {
            Debug.LogError(string.Format("TemplateUtMusic: couldn't found audioclip '{0}'", Tag.FindAttribute("audioclip").Value));
        }
        if (mVolume == null)
        {
            Debug.LogError(string.Format("TemplateUtMusic: volume parameter is invalid '{0}'", name));
        }
        if (mCurrentTemplateUtMusic == null)
        {
            mAudioSource.volume = mCurrentVolume = 0.0f;
            mAudioSource.Play();
            mCurrentTemplateUtMusic = this;
        }
        else
        {
            // The queued track does not start yet; it begins once the current one has faded to 0.
            mAudioSource.volume = mCurrentVolume = 0.0f;
            mNextTemplateUtMusic = this;
        }
    }

    public void Stop()
    {
        // The sources are not stopped; the former current instance finds no current track and
        // fades itself to 0 in Update.
        mCurrentTemplateUtMusic = null;
        mNextTemplateUtMusic = null;
    }

    void Update()
    {
        if (mCurrentTemplateUtMusic == null)
        {
            if (mCurrentVolume == 0.0f)
            {
                return;
            }
            mAudioSource.volume = mCurrentVolume = FadeVolume(Time.deltaTime, mFade.ValueAsFloat, mCurrentVolume, 0.0f);
        }
        else if (mCurrentTemplateUtMusic == this)
        {
            if (mNextTemplateUtMusic == null)
            {
                if (mCurrentVolume == mVolume.ValueAsFloat)
                {
                    return;
                }
                mAudioSource.volume = mCurrentVolume = FadeVolume(Time.deltaTime, mFade.ValueAsFloat, mCurrentVolume, mVolume.ValueAsFloat);
            }
            else
            {
                mAudioSource.volume = mCurrentVolume = FadeVolume(Time.deltaTime, mFade.ValueAsFloat, mCurrentVolume, 0.0f);
                if (mCurrentVolume == 0.0f)
                {
                    // Both slots are cleared before Play so that the queued track takes the
                    // empty-slot branch and starts playing.
                    TemplateUtMusic temp = mNextTemplateUtMusic;
                    mCurrentTemplateUtMusic = null;
                    mNextTemplateUtMusic = null;
                    temp.Play();
                }
            }
        }
    }

    /// <summary>
    /// Moves currentVolume toward realVolume by deltaTime / fade and snaps to the target when it is
    /// closer than one step. With fade 2 and deltaTime 0.02, each step is 0.01, so going from 0 to
    /// 1 takes 100 frames, or 2 seconds.
    /// </summary>
    private static float FadeVolume(float deltaTime, float fade, float currentVolume, float realVolume)
    {
        float allowVolume = currentVolume;
        float velocity = deltaTime / fade;
        float diff = currentVolume - realVolume;
        if (Mathf.Abs(diff) < velocity)
        {
            allowVolume = realVolume;
        }
        else if (diff > 0.0f)
        {
            allowVolume -= velocity;
        }
        else
        {
            allowVolume += velocity;
        }
        return allowVolume;
    }
}
