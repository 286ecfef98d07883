// Stand-in for Unity's particles, sprites and audio. Clips and sprites are named blanks; audio
// sources remember what they played so the host can show it.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Play emits a burst whose count dies out over the particles' lifetime; Stop clears it.</summary>
    public class ParticleSystem : Component
    {
        public int burst = 30;
        public float lifetime = 1.5f;
        float left;

        public int particleCount { get { return left <= 0 ? 0 : (int)System.Math.Ceiling(burst * left / lifetime); } }

        public void Play() { left = lifetime; }

        public void Stop() { left = 0; }

        internal override void Tick(float deltaTime) { left -= deltaTime; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Plays nothing while disabled; disabling stops it. Play resumes after Pause.</summary>
    public class AudioSource : Behaviour
    {
        /// <summary>"source: clip" for each sound started since the host last showed them.</summary>
        public static readonly List<string> played = new List<string>();

        public AudioClip clip;
        public float volume = 1;
        bool playing;

        public bool isPlaying { get { return playing && enabled && gameObject.activeInHierarchy; } }

        bool Audible { get { return enabled && gameObject.activeInHierarchy; } }

        public void Play()
        {
            if (!Audible || clip == null) return;
            playing = true;
            played.Add(name + ": " + clip.name);
        }

        public void Pause() { playing = false; }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (Audible && oneShot != null) played.Add(name + ": " + oneShot.name);
        }

        internal override void EnabledChanged()
        {
            if (!enabled) playing = false;
        }
    }
}
