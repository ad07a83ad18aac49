namespace CalsaLio.Audio.Commands
{
    /// <summary>
    /// Puts the music back to what it was before the ad. A completion without a shown ad (ads
    /// switched off) changes nothing.
    /// </summary>
    public class RestoreMusicOnAdCompleteCommand : HAdSoundCommand
    {
        public override void Execute()
        {
            if (!MuteMusicOnAdShowCommand.IsMutedForAd) return;

            MuteMusicOnAdShowCommand.IsMutedForAd = false;
            RestoreMusic();
        }
    }
}
