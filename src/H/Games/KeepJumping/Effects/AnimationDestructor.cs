/*
 * Removes its object once the Animation on it stops. On each enable a coroutine checks isPlaying
 * every half second. It then deactivates the object when OnlyDeactivate is set, so it can be
 * reused, or destroys it otherwise.
 */
using System.Collections;
using UnityEngine;

namespace H.Games.KeepJumping.Effects
{
    [RequireComponent(typeof(Animation))]
    public class AnimationDestructor : MonoBehaviour
    {
        private Animation anim;

        [SerializeField] private bool OnlyDeactivate;
        
        private void Awake()
        {
            anim = GetComponent<Animation>();
        }

        private void OnEnable()
        {
            StartCoroutine(CheckIfAlive());
        }

        private IEnumerator CheckIfAlive()
        {
            while (true)
            {
                // This runs on scaled time: the first check comes 0.5 s after enable, and no check
                // runs while timeScale is 0.
                yield return new WaitForSeconds(0.5f);
                if (!anim.isPlaying)
                {
                    if (OnlyDeactivate)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        Destroy(gameObject);
                    }

                    break;
                }
            }
        }
    }
}
