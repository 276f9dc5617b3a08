// A stand-in for the Unity engine: audio clips and sources. Nothing is heard; what plays is recorded for the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 1;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    // One sound the engine started: from which source, which clip, when, and whether as a one-shot.
    public sealed class PlayedSound
    {
        public AudioSource source;
        public AudioClip clip;
        public bool oneShot;
        public float time;
        public override string ToString() => (clip != null ? clip.name : "(no clip)") + (oneShot ? " (one shot)" : "");
    }

    public class AudioSource : Behaviour
    {
        internal static readonly List<PlayedSound> played = new List<PlayedSound>();
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend, minDistance = 1f, maxDistance = 500f, dopplerLevel = 1f, panStereo;
        public bool loop, mute, playOnAwake = true, ignoreListenerPause, bypassEffects;
        bool playing, paused;
        double startedAt, end, remaining, oneShotEnd;

        static double Now => Time.unscaledTimeD;
        public bool isPlaying => isActiveAndEnabled && ((playing && !paused && (loop || Now < end)) || Now < oneShotEnd);
        public float time
        {
            get => playing && clip != null && clip.length > 0 ? (float)((Now - startedAt) * pitch % clip.length) : 0f;
            set { if (playing) { startedAt = Now - value / Math.Max(pitch, 0.01f); end = startedAt + Duration(clip); } }
        }

        double Duration(AudioClip c) => c == null ? 0 : c.length / Math.Max(Math.Abs(pitch), 0.01f);

        bool CanPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        public void Play()
        {
            if (!CanPlay() || clip == null) return;
            playing = true; paused = false;
            startedAt = Now; end = Now + Duration(clip);
            played.Add(new PlayedSound { source = this, clip = clip, time = Time.time });
        }
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (c == null || !CanPlay()) return;
            oneShotEnd = Math.Max(oneShotEnd, Now + Duration(c));
            played.Add(new PlayedSound { source = this, clip = c, oneShot = true, time = Time.time });
        }
        public void Stop() { playing = paused = false; oneShotEnd = 0; }
        public void Pause()
        {
            if (!playing || paused) return;
            paused = true; remaining = end - Now;
        }
        public void UnPause()
        {
            if (!paused) return;
            paused = false; end = Now + remaining;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1f);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var s = go.AddComponent<AudioSource>();
            s.clip = clip; s.volume = volume; s.spatialBlend = 1f;
            s.Play();
            Destroy(go, clip.length * Math.Max(Time.timeScale, 0.01f));
        }

        internal override void EngineEnable() { if (playOnAwake && clip != null) Play(); }
        internal override void EngineDisable() => Stop();
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        /// <summary>
        /// Setting this pauses nothing in this stub, as Play and isPlaying never read it; in Unity
        /// it pauses every source whose ignoreListenerPause is off.
        /// </summary>
        public static bool pause;
    }
}
