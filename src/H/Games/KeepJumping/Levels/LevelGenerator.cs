/*
 * Builds the jumping path one tile at a time. Each spawn first rolls for a turn, then does one of
 * three things: it continues the current run of solid tiles, ends the run with a jump ring, or
 * lays one of the two gap tiles that follow every run. PrepareLevel must run first; it resets the
 * direction and the spawn cell, then lays the startup tiles, which never turn, never shift height
 * and appear without animation. Run length, turn chance and gem chance come from the current
 * difficulty entry, which IncreaseDifficulty advances as the spawned count grows.
 */
using System.Collections;
using H.Games.KeepJumping.Configs;
using H.Games.KeepJumping.Controllers;
using H.Games.KeepJumping.Enums;
using H.Games.KeepJumping.Platforms;
using H.Games.KeepJumping.Player;
using H.Games.KeepJumping.Pool;
using H.Games.KeepJumping.Utilities;
using UnityEngine;

namespace H.Games.KeepJumping.Levels {
    public class LevelGenerator : MonoBehaviour {
        [SerializeField] private Platform basicPlatform;
        [SerializeField] private Platform gapPlatform;
        [SerializeField] private Gem gemPrefab;
        [SerializeField] private JumpRing jumpRing;

        /// <summary>
        /// True only while GenerateNewLevel lays the opening tiles; it blocks turns and height
        /// changes and disables the spawn animation.
        /// </summary>
        private bool isStartupPlatform;

        /// <summary>
        /// Solid tiles left in the current run; zero means the run is over or a gap is being laid.
        /// </summary>
        private int currentPlatformLength;

        private MovementDirection currentDirection;

        private IntVector nextSpawnPosition;

        /// <summary>
        /// Gap tiles still to lay after a run; set to 2 on a run's last tile and counted down by
        /// each gap tile.
        /// </summary>
        private int gapLength;

        public int PlatformHeight { get; private set; }

        private int difficultyIndex;

        public DifficultyLevels CurrentDifficultyLevel => GameMaster.Difficulty.DifficultyLevels[difficultyIndex];

        private int nextDifficultyStep;

        /// <summary>
        /// Tiles since the last turn, counted down; a new turn needs it at zero or below.
        /// </summary>
        private int turnLength;
        private bool isFirstJump = true;
        /// <summary>
        /// Starts at -1 so the first spawn, which becomes tile 0, skips the position advance.
        /// </summary>
        private int spawnedPlatformCount = -1;


        public void PrepareLevel()
        {
            currentDirection = MovementDirection.Right;
            nextSpawnPosition = new IntVector(0, 0);
            GenerateNewLevel();
        }

        public void Spawn(int amount)
        {
            for (int i = 0; i < amount; i++) TrySpawnNextPlatforms();
        }

        private void GenerateNewLevel()
        {
            currentDirection = MovementDirection.Right;
            difficultyIndex = 0;
            // The first threshold is counted in tiles spawned after the startup tiles.
            nextDifficultyStep = CurrentDifficultyLevel.Duration;
            isStartupPlatform = true;
            for (int i = 0; i < GameMaster.Difficulty.StartupPlatformsCount; i++) TrySpawnNextPlatforms();
            isStartupPlatform = false;
        }

        private void TrySpawnNextPlatforms()
        {
            bool changedDirection = TryChangeDirection();
            if (changedDirection)
            {
                // A turn lengthens the current run by PlatformsAfterTurn tiles and restarts the
                // turn cooldown with the same number.
                currentPlatformLength += CurrentDifficultyLevel.PlatformsAfterTurn;
                turnLength = CurrentDifficultyLevel.PlatformsAfterTurn;
            }
            else
            {
                turnLength--;
            }

            SpawnPlatform();
        }

        private bool TryChangeDirection()
        {
            bool shouldTurn = Mathematics.IsInPercentRange(CurrentDifficultyLevel.TurnChance);
            // Tiles must remain in the run, so no turn happens during a gap or before a new run's
            // first tile, whose length is set only afterwards in SpawnPlatform.
            if (shouldTurn && currentPlatformLength > 0 && turnLength <= 0 && !isStartupPlatform)
            {
                currentDirection = currentDirection == MovementDirection.Right
                                       ? MovementDirection.Left
                                       : MovementDirection.Right;

                return true;
            }

            return false;
        }

        private bool ShouldSpawnGem()
        {
            if (Mathematics.IsInPercentRange(CurrentDifficultyLevel.GemChance))
            {
                return true;
            }
            return false;
        }

