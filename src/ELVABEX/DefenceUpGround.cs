/*
 * Ground effect that marks its cell as DefenceUp, sets Duraton to 1, and removes itself at the
 * next CellGrid turn start.
 */
using DG.Tweening;
using Doozy.Engine.UI;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX
{
    public class DefenceUpGround : GroundEffect
    {
       
        private void Start()
        {
            Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
            Duraton = 1;
        }

        private void CellGrid_TurnStarted(object sender, System.EventArgs e)
        {
            RemoveGroundEffect();
        }

        public override void SetCellFlag()
        {
            // Base flags are set first, then the cell type becomes DefenceUp.
            base.SetCellFlag();
            Cell.groundEffectType = GroundEffectType.DefenceUp;
        }

    }
}
