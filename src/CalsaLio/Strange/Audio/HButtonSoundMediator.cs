using CalsaLio.Audio.API;
using CalsaLio.Config;

namespace CalsaLio.Strange.Audio
{
    /// <summary>
    /// Shared mediator that plays the button sound on any HButton's click.
    /// </summary>
    public class HButtonSoundMediator : HButtonMediator<HButton>
    {
        [Inject] private IAudioPlayerModel audioPlayer;
        [Inject] private IConfigService config;

        protected override void OnClick()
        {
            var clip = config.GetConfig<AudioConfig>()?.ButtonSound;
            if (clip != null)
            {
                audioPlayer.PlaySfx(clip);
            }
        }
    }
}
