/*
 * URL button configured from one RedirectLinkData. Prepare copies the type, the platform's URL and
 * the icon, and tints the required Image only when the data carries a custom color. Show raises
 * OnShow before the base show animation starts.
 */
using System;
using CalsaLio.Utils;
using CalsaLio.Utils.Extensions;
using CalsaLio.Utils.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CalsaLio.GameplayUI.RedirectLinks
{
    [RequireComponent(typeof(Image))]
    public class RedirectLinkButton : UrlButton
    {
        [SerializeField]
        private Image iconImage;

        public event UnityEngine.Events.UnityAction OnShow;
        
        private RedirectLinkType type;
        public RedirectLinkType Type
        {
            get => type;
            private set => type = value;
        }

        public void Prepare(RedirectLinkData data)
        {
            Type = data.Type;
            url = data.Url;
            iconImage.sprite = data.Icon;
            var color = data.CustomBackgroundColor.Color;
            // With no custom color, the prefab's own Image color is left unchanged.
            if (color != null)
            {
                var image = GetComponent<Image>();
                image.color = color.Value;
            }
        }

        public override float Show(float delay = 0)
        {
            OnShow.Dispatch();
            return base.Show(delay);
        }
    }
}
