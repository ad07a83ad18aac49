using UnityEngine.Events;

namespace CalsaLio.Audio.API
{
    /// <summary>
    /// The music and sound switches. Init must run before they are read.
    /// </summary>
    public interface IAudioSettingsModel
    {
        event UnityAction<bool> OnMusicSwitched;
        bool MusicEnabled { get; }
        bool SoundEnabled { get; }
        void Init();
        /// <summary>
        /// With save false the change lasts only for this run, as when music is muted for an ad.
        /// </summary>
        void SwitchMusic(bool value, bool save);
    }
}
