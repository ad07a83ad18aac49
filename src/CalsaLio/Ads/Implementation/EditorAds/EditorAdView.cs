/*
 * View for the editor ad overlay. Show activates it and stamps the requested placement on each
 * result button under the container; Hide deactivates it.
 */
using CalsaLio.Ads.API.Data;
using UnityEngine;

namespace CalsaLio.Ads.Implementation.EditorAds
{
    public class EditorAdView : global::strange.extensions.mediation.impl.View
    {
        [SerializeField] private EditorAdButton buttonPrefab;
        [SerializeField] private Transform buttonsContainer;

        protected override void Awake()
        {
            // The overlay exists only in the editor; elsewhere it destroys itself as soon as it wakes.
            if (!Application.isEditor)
            {
                Destroy(gameObject);
            }
            else
            {
                base.Awake();
            }
        }

        public void Show(AdPlacement placement)
        {
            // Activation comes first because GetComponentsInChildren without includeInactive skips
            // inactive objects, so while the view is still inactive no buttons would be found.
            gameObject.SetActive(true);

            EditorAdButton[] buttons = buttonsContainer.GetComponentsInChildren<EditorAdButton>();
            
            foreach (EditorAdButton button in buttons)
            {
                button.Placement = placement;
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
