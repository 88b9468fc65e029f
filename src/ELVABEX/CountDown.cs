/*
 * Shows how many turns remain until the next multiple of CountDownNum, refreshed on every CellGrid
 * turn start. The text's parent is shown only if the HUD canvas is active at Start; otherwise it
 * is hidden, though the value keeps updating.
 */
using Pixelplacement;
using System;
using TMPro;
using UnityEngine;


namespace ELVABEX
{
    public class CountDown : MonoBehaviour
    {
        public int CountDownNum;

        public TMP_Text CoundDownText;
        private void Start()
        {
            Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
            if (Singleton<GuiController>.Instance.HudCanvas.isActiveAndEnabled)
            {
                if (CoundDownText != null)
                {
                    CoundDownText.transform.parent.gameObject.SetActive(true);
                }
                UpdateCountDown();
            }
            else
            {
                if(CoundDownText != null)
                {
                    CoundDownText.transform.parent.gameObject.SetActive(false);
                }
            }
           
        }

        private void CellGrid_TurnStarted(object sender, EventArgs e)
        {
            UpdateCountDown();
        }

        private void UpdateCountDown()
        {
            // Guards against a destroyed component that is still subscribed to TurnStarted.
            if (this == null)
                return;
            // CountDownNum must be nonzero, since % by zero throws. With CountDownNum 3, turn 7
            // gives mod 1 and shows 2, and turn 9 gives mod 0 and shows 3.
            int mod = Singleton<GuiController>.Instance.TurnCount % CountDownNum;
            int temp = CountDownNum - mod;
            if (CoundDownText != null)
            {
                CoundDownText.text = temp.ToString();
            }
        }
    }
}
