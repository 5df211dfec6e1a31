// Stand-in for UnityEngine.AudioSource and AudioClip: nothing is heard; every play is recorded.
using System.Collections.Generic;

namespace UnityEngine {
    public class AudioClip : Object {
        /// <summary>Seconds; 0 means the clip plays until stopped.</summary>
        public float length;
    }

    public class AudioSource : Behaviour {
        /// <summary>The clip name of every play, in order.</summary>
        public static List<string> Played = new List<string>();

        public AudioClip clip;
        public float volume = 1f;
        public float time;
        bool playing;
        float startedAt;

        /// <summary>From Play until Stop, or until the clip's length has passed.</summary>
        public bool isPlaying {
            get { return playing && (clip == null || clip.length <= 0f || Time.time - startedAt < clip.length - time); }
        }

        public void Play() {
            playing = true;
            startedAt = Time.time;
            if (clip != null) Played.Add(clip.name);
        }

        /// <summary>Unity 3/4: the delay (in samples) is not waited for.</summary>
        public void Play(ulong delay) {
            Play();
        }

        public void PlayOneShot(AudioClip clip) {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale) {
            if (clip != null) Played.Add(clip.name);
        }

        public void Stop() {
            playing = false;
            time = 0f;
        }
    }
}
