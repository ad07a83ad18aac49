/*
 * Platform variant that always rises, whatever the animated flag says, from below the level height
 * to its own TargetPositionY on a linear ease, then fires OnShow; TargetPositionY must be set
 * before the call.
 */
using DG.Tweening;
using H.Games.KeepJumping.Controllers;
using UnityEngine;

namespace H.Games.KeepJumping.Platforms
{
    public class EnvironmentPlatform : Platform
    {
        public float TargetPositionY { get; set; }

        public override void PlaySpawnAnimation(bool animated)
        {
            transform.DOKill(true);
            transform.position = new Vector3(transform.position.x, GetSpawningPosition(), transform.position.z);
            transform.DOMoveY(TargetPositionY, spawnAnimationTime.GetRandomValue()).SetEase(Ease.Linear).OnComplete(OnPlatformShowed);
        }
    }
}
