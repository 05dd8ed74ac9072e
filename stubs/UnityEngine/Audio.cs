// Stand-in for the engine: audio sources, clips and animations. There is no output device: each
// keeps what it plays so that the host can print it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Every clip given to PlayOneShot, in order.
        /// </summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
                oneShots.Add(clip);
        }
    }

    public class AnimationState
    {
        public float speed { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        /// <summary>
        /// The clip last played.
        /// </summary>
        public string playing { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                if (!_states.TryGetValue(name, out AnimationState state))
                    _states[name] = state = new AnimationState();
                return state;
            }
        }

        public void Play(string animation)
        {
            playing = animation;
        }
    }
}
