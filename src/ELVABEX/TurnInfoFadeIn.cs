using TMPro;
using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// The turn banner ("Enemy Turn" and the like); GuiController shows and hides its canvas.
    /// </summary>
    public class TurnInfoFadeIn : MonoBehaviour
    {
        public TMP_Text TurnInfoText;

        public void ShowTurnInfo(string turnInfo)
        {
            if (TurnInfoText != null)
            {
                TurnInfoText.text = turnInfo;
            }
        }
    }
}
