/*
 * Keeps a set of hostage units unable to move until a collider tagged Player enters this trigger,
 * then frees them in a one-time rescue. Start locks each non-null hostage. OnTriggerEnter raises
 * HostageSaved, starts a MEC coroutine that moves camera focus, and unlocks every hostage while
 * linking it to the rescuing hero and showing rescue effects.
 */
using System;
using System.Collections.Generic;
using MEC;
using Pixelplacement;
using UnityEngine;
using UnityEngine.SceneManagement;
using I2.Loc;
using DG.Tweening;

namespace ELVABEX
{
    public class HostageTrigger : MonoBehaviour
    {
        private bool isHostageSaved;
        private GameObject player;
        private Transform target;
        private SmoothFollow smoothFollow;
        public MyUnit[] HostageArray;
        private float doorOpenWaitTime = 3f;
        private bool isTriggered;
        public WithdrawTriggerPoint WithdrawTriggerPoint;

        public event EventHandler HostageSaved;

        private void Start()
        {
            if (HostageArray == null) return;
            if (HostageArray.Length == 0) return;
            foreach (var hostage in HostageArray)
            {
                if (hostage == null) continue;
                hostage.IsMovable = false;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            isTriggered = true;
            player = other.gameObject;
            if (other.gameObject.tag == "Player")
            {
                // The rescue runs at most once; later entries by the player stop here.
                if (isHostageSaved) return;
                isHostageSaved = true;


                HostageSaved?.Invoke(this, null);

                if (WithdrawTriggerPoint != null)
                {
                    // The camera sequence starts only when a withdraw point is assigned; the
                    // hostages below are freed either way.
                    Timing.RunCoroutine(MoveToWithDrawPoint(WithdrawTriggerPoint.gameObject));
                }

                foreach (var hostage in HostageArray)
                {
                    if (hostage == null) continue;
                    hostage.IsMovable = true;
                    var hostageScript = hostage.GetComponent<Hostage>();
                    if (hostageScript != null)
                    {
                        // Hostage components get the rescuer's Hero; units without one are still
                        // unlocked and still get the effects.
                        hostageScript.HeroWhoSaveMe = player.GetComponent<Hero>();
                    }

                    GuiController.Instance.ShowHostageSaveEffect(hostage.transform.position);
                    GuiController.Instance.ShowFloatingText("Follow me!", Color.white, player.GetComponent<MyUnit>(), 0);
                    GuiController.Instance.ShowFloatingText("Thank you!", Color.white, hostage, 3);
                }
            }
        }

        private IEnumerator<float> MoveToWithDrawPoint(GameObject withdrawTriggerPoint)
        {
            if (withdrawTriggerPoint == null)
            {
                yield return Timing.WaitForOneFrame;
            }

            withdrawTriggerPoint.gameObject.SetActive(true);

            GuiController.Instance.SetCameraTarget(withdrawTriggerPoint);

            // Focus stays on the withdraw point for 3 seconds, then moves to the first entry of
            // HostageArray.
            yield return Timing.WaitForSeconds(3);

            if (HostageArray != null && HostageArray.Length > 0)
            {
                GuiController.Instance.SetCameraTarget(HostageArray[0].gameObject);
            }
        }
    }
}
