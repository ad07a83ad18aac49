/*
 * Rate button that raises OnShow after the base Show runs and still returns the base result to the
 * caller.
 */
using CalsaLio.Strange;
using CalsaLio.Utils.Extensions;
using UnityEngine.Events;

namespace CalsaLio.GameplayUI.Rater.API
{
    public class RaterButton : HButton
    {
        public event UnityAction OnShow;

        public override float Show(float delay = 0)
        {
            var result = base.Show(delay);
            OnShow.Dispatch();
            return result;
        }
    }
}
