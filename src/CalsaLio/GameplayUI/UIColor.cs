/*
 * View whose color type is chosen in the inspector. SetColor paints the required Graphic
 * component, then raises OnChangeColor with the same color so listeners can follow it.
 * UIColorMediator supplies the color from the view config.
 */
using System;
using CalsaLio.GameplayUI.Config;
using CalsaLio.Utils.Extensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using GameplayUIColorType = CalsaLio.GameplayUI.Config.GameplayUIColorType;

namespace CalsaLio.GameplayUI
{
    [RequireComponent(typeof(Graphic))]
    public class UIColor : View
    {
        [SerializeField]
        private GameplayUIColorType type;
        public GameplayUIColorType Type => type;
        public event UnityAction<Color> OnChangeColor;

        public void SetColor(Color color)
        {
            // RequireComponent guarantees a Graphic exists on this object for this lookup.
            var graphic = GetComponent<Graphic>();
            graphic.color = color;
            OnChangeColor.Dispatch(color);
        }
    }
}
