/*
 * Explode applies 200 damage to the barrel's Destructible and shows the destruction effect at its
 * position. It then has GuiController damage the obstacles and units around it within range 1 and
 * spread burning fire.
 */
using DestroyIt;
using ELVABEX.Combat;
using UnityEngine;

namespace ELVABEX {
public class ExplosionBarrel : MonoBehaviour {
    public void Explode() {
        Destructible d = GetComponent<Destructible>();
        d.ApplyDamage(200);
        Pixelplacement.Singleton<GuiController>.Instance.ShowDestroyObstacleEffect(d.transform.position);
        Pixelplacement.Singleton<GuiController>.Instance.DamageObstaclesAround(GetComponent<ExplosionUnit>());
        Pixelplacement.Singleton<GuiController>.Instance.DamageUnitAround(GetComponent<Unit>(), 1);
        Pixelplacement.Singleton<GuiController>.Instance.ShowBurnFireEffect(GetComponent<Unit>(),1, true, true, true);
    }
}
}
