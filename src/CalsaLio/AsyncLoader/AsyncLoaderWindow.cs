/*
 * Loading overlay window whose show and hide animation fades the CanvasGroup that RequireComponent
 * guarantees on the same object.
 */
using CalsaLio.Windows;
using UnityEngine;

namespace CalsaLio.AsyncLoader
{
    [RequireComponent(typeof(CanvasGroup))]
    public class AsyncLoaderWindow : Window
    {
        protected override IWindowAnimation GetAnimation()
        {
            return new AsyncLoaderWindowAnimation(GetComponent<CanvasGroup>());
        }
    }
}
