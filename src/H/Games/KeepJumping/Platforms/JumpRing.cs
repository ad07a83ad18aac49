/*
 * Pooled spring ring that the level generator places on a run's last tile. Refresh grows it from
 * flat to its prefab scale. Once the player's layer enters its trigger, each tap plays the
 * spring's jump animation. Hide waits a second, flattens it again and returns it to the pool, and
 * IsActive keeps that from starting twice.
 */
using System.Collections;
using DG.Tweening;
using H.Games.KeepJumping.Controllers;
using H.Games.KeepJumping.Enums;
using H.Games.KeepJumping.Pool;
using H.Games.KeepJumping.Utilities;
using UnityEngine;

namespace H.Games.KeepJumping.Platforms {
    public class JumpRing : MonoBehaviour, IPoolObject{

        [SerializeField] private float animationTime = 0.2f;

        public bool IsActive { get; private set; }
        
        private Vector3 defaultScale;
        private Animator springAnimator;
        private bool isPlayerOnSpring;

        private void Awake()
        {
            // The scale is read before Refresh flattens the ring, so it keeps the prefab scale as
            // the grow target.
            defaultScale = transform.localScale;
            springAnimator = GetComponent<Animator>();
            Refresh();
        }

        private void OnEnable()
        {
            KeepJumpingSingleton<InputController>.Instance.OnTap += AnimateSpring;
            // Clears a jump trigger left from earlier use so a reused ring does not spring as soon
            // as it is enabled.
            springAnimator.ResetTrigger("jump");
        }

        private void AnimateSpring(Vector3 obj)
        {
            if (isPlayerOnSpring)
            {
                springAnimator.SetTrigger("jump");
            }
        }

        private void OnDisable()
        {
            // Skips unsubscribing when the input singleton is null, as during teardown.
            if (KeepJumpingSingleton<InputController>.Instance != null)
            {
                KeepJumpingSingleton<InputController>.Instance.OnTap -= AnimateSpring;
            }
        }

        public void Refresh()
        {
            IsActive = true;
            isPlayerOnSpring = false;
            // Zero x and z with y kept flattens the ring; DOKill(true) finishes any running scale
            // tween first.
            transform.localScale = new Vector3(0, 1, 0);
            transform.DOKill(true);
            transform.DOScale(defaultScale, animationTime).SetEase(Ease.Linear);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer == LayerConverter.GetLayerId(LayerType.Player))
            {
                isPlayerOnSpring = true;
            }
        }

        public void Hide()
        {
            if (!IsActive) return;
            IsActive = false;
            StartCoroutine(HideWithDelay());
        }

        private IEnumerator HideWithDelay()
        {
            yield return new WaitForSeconds(1);
            transform.DOScale(new Vector3(0, 1, 0), animationTime).SetEase(Ease.Linear).OnComplete(Despawn);
        }

        private void Despawn()
        {
            KeepJumpingSingleton<ObjectPool>.Instance.Despawn(gameObject);
        }
    }
}
