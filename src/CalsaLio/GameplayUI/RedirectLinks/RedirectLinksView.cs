/*
 * Spawns link buttons as children of this object and keeps them in a list so Show and Hide reach
 * all of them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CalsaLio.GameplayUI.RedirectLinks
{
    public class RedirectLinksView : strange.extensions.mediation.impl.View
    {
        [SerializeField]
        private RedirectLinkButton buttonPrefab;

        private readonly List<RedirectLinkButton> buttonsSpawned = new List<RedirectLinkButton>();

        public void AddButton(RedirectLinkData data)
        {
            var button = Instantiate(buttonPrefab, transform);
            button.Prepare(data);
            buttonsSpawned.Add(button);
        }

        /// <summary>
        /// Activates the panel first, then shows each spawned button.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);

            foreach (var button in buttonsSpawned)
            {
                button.Show();
            }
        }

        /// <summary>
        /// Hides each button without animation before the panel itself is deactivated.
        /// </summary>
        public void Hide()
        {
            foreach (var button in buttonsSpawned)
            {
                button.Hide(false);
            }

            gameObject.SetActive(false);
        }
    }
}
