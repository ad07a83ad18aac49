using CalsaLio.Strange;
using UnityEngine;

namespace CalsaLio.Utils.UI
{
    /// <summary>
    /// A button that opens url on click; an empty url does nothing.
    /// </summary>
    public class UrlButton : HButton
    {
        [SerializeField]
        protected string url;

        protected override void Awake()
        {
            OnClick += OpenUrl;
            base.Awake();
        }

        private void OpenUrl()
        {
            if (!string.IsNullOrEmpty(url))
            {
                Application.OpenURL(url);
            }
        }
    }
}
