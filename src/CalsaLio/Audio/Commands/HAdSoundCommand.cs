/*
 * Base for commands that turn music off and later set it back to the setting it had before.
 */
using CalsaLio.Audio.API;
using CalsaLio.Strange;

namespace CalsaLio.Audio.Commands
{
    public abstract class HAdSoundCommand : HCommand
    {
        [Inject]
        protected IAudioSettingsModel audioSettingsModel;

        /// <summary>
        /// Static, so the saved value survives between separate command instances. If DisableMusic
        /// runs twice before a restore, the second call stores false, and RestoreMusic then leaves
        /// music off.
        /// </summary>
        private static bool lastMusicSetting;
        
        protected void DisableMusic()
        {
            lastMusicSetting = audioSettingsModel.MusicEnabled;
            
            SwitchMusic(false);
        }

        protected void RestoreMusic()
        {
            SwitchMusic(lastMusicSetting);
        }
        
        private void SwitchMusic(bool value)
        {
            audioSettingsModel.SwitchMusic(value, false);
        }
    }
}
