/*
 * Rolls a percent chance. Values near 0 always fail and values near 100 always pass; otherwise 25
 * passes about one roll in four.
 */
using UnityEngine;

namespace H.Games.KeepJumping.Utilities
{
    public static class Mathematics
    {
        public static bool IsInPercentRange(float chanceValue)
        {
            if (Mathf.Approximately(0f, chanceValue)) return false;
            if (Mathf.Approximately(100f, chanceValue)) return true;

            return Random.Range(0f, 100f) < chanceValue;
        }
    }
}
