/*
 * Serialized description of one redirect link: a type, an optional background color, separate
 * Android and iOS URLs, and an icon. Url picks the field for the running platform.
 */
using System;
using CalsaLio.Utils;
using UnityEngine;

namespace CalsaLio.GameplayUI.RedirectLinks
{
    [Serializable]
    public struct RedirectLinkData
    {
        [SerializeField]
        private RedirectLinkType type;

        [SerializeField]
        private NullableColor customBackgroundColor;

        [SerializeField]
        private string androidUrl;

        [SerializeField]
        private string iOSUrl;

        [SerializeField]
        private Sprite icon;

        public RedirectLinkType Type
        {
            get => type;
        }

        public NullableColor CustomBackgroundColor
        {
            get => customBackgroundColor;
        }

        public string Url
        {
            // Any platform other than Android or iOS, the editor included, gets an empty URL.
            get
            {
                switch (ApplicationUtil.Platform)
                {
                    case RuntimePlatform.Android:
                        return androidUrl;
                    case RuntimePlatform.IPhonePlayer:
                        return iOSUrl;
                    default:
                        return string.Empty;
                }
            }
        }

        public bool IsAvailable
        {
            // False when the platform has no URL or the configured one is blank, and
            // RedirectLinksMediator then creates no button for this entry.
            get => !string.IsNullOrEmpty(Url);
        }

        public Sprite Icon
        {
            get => icon;
        }
    }
}
