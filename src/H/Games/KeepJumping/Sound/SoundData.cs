/*
 * A sound-effect entry: the type it is looked up by, its clips, and a pool mode that picks the
 * next clip either in order or at random. Both modes advance one shared index. The index starts at
 * -1, so ordered playback begins with the first clip. An empty clip list yields null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.KeepJumping.Sound
{
    [System.Serializable]
    public class SoundData : AudioData
    {
        [Header("SFX Clips")]
        [SerializeField] private SoundType type;
        [SerializeField] private List<AudioClip> clips;
        [SerializeField] private PoolType poolType;
        
        private int currentClipIndex = -1;

        public SoundType Type => type;
        public PoolType PoolType => poolType;

        public AudioClip GetNextClip()
        {
            switch (PoolType)
            {
                case PoolType.Ordered:
                    return GetNextOrderedClip();
                case PoolType.Random:
                // Any other pool value also picks at random.
                default:
                    return GetNextRandomClip();
            }
        }

        private AudioClip GetNextRandomClip()
        {
            if(clips.Count <= 0) return null;

            // Moves forward 1 to Count-1 steps, so with 2 or more clips the same clip is never
            // picked twice in a row.
            currentClipIndex += Random.Range(1, clips.Count);
            currentClipIndex %= clips.Count;

            return clips[currentClipIndex];
        }

        private AudioClip GetNextOrderedClip()
        {
            if(clips.Count <= 0) return null;
            
            currentClipIndex++;
            // With 3 clips the index runs 0, 1, 2, 0, and so on.
            currentClipIndex %= clips.Count;

            return clips[currentClipIndex];
        }
    }
}
