/*
 * A MyUnit for barrels and similar explosive objects, whose special effect starts when the unit is
 * pushed. Either PushAway overload calls ShowEffectAfterExplosion, which schedules at most one
 * round of MEC coroutines, one for each barrel component found (explosion, acid, water, oil). Each
 * coroutine waits 1.5 seconds, shakes the camera, applies 1000 damage and leaves its ground or
 * fire effect. OnDestroyed sets IsExploded so later pushes schedule nothing. Hovering shows an
 * attack-range marker only while a Wizard is the current player unit.
 */
using System.Collections;
using System.Collections.Generic;
using DestroyIt;
using ELVABEX.Combat;
using MEC;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX {
public class ExplosionUnit : MyUnit {
    /// <summary>
    /// Set in OnDestroyed; once true, pushes no longer schedule effects.
    /// </summary>
    [HideInInspector]
    public bool IsExploded;

    public GameObject ProjectilePrefab;

    RaycastHit hit;

    public GameObject AttackRageEffect;

    public GameObject m_firePrefab;

    private bool onFire = false;

    /// <summary>
    /// Private and never cleared, so a unit schedules its barrel effects at most once in its
    /// lifetime.
    /// </summary>
    private bool effectScheduled = false;

    public bool IsFlamable = true;

    public override void Defend(Unit attacker, int damage) {
        base.Defend(attacker, damage);
    }

    protected override void OnDestroyed() {
        IsExploded = true;
        base.OnDestroyed();
    }
    public override void OnMouseEnter() {
        Unit u = Pixelplacement.Singleton<GuiController>.Instance.FetchCurrentPlayerUnit();
        // The range marker appears only when the current player unit's name contains Wizard and
        // this unit has a positive AttackRange and AttackFactor.
        if (AttackRageEffect != null &&
            u != null &&
            u.name.Contains("Wizard") &&
            AttackRange > 0 &&
            AttackFactor > 0) {
            AttackRageEffect.SetActive(true);
        }
        base.OnMouseEnter();
    }

    public override void PushAway(Cell cell, int dist = 1) {
        base.PushAway(cell, dist);
        // Each push requests the effect; it is scheduled only once.
        ShowEffectAfterExplosion();
    }
    public override void PushAway(Unit attacker, int dist = 1) {
        base.PushAway(attacker, dist);
        ShowEffectAfterExplosion();
    }

    private void ShowEffectAfterExplosion() {
        if (effectScheduled || IsExploded) {
            return;
        }
        effectScheduled = true;
        // The checks are independent, so an object carrying more than one barrel component starts
        // each matching coroutine.
        if (GetComponent<ExplosionBarrel>() != null) {
            Timing.RunCoroutine(TriggerExplosion());
        }
        if (GetComponent<AcidBarrel>() != null) {
            Timing.RunCoroutine(TriggerAcid());
        }
        if (GetComponent<WaterBarrel>() != null) {
            Timing.RunCoroutine(TriggerWater());
        }
        if (GetComponent<OilBarrel>() != null) {
            Timing.RunCoroutine(TriggerOil());
        }
    }

    IEnumerator<float> TriggerExplosion() {
        // Each coroutine acts 1.5 seconds after the push that scheduled it.
        yield return Timing.WaitForSeconds(1.5f);
        //just kill the units around and the barreal itself
        Pixelplacement.Singleton<GuiController>.Instance.DamageUnitAround(this, 1);

        Destructible d = GetComponent<Destructible>();
        Singleton<VirtualCameraManager>.Instance.ShakeCamera();
        // The 1000 damage comes after the units within range 1 have already been damaged.
        d.ApplyDamage(1000);
        Pixelplacement.Singleton<GuiController>.Instance.ShowBurnFireEffect(this,1, true, true, true);
    }
    IEnumerator<float> TriggerAcid() {
        yield return Timing.WaitForSeconds(1.5f);
        Destructible d = GetComponent<Destructible>();
        Singleton<VirtualCameraManager>.Instance.ShakeCamera();
        d.ApplyDamage(1000);
        Pixelplacement.Singleton<GuiController>.Instance.ShowAcidOnGround(this.Cell);
    }
    IEnumerator<float> TriggerWater() {
        yield return Timing.WaitForSeconds(1.5f);
        Destructible d = GetComponent<Destructible>();
        Singleton<VirtualCameraManager>.Instance.ShakeCamera();
        d.ApplyDamage(1000);
        Pixelplacement.Singleton<GuiController>.Instance.ShowWaterOnGround(this.Cell);
    }
    IEnumerator<float> TriggerOil() {
        yield return Timing.WaitForSeconds(1.5f);
        Destructible d = GetComponent<Destructible>();
        Singleton<VirtualCameraManager>.Instance.ShakeCamera();
        d.ApplyDamage(1000);
        // Oil receives the unit itself, while acid and water receive only its cell.
        Pixelplacement.Singleton<GuiController>.Instance.ShowOilOnGround(this);
    }

    public override void OnMouseDown() {
        base.OnMouseDown();
    }

    public override void OnMouseExit() {
        if (AttackRageEffect != null) {
            AttackRageEffect.SetActive(false);
        }
        base.OnMouseExit();
    }

    /// <summary>
    /// Damages units within range 1 only: it neither schedules effects, shakes the camera nor
    /// damages this unit.
    /// </summary>
    public void Explode() {
        Singleton<GuiController>.Instance.DamageUnitAround(this, 1);
    }
}
}
