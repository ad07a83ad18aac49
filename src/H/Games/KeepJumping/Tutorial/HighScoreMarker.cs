/*
 * Marker whose Hide only deactivates its GameObject.
 */
using H.Games.KeepJumping.Extensions;
using UnityEngine;

namespace H.Games.KeepJumping.Tutorial
{
    public class HighScoreMarker : MonoBehaviour
    {

        public void Hide()
        {
            gameObject.Deactivate();
        }
    }
}
