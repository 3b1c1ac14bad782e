// Stand-in for Unity's legacy Animation and AnimationState: nothing is animated, but a played clip
// runs over its length (forwards or, at a negative speed, backwards) as frames pass, so isPlaying
// and the state's time behave as in Unity. A blank placeholder clip (length 0) finishes at once.
// Play logs the clip it plays ("Animation.Play CLIP [backward] on OBJECT").
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationState
    {
        private readonly AnimationClip mClip;

        internal AnimationState(AnimationClip clip)
        {
            mClip = clip;
        }

        internal AnimationClip clip
        {
            get { return mClip; }
        }

        internal bool playing;

        // Frame steps summed in floats fall a little short; this much counts as reached.
        private const float Epsilon = 1e-4f;

        public float length
        {
            get { return mClip == null ? 0f : mClip.length; }
        }

        public float time { get; set; }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        public float speed { get; set; } = 1f;

        /// <summary>Whether the state is at its end for the direction it plays in.</summary>
        internal bool AtEnd
        {
            get { return speed >= 0f ? time >= length - Epsilon : time <= Epsilon; }
        }

        internal void Finish()
        {
            playing = false;
            time = 0f;
        }
    }

    public sealed class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();

        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip { get; set; }

        public bool isPlaying
        {
            get
            {
                foreach (var state in mStates.Values)
                    if (state.playing)
                        return true;
                return false;
            }
        }

        public AnimationState this[string name]
        {
            get { AnimationState state; return mStates.TryGetValue(name, out state) ? state : null; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            mStates[newName] = new AnimationState(clip);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state;
            return mStates.TryGetValue(name, out state) ? state.clip : null;
        }

        /// <summary>Plays the default clip.</summary>
        public bool Play()
        {
            if (clip == null)
                return false;
            if (!mStates.ContainsKey(clip.name))
                AddClip(clip, clip.name);
            return Play(clip.name);
        }

        /// <summary>Plays the named state from its current time, stopping the others.</summary>
        public bool Play(string animation)
        {
            AnimationState state;
            if (!mStates.TryGetValue(animation, out state))
            {
                Debug.LogWarning("The AnimationState '" + animation + "' could not be played because it couldn't be found on " + name);
                return false;
            }
            foreach (var other in mStates.Values)
                if (other != state && other.playing)
                    other.Finish();
            state.playing = true;
            // Logs what plays, as audio does
            Debug.Log("Animation.Play " + animation + (state.speed < 0f ? " backward" : "") + " on " + name);
            if (state.length <= 0f)
                state.Finish();
            return true;
        }

        /// <summary>Stops every state and rewinds it.</summary>
        public void Stop()
        {
            foreach (var state in mStates.Values)
                state.Finish();
        }

        // Switched off, the Animation stops and rewinds its states, as in Unity.
        internal override void EngineDisable()
        {
            Stop();
        }

        internal override void EngineTick(float dt)
        {
            foreach (var state in mStates.Values)
            {
                if (!state.playing)
                    continue;
                state.time += dt * state.speed;
                if (state.AtEnd)
                    state.Finish();
            }
        }
    }
}
