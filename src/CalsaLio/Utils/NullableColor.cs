using System;
using UnityEngine;

namespace CalsaLio.Utils
{
    /// <summary>
    /// A serializable optional color: Color is null unless hasColor is set.
    /// </summary>
    [Serializable]
    public struct NullableColor
    {
        [SerializeField]
        private bool hasColor;

        [SerializeField]
        private UnityEngine.Color color;

        public UnityEngine.Color? Color => hasColor ? color : (UnityEngine.Color?)null;
    }
}
