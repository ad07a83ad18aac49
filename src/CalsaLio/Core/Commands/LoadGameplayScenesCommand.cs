using CalsaLio.Strange;
using UnityEngine.SceneManagement;

namespace CalsaLio.Core.Commands
{
    /// <summary>
    /// Loads the gameplay and its UI next to the core scene.
    /// </summary>
    public class LoadGameplayScenesCommand : HCommand
    {
        public const string GAMEPLAY_SCENE = "Gameplay";
        public const string GAMEPLAY_UI_SCENE = "GameplayUI";

        public override void Execute()
        {
            SceneManager.LoadScene(GAMEPLAY_SCENE, LoadSceneMode.Additive);
            SceneManager.LoadScene(GAMEPLAY_UI_SCENE, LoadSceneMode.Additive);
        }
    }
}
