/*
 * Maps layer types to Unity layer indices and single-bit masks. The names are resolved through
 * LayerMask.NameToLayer once, on first use, and reused after that.
 */
using H.Games.KeepJumping.Enums;
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.KeepJumping.Utilities
{
    public static class LayerConverter
    {
        private static readonly Dictionary<LayerType, string> layerNames = new Dictionary<LayerType, string>()
        {
            {LayerType.Platform, "Layer1"},
            {LayerType.Gap, "Layer2"},
            {LayerType.Player, "Layer3"},
            {LayerType.Gems, "Layer4"},
            {LayerType.Particle, "Layer5"},
            {LayerType.JumpButton, "Layer6"},
            {LayerType.Environment, "Layer7"}
        };

        private static Dictionary<LayerType, int> layerIds;

        private static void InitializeLayerIds()
        {
            layerIds = new Dictionary<LayerType, int>(layerNames.Count);

            foreach (KeyValuePair<LayerType, string> layerName in layerNames)
            {
                layerIds.Add(layerName.Key, LayerMask.NameToLayer(layerName.Value));
            }
        }

        /// <summary>
        /// A type missing from layerNames throws KeyNotFoundException. A name that isn't defined as
        /// a layer in the project resolves to -1.
        /// </summary>
        public static int GetLayerId(LayerType type)
        {
            if (layerIds == null)
            {
                InitializeLayerIds();
            }

            return layerIds[type];
        }

        public static int GetLayerMask(LayerType type)
        {
            // For example, layer index 8 gives 1 << 8 = 256.
            return 1 << GetLayerId(type);
        }
    }
}