        private void SpawnPlatform()
        {
            SetLastPlatformPosition();


            // Both counters at zero means the last run and its gap are done, so a new run starts
            // here; Unity's integer Random.Range excludes the maximum, so the height moves by -2,
            // -1, 0 or +1.
            if (currentPlatformLength == 0 && gapLength == 0)
            {
                if (!isStartupPlatform)
                    PlatformHeight += Random.Range(-2, 2);
                currentPlatformLength = CurrentDifficultyLevel.GetNextPlatformLength();
            }

            SpawnNext();
        }

        private void SpawnNext()
        {
            spawnedPlatformCount++;
            Platform spawnedPlatform;
            if (currentPlatformLength > 0 && gapLength == 0)
            {
                spawnedPlatform = KeepJumpingSingleton<ObjectPool>.Instance.Spawn<Platform>(basicPlatform.gameObject);
                currentPlatformLength--;
                // Example with a run of 3: the first two tiles are plain, the third sets gapLength
                // to 2 and gets the ring, then two gap tiles bring it back to 0 and the next call
                // starts a new run.
                if (currentPlatformLength <= 0)
                    gapLength = 2;

                // The run's last tile carries the jump ring instead of a possible gem.
                if (gapLength != 2)
                    SpawnGemOnPlatform(spawnedPlatform);
            }
            else
            {
                gapLength--;
                spawnedPlatform = KeepJumpingSingleton<ObjectPool>.Instance.Spawn<Platform>(gapPlatform.gameObject);
            }

            Vector3 spawnPosition = nextSpawnPosition.ToPositionVector();
            spawnPosition.y = PlatformHeight;
            spawnedPlatform.transform.position = spawnPosition;

            if (gapLength == 2)
            {
                GameObject newJumpRing = KeepJumpingSingleton<ObjectPool>.Instance.Spawn<GameObject>(jumpRing.gameObject);
                newJumpRing.transform.position = spawnPosition;
                newJumpRing.transform.SetParent(spawnedPlatform.transform);
            }

            PlaySpawnAnimation(spawnedPlatform);
            GameMaster.EnvironmentGenerator.Spawn(spawnPosition);
        }

        public void UpdateHighScoreAfterContinue()
        {
            // Lowers the spawned count by one, which the gem threshold and IncreaseDifficulty both
            // read.
            spawnedPlatformCount--;
        }

        private void PlaySpawnAnimation(Platform spawnedPlatform)
        {
            spawnedPlatform.PlaySpawnAnimation(!isStartupPlatform);
        }

        private void SpawnGemOnPlatform(Platform spawnedPlatform)
        {
            // No gems on the first eleven tiles, counts 0 to 10.
            if (spawnedPlatformCount <= 10) return;

            if (ShouldSpawnGem())
            {
                // The gem waits for OnShow so it appears after the rise; the listener is added
                // before PlaySpawnAnimation, which matters for unanimated tiles that fire OnShow
                // at once.
                spawnedPlatform.OnShow.AddListener(() => { StartCoroutine(SpawnGemWithDelay(spawnedPlatform)); });
            }
        }

        private IEnumerator SpawnGemWithDelay(Platform spawnedPlatform)
        {
            yield return new WaitForSeconds(.2f);
            Gem gem = KeepJumpingSingleton<ObjectPool>.Instance.Spawn<Gem>(gemPrefab.gameObject);
            gem.transform.position = spawnedPlatform.transform.position;
        }

        private void SetLastPlatformPosition()
        {
            if (spawnedPlatformCount == -1) return;

            // Right advances the y component and Left the x component, so the path zigzags across
            // the two axes.
            nextSpawnPosition.y += currentDirection == MovementDirection.Right ? 1 : 0;
            nextSpawnPosition.x += currentDirection == MovementDirection.Left ? 1 : 0;
        }

        public void IncreaseDifficulty()
        {
            // Moves at most one level per call. Example: with 5 startup tiles and a first Duration
            // of 20, level 1 begins once the count reaches 25, and the next step becomes 40
            // because the Duration added belongs to the level being left.
            if (difficultyIndex == GameMaster.Difficulty.DifficultyLevels.Count - 1
             || spawnedPlatformCount - GameMaster.Difficulty.StartupPlatformsCount < nextDifficultyStep)
                return;

            nextDifficultyStep += CurrentDifficultyLevel.Duration;
            difficultyIndex++;
        }
    }
}
