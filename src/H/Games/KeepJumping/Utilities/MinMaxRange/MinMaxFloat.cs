/*
 * Float range whose random value comes from Unity's float Random.Range, which includes both min
 * and max.
 */
using UnityEngine;

namespace H.Games.KeepJumping.Utilities.MinMaxRange
{
    [System.Serializable]
    public class MinMaxFloat : MinMaxRange<float>
    {
        public MinMaxFloat(float min, float max) : base(min, max)
        {
        }

        public override float GetRandomValue()
        {
            return Random.Range(min, max);
        }
    }
}
