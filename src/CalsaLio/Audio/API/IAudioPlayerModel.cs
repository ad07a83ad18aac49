using UnityEngine;

namespace CalsaLio.Audio.API
{
    /// <summary>
    /// Plays clips and returns the AudioSource used, so callers can adjust it.
    /// </summary>
    public interface IAudioPlayerModel
    {
        AudioSource PlaySfx(AudioClip clip);
        AudioSource PlayMusic(AudioClip clip);
    }
}
