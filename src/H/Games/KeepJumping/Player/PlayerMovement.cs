/*
 * Moves the player one unit per step on a grid using DOTween. It travels along +Z while the
 * direction is Right and +X while it is Left. Each frame, OnUpdate lets movement start once
 * gameplay is on and the player has spawned. Whenever no tween is running on the player's
 * transform, Walk picks a direction from the neighbouring platforms and tweens one unit, and the
 * tween's completion runs StepComplete. StepComplete either scores and spawns more level or kills
 * the player and picks a respawn tile. Turn triggers a jump of JUMP_LENGTH units, rated against
 * the JumpButton object beneath it. Prepare must run first, because it binds the player and its
 * transform.
 */
using DG.Tweening;
using System;
using UnityEngine;

using H.Games.KeepJumping.Utilities;
using H.Games.KeepJumping.Controllers;
using H.Games.KeepJumping.Sound;
using H.Games.KeepJumping.Platforms;
using H.Games.KeepJumping.Cameras;
using H.Games.KeepJumping.Enums;
// ReSharper disable CommentTypo

namespace H.Games.KeepJumping.Player
{
    /// <summary>
    /// Moves the player one tile per step along Z (Right) or X (Left), and jumps JUMP_LENGTH tiles
    /// on tap. Each step lasts StepDuration = 1/speed seconds.
    /// </summary>
    [Serializable]
    public class PlayerMovement
    {
        public const int JUMP_LENGTH = 3;
        private const int STEP_LENGTH = 1;
        private const float TURN_DURATION = 0.1f;
        private static readonly Vector3 JUMP_ROTATION = new Vector3(180, 0, 0);
        private static readonly Vector3 TURN_ROTATION = new Vector3(0, 90f, 0);
        private static readonly Vector3 TEXT_POSITION = new Vector3(0, 300f, 0);
        /// <summary>
        /// Scales both the jump duration and the arc height.
        /// </summary>
        private readonly int jumpMultiplier = JUMP_LENGTH;

        
        private bool firstTimeTutorial = true;
        private MovementDirection currentDirection;
        private bool isMoving;
        private bool isPaused;
        private bool isStarted;
        private bool isTutorialStep;
        /// <summary>
        /// True from the start of a jump until StepComplete. It blocks Walk and stops a second jump
        /// from starting.
        /// </summary>
        private bool jump;
        private float nextStepTime;
 
        /// <summary>
        /// With the default 0.25 and a multiplier of 3, the view's arc peaks 6 × 3 × 0.25 = 4.5
        /// units high.
        /// </summary>
        [SerializeField] private float normalJumpPower = 0.25f;
        [SerializeField] private Color perfectColor;
        [SerializeField] private Color greatColor;
        [SerializeField] private Color defaultColor;

        private PlayerBehaviour playerBehaviour;
        private Transform playerTransform;
        private float speed = 2f;
        private bool turn;
        // New precision logic
        private BonusType precision;
        private Color precisionColor;

        private bool isTweening;
        /// <summary>
        /// OnMakeStep gets the player's position after each successful landing. OnPlayerJump gets
        /// the landing target and the jump duration.
        /// </summary>
        public Action<Vector3> OnMakeStep;
        public Action<Vector3, float> OnPlayerJump;
        //Properties

        public bool IsRight => currentDirection == MovementDirection.Right;

        /// <summary>
        /// For example, speed 2 gives 0.5 s per tile, and a jump lasts 3 × 0.5 = 1.5 s.
        /// </summary>
        public float StepDuration => 1f / speed;

        public Vector3 RespawnPosition { get; set; }

        private bool IsMoving => isMoving;

        /// <summary>
        /// The integer values are also the points awarded and the number shown in the popup; for
        /// example, PERFECT adds 3.
        /// </summary>
        private enum BonusType : int
        {
            DEFAULT = 0,
            GOOD = 1,
            GREAT = 2,
            PERFECT = 3,
        }

        //Methods
        public float Speed => speed;

        /// <summary>
        /// PlayerBehaviour calls this on Awake and on every skin change. It resets the direction to
        /// Right and the speed to the difficulty minimum.
        /// </summary>
        public void Prepare(PlayerBehaviour player)
        {
            playerBehaviour = player;
            playerTransform = player.transform;
            currentDirection = MovementDirection.Right;
            speed = GameMaster.Difficulty.MinSpeed;

            ClampSpeed();
        }

        private void TryMove()
        {
            if (ShouldStart())
            {
                Start();
            }
        }

        public void Start()
        {
            isMoving = true;
        }
        
