/*
 * Integer range. Adding 1 to max makes it inclusive, so 1..3 yields 1, 2 or 3.
 */
using UnityEngine;

namespace H.Games.KeepJumping.Utilities.MinMaxRange
{
    [System.Serializable]
    public class MinMaxInt : MinMaxRange<int>
    {
        public override int GetRandomValue()
        {
            return Random.Range(min, max + 1);
        }
    }
}
