/*
 * Configuration asset that exposes difficulty levels and the speed, background-switch and
 * startup-platform settings as read-only values. Each level chooses its next platform length at
 * random, weighted by the entries in its PlatformList.
 */
using CalsaLio.Config;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.KeepJumping.Configs
{
    [CreateAssetMenu(fileName = "ZenBoxDifficultyConfig.asset", menuName = "Dorrania/ZenBox/DifficultyConfig")]
    public class DifficultyConfig : AbstractConfig
    {
        [SerializeField] private List<DifficultyLevels> difficultyLevels = new List<DifficultyLevels>();
        [SerializeField] private float minSpeed = 0.6f;
        [SerializeField] private float maxSpeed = 0.2f;
        [SerializeField] private float speedSlowDownFactor = 50;
        [SerializeField] private int switchBackgroundStep = 10;
        [SerializeField] private int startupPlatformsCount = 10;

        public float MinSpeed => minSpeed;
        public float MaxSpeed => maxSpeed;
        public int SwitchBackgroundStep => switchBackgroundStep;
        /// <summary>
        /// The value is stored as a percentage, so the default of 50 reads as 0.5.
        /// </summary>
        public float SpeedSlowDownFactor => speedSlowDownFactor / 100;
        public List<DifficultyLevels> DifficultyLevels => difficultyLevels;
        public int StartupPlatformsCount => startupPlatformsCount;
    }

    [Serializable]
    public class DifficultyLevels
    {
        public float TurnChance;

        public List<PlatformConfig> PlatformList = new List<PlatformConfig>();
        public int PlatformsAfterTurn = 2;
        public float SpeedUpFactor = 5;
        public float GemChance = 10;
        public int EnvironmentDensity = 2;
        public int Duration = 20;

        /// <summary>
        /// Each call sums all the weights before drawing, so an entry's chance is its weight
        /// divided by that total.
        /// </summary>
        public int GetNextPlatformLength()
        {
            float totalWeight = 0;

            for (var i = 0; i < PlatformList.Count; i++)
            {
                totalWeight += PlatformList[i].Weight;
            }

            // The float overload can return totalWeight itself. In that case no entry matches, and
            // the line after the loop is used.
            var randomValue = UnityEngine.Random.Range(0, totalWeight);

            for (var i = 0; i < PlatformList.Count; i++)
            {
                // With weights 1 and 3, a draw of 0.5 picks the first entry. A draw of 2.5 is
                // reduced by 1 to 1.5, which is below 3, so it picks the second. A zero-weight
                // entry can never pass this test.
                if (randomValue < PlatformList[i].Weight)
                {
                    return PlatformList[i].Length;
                }

                randomValue -= PlatformList[i].Weight;
            }

            // Reached only when the draw equals the total weight, which returns the last entry.
            return PlatformList[PlatformList.Count - 1].Length;
        }
    }

    [Serializable]
    public class PlatformConfig
    {
        public int Length;
        public float Weight;
    }
}
