/*
 * Receives pointer-down events from the UI event system. Unless blocked, it reports the tap to
 * HApi, turns the player and passes the screen position to OnTap subscribers.
 */
using System;
using CalsaLio.API;
using H.Games.KeepJumping.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;

namespace H.Games.KeepJumping.Controllers
{
    public class InputController : KeepJumpingSingleton<InputController>, IPointerDownHandler
    {
        private bool isBlocking;
        public Action<Vector3> OnTap;

        public void OnPointerDown(PointerEventData eventData)
        {
            // GameMaster blocks input on game start and game over. While blocked, there is no tap
            // count, turn or OnTap.
            if (isBlocking)
            {
                return;
            }

            HApi.RegisterTap();
            GameMaster.Player.Movement.Turn();
            OnTap?.Invoke(eventData.position);
        }

        public void BlockInput()
        {
            isBlocking = true;
        }

        public void UnblockInput()
        {
            isBlocking = false;
        }
    }
}
