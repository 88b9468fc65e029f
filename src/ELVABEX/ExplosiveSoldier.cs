/*
 * Start finds the MyUnit on the same GameObject and, if one exists, sets EnableDeadExploded on it
 * and subscribes handlers to its UnitDestroyed and UnitGetHitByProjectile events.
 */
using Pixelplacement;
using UnityEngine;

namespace ELVABEX {
public class ExplosiveSoldier : MonoBehaviour {

    private MyUnit mu;

    private void Start() {
        mu = GetComponent<MyUnit>();
        if (mu != null) {
            mu.EnableDeadExploded = true;
            mu.UnitDestroyed += Mu_UnitDestroyed;
            mu.UnitGetHitByProjectile += Mu_UnitGetHitByProjectile;
        }
    }

    private void Mu_UnitGetHitByProjectile(object sender, AttackEventArgs e) {
    }

    private void Mu_UnitDestroyed(object sender, AttackEventArgs e) {
    }
}
}
