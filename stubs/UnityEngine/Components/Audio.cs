// Stand-in for UnityEngine.AudioClip and AudioSource: clips have a name and a length; a source keeps
// what it was told to play as state (playing, paused, volume, loop). Nothing sounds.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>Seconds; a clip loaded here has no samples, so 0.</summary>
        public float length { get; internal set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        bool playing, paused;
        float startedAt, pausedAt, oneShotEnd;

        static float Now => Time.realtimeSinceStartup;

        /// <summary>True while the clip (or a one-shot) would still be sounding.</summary>
        public bool isPlaying =>
            (playing && !paused && clip != null && (loop || Now - startedAt < clip.length)) || Now < oneShotEnd;

        /// <summary>Without a clip there is nothing to play.</summary>
        public void Play() { if (clip == null) return; playing = true; paused = false; startedAt = Now; }
        public void Stop() { playing = false; paused = false; oneShotEnd = 0f; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Now; } }
        public void UnPause() { if (paused) { paused = false; startedAt += Now - pausedAt; } }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && Now + clip.length > oneShotEnd) oneShotEnd = Now + clip.length;
        }
    }
}
