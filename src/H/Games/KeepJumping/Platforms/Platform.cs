/*
 * Pooled path tile that rises into place, later sinks away and returns itself to the pool.
 * PlaySpawnAnimation drops it 10 to 15 units below the generator's current height and tweens it
 * up, firing OnShow at the end; unanimated calls fire OnShow at once. Removal starts in one of
 * three ways: the player steps past it, the player leaves its trigger, or, when automatic removal
 * is off, it goes out of view. Removal waits a random delay, sinks the tile, fires OnHide, returns
 * any child jump ring and then the tile itself.
 */
using System.Collections;
using DG.Tweening;
using H.Games.KeepJumping.Controllers;
using H.Games.KeepJumping.Extensions;
using H.Games.KeepJumping.Pool;
using H.Games.KeepJumping.Utilities;
using MinMaxRange = H.Games.KeepJumping.Utilities.MinMaxRange;
using UnityEngine;
using UnityEngine.Events;

namespace H.Games.KeepJumping.Platforms
{
    public class Platform : MonoBehaviour, IPoolObject
    {
        private const float SPAWN_Y_POSITION_MIN = -15;
        private const float SPAWN_Y_POSITION_MAX = -10;
		
        public UnityEvent OnShow;
        public UnityEvent OnPlayerPass;
        public UnityEvent OnHide;

        [SerializeField] protected MinMaxRange.MinMaxFloat despawnAnimationTime = new MinMaxRange.MinMaxFloat(0.5f, 1f);

        [SerializeField] private bool despawnAutomatically = true;
        [SerializeField] protected MinMaxRange.MinMaxFloat spawnAnimationTime = new MinMaxRange.MinMaxFloat(0.5f, 1f);
        [SerializeField] protected MinMaxRange.MinMaxFloat timeToDespawn = new MinMaxRange.MinMaxFloat(1f, 2f);

        /// <summary>
        /// Rounds world x and z into a grid cell, so the vector's y holds world z.
        /// </summary>
        public IntVector Position => new IntVector(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.z));
        
        public bool IsActive { get; private set; }
        public void Refresh()
        {
            // Clearing listeners stops gem spawners and other handlers from a previous use from
            // firing on the reused tile.
            OnShow.RemoveAllListeners();
            OnHide.RemoveAllListeners();
            OnPlayerPass.RemoveAllListeners();
            
            IsActive = true;
        }

        private void OnEnable()
        {
            if (despawnAutomatically)
            {
                GameMaster.Player.Movement.OnMakeStep += TryDespawn;
            }
        }

        private void OnDisable()
        {
            // The GameMaster null check skips unsubscribing during teardown.
            if (despawnAutomatically && KeepJumpingSingleton<GameMaster>.Instance != null)
            {
                GameMaster.Player.Movement.OnMakeStep -= TryDespawn;
            }
        }

        private void OnBecameInvisible()
        {
            if (despawnAutomatically) return;
            Despawn();
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                OnPlayerPass?.Invoke();
                Despawn();
            }
        }

        private void TryDespawn(Vector3 playerPosition)
        {
            // Despawns only once the player is beyond the tile on both x and z.
            if (playerPosition.x > Position.x)
            {
                if (playerPosition.z > Position.y)
                {
                    Despawn();
                }
            }
        }

        public virtual void PlaySpawnAnimation(bool animated)
        {
            if (!animated)
            {
                OnPlatformShowed();
                return;
            }
            transform.DOKill(true);
            transform.position = new Vector3(transform.position.x, GetSpawningPosition(), transform.position.z);
            // SetUpdate(true) makes the rise run on unscaled time, so it still plays when the time
            // scale is slowed or zero.
            transform.DOMoveY(GameMaster.LevelGenerator.PlatformHeight, spawnAnimationTime.GetRandomValue()).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(OnPlatformShowed);
        }


        protected void OnPlatformShowed()
        {
            OnShow?.Invoke();
        }

        private void Despawn()
        {
            // IsActive makes removal happen once, whichever trigger comes first; Refresh sets it
            // back.
            if (!IsActive) return;
            IsActive = false;
            StartCoroutine(DespawnWithDelay(timeToDespawn.GetRandomValue()));
        }

        private IEnumerator DespawnWithDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            // Kills without completing, so a rise still running stops where it is before the sink
            // starts.
            transform.DOKill();
            transform.DOMoveY(GetSpawningPosition(), despawnAnimationTime.GetRandomValue()).SetEase(Ease.InSine).OnComplete(Hide);
        }
        
        protected void Hide()
        {
            OnHide?.Invoke();
            // The ring is returned to the pool separately, before the platform is deactivated,
            // while it can still be found among the active children.
            DespawnJumpRing();
            gameObject.Deactivate();
            KeepJumpingSingleton<ObjectPool>.Instance.Despawn(gameObject);
        }

        private void DespawnJumpRing()
        {
            JumpRing jumpRing = gameObject.GetComponentInChildren<JumpRing>();
            if (jumpRing != null)
            {
                KeepJumpingSingleton<ObjectPool>.Instance.Despawn(jumpRing.gameObject);
            }
        }

        protected float GetSpawningPosition()
        {
            // The float Random.Range includes both ends, giving a point 10 to 15 units below the
            // current height.
            return GameMaster.LevelGenerator.PlatformHeight + Random.Range(SPAWN_Y_POSITION_MIN, SPAWN_Y_POSITION_MAX);
        }
    }
}
