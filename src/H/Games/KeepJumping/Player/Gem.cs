/*
 * Pooled collectible gem: Refresh pops it in from zero scale, after which it spins and bobs in
 * endless loops. Touching the player's layer plays a sound and a rise-and-shrink animation, marks
 * the gem collected and adds one soft currency. If instead the player steps past it on both x and
 * z, it waits despawnDelay, shrinks along with its glow and returns to the pool.
 */
using DG.Tweening;
using H.Games.KeepJumping.Controllers;
using H.Games.KeepJumping.Effects;
using H.Games.KeepJumping.Enums;
using H.Games.KeepJumping.Extensions;
using H.Games.KeepJumping.Pool;
using H.Games.KeepJumping.Sound;
using H.Games.KeepJumping.Utilities;
using CalsaLio.API;
using UnityEngine;

namespace H.Games.KeepJumping.Player {
    public class Gem : MonoBehaviour, IPoolObject {

        [SerializeField] private float despawnDelay;

        [SerializeField] private Transform gemTransform;

        [SerializeField] private GlowEffect glow;
        
        /// <summary>
        /// Guards HideGem so the delayed hide starts only once per use; Show sets it back.
        /// </summary>
        private bool isActive;
        /// <summary>
        /// Set on pickup so the step check no longer hides a gem whose collect animation is
        /// running.
        /// </summary>
        private bool collected;

        public void Refresh()
        {
            collected = false;
            Show();
        }

        protected virtual void OnEnable()
        {
            GameMaster.Player.Movement.OnMakeStep += TryDespawn;
        }

        protected virtual void OnDisable()
        {
            if (KeepJumpingSingleton<GameMaster>.Instance != null)
            {
                GameMaster.Player.Movement.OnMakeStep -= TryDespawn;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer == LayerConverter.GetLayerId(LayerType.Player))
            {
                KeepJumpingSingleton<SoundController>.Instance.PlaySound(SoundType.Collect);
                PlayCollectAnimation();
                collected = true;
                HApi.AddSoftCurrency(1);
            }
        }

        private void PlayCollectAnimation()
        {
            // Stops the running tweens, floating loops included, so they do not fight the collect
            // sequence.
            gemTransform.DOKill(true);
            glow.InstantDespawn();
            Sequence sequence = DOTween.Sequence();
            // The gem rises 1.5 over 0.4 s while, from 0.2 s in, its scale grows by 0.5; then it
            // shrinks to zero over 0.2 s and goes back to the pool.
            sequence.Append(gemTransform.DOLocalMoveY(1.5f, 0.4f).SetEase(Ease.OutBack));
            sequence.Join(gemTransform.DOScale(0.5f, 0.2f).SetRelative().SetDelay(0.2f));
            sequence.Append(gemTransform.DOScale(0f, 0.2f));
            sequence.OnComplete(Despawn);
        }

        private void TryDespawn(Vector3 playerPosition)
        {
            if (collected) return;
            if (playerPosition.x > transform.position.x)
            {
                if (playerPosition.z > transform.position.z)
                {
                    HideGem();
                }
            }
        }

        private void HideGem()
        {
            if (!isActive) return;
            isActive = false;
            StartCoroutine(DespawnWithDelay());
        }
        
        private System.Collections.IEnumerator DespawnWithDelay()
        {
            yield return new WaitForSeconds(despawnDelay);
            PlayHideAnimation();
        }

        private void PlayHideAnimation()
        {
            glow.Despawn();
            gemTransform.DOKill(true);
            gemTransform.DOScale(0, 1).SetEase(Ease.InBounce).OnComplete(Despawn);
        }

        private void Despawn()
        {
            KeepJumpingSingleton<ObjectPool>.Instance.Despawn(gameObject);
        }

        private void Show()
        {
            isActive = true;
            ResetGem();
            PlayShowAnimation();
        }

        private void PlayShowAnimation()
        {
            glow.gameObject.Activate();
            Sequence sequence = DOTween.Sequence();
            sequence.Append(gemTransform.DOScale(1, 1).SetEase(Ease.OutBack));
            sequence.OnComplete(Float);
        }

        private void ResetGem()
        {
            gemTransform.DOKill(true);
            // Zero local position and scale undo wherever the last float or collect animation left
            // the model, so the show animation starts from nothing.
            gemTransform.localPosition = Vector3.zero;
            gemTransform.localScale = Vector3.zero;
        }

        private void Float()
        {
            // Endless loops: one full turn every 3 s and a 0.2 bob up and back; they run until the
            // next DOKill on this transform.
            gemTransform.DORotate(Vector3.up * 360f, 3f, RotateMode.Fast).SetEase(Ease.Linear).SetRelative().SetLoops(-1);
            gemTransform.DOLocalMoveY(0.2f, 1).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        }
    }
}
