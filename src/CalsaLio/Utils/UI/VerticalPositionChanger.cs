using strange.extensions.mediation.impl;
using UnityEngine;

namespace CalsaLio.Utils.UI
{
    /// <summary>
    /// Moves its object up and remembers the total offset, so the move can be undone.
    /// </summary>
    public class VerticalPositionChanger : View
    {
        private float offset;

        public void MoveVerticalBy(float height)
        {
            transform.position += Vector3.up * height;
            offset += height;
        }

        public void UndoMovement()
        {
            transform.position -= Vector3.up * offset;
            offset = 0f;
        }
    }
}
