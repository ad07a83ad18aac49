/*
 * Scatters decorative environment platforms around a level platform. Spawn makes up to
 * EnvironmentDensity attempts, each at a random diagonal offset, and places a pooled prefab only
 * where a downward raycast hits nothing. Pieces sit 2 or 3 units below PlatformHeight and face one
 * of two fixed angles.
 */
using System.Collections.Generic;
using H.Games.KeepJumping.Controllers;
using H.Games.KeepJumping.Platforms;
using H.Games.KeepJumping.Pool;
using H.Games.KeepJumping.Utilities;
using UnityEngine;

namespace H.Games.KeepJumping.Levels
{
    public class EnvironmentGenerator : MonoBehaviour
    {
        private const int MAX_DEVIATION = 15;

        private readonly Vector3 LEFT_ROTATION = new Vector3(0f, -45f, 0f);

        private readonly Vector3 RIGHT_ROTATION = new Vector3(0f, 45f, 0f);

        [SerializeField] private bool shouldSpawn;

        [SerializeField] private List<EnvironmentPlatform> prefabs;

        public void Spawn(Vector3 platformPosition)
        {
            if (!shouldSpawn)
            {
                return;
            }

            if (prefabs.Count == 0)
            {
                return;
            }

            // Every attempt counts, skipped ones too, so the density is a ceiling on pieces
            // spawned, not a count.
            var attempts = 0;
            while (attempts < GameMaster.LevelGenerator.CurrentDifficultyLevel.EnvironmentDensity)
            {
                attempts += 1;

                // Integer Random.Range excludes the max, so the offset d is in -15 to 14. Example:
                // a platform at (4, 0, 6) and d 3 give (1, 10, 9).
                var randomDeviation = Random.Range(-MAX_DEVIATION, MAX_DEVIATION);
                var randomPosition = new Vector3(platformPosition.x - randomDeviation,
                    10f,
                    platformPosition.z + randomDeviation);

                if (Physics.Raycast(randomPosition, -Vector3.up, float.MaxValue))
                {
                    // There is already platform there. Do nothing.
                }
                else
                {
                    if (platformPosition == randomPosition)
                    {
                        continue;
                    }

                    var environmentPlatform = KeepJumpingSingleton<ObjectPool>.Instance.Spawn<EnvironmentPlatform>(prefabs[Random.Range(0, prefabs.Count)].gameObject);
                    // Random.Range(2, 4) gives 2 or 3. The same y is stored as the target and used
                    // for the position.
                    environmentPlatform.TargetPositionY = randomPosition.y = GameMaster.LevelGenerator.PlatformHeight - Random.Range(2, 4);
                    environmentPlatform.transform.position = randomPosition;
                    // A positive d gives -45 degrees; zero or a negative d gives 45.
                    environmentPlatform.transform.eulerAngles = randomDeviation > 0 ? LEFT_ROTATION : RIGHT_ROTATION;
                    environmentPlatform.PlaySpawnAnimation(true);
                }
            }
        }
    }
}
