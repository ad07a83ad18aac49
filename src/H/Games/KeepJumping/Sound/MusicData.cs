/*
 * Audio settings plus a music clip. SoundController disables any music source whose clip is null.
 */
using UnityEngine;

namespace H.Games.KeepJumping.Sound
{
	[System.Serializable]
    public class MusicData : AudioData
    {
        [Header("Music Clip")]
        [SerializeField] private AudioClip clip;
        
        public AudioClip Clip => clip;
    }
}
