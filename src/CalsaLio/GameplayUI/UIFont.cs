/*
 * Sets the font of the required legacy UI Text component on this object each time it is called.
 */
using CalsaLio.GameplayUI.Config;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace CalsaLio.GameplayUI
{
    [RequireComponent(typeof(Text))]
    public class UIFont : View
    {
        public void SetFont(Font font)
        {
            var text = GetComponent<Text>();
            text.font = font;
        }
    }
}
