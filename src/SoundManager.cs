/*
 * Plays sounds by code, adding one AudioSource per code to the manager's object the first time
 * that code is used and reusing it afterwards. Every call goes through the same lookup, so even
 * asking whether a sound plays creates its source.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DraleNor
{
    /// <summary>
    /// Звуки игры: one AudioSource a code on the manager's object, its clip from Resources Sounds/&lt;code&gt;.
    /// </summary>
    public class SoundManager
    {
        private readonly GameObject _gameObject;
        private readonly Dictionary<Enumerators.SoundCode, AudioSource> _sources = new Dictionary<Enumerators.SoundCode, AudioSource>();

        public SoundManager(GameObject gameObject)
        {
            _gameObject = gameObject;
        }

        public void PlaySound(Enumerators.SoundCode code, bool loop, float volume)
        {
            var source = GetSource(code);
            // Loop and volume are set on each play, and Play restarts a code that is already
            // playing from its start.
            source.loop = loop;
            source.volume = volume;
            source.Play();
        }

        public bool IsPlaySound(Enumerators.SoundCode code)
        {
            return GetSource(code).isPlaying;
        }

        public void StopSound(Enumerators.SoundCode code)
        {
            GetSource(code).Stop();
        }

        public void StopLoopSound(Enumerators.SoundCode code)
        {
            var source = GetSource(code);
            // Only a looping sound is stopped here, and a one-shot sound is left to finish.
            if (source.loop)
            {
                source.Stop();
            }
        }

        private AudioSource GetSource(Enumerators.SoundCode code)
        {
            AudioSource source;
            if (!_sources.TryGetValue(code, out source))
            {
                source = _gameObject.AddComponent<AudioSource>();
                // The path is Sounds/ plus the code's name, so for example USE_MOLOTOK loads
                // Sounds/USE_MOLOTOK.
                source.clip = Resources.Load<AudioClip>("Sounds/" + code);
                _sources.Add(code, source);
            }
            return source;
        }
    }
}
