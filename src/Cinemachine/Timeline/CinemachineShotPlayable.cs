/*
 * Playable behaviour that holds the virtual camera for one timeline shot.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Cinemachine.Timeline
{
	sealed class CinemachineShotPlayable : PlayableBehaviour
    {
        public CinemachineVirtualCameraBase VirtualCamera;
    }
}
