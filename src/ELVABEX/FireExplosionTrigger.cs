/*
 * Trigger volume that sets off explosive units. It reacts when an object tagged Player, Enemy or
 * ExplosionBarrel enters, carries an ExplosionUnit, and ProjectilePrefab is set. It may spawn a
 * FireGrid from the unit's fire prefab, then applies 100 damage to the unit's Destructible and
 * plays the effect, sound and close-up view. Last, it damages units at range 1 and frees the
 * unit's cell. Leaving the trigger clears the remembered unit.
 */
using DestroyIt;
using DG.Tweening;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX {
public class FireExplosionTrigger : MonoBehaviour {
    private ExplosionUnit hitUnit;

    public GameObject HitEffectPrefab;

    private float hitTime = 0.5f;

    public GameObject ProjectilePrefab;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    private void OnTriggerExit(Collider other) {
        hitUnit = null;
    }

    private void TriggerExplosion(Destructible explosionObj) {
        if (explosionObj == null) {
            return;
        }
        explosionObj.ApplyDamage(100);
        Pixelplacement.Singleton<GuiController>.Instance.ShowDestroyObstacleEffect(explosionObj.transform.position);

        Singleton<SoundManager>.Instance.PlayBarrelExposionSound();

        Singleton<GuiController>.Instance.ApplyCloseUpView();
    }

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Player" ||
            other.gameObject.tag == "Enemy" ||
            other.gameObject.tag == "ExplosionBarrel") {
            hitUnit = other.gameObject.GetComponent<ExplosionUnit>();
            if (hitUnit == null) {
                return;
            }
            if (ProjectilePrefab == null) {
                return;
            }
            if (hitUnit.m_firePrefab != null) {
                // Each hit creates a new FireGrid object with a FireGrassRemover and ignites it at
                // this trigger's position, not the unit's.
                GameObject go = new GameObject();
                go.name = "FireGrid";
                FireGrid fg = go.AddComponent<FireGrid>();
                go.AddComponent<FireGrassRemover>();

                fg.IgniterUpdate(hitUnit.m_firePrefab, gameObject.transform.position, 2, 2);
            }

            Destructible ed = hitUnit.GetComponent<Destructible>();
            if (ed != null) {
                TriggerExplosion(ed);
                Pixelplacement.Singleton<GuiController>.Instance.DamageUnitAround(hitUnit, 1);
                // The cell is marked free right after the damage, whether or not 100 points
                // destroyed the unit.
                hitUnit.Cell.IsTaken = false;
            }
        }

    }
}
}
