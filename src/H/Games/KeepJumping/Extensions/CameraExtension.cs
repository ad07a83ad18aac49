/*
 * Computes the world-space box an orthographic camera sees. It is centred on the camera, twice
 * orthographicSize high and height times aspect wide, with zero depth. Example: size 5 and aspect
 * 0.5 give 10 by 5.
 */
using UnityEngine;

namespace H.Games.KeepJumping.Extensions
{
    public static class CameraExtension
    {
        /// <summary>
        ///     Get world props bound for Orthographic camera
        /// </summary>
        public static Bounds OrthographicBounds(this Camera camera)
        {
            var screenAspect = camera.aspect;
            var cameraHeight = camera.orthographicSize * 2;
            return new Bounds(
                camera.transform.position,
                new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
        }
    }
}