        public void Turn()
        {
            // The continue flag is cleared even before the run starts, which lets ShouldStart
            // succeed on a later frame.
            ResumeAfterContinue();

            // Taps before the first step of a run only clear the continue flag; no bounce or jump
            // happens.
            if (!isStarted)
            {
                return;
            }
            
            playerBehaviour.Bounce();
            KeepJumpingSingleton<SoundController>.Instance.PlaySound(SoundType.PlayerTap);
            Jump();
        }

        private void ResumeAfterContinue()
        {
            if (KeepJumpingSingleton<GameMaster>.Instance.IsContinue)
            {
                KeepJumpingSingleton<GameMaster>.Instance.IsContinue = false;
            }
        }

        public void Stop()
        {
            isMoving = false;
        }

        public void OnUpdate()
        {
            TryMove();

            if (!ShouldMoveByStep())
            {
                return;
            }

            // isStarted marks that a run's first step has begun. Turn requires it, and ShouldStart
            // stops re-starting once it is set.
            isStarted = true;
            Walk();
        }

        private bool ShouldStart()
        {
            // isStarted is false at first and after each death, so Start only fires before the
            // first step of a run.
            return KeepJumpingSingleton<GameMaster>.Instance.IsInGameplay && playerBehaviour.IsSpawned && !IsMoving &&
                   !KeepJumpingSingleton<GameMaster>.Instance.IsContinue && !isStarted;
        }

        private bool ShouldMoveByStep()
        {
            // Stepping waits while any tween targets the transform, including the step, turn, jump
            // move and punch scale. So a jump holds walking for its whole duration.
            return !playerBehaviour.IsDead && playerBehaviour.IsSpawned && IsMoving &&
                   !DOTween.IsTweening(playerTransform);
        }

        private void Walk()
        {
            // During a jump, landing is handled by the jump tween's StepComplete.
            if (jump)
            {
                return;
            }

            DoPlayerTurn();
            // Completes any tween still on the transform before the next step tween is created.
            playerTransform.DOKill(true);
            
            if (IsRight)
            {
                // Moves +1 on Z, linearly over StepDuration; on completion StepComplete checks the
                // tile underfoot.
                playerTransform.DOMoveZ(STEP_LENGTH, StepDuration).SetRelative().SetEase(Ease.Linear).OnComplete(() => StepComplete());
            }
            else
            {
                playerTransform.DOMoveX(STEP_LENGTH, StepDuration).SetRelative().SetEase(Ease.Linear).OnComplete(() => StepComplete());
            }
        }

        private void DoPlayerTurn()
        {
            var newDirection = GetNextDirection();

            // Turning, the sound and the grid snap happen only when the chosen direction actually
            // changes.
            if (currentDirection == newDirection) return;

            currentDirection = newDirection;
            DOTween.Kill("Turn", true);
            KeepJumpingSingleton<SoundController>.Instance.PlaySound(SoundType.Turn);
            // Rotates −90° about Y when turning to Right and +90° when turning to Left.
            // SetUpdate(true) keeps the turn at normal speed during slow motion.
            var targetRotation = IsRight ? -TURN_ROTATION : TURN_ROTATION;
            playerTransform.DORotate(targetRotation, TURN_DURATION).SetRelative().SetEase(Ease.Linear)
                .SetId("Turn").SetUpdate(true);
            var position = playerTransform.position;
            // Snaps the axis the player no longer travels on, so it stays on the grid line. For
            // example, x 3.98 becomes 4 on a turn to Right.
            if (IsRight)
            {
                position.x = Mathf.RoundToInt(position.x);
            }
            else
            {
                position.z = Mathf.RoundToInt(position.z);
            }

            playerTransform.position = position;
            KeepJumpingSingleton<CameraFollow>.Instance.ChangeCameraRotation(currentDirection);            
        }

