/*
 * Component holding a static info string; its OnEnable does nothing.
 */
using UnityEngine;

namespace H.Games.KeepJumping.Utilities
{
    public class ConsoleManager : MonoBehaviour
    {
        private static string info;

        private void OnEnable()
        {
        }
    }
}
