using CalsaLio.Utils.Extensions;
using DG.Tweening;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CalsaLio.Strange
{
    /// <summary>
    /// A button view: clicks of its Button raise OnClick; Show and Hide scale it in and out.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class HButton : View
    {
        private const float ANIMATION_DURATION = 0.2f;

        public event UnityAction OnClick;

        /// <summary>
        /// The listener is added before the base registration, so mediators see every click.
        /// </summary>
        protected override void Awake()
        {
            GetComponent<Button>().onClick.AddListener(Click);
            base.Awake();
        }

        protected override void OnDestroy()
        {
            transform.DOKill();
            base.OnDestroy();
        }

        /// <summary>
        /// Activates the button and scales it up from zero, or from its current scale when it is
        /// already shown. Uses unscaled time, so it also plays while the game is paused. The return
        /// value is the time in seconds until the animation ends, delay included.
        /// </summary>
        public virtual float Show(float delay = 0f)
        {
            transform.DOKill();

            if (!gameObject.activeSelf)
            {
                transform.localScale = Vector3.zero;
                gameObject.SetActive(true);
            }

            transform.DOScale(1f, ANIMATION_DURATION).SetDelay(delay).SetEase(Ease.OutBack).SetUpdate(true);

            return delay + ANIMATION_DURATION;
        }

        /// <summary>
        /// Scales the button down and deactivates it at the end; without animation, or when it is
        /// already inactive, it is deactivated at once and 0 is returned.
        /// </summary>
        public virtual float Hide(float delay = 0f, bool shouldAnimate = true)
        {
            transform.DOKill();

            if (!shouldAnimate || !gameObject.activeSelf)
            {
                gameObject.SetActive(false);
                return 0f;
            }

            transform.DOScale(0f, ANIMATION_DURATION).SetDelay(delay).SetUpdate(true)
                .OnComplete(() => gameObject.SetActive(false));

            return delay + ANIMATION_DURATION;
        }

        /// <summary>
        /// No default value: a default would make Hide() ambiguous with the overload above.
        /// </summary>
        public float Hide(bool shouldAnimate)
        {
            return Hide(0f, shouldAnimate);
        }

        private void Click()
        {
            OnClick.Dispatch();
        }
    }
}