        private void Jump()
        {
            if(jump)
            {
                return;
            }

            // The interrupted step is judged and counted right away. Off a platform, it kills the
            // player and the jump is cancelled. On a platform, it spawns one tile of level, raises
            // the speed and scores the current precision.
            var isPlayerFinishedLastStep = StepComplete();

            if (!isPlayerFinishedLastStep)
            {
                return;
            }

            jump = true;
           
            DOTween.Kill("Turn", true);
            // Without completion, the interrupted step tween stops where it is, so the jump starts
            // from the current spot.
            playerTransform.DOKill();
            // Precision is measured at the take-off point, before the move begins.
            ShowPlayerPrecision(playerTransform.position);

            var landingPosition = GetLandingPosition();
            var landingDuration = jumpMultiplier * StepDuration;
            
            // The jump sound is delayed to the halfway point of the flight.
            KeepJumpingSingleton<SoundController>.Instance.PlaySoundWithDelay(SoundType.Jump, landingDuration / 2f);
            OnPlayerJump?.Invoke(landingPosition, landingDuration);
            // Landing runs StepComplete with jump still true, so three tiles of level are spawned.
            playerTransform.DOMove(landingPosition, landingDuration).SetEase(Ease.Linear).SetId("Jump").OnComplete(() => StepComplete());
            playerTransform.DOPunchScale(Vector3.one * 0.2f, landingDuration, 10).SetRelative();

            // The view makes one hop that returns to local zero, while the transform itself moves
            // linearly.
            playerBehaviour.View.transform
                .DOLocalJump(Vector3.zero, 6 * jumpMultiplier * normalJumpPower, 1, landingDuration)
                .SetEase(Ease.Linear);
            // The view flips 180° about its X axis over the course of the jump.
            playerBehaviour.View.transform.DOLocalRotate(JUMP_ROTATION, landingDuration, RotateMode.LocalAxisAdd).SetRelative();
        }

        /// <summary>
        /// Uses the full 3D distance from the player to the JumpButton object below it: under 0.1
        /// is PERFECT, under 0.25 is GREAT, and anything else is GOOD with no popup. For example,
        /// 0.2 shows "+2 GREAT". With no button below, the result is GOOD and the colour is
        /// unchanged.
        /// </summary>
        private void ShowPlayerPrecision(Vector3 playerTransformPosition)
        {
            var pointStartCrossSection = playerTransformPosition + Vector3.up * 10f;
            if (Physics.Raycast(pointStartCrossSection, Vector3.down,
                out RaycastHit hitInfoCrossSection, float.MaxValue, LayerConverter.GetLayerMask(LayerType.JumpButton)))
            {
                var currentDistance = Vector3.Distance(playerTransformPosition, hitInfoCrossSection.transform.position);
                
                if (currentDistance < 0.1f)
                {
                    precision = BonusType.PERFECT;
                    precisionColor = perfectColor;
                }
                else if (currentDistance < 0.25f)
                {
                    precision = BonusType.GREAT;
                    precisionColor = greatColor;
                }
                else
                {
                    precision = BonusType.GOOD;
                    precisionColor = defaultColor;
                    return;
                }

                GameMaster.PopupsController.ShowText("+" + (int)precision + " " + precision, TEXT_POSITION, precisionColor);
                
                return;
            }
            
            precision = BonusType.GOOD;
            return;
        }

        /// <summary>
        /// Probes JUMP_LENGTH tiles ahead on the current axis, from 10 units up, with no layer
        /// mask.
        /// </summary>
        private Vector3 GetLandingPosition()
        {
            var pointStart = playerTransform.position;
            pointStart.y += 10f;

            if (IsRight)
            {
                pointStart.z += JUMP_LENGTH;
            }
            else
            {
                pointStart.x += JUMP_LENGTH;
            }

            if (Physics.Raycast(pointStart, -playerTransform.up,
                    out RaycastHit hitInfo, float.MaxValue))
            {
                // On a hit, only y takes the hit object's height; x and z stay at the probed
                // point.
                pointStart.y = hitInfo.transform.position.y;
            }
            else
            {
                // On a miss, the player keeps its height and the forward coordinate is floored.
                // For example, z 5.6 + 3 = 8.6 becomes 8.
                pointStart.y = playerTransform.position.y;
                
                if (IsRight)
                {
                    pointStart.z = Mathf.FloorToInt(pointStart.z);
                }
                else
                {
                    pointStart.x = Mathf.FloorToInt(pointStart.x);
                }
            }

            return pointStart;
        }

        private bool StepComplete()
        {
            // A step that ends with no platform under the player ends the run.
            if (!IsOnPlatform(playerTransform.position))
            {
                isStarted = false;
                
                // The position is rounded before the kill tween starts, and the respawn search
                // begins from that grid tile.
                ClampPosition();
                playerBehaviour.KillPlayer();
                RespawnPosition = SetPositionAfterDeath(playerTransform.position);
                jump = false;
                precision = BonusType.DEFAULT;
                return false;
            }

            OnMakeStep?.Invoke(playerBehaviour.transform.position);
            playerBehaviour.StepMade((int)precision);
            // The jump flag must be read before it is cleared, so a landing spawns JUMP_LENGTH
            // tiles and a walk spawns one.
            GameMaster.LevelGenerator.Spawn(jump ? JUMP_LENGTH : STEP_LENGTH);
            jump = false;
            precision = BonusType.DEFAULT;
            SpeedItUp();
            return true;
        }

