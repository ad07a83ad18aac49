namespace CalsaLio.Audio.Commands
{
    /// <summary>
    /// Silences the music while an ad plays, without saving the change.
    /// </summary>
    public class MuteMusicOnAdShowCommand : HAdSoundCommand
    {
        /// <summary>
        /// Set while an ad has the music muted, so only a shown ad's completion restores it.
        /// </summary>
        internal static bool IsMutedForAd { get; set; }

        public override void Execute()
        {
            // A second show before the completion would store the muted state as the setting.
            if (IsMutedForAd) return;

            IsMutedForAd = true;
            DisableMusic();
        }
    }
}
