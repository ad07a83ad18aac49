using DG.Tweening;
using UnityEngine;

namespace CalsaLio.Windows
{
    /// <summary>
    /// The default window animation: scales the window in from zero and out to zero, in unscaled
    /// time, so it also plays while the game is paused.
    /// </summary>
    public class WindowScaleAnimation : IWindowAnimation
    {
        private const float DURATION = 0.2f;

        private readonly Transform transform;

        public WindowScaleAnimation(Transform transform)
        {
            this.transform = transform;
        }

        public float Show()
        {
            transform.DOKill();
            transform.localScale = Vector3.zero;
            transform.DOScale(1f, DURATION).SetEase(Ease.OutBack).SetUpdate(true);

            return DURATION;
        }

        public float Hide()
        {
            transform.DOKill();
            transform.DOScale(0f, DURATION).SetUpdate(true);

            return DURATION;
        }
    }
}
