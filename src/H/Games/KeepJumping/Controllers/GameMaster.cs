/*
 * Runs one game session. Awake resets the level and time scale, and the first tap starts play.
 * Score tracks points against the stored best and raises the difficulty. GameOver ends play after
 * a delay, and a continue from HApi respawns the player. HApi pause and continue events and
 * InputController taps drive it, so they are subscribed only while the object is enabled.
 * Time.timeScale is the shared switch: it is 0 while paused or after a loss and 1 otherwise. Other
 * classes reach the scene references through the static accessors, each of which reads the
 * singleton Instance.
 */
using System.Collections;
using DG.Tweening;
using H.Games.KeepJumping.Utilities;
using H.Games.KeepJumping.Cameras;
using H.Games.KeepJumping.Configs;
using H.Games.KeepJumping.Extensions;
using H.Games.KeepJumping.Levels;
using H.Games.KeepJumping.Player;
using H.Games.KeepJumping.Sound;
using CalsaLio.API;
using UnityEngine;
using UnityEngine.Events;

namespace H.Games.KeepJumping.Controllers
{
    public class GameMaster : KeepJumpingSingleton<GameMaster>
    {
        [SerializeField] private EnvironmentGenerator environmentGenerator;
        
        [SerializeField] private LevelGenerator levelGenerator;

        [SerializeField] [Header("Gameplay References")] private PlayerBehaviour player;

        [SerializeField] private PopupsController popupsController;

        public UnityAction OnGameplayStart = () => { };
        [SerializeField] private float gameOverDelay = 1f;
        [SerializeField] private float gameStartDelay = 0.1f;

        private bool isNewHighScore;
        private long points;
        public UnityAction FinishTutorial = () => { };
        public UnityAction OnBestScorePassed;
        public UnityAction<string> ShowDynamicTutorial;

        public static float GameStartDelay => Instance.gameStartDelay;

        public static PlayerBehaviour Player => Instance.player;

        public static LevelGenerator LevelGenerator => Instance.levelGenerator;

        public static EnvironmentGenerator EnvironmentGenerator => Instance.environmentGenerator;

        public static PopupsController PopupsController => Instance.popupsController;

        public static DifficultyConfig Difficulty => HApi.GetConfig<DifficultyConfig>();

        public bool IsInGameplay { get; set; }

        public bool IsContinue { get; set; }
        public bool IsQuitting { get; private set; }

        private void Awake()
        {
            PrepareGame();
        }

        private void OnEnable()
        {
            HApi.OnGameContinue += OnContinueGame;
            HApi.OnGamePause += OnGameplayPause;
            InputController.Instance.OnTap += OnStart;
        }

        private void OnDisable()
        {
            // While the application quits, unsubscribing is skipped, so InputController.Instance
            // is not reached during shutdown.
            if (!IsQuitting)
            {
                InputController.Instance.OnTap -= OnStart;
                HApi.OnGameContinue -= OnContinueGame;
                HApi.OnGamePause -= OnGameplayPause;
            }
        }

        private void PrepareGame()
        {
            // Kills tweens tagged "Slowmotion" and resets timeScale, so a new session never starts
            // slowed or frozen by the last one.
            DG.Tweening.DOTween.Kill("Slowmotion");
            LevelGenerator.PrepareLevel();
            Time.timeScale = 1;
        }

        private void OnStart(Vector3 vector3)
        {
            // Only the first tap of a session starts play; later taps return here.
            if (IsInGameplay)
            {
                return;
            }

            IsInGameplay = true;
            OnGameplayStart.Invoke();
            HApi.StartGame();

            Player.OnGameplayStart();
            // IsInGameplay is already true, so when this call reaches OnStart again it returns at
            // once. Other OnTap subscribers get Vector3.zero.
            InputController.Instance.OnTap.Invoke(Vector3.zero); //Called once to init player
            InputController.Instance.BlockInput();
        }

        public void Score(int amount)
        {
            points += amount;
            HApi.SetCurrentScore((int) points);
            // Example: with SwitchBackgroundStep 10, the background changes when points reach 10,
            // 20, 30 and so on.
            if (points % Difficulty.SwitchBackgroundStep == 0)
            {
                BackgroundController.Instance.ChangeBackground();
            }

            // A best score of 0 shows no popup. isNewHighScore is set and never cleared in this
            // class, so the popup and sound come at most once per instance.
            if (HApi.GetBestScore() != 0 && points > HApi.GetBestScore() && !isNewHighScore)
            {
                isNewHighScore = true;
                PopupsController.ShowHighScore();
                SoundController.Instance.PlaySound(SoundType.HighScore);
            }

            LevelGenerator.IncreaseDifficulty();
        }

        private void OnGameplayPause(bool pauseState)
        {
            if (pauseState)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        public void GameOver()
        {
            InputController.Instance.BlockInput();
            // WaitForSeconds counts scaled time, so a pause during the delay holds the end back.
            StartCoroutine(EndWithDelay(gameOverDelay));
        }

        private IEnumerator EndWithDelay(float delay)
        {
            yield return new WaitForSeconds(delay);

            IsInGameplay = false;
            HApi.LoseGame();
            // Freezes play after the loss until OnContinueGame or PrepareGame sets timeScale back
            // to 1.
            Time.timeScale = 0;
        }

        private void OnContinueGame()
        {
            // Undoes GameOver: input opens again, time runs, the player is slowed and respawned,
            // and the level is told to update its high score.
            InputController.Instance.UnblockInput();
            IsContinue = true;
            IsInGameplay = true;
            Time.timeScale = 1;
            Player.Movement.SlowDown();
            Player.Spawn();
            LevelGenerator.UpdateHighScoreAfterContinue();
        }

        private void OnApplicationQuit()
        {
            IsQuitting = true;
        }

        /// <summary>
        /// The "Tutorial" key set to 1 marks the tutorial as done. FinishTutorial starts as an empty
        /// delegate, so the flag is saved even with no subscriber.
        /// </summary>
        public static void TutorialCompleted()
        {
            Instance.FinishTutorial.Invoke();
            PlayerPrefs.SetInt("Tutorial", 1);
        }
    }
}
