using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Strange
{
    /// <summary>
    /// A text view that writes to the Text on its object.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class HText : View
    {
        public void SetText(string text)
        {
            GetComponent<Text>().text = text;
        }
    }
}
