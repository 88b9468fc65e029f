/*
 * Makes a ground effect that lasts one turn. Start subscribes to the grid's TurnStarted and sets
 * Duraton to 1, and every turn start calls RemoveGroundEffect. SetCellFlag also tags the inherited
 * Cell as Smoke.
 */
using System;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX
{
    public class SmokeGround : GroundEffect
    {
        
        public Cell SmokeGroundCell;

        void Start()
        {
            Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
            Duraton = 1;
        }

        private void CellGrid_TurnStarted(object sender, EventArgs e)
        {
            RemoveGroundEffect();
        }

        public override void SetCellFlag()
        {
            base.SetCellFlag();
            Cell.groundEffectType = GroundEffectType.Smoke;
        }

    }
}
