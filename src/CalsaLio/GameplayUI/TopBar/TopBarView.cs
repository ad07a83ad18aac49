/*
 * Flips its own game object's active state using activeSelf, so the parent's state does not affect
 * which way it flips.
 */
using UnityEngine.Events;
using strange.extensions.mediation.impl;

namespace CalsaLio.GameplayUI.TopBar
{
    public class TopBarView : View
    {
        public void ToggleActive()
        {
            gameObject.SetActive(!gameObject.activeSelf);
        }
    }
}
