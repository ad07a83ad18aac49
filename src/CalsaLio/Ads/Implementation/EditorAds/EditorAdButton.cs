/*
 * Editor-overlay button that carries a simulated ad placement and result. Assigning Result also
 * writes the result's enum name into the button's label, so the text and the value stay in step.
 */
using CalsaLio.Ads.API.Data;
using CalsaLio.Strange;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Ads.Implementation.EditorAds
{
    public class EditorAdButton : HButton
    {
        [SerializeField] private Text resultName;

        private AdResult result;

        public AdPlacement Placement { get; set; }

        public AdResult Result
        {
            get => result;
            set
            {
                result = value;
                resultName.text = result.ToString();
            }
        }
    }
}
