/*
 * Saves PNG screenshots of the main camera at several store resolutions when K is pressed. Awake
 * creates a Screenshots folder next to the data folder and finds the gameplay and window canvases.
 * MakeScreenshots moves both canvases into camera space, captures each resolution, moves them back
 * to overlay and then increases the batch number used in the file names. Each capture resizes the
 * canvases, renders the camera into a new render texture, reads it into a Texture2D, writes the
 * PNG and frees both textures.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalsaLio.GameplayUI;
using CalsaLio.Windows.Factory;
using UnityEngine;
using UnityEngine.UI;

namespace H.Games.KeepJumping.Screenshots
{
    public class ScreenshotMaker : MonoBehaviour
    {
        private enum ScreenshotType
        {
            iPhone,
            iPad,
            iPhoneX,
            GP,
        }

        /// <summary>
        /// This is the reference canvas height. The UI is always laid out 1080 units tall, and only
        /// its width follows the aspect ratio.
        /// </summary>
        private const int CANVAS_SCALER_RES_Y = 1080;

        /// <summary>
        /// Pixel size for each screenshot type. GP and iPhone share a size but are written to
        /// separate files.
        /// </summary>
        private readonly Dictionary<ScreenshotType, Vector2> resolutions = new Dictionary<ScreenshotType, Vector2>
        {
            {ScreenshotType.GP, new Vector2(1242, 2208)},
            {ScreenshotType.iPhone, new Vector2(1242, 2208)},
            {ScreenshotType.iPad, new Vector2(2048, 2732)},
            {ScreenshotType.iPhoneX, new Vector2(1125, 2436)}
        };

        private string directory;

        private Canvas gameplayCanvas;
        /// <summary>
        /// Zero-padded batch number in the file names. Because it grows after every batch, a second
        /// batch in the same session doesn't overwrite the first.
        /// </summary>
        private int index = 1;

        private Canvas windowsCanvas;

        private void Awake()
        {
            directory = string.Format(Directory.GetParent(Application.dataPath) + "/Screenshots");
            Directory.CreateDirectory(directory);

            GetFrameworkUI();
        }

        /// <summary>
        /// Both canvases come from the framework's scenes: the gameplay UI canvas under the
        /// GameplayUIContextView and the windows canvas named "WindowCanvas".
        /// </summary>
        private void GetFrameworkUI()
        {
            var gameplayUIContextView = FindObjectOfType<GameplayUIContextView>();
            gameplayCanvas = gameplayUIContextView != null ? gameplayUIContextView.GetComponentInChildren<Canvas>() : null;
            windowsCanvas = FindObjectsOfType<Canvas>().FirstOrDefault(canvas => canvas.name == WindowFactory.WINDOW_CANVAS_NAME);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.K))
            {
                MakeScreenshots();
            }
        }

        public void MakeScreenshots()
        {
            // Overlay canvases are drawn after cameras and would be missing from the Camera.Render
            // output, so both are switched to camera space for the capture.
            ChangeGUISpace(RenderMode.ScreenSpaceCamera);

            foreach (var resolution in resolutions)
            {
                CaptureScreenshot(resolution.Key, resolution.Value);
            }

            ChangeGUISpace(RenderMode.ScreenSpaceOverlay);

            index++;
        }

        private void ChangeGUISpace(RenderMode renderMode)
        {
            gameplayCanvas.renderMode = renderMode;
            windowsCanvas.renderMode = renderMode;

            gameplayCanvas.worldCamera = Camera.main;
            windowsCanvas.worldCamera = Camera.main;

            Canvas.ForceUpdateCanvases();
        }

        private void CaptureScreenshot(ScreenshotType type, Vector2 resolution)
        {
            AdjustCameraSize(resolution);
            AdjustFrameworkGUI(resolution);

            var renderTexture = new RenderTexture((int) resolution.x, (int) resolution.y, 24);
            var image = new Texture2D((int) resolution.x, (int) resolution.y, TextureFormat.RGB24, false);

            // ReadPixels copies from the active render texture, so that texture must be both
            // active and the camera target before rendering.
            RenderTexture.active = renderTexture;
            Camera.main.targetTexture = renderTexture;
            Camera.main.Render();

            image.ReadPixels(new Rect(0, 0, (int) resolution.x, (int) resolution.y), 0, 0);
            SaveScreenshot(GetScreenShotName(type), image);
            Destroy(image);

            Clear(renderTexture);
        }

        private void AdjustCameraSize(Vector2 resolution)
        {
        }

        private void AdjustFrameworkGUI(Vector2 resolution)
        {
            // For the iPad's 2048x2732, delta is 1080/2732 ≈ 0.395 and the canvas becomes about
            // 810 by 1080. For 1242x2208 it is about 607 by 1080.
            float delta = CANVAS_SCALER_RES_Y / resolution.y;

            RectTransform gameplayTransform = gameplayCanvas.GetComponent<RectTransform>();
            RectTransform windowsCanvasTransform = windowsCanvas.GetComponent<RectTransform>();

            gameplayTransform.sizeDelta = new Vector2(delta * resolution.x, CANVAS_SCALER_RES_Y);
            windowsCanvasTransform.sizeDelta = new Vector2(delta * resolution.x, CANVAS_SCALER_RES_Y);

            // Layouts are rebuilt at once so the new size is used by this frame's render rather
            // than the next one.
            LayoutRebuilder.ForceRebuildLayoutImmediate(windowsCanvasTransform);
            LayoutRebuilder.ForceRebuildLayoutImmediate(gameplayTransform);

            Canvas.ForceUpdateCanvases();
        }

        private void SaveScreenshot(string filename, Texture2D screenShot)
        {
            byte[] bytes = screenShot.EncodeToPNG();

            File.WriteAllBytes(filename, bytes);

            Debug.LogFormat("Screenshot created: {0}", filename);
        }

        private static void Clear(RenderTexture renderTexture)
        {
            Camera.main.targetTexture = null;
            RenderTexture.active = null;
            // Each capture allocates a new RenderTexture, which is released here. The Texture2D is
            // destroyed by the caller once it is saved.
            Destroy(renderTexture);
        }

        private string GetScreenShotName(ScreenshotType type)
        {
            // For example, index 3 and type iPad give Screen_iPad_03.png inside the folder.
            return string.Format("{0}/Screen_{1}_{2}.png",
                directory,
                type,
                index.ToString("00"));
        }
    }
}
