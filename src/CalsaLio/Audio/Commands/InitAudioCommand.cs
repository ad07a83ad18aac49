/*
 * Command that runs the audio settings model's initialization; the model must already be bound,
 * which BindAudioCommand does.
 */
using CalsaLio.Audio.API;
using CalsaLio.Strange;

namespace CalsaLio.Audio.Commands
{
    public class InitAudioCommand : HCommand
    {
        [Inject]
        private IAudioSettingsModel audioSettingsModel;
        
        public override void Execute()
        {
            audioSettingsModel.Init();
        }
    }
}
