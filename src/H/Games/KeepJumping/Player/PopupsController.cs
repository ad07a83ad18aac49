/*
 * Shows short-lived UI feedback taken from the shared ObjectPool. Tap effects are placed at the
 * given positions, and while the component is enabled it is subscribed to InputController.OnTap to
 * place them. Text labels are returned to the pool after one real-time second. The shorter
 * ShowText overloads fill in the default size, position and colour and pass everything to the
 * four-argument version. The high-score marker is hidden on enable and shown when asked.
 */
using H.Games.KeepJumping.Controllers;
using H.Games.KeepJumping.Effects;
using H.Games.KeepJumping.Extensions;
using H.Games.KeepJumping.Pool;
using H.Games.KeepJumping.Tutorial;
using H.Games.KeepJumping.Utilities;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace H.Games.KeepJumping.Player
{
    public class PopupsController : MonoBehaviour
    {
        [SerializeField] private TapEffect tapEffect = null;
        [SerializeField] private HighScoreMarker highScore = null;
        [SerializeField] private Text textLabel = null;
        [SerializeField] private int defaultFontSize = 0;
        [SerializeField] private Color defaultColor;

        private void OnEnable()
        {
            highScore.gameObject.Deactivate();
            // The subscription is paired with the removal in OnDisable, so a disabled controller
            // gets no taps.
            KeepJumpingSingleton<InputController>.Instance.OnTap += ShowTapMarker;
        }
       
        private void OnDisable()
        {
            KeepJumpingSingleton<InputController>.Instance.OnTap -= ShowTapMarker;
        }

        public void ShowTapMarker(Vector3 position)
        {
            var tapMarker = KeepJumpingSingleton<ObjectPool>.Instance.Spawn<TapEffect>(tapEffect.gameObject);
            tapMarker.transform.position = position;
        }

        public void ShowText(string text, int fontSize, Vector3 position, Color color)
        {
            var textObject = KeepJumpingSingleton<ObjectPool>.Instance.Spawn<Text>(textLabel.gameObject);
            // The label is re-parented before its anchored position is set, so the position is
            // relative to this controller.
            textObject.transform.SetParent(this.transform);
            textObject.rectTransform.anchoredPosition = position;
            // The scale is fontSize / 200; for example, 100 gives half scale.
            textObject.transform.localScale = Vector3.one * fontSize / 200;
            textObject.text = text;
            textObject.color = color;
            textObject.gameObject.Activate();
            
            StartCoroutine(Hide(textObject.gameObject));
        }

        private IEnumerator Hide(GameObject textObject)
        {
            // Real time is used so that slow motion does not keep labels on screen longer.
            yield return new WaitForSecondsRealtime(1);
            KeepJumpingSingleton<ObjectPool>.Instance.Despawn(textObject.gameObject);
        }

        public void ShowText(string text)
        {
            ShowText(text, defaultFontSize, Vector3.zero, defaultColor);
        }

        public void ShowText(string text, Vector3 position)
        {
            ShowText(text, defaultFontSize, position, defaultColor);
        }

        public void ShowText(string text, int fontSize)
        {
            ShowText(text, fontSize, Vector3.zero, defaultColor);
        }

        public void ShowText(string text, Vector3 position, Color color)
        {
            ShowText(text, defaultFontSize, position, color);
        }

        public void ShowHighScore()
        {
            highScore.gameObject.Activate();
        }
    }
}
