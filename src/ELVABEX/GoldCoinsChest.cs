/*
 * A chest that grants experience once a Player-tagged hero stands in its trigger and stops moving.
 * The trigger callbacks only track which hero is inside. Update does the one-time collection, with
 * isCollected preventing repeats, and then raises OnChestCollected.
 */
using System;
using UnityEngine;
using Pixelplacement;
using MEC;

namespace ELVABEX
{
    public class GoldCoinsChest : MonoBehaviour
    {
        public event EventHandler OnChestCollected;
        public int ExpAmt = 200;
        public bool DoDeleteAfterCollect = true;
        public GameObject CollectEffect;

        private Hero hitHero;
        Vector3 offset = new Vector3(0, -2f, 0);
        Vector3 effectOffset = new Vector3(0, 1f, 0);
        bool isCollected;
        void Update()
        {
            if (hitHero == null)
                return;

            // Collection waits until the hero has finished moving, so passing through without
            // stopping collects nothing.
            if (hitHero.isMoving)
                return;

            if (!isCollected)
            {
                Animation anim = gameObject.GetComponent<Animation>();
                if (anim != null)
                {
                    anim.Play();
                }

                hitHero.GainedExp += ExpAmt;

                SoundManager.Instance.PlayLevelUpSound();

                if (CollectEffect != null)
                {
                    GameObject eff = Instantiate(CollectEffect, hitHero.transform.position, hitHero.transform.rotation);
                }

                if (DoDeleteAfterCollect == true)
                {
                    // Moved 2 units down so the chest sinks out of view during the 0.5-second
                    // destroy delay.
                    gameObject.transform.position += offset;
                    Destroy(gameObject, 0.5f);
                }
                isCollected = true;
                GuiController.Instance.NumOfChestCollected++;
                if(OnChestCollected != null)
                {
                    // Raised with null event args, after the collected-chest count has been
                    // increased.
                    OnChestCollected.Invoke(this, null);
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == "Player")
            {
                hitHero = null;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Player")
            {
                hitHero = other.gameObject.GetComponent<Hero>();
            }
        }
    }
}
