/*
 * Config asset holding the serialized redirect links, returned as the stored array in its
 * serialized order.
 */
using CalsaLio.Config;
using CalsaLio.GameplayUI.CrossPromo.API;
using UnityEngine;

namespace CalsaLio.GameplayUI.RedirectLinks
{
    [CreateAssetMenu(fileName = "RedirectLinksConfig", menuName = "CalsaLio/Redirect/RedirectLinksConfig")]
    public class RedirectLinksConfig : AbstractConfig
    {
        [SerializeField]
        private RedirectLinkData[] links;

        public RedirectLinkData[] Links
        {
            get => links;
        }
    }
}
