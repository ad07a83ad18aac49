using System.Collections;
using CalsaLio.Windows.Factory;
using DG.Tweening;
using UnityEngine;

namespace CalsaLio.Windows
{
    /// <summary>
    /// A window created by WindowFactory and animated by GetAnimation(). Hide destroys it once the
    /// hide animation ends.
    /// </summary>
    public class Window : MonoBehaviour
    {
        /// <summary>
        /// Set by a window constructor before Show; only Viisible shows the fade object.
        /// </summary>
        public WindowFadeMode fadeMode;

        /// <summary>
        /// Optional background that dims the screen behind the window.
        /// </summary>
        [SerializeField]
        private GameObject fade;

        private bool isHiding;

        public bool IsHiding => isHiding;

        /// <summary>
        /// Activates the window and plays the show animation after delay seconds of real time.
        /// </summary>
        public void Show(float delay = 0f)
        {
            gameObject.SetActive(true);

            if (fade != null)
            {
                fade.SetActive(fadeMode == WindowFadeMode.Viisible);
            }

            if (delay > 0f)
            {
                StartCoroutine(ShowAfter(delay));
            }
            else
            {
                GetAnimation().Show();
            }
        }

        /// <summary>
        /// Plays the hide animation, then destroys the window. Further calls do nothing.
        /// </summary>
        public void Hide()
        {
            if (isHiding)
            {
                return;
            }

            isHiding = true;

            if (!gameObject.activeInHierarchy)
            {
                Destroy(gameObject);
                return;
            }

            StartCoroutine(DestroyAfter(GetAnimation().Hide()));
        }

        protected virtual IWindowAnimation GetAnimation()
        {
            return new WindowScaleAnimation(transform);
        }

        private IEnumerator ShowAfter(float delay)
        {
            yield return new WaitForSecondsRealtime(delay);

            // A window hidden during the delay is not shown again.
            if (!isHiding)
            {
                GetAnimation().Show();
            }
        }

        /// <summary>
        /// Real time, so a window closed during a pause still goes away.
        /// </summary>
        private IEnumerator DestroyAfter(float duration)
        {
            yield return new WaitForSecondsRealtime(duration);

            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            transform.DOKill();
        }
    }
}
