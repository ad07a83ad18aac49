/*
 * Plays the gameplay and menu music and one-shot sound effects. Each music track has its own
 * AudioSource. Switching tracks crossfades: the target source plays and fades up while the other
 * fades to silence and is then paused, so a paused track resumes where it stopped. Awake assigns
 * clips, volumes and pitches and starts the gameplay music. Effects are looked up by type and
 * played through HApi with that entry's volume and a randomized pitch.
 */
using System.Collections.Generic;
using DG.Tweening;
using H.Games.KeepJumping.Utilities;
using CalsaLio.API;
using UnityEngine;

namespace H.Games.KeepJumping.Sound
{
    public class SoundController : KeepJumpingSingleton<SoundController>
    {
        [Header("Gameplay Music Settings")]
        [SerializeField] private MusicData gameplayMusicData;
        [SerializeField] private AudioSource gameplayMusicSource;
        
        [Header("Menu Music Settings")]
        [SerializeField] private MusicData menuMusicData;
        [SerializeField] private AudioSource menuMusicSource;
        
        [Header("Events Audio Clips")]
        [SerializeField] private List<SoundData> sounds;

        private void Awake()
        {
            SetMusicClip(gameplayMusicSource, gameplayMusicData);
            SetMusicClip(menuMusicSource, menuMusicData);
            
            PlayGameplayMusic();
        }

        private void SetMusicClip(AudioSource audioSource, MusicData musicData)
        {
            if (musicData.Clip == null)
            {
                audioSource.volume = 0;
                audioSource.gameObject.SetActive(false);

                return;
            }
            
            audioSource.gameObject.SetActive(true);
            audioSource.clip = musicData.Clip;
            audioSource.volume = musicData.Volume;
            audioSource.pitch = musicData.RandomizedPitch;
        }

        public void PlayMenuMusic()
        {
            TweenAudioSources(gameplayMusicSource, menuMusicSource, menuMusicData);
        }

        public void PlayGameplayMusic()
        {
            TweenAudioSources(menuMusicSource, gameplayMusicSource, gameplayMusicData);
        }

        private void TweenAudioSources(AudioSource startingSource, AudioSource targetSource, MusicData targetMusicData)
        {
            // Running fades are completed before Play. This makes a pending Pause from an earlier
            // crossfade fire now, rather than stopping the track that is about to start.
            startingSource.DOKill(true);
            targetSource.DOKill(true);

            targetSource.pitch = targetMusicData.RandomizedPitch;
            targetSource.Play();

            // SetUpdate(true) runs the fades on unscaled time, so they still progress while
            // Time.timeScale is slowed or at zero.
            startingSource
                .DOFade(0f, targetMusicData.FadeTime)
                .OnComplete(startingSource.Pause)
                .SetUpdate(true);

            targetSource
                .DOFade(targetMusicData.Volume, targetMusicData.FadeTime)
                .SetUpdate(true);
        }

        public void PlaySoundWithDelay(SoundType type, float delay)
        {
            // The final true makes the delay ignore time scale as well.
            DOVirtual.DelayedCall(delay, () => { PlaySound(type); }, true);
        }

        public void PlaySound(SoundType type)
        {
            SoundData soundData = sounds.Find(x => x.Type == type);
            
            // Types without an entry play nothing. If several entries share a type, the first one
            // wins.
            if(soundData == null) return;
            
            AudioSource sfxSource = HApi.PlaySfx(soundData.GetNextClip());
            sfxSource.volume = soundData.Volume;
            sfxSource.pitch = soundData.RandomizedPitch;
        }
    }
}
