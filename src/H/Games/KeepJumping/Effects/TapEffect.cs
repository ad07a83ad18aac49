/*
 * Pooled tap ripple. Each Refresh, called on reuse, restarts a one-second animation that grows
 * from zero to five times scale while the wave fades out. It then returns the object to the pool.
 */
using DG.Tweening;
using H.Games.KeepJumping.Pool;
using H.Games.KeepJumping.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace H.Games.KeepJumping.Effects
{
    public class TapEffect : MonoBehaviour, IPoolObject
    {
        [SerializeField] private Image wave;
        
        public void Refresh()
        {
            transform.localScale = Vector3.zero;
            // After a full fade alpha is 0, so adding black brings it back to 1. RGB is unchanged.
            wave.color += Color.black;
            var sequence = DOTween.Sequence();

            sequence.Append(transform.DOScale(Vector3.one * 5, 1f).SetEase(Ease.OutBack));
            sequence.Join(wave.DOFade(0f, 1f).SetEase(Ease.Flash, 3, 1));
            sequence.OnComplete(Hide);
            // Runs on unscaled time, so the ripple plays even at timeScale 0.
            sequence.SetUpdate(true);
        }

        private void Hide()
        {
            KeepJumpingSingleton<ObjectPool>.Instance.Despawn(gameObject);
        }
    }
}
