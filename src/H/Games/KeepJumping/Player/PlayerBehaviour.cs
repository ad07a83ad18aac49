/*
 * Runs a player cube's life cycle. It builds the chosen skin prefab as View, drops it onto a
 * platform when it spawns, and sinks it away when it is killed. Awake sets up the skin, subscribes
 * to customization changes, spawns, and then hands itself to the serialized PlayerMovement; Update
 * forwards each frame to that movement object. IsSpawned and IsDead are the flags movement reads
 * before taking any step. The spawn tween's completion sets IsSpawned, Dead sets IsDead and clears
 * IsSpawned, and Reset clears IsDead. Points earned on a step are added one at a time by a
 * coroutine.
 */
using H.Games.KeepJumping.Extensions;
using H.Games.KeepJumping.Controllers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using H.Games.KeepJumping.Sound;
using H.Games.BendyRoad.Player;
using H.Games.KeepJumping.Platforms;
using System;
using H.Games.KeepJumping.Utilities;
using CalsaLio.API;

namespace H.Games.KeepJumping.Player
{
    public class PlayerBehaviour : MonoBehaviour
    {
        private const float SPAWN_HEIGHT = 7f;
        private const string CUBE_CATEGORY = "Cubes";

        [SerializeField] private List<PlayerSkin> colorSets = null;
        [SerializeField] private PlayerSkin defaultSet;
        [SerializeField] private PlayerMovement movement;

        private Color defaultGlowColor;
        private Vector3 defaultScale;
        private Sequence killSequence;
      
        //Properties
        private GameObject Trail { get; set; }

        public PlayerMovement Movement
        {
            get { return movement; }
        }
        public bool IsSpawned { get; private set; }
        public bool IsDead { get; private set; }
        public GameObject View { get; private set; }

        private void Awake()
        {
            defaultScale = transform.localScale;

            // The skin must be built before Spawn, because Spawn and Reset move and re-layer View.
            SetPlayerSkin(HApi.GetActiveCustomizationItemID(CUBE_CATEGORY));

            HApi.OnCustomizationItemActivated += RefreshSkin;
            
            Spawn();
            // Prepare sets the direction back to Right and the speed back to the difficulty
            // minimum, after the spawn has already started.
            Movement.Prepare(this);
            // The trail stays hidden until the drop-in sequence finishes and OnSpawnComplete shows
            // it.
            Trail.Deactivate();
        }

        /// <summary>
        /// Customization handler: items outside the "Cubes" category are ignored, and a matching
        /// item replaces View with its skin.
        /// </summary>
        private void RefreshSkin(CalsaLio.API.CustomizationID item)
        {
            if (item.categoryID == CUBE_CATEGORY) 
            {
                SetPlayerSkin(item.itemID);
            }
        }

        private void Update()
        {
            Movement.OnUpdate();
        }

        public void OnGameplayStart()
        {
            ShowTap();
        }

        private void ShowTap()
        {
            GameMaster.PopupsController.ShowTapMarker(Input.mousePosition);
        }
        public void Spawn()
        {
            // Reset first puts the layer, dead flag, position and scale back, so the landing
            // search starts from RespawnPosition.
            Reset();
            
            var sequence = DOTween.Sequence();
            var landingPosition = GetLandingPosition();

            transform.position = landingPosition;
            View.transform.localPosition = Vector3.zero;
            
            // With From() and SetRelative, View starts 10 units above its local zero and falls to
            // it over 0.8 s with an InExpo ease.
            sequence.Append(View.transform.DOLocalMoveY(10f, 0.8f).From().SetEase(Ease.InExpo).SetRelative());
            // After the fall, the scale is pulsed by a relative 0.2 with a Flash ease. IsSpawned
            // becomes true only when both steps end, so movement cannot start while the cube is
            // still dropping.
            sequence.Append(View.transform.DOScale(0.2f, 0.5f).SetRelative().SetEase(Ease.InOutFlash, 8f, 1f));
            sequence.OnComplete(OnSpawnComplete);
        }

        private void OnSpawnComplete()
        {
            IsSpawned = true;
            Trail.Activate();
        }

