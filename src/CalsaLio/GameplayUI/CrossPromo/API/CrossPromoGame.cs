using System;
using CalsaLio.Utils.Extensions;
using UnityEngine;
using UnityEngine.Events;

namespace CalsaLio.GameplayUI.CrossPromo.API
{
    /// <summary>
    /// One promoted game. Its icon is a sprite shipped in Resources, so loading needs no network.
    /// </summary>
    [Serializable]
    public class CrossPromoGame
    {
        [SerializeField] private string bundleId;
        [SerializeField] private string iconPath;

        public event UnityAction<CrossPromoGame> OnLoaded;

        public string BundleId => bundleId;
        public Sprite Icon { get; private set; }

        public bool IsReady() => Icon != null;

        /// <summary>
        /// OnLoaded fires once the icon is loaded; a missing icon leaves the game not ready.
        /// </summary>
        public void LoadSpritesForPromoGame()
        {
            if (Icon == null)
            {
                Icon = Resources.Load<Sprite>(iconPath);
            }

            if (Icon == null)
            {
                Debug.LogWarningFormat("[CrossPromoGame] Icon '{0}' of {1} not found", iconPath, bundleId);
                return;
            }

            OnLoaded.Dispatch(this);
        }
    }
}
