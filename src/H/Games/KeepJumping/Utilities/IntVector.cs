/*
 * Serializable pair of integer grid coordinates that converts to a world position.
 */
using UnityEngine;

namespace H.Games.KeepJumping.Utilities
{
    [System.Serializable]
    public struct IntVector
    {
        private const float DEFAULT_PLATFORM_Y_POSITION = 0f;
        
        public int x;
        public int y;

        public IntVector(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public void Set(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public Vector3 ToPositionVector()
        {
            // Grid y becomes world z and the height is fixed at 0, so (3, 5) maps to (3, 0, 5).
            return new Vector3(x, DEFAULT_PLATFORM_Y_POSITION, y);
        }
    }
}
