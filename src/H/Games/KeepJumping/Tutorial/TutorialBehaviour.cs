/*
 * Fades a set of UI graphics in whenever the object is enabled, then loops its Animation on
 * unscaled time while it is shown. Hide fades the graphics out and then deactivates the object.
 * Awake records each graphic's starting colour so that every enable restores it before the
 * fade-in. Only one fade sequence exists at a time, and all timing ignores Time.timeScale, so it
 * keeps going during slow motion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace H.Games.KeepJumping.Tutorial
{
    [RequireComponent(typeof(Animation))]
    public class TutorialBehaviour : MonoBehaviour
    {
        [SerializeField] private float fadeTime = .5f;
        
        [SerializeField] private List<MaskableGraphic> tutorialComponents;
        /// <summary>
        /// Matches tutorialComponents by index and is filled once, in Awake.
        /// </summary>
        private List<Color> tutorialComponentsColors = new List<Color>();

        private bool isActive;

        private Animation anim;
        private Sequence fadeSequence;

        /// <summary>
        /// Callback for the current fade-out, called after the object is deactivated.
        /// </summary>
        private Action OnHide;

        private void Awake()
        {
            anim = GetComponent<Animation>();
            
            if (anim == null)
            {
                gameObject.SetActive(false);
            }

            for (int i = 0; i < tutorialComponents.Count; i++)
            {
                tutorialComponentsColors.Add(tutorialComponents[i].color);
            }
        }

        private void OnEnable()
        {
            ResetGraphicAlpha();
            Show();
        }

        private void ResetGraphicAlpha()
        {
            for (int i = 0; i < tutorialComponents.Count; i++)
            {
                MaskableGraphic component = tutorialComponents[i];
                component.color = tutorialComponentsColors[i];
            }
        }

        private void Show()
        {
            isActive = true;
            FadeIn();
        }

        public void Hide(Action onHide = null)
        {
            isActive = false;
            // A fade-out still running completes first, so it calls its own callback.
            fadeSequence.Kill(true);
            OnHide = onHide;
            FadeOut();
        }

        private void FadeIn()
        {
            Fade(true, Play);
        }

        private void FadeOut()
        {
            Fade(false, Deactivate);
        }

        private void Fade(bool fadeIn, TweenCallback onComplete = null)
        {
            // Kill(true) completes the previous sequence. An interrupted fade-in still starts the
            // animation, and an interrupted fade-out still deactivates the object.
            fadeSequence.Kill(true);
            fadeSequence = DOTween.Sequence();

            fadeSequence.SetUpdate(true);
            
            foreach (MaskableGraphic graphic in tutorialComponents)
            {
                if (fadeIn)
                {
                    // From() starts each graphic at alpha 0 and tweens it back to its restored
                    // colour.
                    fadeSequence.Join(graphic.DOFade(0f, fadeTime).From());
                }
                else
                {
                    fadeSequence.Join(graphic.DOFade(0f, fadeTime));
                }
            }

            fadeSequence.OnComplete(onComplete);
            fadeSequence.Play();
        }

        private void Deactivate()
        {
            gameObject.SetActive(false);
            
            OnHide?.Invoke();
        }

        private void Play()
        {
            StartCoroutine(PlayAnimationUnscaled());
        }

        private IEnumerator PlayAnimationUnscaled()
        {
            anim.Play();

            float currentTime = 0;
            float clipLength = anim.clip.length;
            
            AnimationState animationState = anim[anim.clip.name];
            
            // The loop ends once Hide clears isActive or the clip stops on its own.
            while (anim.isPlaying && isActive)
            {
                // Time is clamped to the clip length. For a 2 s looping clip, the step that
                // reaches 2 shows the last frame and then resets to 0, while a non-looping clip
                // holds its end.
                currentTime = Mathf.Min(clipLength, currentTime + Time.unscaledDeltaTime);
                
                var step = currentTime / clipLength;
                animationState.normalizedTime = step;
                
                if (currentTime >= clipLength && animationState.wrapMode == WrapMode.Loop)
                {
                    currentTime = 0f;
                }

                yield return new WaitForEndOfFrame();
            }

            anim.Stop();
        }
    }
}
