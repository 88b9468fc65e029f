/*
 * Shows a right-pointing arrow until the linked HostageTrigger raises HostageSaved, then swaps to
 * the left arrow. Start shows the right arrow, hides the left one and subscribes, and both Show
 * methods ignore unassigned arrows.
 */
using System;
using UnityEngine;

namespace ELVABEX
{
    public class IndicatorArrow : MonoBehaviour
    {
        public GameObject RightArrow;
        public GameObject LeftArrow;

        public HostageTrigger TargetHostage;

        // Start is called before the first frame update
        void Start()
        {

            if (RightArrow != null)
            {
                ShowRightArrow(true);
            }

            if (LeftArrow != null)
            {
                LeftArrow.SetActive(false);
            }

            if (TargetHostage != null)
            {
                TargetHostage.HostageSaved += Hostage_HostageSaved;
            }
        }

        /// <summary>
        /// Only swaps visibility, so repeated HostageSaved events leave the same state.
        /// </summary>
        private void Hostage_HostageSaved(object sender, EventArgs e)
        {
            ShowLeftArrow(true);
            ShowRightArrow(false);
        }

        public void ShowRightArrow(bool doShow)
        {
            if (RightArrow != null)
            {
                RightArrow.SetActive(doShow);
            }
        }

        public void ShowLeftArrow(bool doShow)
        {
            if (LeftArrow != null)
            {
                LeftArrow.SetActive(doShow);
            }
        }
    }
}
