/*
 * Chromakey target for a Renderer: it swaps the material's shader to a single-color shader tinted
 * with the key color, and back to the original shader when chromakey is off.
 */
using UnityEngine;

namespace CalsaLio.API.Utils.Chromakey
{
    public class ChromakeyRenderer : ChromakeyComponent
    {
        private const string SINGLE_COLOR_SHADER_NAME = "Dorrania/CalsaLio/SingleColor";

        private Renderer targetRenderer;
        private Shader chromakeyShader;
        private Shader selfShader;

        protected override void Init()
        {
            // The shader is looked up by name at runtime. If it is not found, Init returns before
            // isInitialized is set, so the component never subscribes.
            chromakeyShader = Shader.Find(SINGLE_COLOR_SHADER_NAME);
            
            if (chromakeyShader == null)
            {
                Debug.LogErrorFormat("Shader {0} was not found. Make sure it is referenced somewhere in the project", SINGLE_COLOR_SHADER_NAME);
                return;
            }

            targetRenderer = GetComponent<Renderer>();

            if (targetRenderer != null)
            {
                // The original shader is saved from the renderer's own material instance, the same
                // instance that Switch edits later.
                selfShader = targetRenderer.material.shader;
            }
            else
            {
                Debug.LogErrorFormat("Can't find any Renderer at {0} game object", name);
                return;
            }

            isInitialized = true;
        }

        protected override void Switch(Color color, bool isEnabled)
        {
            var material = targetRenderer.material;

            if (isEnabled)
            {
                material.shader = chromakeyShader;
                // The color is written again on every enable, so each state change retints the
                // material.
                material.SetColor("_SingleColor", color);
            }
            else
            {
                material.shader = selfShader;
            }
        }
    }
}
