using CalsaLio.Strange;
using UnityEngine.SceneManagement;

namespace CalsaLio.Core.Commands
{
    /// <summary>
    /// A restart replaces the gameplay scene with a fresh one, so the next round gets a new path.
    /// </summary>
    public class ReloadGameplaySceneCommand : HCommand
    {
        public override void Execute()
        {
            SceneManager.UnloadSceneAsync(LoadGameplayScenesCommand.GAMEPLAY_SCENE);
            SceneManager.LoadScene(LoadGameplayScenesCommand.GAMEPLAY_SCENE, LoadSceneMode.Additive);
        }
    }
}
