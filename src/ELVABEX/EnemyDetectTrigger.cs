/*
 * Opens coffins that enter this trigger and wakes the enemy owning each coffin after a short
 * delay. Any non-Player object carrying an OpenableCoffin counts, and its enemy is the MyUnit on
 * the coffin's grandparent.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;

namespace ELVABEX
{
    public class EnemyDetectTrigger : MonoBehaviour
    {
        private Animator anim;
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag != "Player")
            {
                OpenableCoffin coffin = other.gameObject.GetComponent<OpenableCoffin>();
                if (coffin != null)
                {
                    // A coffin without a grandparent is neither opened nor tied to an enemy.
                    if (coffin.transform.parent == null)
                        return;
                    if (coffin.transform.parent.parent == null)
                        return;
                    MyUnit enemy = coffin.transform.parent.parent.GetComponent<MyUnit>();
                    if (enemy != null)
                    {
                        Timing.RunCoroutine(EnemyGetup(enemy));
                    }
                    coffin.Open();
                }
            }
        }

        IEnumerator<float> EnemyGetup(MyUnit enemy)
        {
            // Integer Random.Range excludes its maximum, so the delay is 2 seconds.
            float delay = Random.Range(2, 3);
            yield return Timing.WaitForSeconds(delay);
            // The DoGetup check fires the Getup trigger at most once per enemy, even if several
            // coffins or triggers start this coroutine.
            if (!enemy.DoGetup)
            {
                anim = enemy.GetComponentInChildren<Animator>();
                if (anim != null)
                {
                    anim.SetTrigger("Getup");
                }

            }
            enemy.DoGetup = true;
        }
    }
}
