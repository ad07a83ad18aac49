using DG.Tweening;
using H.Games.KeepJumping.Extensions;
using UnityEngine;

namespace H.Games.KeepJumping.Effects
{
    /// <summary>
    /// Scale-pulse glow; its original scale is captured in Awake as the target size.
    /// </summary>
    public class GlowEffect : MonoBehaviour
    {
        [SerializeField] private float despawnAnimationTime = 0.5f;

        [SerializeField] private float idleAnimationScale = 0.025f;

        [Header("Idle Animation")] [SerializeField]
        private float idleAnimationTime = 0.5f;

        [SerializeField] private float showAnimationTime = 1f;

        private Vector3 targetGlowScale;

        private void Awake()
        {
            targetGlowScale = transform.localScale;
        }

        /// <summary>
        /// Each enable completes tweens left from the last use, so the glow shows at its end scale.
        /// </summary>
        private void OnEnable()
        {
            transform.DOKill(true);
        }

        private void Idle()
        {
            // Relative scale tween with Flash easing, looped forever; only DOKill stops it.
            transform.DOScale(idleAnimationScale, idleAnimationTime).SetRelative().SetEase(Ease.Flash, 4, 0)
                .SetLoops(-1, LoopType.Restart);
        }

        public void InstantDespawn()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }

            // Completing the tweens before they are killed leaves the scale at its end value.
            transform.DOKill(true);
            gameObject.Deactivate();
        }

        /// <summary>
        /// Like InstantDespawn, but the glow shrinks to nothing over despawnAnimationTime first. The
        /// original scale is restored once it is off, ready for the next show.
        /// </summary>
        public void Despawn()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }

            transform.DOKill(true);
            transform.DOScale(0f, despawnAnimationTime).OnComplete(() =>
            {
                gameObject.Deactivate();
                transform.localScale = targetGlowScale;
            });
        }
    }
}
