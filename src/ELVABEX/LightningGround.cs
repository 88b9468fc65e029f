/*
 * A ground effect that marks its cell as Lightening and is removed at the next turn start. An
 * ExplosionBarrel-tagged collider entering it explodes. Oil ground entering it is destroyed, and
 * burn fire is shown on the oil's cell.
 */
using System;
using Pixelplacement;
using TigerForge;
using UnityEngine;

namespace ELVABEX
{
    public class LightningGround : GroundEffect
    {
        public Cell LightningGroundCell;

        // Start is called before the first frame update
        void Start()
        {
            GuiController.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
            Duraton = 1;
        }

        private void CellGrid_TurnStarted(object sender, EventArgs e)
        {
            RemoveGroundEffect();
        }

        public override void SetCellFlag()
        {
            // The base flag is set first so the Lightening type overrides it.
            base.SetCellFlag();
            Cell.groundEffectType = GroundEffectType.Lightening;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "ExplosionBarrel")
            {
                var barrel = other.gameObject.GetComponent<ExplosionBarrel>();
                if (barrel != null)
                {
                    barrel.Explode();
                }
            }
            else if (other.gameObject.tag == "Oil")
            {
                var oil = other.gameObject.GetComponent<OilGround>();
                if (oil != null)
                {
                    var cell = oil.OilGroundCell;
                    if (cell != null)
                    {
                        GuiController.Instance.ShowBurnFireEffectByCell(cell, 1, true, true, true);
                    }

                    // The oil object is destroyed even when it has no cell, so only the fire
                    // effect is skipped.
                    Destroy(oil.gameObject);
                }
            }
        }
    }
}
