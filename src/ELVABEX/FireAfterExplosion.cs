/*
 * A fire patch left after an explosion. A wooden obstacle that enters its trigger burns and is
 * destroyed, and an explosion barrel that enters spreads fire and damages units at range 1. The
 * patch subscribes to the grid's TurnStarted event. From the second turn start on, it resets its
 * burning cell to CellType.None, sinks to y = -1 over burnTime seconds and then destroys itself.
 */
using DG.Tweening;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX {
public class FireAfterExplosion : MonoBehaviour {
    /// <summary>
    /// Counts the turn starts received since Start subscribed.
    /// </summary>
    private int effectLastTurn = 0;

    private int burnTime = 4;

    [HideInInspector]
    public Cell CellOnFire;

    private void Start() {
        Singleton<GuiController>.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
    }

    protected void OnTriggerEnter(Collider other) {
        if (other.gameObject == null) {
            return;
        }

        Wooden woo = other.gameObject.GetComponent<Wooden>();
        Unit u = other.gameObject.GetComponent<Unit>();
        ExplosionBarrel eb = other.gameObject.GetComponent<ExplosionBarrel>();

        if (woo != null) {
            //cut the wooden obstacle
            ExplosionObstacle eo = woo.GetComponent<ExplosionObstacle>();
            // The burn effect goes to the cell stored on the wooden object's ExplosionObstacle.
            Cell obCell = eo.ObCell;

            Singleton<GuiController>.Instance.ShowBarrelExplosionEffect(woo.transform.position);
            Singleton<GuiController>.Instance.ShowBurnFireEffect(obCell, true);
            GameObject.Destroy(woo.gameObject);

        }
        if (eb != null) {
            //This unit will be blow up when flaming
            Singleton<GuiController>.Instance.ShowBurnFireEffect(u, 1, true, true, true);
            Singleton<GuiController>.Instance.DamageUnitAround(u, 1);
        }
    }

    private void CellGrid_TurnStarted(object sender, System.EventArgs e) {
        // Unity's overloaded equality reports a destroyed object as null, so a turn start that
        // arrives after this fire was destroyed returns here.
        if (this == null || gameObject == null) {
            return;
        }

        effectLastTurn++;
        if (effectLastTurn > 1) {
            if (CellOnFire != null) {
                CellOnFire.cellType = CellType.None;
            }
            Vector3 newPos = new Vector3(gameObject.transform.position.x, -1, gameObject.transform.position.z);
            gameObject.transform.DOMove(newPos, burnTime).OnComplete(() => {
                GameObject.Destroy(gameObject);
            });
        }
    }

}
}
