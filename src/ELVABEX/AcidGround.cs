/*
 * A ground effect that tags its cell as acid and calls RemoveGroundEffect every time the cell grid
 * starts a turn.
 */
using UnityEngine;
using Pixelplacement;

namespace ELVABEX
{
    public class AcidGround : GroundEffect
    {
        public Cell AcidGroundCell;

        void Start()
        {
           Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
            Duraton = 1;
        }
        
        void CellGrid_TurnStarted(object sender, System.EventArgs e)
        {
            RemoveGroundEffect();
        }
        public override void SetCellFlag()
        {
            base.SetCellFlag();
            // Runs after the base flagging, so the acid type is the last value written.
            this.Cell.groundEffectType = GroundEffectType.Acid;

        }
    }
}
