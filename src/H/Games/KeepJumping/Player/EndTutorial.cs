/*
 * Tutorial end marker: when the player's layer enters its trigger, it records the pass and tells
 * GameMaster the tutorial is complete. The first tap after that deactivates it. The tap handler is
 * hooked in Awake and ignores taps until the pass.
 */
using H.Games.KeepJumping.Controllers;
using H.Games.KeepJumping.Enums;
using H.Games.KeepJumping.Extensions;
using H.Games.KeepJumping.Utilities;
using UnityEngine;

namespace H.Games.KeepJumping.Player {
    public class EndTutorial : MonoBehaviour {
        [SerializeField] private float slowMotionTime = 0.5f;

        private Vector3 defaultScale;

        private bool isPassed;

        private void Awake()
        {
            KeepJumpingSingleton<InputController>.Instance.OnTap += Hide;
        }

        private void Hide(Vector3 obj)
        {
            if (isPassed)
            {
                gameObject.Deactivate();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer == LayerConverter.GetLayerId(LayerType.Player))
            {
                isPassed = true;
                GameMaster.TutorialCompleted();
            }
        }
    }
}
