/*
 * Pulses a UI element on hover by scaling it up and back, and restores its scale when the pointer
 * leaves or clicks; a click also plays the menu click sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;

using DG.Tweening;
using UnityEngine.UI;

namespace ELVABEX
{
    public class UIControlScaleAnimation : MonoBehaviour, IPointerEnterHandler,    IPointerExitHandler,
            IPointerClickHandler
    {

        Sequence mySequence;
        public float scaleTime = 0.25f;    
        Vector3 defaultScale = new Vector3(1f, 1f, 1f);
        Vector3 toScale = new Vector3(1.2f, 1.2f, 1.2f);
        public int loopCount = 1;

        public void OnPointerEnter(PointerEventData eventData)
        {
            TriggerScaleAnimation();
        }

        public void TriggerScaleAnimation()
        {

            mySequence = DOTween.Sequence();
            // One loop scales to toScale and back, each step taking scaleTime, so with the
            // defaults one pulse lasts 0.5 seconds; loopCount sets how many times it repeats.
            mySequence.Append(transform.DOScale(toScale, scaleTime)).Append(transform.DOScale(defaultScale, scaleTime)).SetLoops(loopCount);
        }

        private void Start()
        {
            // Uses the element's own starting scale, so an element at scale 2 pulses to 2.4 rather
            // than to the field default of 1.2.
            defaultScale = transform.localScale;
            toScale = transform.localScale * 1.2f;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Debug.Log("Exit Button");
            StopScaleTween();
        }

        public void StopScaleTween()
        {
            if(mySequence!= null)
            {
                // Killing the sequence stops it mid-pulse, so a fresh tween returns the element to
                // its starting scale.
                mySequence.Kill();
                transform.DOScale(defaultScale, scaleTime);
            

            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            StopScaleTween();
            Pixelplacement.Singleton<SoundManager>.Instance.PlayMenuButtonClickSound();
        }
    }
}