        public void KillPlayer()
        {
            // Repeated kills are ignored until Reset clears IsDead.
            if (IsDead)
            {
                return;
            }

            Dead();

            KeepJumpingSingleton<SoundController>.Instance.PlaySound(SoundType.Kill);
            // Any earlier kill sequence is completed first, which runs its HideTrail callback, and
            // only then is it replaced.
            killSequence.Kill(complete:true);
            
            killSequence = DOTween.Sequence();

            // The cube shakes about Y by 15 degrees for 0.4 s, then sinks 20 units over 2 s; the
            // trail is hidden at the end.
            killSequence.Append(View.transform.DOPunchRotation(Vector3.up * 15f, 0.4f, 25, 1f));
            killSequence.Append(View.transform.DOMoveY(-20f, 2f).SetEase(Ease.OutExpo).SetRelative());
            killSequence.OnComplete(HideTrail);
        }

        void HideTrail()
        {
            Trail.Deactivate();
        }

        /// <summary>
        /// The score is the precision bonus; 0 starts a coroutine that adds nothing.
        /// </summary>
        public void StepMade(int score)
        {
            StartCoroutine(UpdateScore(score));
        }

        private void OnTriggerEnter(Collider other)
        { 
            // Touching a JumpButton-layer trigger starts the tutorial's slow motion and unblocks
            // input.
            if(other.gameObject.layer == LayerConverter.GetLayerId(Enums.LayerType.JumpButton))
            {
                KeepJumpingSingleton<TutorialController>.Instance.TriggerSlowMotion();
                KeepJumpingSingleton<InputController>.Instance.UnblockInput();
            }
        }

        /// <summary>
        /// Adds the points with 0.1 s of scaled time between them. For example, 3 adds one point at
        /// once, a second after 0.1 s and a third after 0.2 s.
        /// </summary>
        private IEnumerator UpdateScore(int score)
        {
            while (score > 0)
            {
                score--;
                KeepJumpingSingleton<GameMaster>.Instance.Score(1);
                yield return new WaitForSeconds(0.1f);
            }
        }

        private void Dead()
        {
            IsDead = true;
            // Clearing IsSpawned and stopping movement makes PlayerMovement's step check fail, so
            // no step follows the death.
            IsSpawned = false;

            Movement.Stop();
            KeepJumpingSingleton<GameMaster>.Instance.GameOver();
        }

        private void Reset()
        {
            gameObject.layer = LayerConverter.GetLayerId(Enums.LayerType.Player);
            View.layer = LayerConverter.GetLayerId(Enums.LayerType.Player);

            // Completing the kill sequence snaps the sink to its end, so its trail callback fires
            // before the new spawn.
            killSequence.Kill(true);
            IsDead = false;
            // RespawnPosition is chosen by PlayerMovement when a step ends off any platform.
            transform.position = Movement.RespawnPosition;
            transform.localScale = defaultScale;

            // Runs the movement's turn check from the respawn spot, so the cube faces the adjacent
            // platform and is snapped to the grid.
            Movement.FixPlayerRotation();
        }

        private Vector3 GetLandingPosition()
        {
            // Casts from 10 units above straight down onto the Platform layer. It returns the
            // platform's pivot position rather than the hit point, so the cube lands centred on
            // the tile.
            if (Physics.Raycast(transform.position + Vector3.up * 10f,
                Vector3.down, out RaycastHit hitInfo, float.MaxValue, LayerConverter.GetLayerMask(Enums.LayerType.Platform)))
            {
                return hitInfo.transform.position;
            }

            return Movement.RespawnPosition;
        }
        
        public void Bounce()
        {
            // Any running "Bounce" tween is completed first, so quick taps restart the pulse
            // instead of stacking scale tweens.
            DOTween.Kill("Bounce", true);
            View.transform.DOBlendableScaleBy(Vector3.one * 0.2f, 0.5f)
                .SetRelative(true)
                .SetEase(Ease.InOutFlash, 8f, 1f)
                .SetId("Bounce");
        }

        public void SetPlayerSkin(string skinId)
        {
            // Finds the skin whose SetId matches; an unknown id falls back to defaultSet.
            var targetSet = colorSets.Find(x => x.SetId.Equals(skinId));

            if (View != null)
            {
                // The old View is destroyed before the new one is built, so only one view is ever
                // a child of the player.
                Destroy(View.gameObject);
            }

            if (targetSet == null)
            {
                Debug.Log("Skin is null");
                targetSet = defaultSet;
            }
          
            View = Instantiate(targetSet.PlayerPrefab, transform.position, Quaternion.identity, transform);
            // Prepare is called again so movement is bound to this behaviour, which also resets
            // its direction and speed.
            Movement.Prepare(this);
        }

        /// <summary>
        /// A serialized pair linking a skin id to the prefab that is instantiated as View.
        /// </summary>
        [Serializable]
        public class PlayerSkin
        {
            public string SetId;
            public GameObject PlayerPrefab;
        }
    }
}
