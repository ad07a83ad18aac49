/*
 * Serializable settings for one sound effect: type, clip, delay, and a volume limited to 0 to 1
 * with a default of 1.
 */
using System;
using UnityEngine;

namespace CalsaLio.Audio.API
{
    [Serializable]
    public class SfxData
    {
        public SfxType type;
        public AudioClip clip;
        public float delay;

        [Range(0f, 1f)]
        public float volume = 1f;
    }
}
