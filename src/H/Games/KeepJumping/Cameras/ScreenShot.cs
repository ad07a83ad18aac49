/*
 * Saves a screenshot when K is pressed. The file name uses a random number from 0 to 99999, so
 * names can repeat.
 */
using UnityEngine;

namespace H.Games.KeepJumping.Cameras
{
    public class ScreenShot : MonoBehaviour
    {
        private int index;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.K))
            {
                ScreenCapture.CaptureScreenshot($"Screenshot_{Random.Range(0, 100000)}.png");
                index++;
            }
        }
    }
}
