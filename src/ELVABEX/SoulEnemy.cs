/*
 * Runs the virtual AppplyBuff once at Start and again after every TurnEnded on the shared grid.
 * The base body is empty, so subclasses supply the effect. OnDestroy unsubscribes, so a destroyed
 * enemy is not buffed again.
 */
using UnityEngine;
using Pixelplacement;

namespace ELVABEX
{
    public class SoulEnemy : MonoBehaviour
    {
        void Start()
        {
            Singleton<GuiController>.Instance.CellGrid.TurnEnded += CellGrid_TurnEnded;

            AppplyBuff();
        }

        void OnDestroy()
        {
            Singleton<GuiController>.Instance.CellGrid.TurnEnded -= CellGrid_TurnEnded;
        }

        private void CellGrid_TurnEnded(object sender, System.EventArgs e)
        {
            AppplyBuff();
        }

        public virtual void AppplyBuff()
        {
        }
    }
}
