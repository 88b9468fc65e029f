/*
 * Sets up a rescuable hostage unit and plays its rescue celebration. Start subscribes to the
 * CellGrid's TurnStarted and GameWinned events, copies the hostage reputation value from
 * GameManager into the unit's ReputationEnergyDamageFactor, and turns the hostage to a y rotation
 * of 90 degrees. Cheer waits a random one to three seconds, then plays one of three cheer
 * animations together with one of ten barks picked at random.
 */
using MEC;
using PixelCrushers.DialogueSystem;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    public class Hostage : MonoBehaviour
    {
        [HideInInspector]
        public Hero HeroWhoSaveMe;
        bool isSaved = false;
        // Start is called before the first frame update
        void Start()
        {
            // Both subscriptions go through the GuiController singleton's CellGrid, so it must
            // exist when this Start runs.
            Pixelplacement.Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;

            Pixelplacement.Singleton<GuiController>.Instance.CellGrid.GameWinned += CellGrid_GameWinned;

            var unit = GetComponent<MyUnit>();
            if (unit != null)
            {
                // Skipped when no MyUnit is on the same object.
                unit.ReputationEnergyDamageFactor = Pixelplacement.Singleton<GameManager>.Instance.FetchHostageReputation();
            }

            //let hostage face to right side(y angle 90 degree)
            transform.rotation = Quaternion.Euler(0, 90, 0);
        }

        private void CellGrid_GameWinned(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Returns IEnumerator&lt;float&gt;, MEC's coroutine form, so it runs through MEC's Timing
        /// rather than Unity's StartCoroutine.
        /// </summary>
        public IEnumerator<float> Cheer()
        {

            // Unity's integer Random.Range excludes the upper bound, so randomCheer is 1 to 10 and
            // every value hits a case below.
            int randomCheer = Random.Range(1, 11);

            var mu = GetComponent<MyUnit>();
            // Without a MyUnit the coroutine ends at once, before any delay.
            if (mu == null)
            {
                yield break;
            }

            // Float Random.Range includes both ends, giving a delay from 1 to 3 seconds.
            float delayCheer = Random.Range(1f, 3f);
            yield return Timing.WaitForSeconds(delayCheer);

            // Cases 1 and 4 use Cheer1, case 3 uses Cheer3 and the other seven use Cheer2; each
            // bark line is shown over the unit's transform.
            switch (randomCheer)
            {
                case 1:
                    mu.TriggerAnimation("Cheer1");
                    DialogueManager.BarkString("Thanks for saving us!", mu.transform);
                    break;
                case 2:
                    mu.TriggerAnimation("Cheer2");
                    DialogueManager.BarkString("Hooray!", mu.transform);
                    break;
                case 3:
                    mu.TriggerAnimation("Cheer3");
                    DialogueManager.BarkString("I can go home now!", mu.transform);
                    break;
                case 4:
                    mu.TriggerAnimation("Cheer1");

                    DialogueManager.BarkString("Thank you!", mu.transform);
                    break;
                case 5:
                    mu.TriggerAnimation("Cheer2");
                    DialogueManager.BarkString("You are my hero!", mu.transform);
                    break;
                case 6:
                    mu.TriggerAnimation("Cheer2");
                    DialogueManager.BarkString("I cannot believe it!", mu.transform);
                    break;
                case 7:
                    mu.TriggerAnimation("Cheer2");
                    DialogueManager.BarkString("You made it!", mu.transform);
                    break;
                case 8:
                    mu.TriggerAnimation("Cheer2");
                    DialogueManager.BarkString("You are all my heroes!", mu.transform);
                    break;
                case 9:
                    mu.TriggerAnimation("Cheer2");
                    DialogueManager.BarkString("I don't want to come back here anymore...", mu.transform);
                    break;
                case 10:
                    mu.TriggerAnimation("Cheer2");
                    DialogueManager.BarkString("You are so brave!", mu.transform);
                    break;
            }
        }

        private void CellGrid_TurnStarted(object sender, System.EventArgs e)
        {
        }
    }
}