        private void ClampPosition()
        {
            var currentPosition = playerTransform.position;
            if (IsRight)
            {
                currentPosition.z = Mathf.RoundToInt(currentPosition.z);
            }
            else
            {
                currentPosition.x = Mathf.RoundToInt(currentPosition.x);
            }
            playerTransform.DOKill();
            playerTransform.position = currentPosition;
        }

        /// <summary>
        /// Checks one tile ahead and one tile behind on the current axis. If the tile ahead has a
        /// platform, that tile is used.
        /// </summary>
        private Vector3 SetPositionAfterDeath(Vector3 pos)
        {
            var firstCandidate = pos + (IsRight ? Vector3.forward : Vector3.right);
            var secondCandidate = pos - (IsRight ? Vector3.forward : Vector3.right);

            var isCandidateOnPlatform = IsOnPlatform(firstCandidate);
            var isSecondCandidateOnPlatform = IsOnPlatform(secondCandidate);

            if (isCandidateOnPlatform)
            {
                return firstCandidate;
            }
            else if (!isCandidateOnPlatform && isSecondCandidateOnPlatform)
            {
                var platform = GetPlatform(secondCandidate);
                var thirdCandidate = secondCandidate + (IsRight ? Vector3.right : Vector3.forward);
                var isThirdCandidateOnPlatform = IsOnPlatform(thirdCandidate);
               
                if(isThirdCandidateOnPlatform && platform.IsActive)
                {
                    return secondCandidate;
                }
               
                if(isThirdCandidateOnPlatform && !platform.IsActive)
                {
                    return thirdCandidate;
                }
                
                return firstCandidate + (IsRight ? Vector3.forward : Vector3.right);
            }
            else
            {
                // With no platform on either side, the search repeats from one tile further back.
                return SetPositionAfterDeath(secondCandidate);
            }
        }

        private Platform GetPlatform(Vector3 position)
        {
            // Uses the same straight-down Platform-layer probe as IsOnPlatform and returns null
            // when nothing is hit.
            if (Physics.Raycast(position + Vector3.up * 10f, Vector3.down,
                out RaycastHit hitInfo, float.MaxValue, LayerConverter.GetLayerMask(LayerType.Platform)))
            {
                return hitInfo.transform.GetComponent<Platform>();
            }
            return null;
        }

        private MovementDirection GetNextDirection()
        {
            var rightDirectionCandidate = playerTransform.position + Vector3.right;
            var forwardDirectionCandidate = playerTransform.position + Vector3.forward;

            // The +X neighbour wins: a platform there means travel along X (Left), otherwise a +Z
            // platform means Right, and with neither the direction is kept.
            if (IsOnPlatform(rightDirectionCandidate))
            {
                return MovementDirection.Left;
            }

            if (IsOnPlatform(forwardDirectionCandidate))
            {
                return MovementDirection.Right;
            }

            return currentDirection;
        }

        private static bool IsOnPlatform(Vector3 position)
        {
            // Starting 10 units up with no distance limit, any platform below that height counts,
            // so in practice only x and z matter.
            position.y += 10f;
            return Physics.Raycast(position, Vector3.down, float.MaxValue, LayerConverter.GetLayerMask(LayerType.Platform));
        }

        private void SpeedItUp()
        {
            // For example, with MinSpeed 2 and SpeedUpFactor 5, each step adds 0.1, and the camera
            // zooms out by the same 5%.
            var speedUpPercent = GameMaster.LevelGenerator.CurrentDifficultyLevel.SpeedUpFactor / 100f;
            speed += GameMaster.Difficulty.MinSpeed * speedUpPercent;
            KeepJumpingSingleton<CameraFollow>.Instance.ZoomOut(speedUpPercent);
            ClampSpeed();
        }

        public void SlowDown()
        {
            // Removes a fraction of the speed above the minimum. For example, speed 4, minimum 2
            // and factor 0.5 give 3, and the camera is reset with the ratio 1.5.
            speed -= GameMaster.Difficulty.SpeedSlowDownFactor * (speed - GameMaster.Difficulty.MinSpeed);
            ClampSpeed();
            KeepJumpingSingleton<CameraFollow>.Instance.ResetZoom(speed / GameMaster.Difficulty.MinSpeed);
        }

        private void ClampSpeed()
        {
            speed = Mathf.Clamp(speed, GameMaster.Difficulty.MinSpeed, GameMaster.Difficulty.MaxSpeed);
        }

        /// <summary>
        /// Runs the same direction check and grid snap as a step, but without moving.
        /// </summary>
        public void FixPlayerRotation()
        {
            DoPlayerTurn();
        }
    }
}
