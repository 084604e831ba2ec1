// Stands in for Unity 4's UnityEngine Animation, AnimationState, AnimationClip, WrapMode, PlayMode, AudioClip and
// AudioSource: they hold their values (states by name, what plays) and play nothing; clips are blank (length 0).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationClip : Object { }

    public sealed class AnimationState
    {
        internal AnimationClip mClip;
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public float length => 0f; // no art: every clip is empty
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
        internal string mPlaying;
        public WrapMode wrapMode { get; set; }

        // A state the art would hold is made on demand (missing art).
        public AnimationState this[string iName] => mStates.TryGetValue(iName, out AnimationState s) ? s : mStates[iName] = new AnimationState { wrapMode = wrapMode };

        public IEnumerator GetEnumerator() => new List<AnimationState>(mStates.Values).GetEnumerator();
        public bool Play(string iName) => Play(iName, PlayMode.StopSameLayer);
        public bool Play(string iName, PlayMode iMode) { _ = this[iName]; mPlaying = iName; return true; }
        public void AddClip(AnimationClip iClip, string iName) => this[iName].mClip = iClip;
        public bool IsPlaying(string iName) => false; // empty clips end at once
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float panLevel { get; set; } = 1f;
        bool mPlaying;
        float mEnd;
        // As in Unity, a source that does not loop stops once its clip's length has passed: blank clips, the next frame.
        public bool isPlaying => mPlaying && (loop || Time.time <= mEnd);
        public void Play() { mPlaying = clip != null; mEnd = Time.time; }
        public void Pause() => mPlaying = false;
    }
}
