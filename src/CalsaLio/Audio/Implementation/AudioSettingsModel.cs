/*
 * Holds the music and sound on/off flags. Init loads them from BoolPP player-pref wrappers, so
 * Init must run before SwitchMusic, which writes through musicPref. SwitchMusic updates the flag
 * at once and stores it only when save is true, so an unsaved switch is lost on the next Init.
 * OnMusicSwitched listeners are notified in both cases.
 */
using CalsaLio.Audio.API;
using CalsaLio.Utils.PlayerPrefs;
using JetBrains.Annotations;
using UnityEngine.Events;

namespace CalsaLio.Audio.Implementation
{
    /// <summary>
    /// Music and sound switches, kept in player prefs and on by default.
    /// </summary>
    [UsedImplicitly]
    public class AudioSettingsModel : IAudioSettingsModel
    {
        private const string KEY_BASE = "CalsaLio.Audio.";

        private BoolPP musicPref;
        private BoolPP soundPref;

        public event UnityAction<bool> OnMusicSwitched;

        public bool MusicEnabled { get; private set; }
        public bool SoundEnabled { get; private set; }

        public void Init()
        {
            musicPref = new BoolPP(KEY_BASE + "music", true);
            soundPref = new BoolPP(KEY_BASE + "sound", true);
            MusicEnabled = musicPref;
            SoundEnabled = soundPref;
        }

        public void SwitchMusic(bool value, bool save)
        {
            MusicEnabled = value;
            if (save)
            {
                musicPref.Value = value;
            }

            OnMusicSwitched?.Invoke(value);
        }
    }
}
