/*
 * Serialized playback settings shared by music and sound effects.
 */
using UnityEngine;

namespace H.Games.KeepJumping.Sound
{
    [System.Serializable]
    public class AudioData
    {
        [Header("SFX Properties")]
        [SerializeField] private float volume = 0.5f;
        [SerializeField] private float fadeTime = 0.5f;
        [SerializeField] private float defaultPitch = 1f;
        [SerializeField] private float pitchRandomizationValue = 0.2f;

        public float Volume => volume;
        /// <summary>
        /// The pitch is drawn again on every read, uniformly within the randomization value either
        /// side of the default. With the defaults 1 and 0.2 it falls between 0.8 and 1.2.
        /// </summary>
        public float RandomizedPitch => defaultPitch + Random.Range(-pitchRandomizationValue, pitchRandomizationValue);
        public float DefaultPitch => defaultPitch;
        public float FadeTime => fadeTime;
    }
}
