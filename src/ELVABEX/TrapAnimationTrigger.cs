/*
 * Tracks a spear trap's lifetime. Each turn end increments a counter, and once the counter exceeds
 * MaxDuration, or a unit has entered the trigger, the trap is removed from GameManager's trap list
 * and destroyed. TriggerTrap plays the named animation on Spears, and Trap calls PlaySound on the
 * parent AudioSource when a unit dies.
 */
using DG.Tweening;
using MEC;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    public class TrapAnimationTrigger : MonoBehaviour
    {       
        private AudioSource audio;
        private bool isUsed;
        public GameObject Spears;
        public string AnimationName;
        private MyUnit hitUnit;
        private int duration;
        /// <summary>
        /// With the default of 1, the trap survives the first turn end (counter 1) and is destroyed
        /// on the second (counter 2).
        /// </summary>
        public int MaxDuration = 1;
        private void Start()
        {
            Pixelplacement.Singleton<InputManager>.Instance.HeroActionFinished += Instance_HeroActionFinished;
            Pixelplacement.Singleton<GuiController>.Instance.CellGrid.TurnEnded += CellGrid_TurnEnded;
            audio = GetComponentInParent<AudioSource>();
        }

        private void Instance_HeroActionFinished(object sender, System.EventArgs e)
        {
           
        }

        private void CellGrid_TurnEnded(object sender, System.EventArgs e)
        {
            // The handler stays subscribed after Destroy, and Unity's equality reports a destroyed
            // object as null, so this check stops a destroyed trap from running.
            if (this == null)
            {
                return;
            }
            if (gameObject == null)
            {
                return;
            }
            duration++;
          
            if (duration > MaxDuration || isUsed)
            {
                Pixelplacement.Singleton<GameManager>.Instance.Traps.Remove(gameObject);
                Destroy(gameObject);
            }
        }

        public void TriggerTrap()
        {
            if (Spears == null)
            {
                return;
            }
            Animation animation = Spears.GetComponent<Animation>();
            if (animation == null)
            {
                return;
            }
            animation.Play(AnimationName);            
        }

        public void PlaySound()
        {
            if(audio!= null)
            {
                audio.Play();
            }
        }

        private void OnTriggerExit(Collider other)
        {
            
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Player" || other.gameObject.tag == "Enemy")
            {
                hitUnit = other.gameObject.GetComponent<MyUnit>();
                if (hitUnit == null)
                {
                    return;
                }           
                if (Spears == null)
                {
                    return;
                }
                if (Spears.GetComponent<Animation>()== null)
                {
                    return;
                }
                // Marked used only when a Player or Enemy unit enters and the spears can animate;
                // the trap is then destroyed at the next turn end.
                isUsed = true;
              
            }
        }

       
    }
}
