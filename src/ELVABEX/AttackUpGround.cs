/*
 * A ground effect that tags its cell as attack-up and calls RemoveGroundEffect every time the cell
 * grid starts a turn.
 */
using UnityEngine;
using Pixelplacement;

namespace ELVABEX
{
    public class AttackUpGround : GroundEffect
    {
        void Start()
        {
            // The handler is attached in Start, so turns begun before Start runs are not seen.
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
            this.Cell.groundEffectType = GroundEffectType.AttackUp;
        }

    }
}
