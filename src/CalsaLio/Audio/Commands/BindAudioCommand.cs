/*
 * Binds the audio settings and audio player interfaces to their implementations as singletons
 * shared across contexts.
 */
using CalsaLio.Audio.API;
using CalsaLio.Audio.Implementation;
using CalsaLio.Strange;

namespace CalsaLio.Audio.Commands
{
    public class BindAudioCommand : HBindCommand
    {
        public override void Execute()
        {
            injectionBinder.Bind<IAudioSettingsModel>().To<AudioSettingsModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IAudioPlayerModel>().To<AudioPlayerModel>().ToSingleton().CrossContext();
        }
    }
}
