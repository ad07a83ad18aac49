/*
 * Returns the parent object to the pool once this object is no longer seen by any camera, so it
 * needs a parent.
 */
using H.Games.KeepJumping.Pool;
using H.Games.KeepJumping.Utilities;
using UnityEngine;

namespace H.Games.KeepJumping.Platforms
{
    public class HidePlatform : MonoBehaviour {

        private void OnBecameInvisible()
        {
            KeepJumpingSingleton<ObjectPool>.Instance.Despawn(transform.parent.gameObject);
        }
    }
}
