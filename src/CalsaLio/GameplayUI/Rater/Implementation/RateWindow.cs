/*
 * Window subclass with no added members, giving the rate dialog its own type.
 */
using CalsaLio.Windows;
using UnityEngine;

namespace CalsaLio.GameplayUI.Rater.Implementation
{
    public class RateWindow : Window
    {
    }
}
