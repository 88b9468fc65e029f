/*
 * Ground effect that tags its cell as HealthUp and lasts one turn. Start hooks the grid's turn
 * start and sets Duraton to 1.
 */
using UnityEngine;
using DG.Tweening;
using Pixelplacement;

namespace ELVABEX
{
    public class HealthUpGround : GroundEffect
    {
        // Start is called before the first frame update
        void Start()
        {
            Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
            Duraton = 1;
        }

        /// <summary>
        /// The next turn start calls RemoveGroundEffect.
        /// </summary>
        private void CellGrid_TurnStarted(object sender, System.EventArgs e)
        {
            RemoveGroundEffect();
        }

        public override void SetCellFlag()
        {
            base.SetCellFlag();
            this.Cell.groundEffectType = GroundEffectType.HealthUp;
        }
    }
}
