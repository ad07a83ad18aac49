/*
 * Chromakey target for a Camera: it remembers the camera's own background color at Awake and
 * switches between that color and the key color whenever the chromakey state changes.
 */
using UnityEngine;

namespace CalsaLio.API.Utils.Chromakey
{
    public class ChromakeyCamera : ChromakeyComponent
    {
        private Camera targetCamera;
        private Color selfColor;

        protected override void Init()
        {
            targetCamera = GetComponent<Camera>();

            if (targetCamera != null)
            {
                selfColor = targetCamera.backgroundColor;
            }
            else
            {
                Debug.LogErrorFormat("Can't find any Camera at {0} game object", name);
                return;
            }

            isInitialized = true;
        }

        protected override void Switch(Color color, bool isEnabled)
        {
            // selfColor is captured only once in Init, so background changes made later by other
            // code are undone when chromakey turns off.
            targetCamera.backgroundColor = isEnabled ? color : selfColor;
        }
    }
}
