using CalsaLio.Config;
using UnityEngine;

namespace CalsaLio.Audio.API
{
    /// <summary>
    /// Framework sounds, given as Resources paths.
    /// </summary>
    [CreateAssetMenu(fileName = nameof(AudioConfig), menuName = "CalsaLio/Audio/AudioConfig")]
    public class AudioConfig : AbstractConfig
    {
        [SerializeField] private string buttonSound = "Sounds/Button";

        /// <summary>
        /// Null when no clip exists at the path.
        /// </summary>
        public AudioClip ButtonSound => Resources.Load<AudioClip>(buttonSound);
    }
}
