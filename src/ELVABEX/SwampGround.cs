/*
 * Marks its cell as swamp ground through SetCellFlag, sets a duration of 1 at start, and
 * subscribes to the grid's turn-start event so the ground effect is removed when the next turn
 * starts.
 */
using DG.Tweening.Plugins.Options;
using DG.Tweening;
using UnityEngine;

namespace ELVABEX
{
    public class SwampGround : GroundEffect
    {
        public Cell SwampGroundCell;
        private void Start()
        {
            Pixelplacement.Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
            Duraton = 1;
        }
        private void CellGrid_TurnStarted(object sender, System.EventArgs e)
        {           
            RemoveGroundEffect();
        }
        public override void SetCellFlag()
        {
            base.SetCellFlag();
            Cell.groundEffectType = GroundEffectType.Swamp;
        }
    }
}
