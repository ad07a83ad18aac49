/*
 * Removes its object once its particles are done. On each enable a coroutine checks every half
 * second, then deactivates the object when OnlyDeactivate is set, so it can be reused, or destroys
 * it otherwise.
 */
using System.Collections;
using UnityEngine;

namespace H.Games.KeepJumping.Effects
{
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleDestructor : MonoBehaviour {
    
        [SerializeField] private bool OnlyDeactivate;

        private ParticleSystem particle;

        void Awake()
        {
            particle = GetComponent<ParticleSystem>();
        }

        void OnEnable()
        {
            StartCoroutine(CheckIfAlive ());
        }

        IEnumerator CheckIfAlive ()
        {
            while(true)
            {
                yield return new WaitForSeconds(0.5f);
                // IsAlive(true) also counts child particle systems, so the object stays until
                // every child has finished.
                if(!particle.IsAlive(true))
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
