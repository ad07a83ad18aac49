/*
 * Shows the tutorial marker with a prompt and hides it on the first tap during gameplay. Awake
 * hooks Hide to taps and ShowTapTutorial to the game-continue event, then shows the tap prompt.
 * OnDestroy unhooks both. IsTutorial stays true from ShowTapTutorial until the next Hide, so that
 * first Hide leads into the jump prompt while later ones only hide. Hide also restores normal time
 * and restarts the player.
 */
using H.Games.KeepJumping.Controllers;
using H.Games.KeepJumping.Extensions;
using H.Games.KeepJumping.Tutorial;
using H.Games.KeepJumping.Utilities;
using CalsaLio.API;
using UnityEngine;
using UnityEngine.UI;

namespace H.Games.BendyRoad.Player
{
    public class TutorialController : KeepJumpingSingleton<TutorialController>
    {
	    [SerializeField] private Text tutorialText;
	    [SerializeField] private TutorialBehaviour tutorialMarker;
        [SerializeField] private float slowMotionTimeScale = 0.3f;
        
        /// <summary>
        /// Static, so it keeps its value across scene reloads for as long as the app runs;
        /// TriggerSlowMotion acts only while it is false.
        /// </summary>
        private static bool firstTimeTutorialPassed = false;
	    public bool IsTutorial { get; private set; }

	    private void Awake()
	    {
		    InputController.Instance.OnTap += Hide;
		    HApi.OnGameContinue += ShowTapTutorial;
		    
		    // The marker is deactivated first so that the Activate call in ShowTapTutorial enables
		    // it again and runs its OnEnable fade-in.
		    tutorialMarker.gameObject.Deactivate();
		    
		    ShowTapTutorial();
	    }

        public void ShowTapTutorial()
        {
	        IsTutorial = true;
	        if (tutorialMarker != null)
	        {
		        tutorialMarker.gameObject.Activate();
		        tutorialText.text = "TAP ANYWHERE TO START";
	        }
        }

		public void ShowJumpTutorial()
        {
	        tutorialMarker.gameObject.Activate();
	        tutorialText.text = "TAP ANYWHERE TO JUMP";
        }

        public void TriggerSlowMotion()
        {
	        if (!firstTimeTutorialPassed)
	        {
		        Time.timeScale = slowMotionTimeScale;
		        GameMaster.Player.Movement.Stop();
	        }

	        firstTimeTutorialPassed = true;
        }
	    
        private void OnDestroy()
        {
	        if (InputController.Instance != null)
	        {
		        InputController.Instance.OnTap -= Hide;
	        }

	        if (GameMaster.Instance != null && !GameMaster.Instance.IsQuitting)
	        {
		        HApi.OnGameContinue -= ShowTapTutorial;
	        }
        }

        public void Hide(Vector3 tapPosition)
        {
	        // Taps are ignored when no marker is showing or gameplay hasn't begun, so time scale
	        // and movement are left as they are.
	        if (!tutorialMarker.gameObject.activeSelf || !GameMaster.Instance.IsInGameplay)
	        {
		        return;
	        }
	        
	        if (IsTutorial)
	        {
		        tutorialMarker.Hide(ShowJumpTutorial);
	        }
	        else
	        {
		        tutorialMarker.Hide();
	        }
	        
	        IsTutorial = false;
	        GameMaster.Player.Movement.Start();
	        Time.timeScale = 1;
        }
    }
}
