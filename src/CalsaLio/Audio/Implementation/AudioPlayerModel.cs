using CalsaLio.Audio.API;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Audio.Implementation
{
    /// <summary>
    /// Plays on sources of one hidden object that survives scene loads. Music keeps playing muted
    /// while music is off; sound effects do not start while sound is off.
    /// </summary>
    [UsedImplicitly]
    public class AudioPlayerModel : IAudioPlayerModel
    {
        /// <summary>
        /// Sound effects take these sources in turn, so a returned source is reused only after
        /// this many later effects.
        /// </summary>
        private const int SFX_SOURCES = 8;

        [Inject] private IAudioSettingsModel settings;

        private GameObject audioObject;
        private AudioSource musicSource;
        private readonly AudioSource[] sfxSources = new AudioSource[SFX_SOURCES];
        private int nextSfx;

        public AudioSource PlaySfx(AudioClip clip)
        {
            TryCreateSources();
            var source = sfxSources[nextSfx];
            nextSfx = (nextSfx + 1) % SFX_SOURCES;

            source.Stop();
            source.clip = clip;
            source.volume = 1f;
            source.pitch = 1f;
            if (settings.SoundEnabled)
            {
                source.Play();
            }

            return source;
        }

        public AudioSource PlayMusic(AudioClip clip)
        {
            TryCreateSources();
            musicSource.clip = clip;
            musicSource.mute = !settings.MusicEnabled;
            musicSource.Play();
            return musicSource;
        }

        /// <summary>
        /// Also recreates the object when a scene change or reset destroyed it.
        /// </summary>
        private void TryCreateSources()
        {
            if (audioObject != null) return;

            // DontSave also keeps the object across scene loads.
            audioObject = new GameObject("[CalsaLio.Audio]") { hideFlags = HideFlags.HideAndDontSave };
            musicSource = CreateSource(true);
            for (var i = 0; i < SFX_SOURCES; i++)
            {
                sfxSources[i] = CreateSource(false);
            }

            settings.OnMusicSwitched -= OnMusicSwitched;
            settings.OnMusicSwitched += OnMusicSwitched;
        }

        private AudioSource CreateSource(bool loop)
        {
            var source = audioObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.loop = loop;
            return source;
        }

        private void OnMusicSwitched(bool isOn)
        {
            if (musicSource != null)
            {
                musicSource.mute = !isOn;
            }
        }
    }
}
