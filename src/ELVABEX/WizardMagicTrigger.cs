/*
 * Shows a hero's spell and trap buttons and records which ability the player picks. DisplayMagic
 * hides every assigned button object, switches InputManager's magic mode off, then shows only the
 * buttons whose ability the hero has added and not yet used. Each Trigger method gets the current
 * hero from HudManager, clears the hero's applied-magic flags, sets one ability's applied flag and
 * switches magic mode on. The Show and Hide indicator methods switch an ability's indicator on the
 * hero and the GuiController info panel together. All of these share the hero field: Trigger and
 * indicator methods overwrite it with HudManager's hero, while DisplayMagic reads whatever hero
 * was stored last.
 */
using UnityEngine;
using DG.Tweening;
using Pixelplacement;

namespace ELVABEX
{
    /// <summary>
    /// MonoBehaviour, so Unity calls Awake once when the component is loaded, before Start runs.
    /// The public methods take no target arguments; they act on the hero that HudManager or the
    /// hero field provides.
    /// </summary>
    public class WizardMagicTrigger : MonoBehaviour
    {
        /// <summary>
        /// Shared hero reference, hidden from the Inspector but still public so other code can
        /// assign it. DisplayMagic reads it as stored and never refreshes it. Every Trigger, Show
        /// and Hide method first overwrites it with HudManager.Instance.HeroUnit, so after any of
        /// those calls DisplayMagic works with that hero.
        /// </summary>
        [HideInInspector] public Hero hero;
        /// <summary>
        /// Filled once in Awake from this object's hierarchy. No method shown here reads it after
        /// that, so a child added later is not in the array unless Awake runs again.
        /// </summary>
        private AbilityDisplay[] magics;
        /// <summary>
        /// Effect prefabs assigned in the Inspector. None of the methods shown here reference them,
        /// so giving them a value has no effect within this class.
        /// </summary>
        public GameObject IgnitMagicEffect;
        public GameObject HealAreaEffect;
        public GameObject PowerShotEffect;
        public GameObject FloatingTextPrefab;
        /// <summary>
        /// Button objects Magic1 to Magic25 are switched on or off by DisplayMagic. Their numbers
        /// do not follow the order of the ability checks there. For example, the water-barrel flags
        /// drive Magic19 and the rain flags drive Magic5.
        /// </summary>
        public GameObject Magic1;
        public GameObject Magic2;
        public GameObject Magic3;
        public GameObject Magic4;
        public GameObject Magic5;
        public GameObject Magic6;
        public GameObject Magic7;
        public GameObject Magic8;
        public GameObject Magic9;
        public GameObject Magic10;
        public GameObject Magic11;
        public GameObject Magic12;
        public GameObject Magic13;
        public GameObject Magic14;
        public GameObject Magic15;
        public GameObject Magic16;
        public GameObject Magic17;
        public GameObject Magic18;
        public GameObject Magic19;
        public GameObject Magic20;
        public GameObject Magic21;
        public GameObject Magic22;
        public GameObject Magic23;
        public GameObject Magic24;
        public GameObject Magic25;
        /// <summary>
        /// Spell button objects, grouped by element: twelve Fire, twelve Ice, ten Storm, eleven
        /// Light and ten Nature. Each Spell_X_n is shown only when the matching hero flags
        /// isX_n_Added and isX_n_Used allow it.
        /// </summary>
        public GameObject Spell_Fire_1;
        public GameObject Spell_Fire_2;
        public GameObject Spell_Fire_3;
        public GameObject Spell_Fire_4;
        public GameObject Spell_Fire_5;
        public GameObject Spell_Fire_6;
        public GameObject Spell_Fire_7;
        public GameObject Spell_Fire_8;
        public GameObject Spell_Fire_9;
        public GameObject Spell_Fire_10;
        public GameObject Spell_Fire_11;
        public GameObject Spell_Fire_12;
        public GameObject Spell_Ice_1;
        public GameObject Spell_Ice_2;
        public GameObject Spell_Ice_3;
        public GameObject Spell_Ice_4;
        public GameObject Spell_Ice_5;
        public GameObject Spell_Ice_6;
        public GameObject Spell_Ice_7;
        public GameObject Spell_Ice_8;
        public GameObject Spell_Ice_9;
        public GameObject Spell_Ice_10;
        public GameObject Spell_Ice_11;
        public GameObject Spell_Ice_12;
        public GameObject Spell_Storm_1;
        public GameObject Spell_Storm_2;
        public GameObject Spell_Storm_3;
        public GameObject Spell_Storm_4;
        public GameObject Spell_Storm_5;
        public GameObject Spell_Storm_6;
        public GameObject Spell_Storm_7;
        public GameObject Spell_Storm_8;
        public GameObject Spell_Storm_9;
        public GameObject Spell_Storm_10;
        public GameObject Spell_Light_1;
        public GameObject Spell_Light_2;
        public GameObject Spell_Light_3;
        public GameObject Spell_Light_4;
        public GameObject Spell_Light_5;
        public GameObject Spell_Light_6;
        public GameObject Spell_Light_7;
        public GameObject Spell_Light_8;
        public GameObject Spell_Light_9;
        public GameObject Spell_Light_10;
        public GameObject Spell_Light_11;
        public GameObject Spell_Nature_1;
        public GameObject Spell_Nature_2;
        public GameObject Spell_Nature_3;
        public GameObject Spell_Nature_4;
        public GameObject Spell_Nature_5;
        public GameObject Spell_Nature_6;
        public GameObject Spell_Nature_7;
        public GameObject Spell_Nature_8;
        public GameObject Spell_Nature_9;
        public GameObject Spell_Nature_10;

        /// <summary>
        /// Offset of half a unit downward along Y.
        /// </summary>
        Vector3 effectOffset = new Vector3(0, -0.5f, 0);
        /// <summary>
        /// Offset of two units upward along Y. ShowFloatingText below does not apply it, because it
        /// passes only the text, colour, hero and 0f.
        /// </summary>
        Vector3 floatingTextOffset = new Vector3(0, 2f, 0);
        /// <summary>
        /// Tuning values fixed at construction: three seconds, heal factor 1, damage 2, duration 2.
        /// None is read by the methods shown here. GetInspireDamage computes its own value rather
        /// than using inspireDamage.
        /// </summary>
        float buffEffectTime = 3f;
        int healFactor = 1;
        int inspireDamage = 2;
        int selfHealingDuration = 2;

        /// <summary>
        /// Fixed numbers, a damage of 2 and a luck cost of 4. No shown method reads them.
        /// </summary>
        int powershotDamage = 2;
        int powershotLuckCost = 4;


        public void Start()
        {
        }

        /// <summary>
        /// Caches the AbilityDisplay components once. GetComponentsInChildren includes this
        /// GameObject itself and, by default, only active children, so inactive children at Awake
        /// time are missing from magics.
        /// </summary>
        void Awake()
        {
            // Runs in Awake rather than Start so the array is filled before any Start method in
            // the scene runs.
            magics = gameObject.GetComponentsInChildren<AbilityDisplay>();
        }

        void FinishAction()
        {

        }

        /// <summary>
        /// Switches off every assigned button object, so DisplayMagic starts from a blank panel.
        /// Each reference is checked for null first, so an empty Inspector slot is skipped instead
        /// of throwing.
        /// </summary>
        void HideAllMagics()
        {
            // Unity's overloaded == makes these checks true both for unassigned slots and for
            // objects that have been destroyed.
            if (Magic1 != null) Magic1.SetActive(false);
            if (Magic2 != null) Magic2.SetActive(false);
            if (Magic3 != null) Magic3.SetActive(false);
            if (Magic4 != null) Magic4.SetActive(false);
            if (Magic5 != null) Magic5.SetActive(false);
            if (Magic6 != null) Magic6.SetActive(false);
            if (Magic7 != null) Magic7.SetActive(false);
            if (Magic8 != null) Magic8.SetActive(false);
            if (Magic9 != null) Magic9.SetActive(false);
            if (Magic10 != null) Magic10.SetActive(false);
            if (Magic11 != null) Magic11.SetActive(false);
            if (Magic12 != null) Magic12.SetActive(false);
            if (Magic13 != null) Magic13.SetActive(false);
            if (Magic14 != null) Magic14.SetActive(false);
            if (Magic15 != null) Magic15.SetActive(false);
            if (Magic16 != null) Magic16.SetActive(false);
            if (Magic17 != null) Magic17.SetActive(false);
            if (Magic18 != null) Magic18.SetActive(false);
            if (Magic19 != null) Magic19.SetActive(false);
            if (Magic20 != null) Magic20.SetActive(false);
            if (Magic21 != null) Magic21.SetActive(false);
            if (Magic22 != null) Magic22.SetActive(false);
            if (Magic23 != null) Magic23.SetActive(false);
            if (Magic24 != null) Magic24.SetActive(false);
            if (Magic25 != null) Magic25.SetActive(false);

            // Same pattern for the twelve Fire spell objects. Each element group needs its own
            // block because the fields are separate, not an array.
            if (Spell_Fire_1 != null) Spell_Fire_1.SetActive(false);
            if (Spell_Fire_2 != null) Spell_Fire_2.SetActive(false);
            if (Spell_Fire_3 != null) Spell_Fire_3.SetActive(false);
            if (Spell_Fire_4 != null) Spell_Fire_4.SetActive(false);
            if (Spell_Fire_5 != null) Spell_Fire_5.SetActive(false);
            if (Spell_Fire_6 != null) Spell_Fire_6.SetActive(false);
            if (Spell_Fire_7 != null) Spell_Fire_7.SetActive(false);
            if (Spell_Fire_8 != null) Spell_Fire_8.SetActive(false);
            if (Spell_Fire_9 != null) Spell_Fire_9.SetActive(false);
            if (Spell_Fire_10 != null) Spell_Fire_10.SetActive(false);
            if (Spell_Fire_11 != null) Spell_Fire_11.SetActive(false);
            if (Spell_Fire_12 != null) Spell_Fire_12.SetActive(false);

            // Ice spell objects 1 to 12.
            if (Spell_Ice_1 != null) Spell_Ice_1.SetActive(false);
            if (Spell_Ice_2 != null) Spell_Ice_2.SetActive(false);
            if (Spell_Ice_3 != null) Spell_Ice_3.SetActive(false);
            if (Spell_Ice_4 != null) Spell_Ice_4.SetActive(false);
            if (Spell_Ice_5 != null) Spell_Ice_5.SetActive(false);
            if (Spell_Ice_6 != null) Spell_Ice_6.SetActive(false);
            if (Spell_Ice_7 != null) Spell_Ice_7.SetActive(false);
            if (Spell_Ice_8 != null) Spell_Ice_8.SetActive(false);
            if (Spell_Ice_9 != null) Spell_Ice_9.SetActive(false);
            if (Spell_Ice_10 != null) Spell_Ice_10.SetActive(false);
            if (Spell_Ice_11 != null) Spell_Ice_11.SetActive(false);
            if (Spell_Ice_12 != null) Spell_Ice_12.SetActive(false);

            // Storm spell objects 1 to 10.
            if (Spell_Storm_1 != null) Spell_Storm_1.SetActive(false);
            if (Spell_Storm_2 != null) Spell_Storm_2.SetActive(false);
            if (Spell_Storm_3 != null) Spell_Storm_3.SetActive(false);
            if (Spell_Storm_4 != null) Spell_Storm_4.SetActive(false);
            if (Spell_Storm_5 != null) Spell_Storm_5.SetActive(false);
            if (Spell_Storm_6 != null) Spell_Storm_6.SetActive(false);
            if (Spell_Storm_7 != null) Spell_Storm_7.SetActive(false);
            if (Spell_Storm_8 != null) Spell_Storm_8.SetActive(false);
            if (Spell_Storm_9 != null) Spell_Storm_9.SetActive(false);
            if (Spell_Storm_10 != null) Spell_Storm_10.SetActive(false);

            // Light spell objects 1 to 11.
            if (Spell_Light_1 != null) Spell_Light_1.SetActive(false);
            if (Spell_Light_2 != null) Spell_Light_2.SetActive(false);
            if (Spell_Light_3 != null) Spell_Light_3.SetActive(false);
            if (Spell_Light_4 != null) Spell_Light_4.SetActive(false);
            if (Spell_Light_5 != null) Spell_Light_5.SetActive(false);
            if (Spell_Light_6 != null) Spell_Light_6.SetActive(false);
            if (Spell_Light_7 != null) Spell_Light_7.SetActive(false);
            if (Spell_Light_8 != null) Spell_Light_8.SetActive(false);
            if (Spell_Light_9 != null) Spell_Light_9.SetActive(false);
            if (Spell_Light_10 != null) Spell_Light_10.SetActive(false);
            if (Spell_Light_11 != null) Spell_Light_11.SetActive(false);

            // Nature spell objects 1 to 10. This is the last group, so after this line no button
            // object is active.
            if (Spell_Nature_1 != null) Spell_Nature_1.SetActive(false);
            if (Spell_Nature_2 != null) Spell_Nature_2.SetActive(false);
            if (Spell_Nature_3 != null) Spell_Nature_3.SetActive(false);
            if (Spell_Nature_4 != null) Spell_Nature_4.SetActive(false);
            if (Spell_Nature_5 != null) Spell_Nature_5.SetActive(false);
            if (Spell_Nature_6 != null) Spell_Nature_6.SetActive(false);
            if (Spell_Nature_7 != null) Spell_Nature_7.SetActive(false);
            if (Spell_Nature_8 != null) Spell_Nature_8.SetActive(false);
            if (Spell_Nature_9 != null) Spell_Nature_9.SetActive(false);
            if (Spell_Nature_10 != null) Spell_Nature_10.SetActive(false);
        }

        /// <summary>
        /// Rebuilds the visible ability panel from the hero's flags. Hiding everything first means
        /// a button whose ability was used since the last call disappears, instead of staying on
        /// from before. Magic mode is switched off on every call, so calling this also cancels a
        /// pending selection set by a Trigger method.
        /// </summary>
        public void DisplayMagic() { 
            // Must run before the activation checks; if it ran after them, it would switch the
            // freshly shown buttons off again.
            HideAllMagics();
            // Runs before the hero check, so magic mode ends up off even when there is no hero.
            InputManager.Instance.IsMagicMode = false;
            // With no stored hero the panel stays fully hidden. This uses the field as it stands,
            // not HudManager's current hero.
            if (hero == null) return;

            // A button is shown only when its ability has been added and not used. Added true and
            // Used false shows it; Used true hides it whether or not Added is set. Unlike
            // HideAllMagics, these calls do not check the GameObject for null, so each object must
            // be assigned whenever its two flags qualify.
            if (hero.isIgnitMagicAdded && !hero.isIgnitMagicUsed) Magic1.SetActive(true);
            if (hero.isExplosiveTrapMagicAdded && !hero.isExplosiveTrapMagicUsed) Magic2.SetActive(true);
            if (hero.isBurstMagicAdded && !hero.isBurstMagicUsed) Magic3.SetActive(true);
            if (hero.isOilBarrelMagicAdded && !hero.isOilBarrelMagicUsed) Magic4.SetActive(true);
            // Magic19 to Magic25 follow Magic4 here and are checked again after Magic18 further
            // down. Activating an already active object leaves it active, so the second check
            // changes nothing.
            if (hero.isWaterBarrelMagicAdded && !hero.isWaterBarrelMagicUsed) Magic19.SetActive(true);
            if (hero.isAcidBarrelMagicAdded && !hero.isAcidBarrelMagicUsed) Magic20.SetActive(true);
            if (hero.isSawTrapAdded && !hero.isSawTrapUsed) Magic21.SetActive(true);
            if (hero.isSpearTrapAdded && !hero.isSpearTrapUsed) Magic22.SetActive(true);
            if (hero.isGrinderTrapAdded && !hero.isGrinderTrapUsed) Magic23.SetActive(true);
            if (hero.isBladeTrapAdded && !hero.isBladeTrapUsed) Magic24.SetActive(true);
            if (hero.isCutterTrapAdded && !hero.isCutterTrapUsed) Magic25.SetActive(true);

            // Fire spells 1 to 12 follow the same Added-and-not-Used rule, each tied to its own
            // pair of hero flags.
            if (hero.isFire_1_Added && !hero.isFire_1_Used) Spell_Fire_1.SetActive(true);
            if (hero.isFire_2_Added && !hero.isFire_2_Used) Spell_Fire_2.SetActive(true);
            if (hero.isFire_3_Added && !hero.isFire_3_Used) Spell_Fire_3.SetActive(true);
            if (hero.isFire_4_Added && !hero.isFire_4_Used) Spell_Fire_4.SetActive(true);
            if (hero.isFire_5_Added && !hero.isFire_5_Used) Spell_Fire_5.SetActive(true);
            if (hero.isFire_6_Added && !hero.isFire_6_Used) Spell_Fire_6.SetActive(true);
            if (hero.isFire_7_Added && !hero.isFire_7_Used) Spell_Fire_7.SetActive(true);
            if (hero.isFire_8_Added && !hero.isFire_8_Used) Spell_Fire_8.SetActive(true);
            if (hero.isFire_9_Added && !hero.isFire_9_Used) Spell_Fire_9.SetActive(true);
            if (hero.isFire_10_Added && !hero.isFire_10_Used) Spell_Fire_10.SetActive(true);
            if (hero.isFire_11_Added && !hero.isFire_11_Used) Spell_Fire_11.SetActive(true);
            if (hero.isFire_12_Added && !hero.isFire_12_Used) Spell_Fire_12.SetActive(true);

            // Ice spells 1 to 12, using the hero's isIce_n flag pairs.
            if (hero.isIce_1_Added && !hero.isIce_1_Used) Spell_Ice_1.SetActive(true);
            if (hero.isIce_2_Added && !hero.isIce_2_Used) Spell_Ice_2.SetActive(true);
            if (hero.isIce_3_Added && !hero.isIce_3_Used) Spell_Ice_3.SetActive(true);
            if (hero.isIce_4_Added && !hero.isIce_4_Used) Spell_Ice_4.SetActive(true);
            if (hero.isIce_5_Added && !hero.isIce_5_Used) Spell_Ice_5.SetActive(true);
            if (hero.isIce_6_Added && !hero.isIce_6_Used) Spell_Ice_6.SetActive(true);
            if (hero.isIce_7_Added && !hero.isIce_7_Used) Spell_Ice_7.SetActive(true);
            if (hero.isIce_8_Added && !hero.isIce_8_Used) Spell_Ice_8.SetActive(true);
            if (hero.isIce_9_Added && !hero.isIce_9_Used) Spell_Ice_9.SetActive(true);
            if (hero.isIce_10_Added && !hero.isIce_10_Used) Spell_Ice_10.SetActive(true);
            if (hero.isIce_11_Added && !hero.isIce_11_Used) Spell_Ice_11.SetActive(true);
            if (hero.isIce_12_Added && !hero.isIce_12_Used) Spell_Ice_12.SetActive(true);

            // Storm spells 1 to 10.
            if (hero.isStorm_1_Added && !hero.isStorm_1_Used) Spell_Storm_1.SetActive(true);
            if (hero.isStorm_2_Added && !hero.isStorm_2_Used) Spell_Storm_2.SetActive(true);
            if (hero.isStorm_3_Added && !hero.isStorm_3_Used) Spell_Storm_3.SetActive(true);
            if (hero.isStorm_4_Added && !hero.isStorm_4_Used) Spell_Storm_4.SetActive(true);
            if (hero.isStorm_5_Added && !hero.isStorm_5_Used) Spell_Storm_5.SetActive(true);
            if (hero.isStorm_6_Added && !hero.isStorm_6_Used) Spell_Storm_6.SetActive(true);
            if (hero.isStorm_7_Added && !hero.isStorm_7_Used) Spell_Storm_7.SetActive(true);
            if (hero.isStorm_8_Added && !hero.isStorm_8_Used) Spell_Storm_8.SetActive(true);
            if (hero.isStorm_9_Added && !hero.isStorm_9_Used) Spell_Storm_9.SetActive(true);
            if (hero.isStorm_10_Added && !hero.isStorm_10_Used) Spell_Storm_10.SetActive(true);

            // Light spells 1 to 11.
            if (hero.isLight_1_Added && !hero.isLight_1_Used) Spell_Light_1.SetActive(true);
            if (hero.isLight_2_Added && !hero.isLight_2_Used) Spell_Light_2.SetActive(true);
            if (hero.isLight_3_Added && !hero.isLight_3_Used) Spell_Light_3.SetActive(true);
            if (hero.isLight_4_Added && !hero.isLight_4_Used) Spell_Light_4.SetActive(true);
            if (hero.isLight_5_Added && !hero.isLight_5_Used) Spell_Light_5.SetActive(true);
            if (hero.isLight_6_Added && !hero.isLight_6_Used) Spell_Light_6.SetActive(true);
            if (hero.isLight_7_Added && !hero.isLight_7_Used) Spell_Light_7.SetActive(true);
            if (hero.isLight_8_Added && !hero.isLight_8_Used) Spell_Light_8.SetActive(true);
            if (hero.isLight_9_Added && !hero.isLight_9_Used) Spell_Light_9.SetActive(true);
            if (hero.isLight_10_Added && !hero.isLight_10_Used) Spell_Light_10.SetActive(true);
            if (hero.isLight_11_Added && !hero.isLight_11_Used) Spell_Light_11.SetActive(true);

            // Magic5 to Magic18 come after the element groups. Their hero flags have individual
            // names, such as rain, ice cone, rock, oil, acid and lightning, rather than numbers.
            if (hero.isRainMagicAdded && !hero.isRainMagicUsed) Magic5.SetActive(true);
            if (hero.isIceConeMagicAdded && !hero.isIceConeMagicUsed) Magic6.SetActive(true);
            if (hero.isIceFreezeMagicAdded && !hero.isIceFreezeMagicUsed) Magic7.SetActive(true);
            if (hero.isIceHealMagicAdded && !hero.isIceHealMagicUsed) Magic8.SetActive(true);
            if (hero.isRockMagicAdded && !hero.isRockMagicUsed) Magic9.SetActive(true);
            if (hero.isOilMagicAdded && !hero.isOilMagicUsed) Magic10.SetActive(true);
            if (hero.isAcidMagicAdded && !hero.isAcidMagicUsed) Magic11.SetActive(true);
            if (hero.isLightningMagicAdded && !hero.isLightningMagicUsed) Magic12.SetActive(true);
            if (hero.isSmokeMagicAdded && !hero.isSmokeMagicUsed) Magic13.SetActive(true);
            if (hero.isStoneSpikeMagicAdded && !hero.isStoneSpikeMagicUsed) Magic14.SetActive(true);
            if (hero.isSwampMagicAdded && !hero.isSwampMagicUsed) Magic15.SetActive(true);
            // Two separate meteor-shower flag pairs drive two buttons, Magic16 and Magic17. Note
            // that the flag names are cased differently (lvl1 and Lvl2), and the code must match
            // that casing exactly.
            if (hero.isMeteorshowerMagicAdded_lvl1 && !hero.isMeteorshowerMagicUsed_lvl1) Magic16.SetActive(true);
            if (hero.isMeteorshowerMagicAdded_Lvl2 && !hero.isMeteorshowerMagicUsed_Lvl2) Magic17.SetActive(true);
            // Ice-cone level 1 has its own flag pair and button, Magic18, apart from the Magic6
            // ice-cone pair.
            if (hero.isIceConeMagicAdded_Lvl1 && !hero.isIceConeMagicUsed_Lvl1) Magic18.SetActive(true);
            if (hero.isWaterBarrelMagicAdded && !hero.isWaterBarrelMagicUsed) Magic19.SetActive(true);
            if (hero.isAcidBarrelMagicAdded && !hero.isAcidBarrelMagicUsed) Magic20.SetActive(true);
            if (hero.isSawTrapAdded && !hero.isSawTrapUsed) Magic21.SetActive(true);
            if (hero.isSpearTrapAdded && !hero.isSpearTrapUsed) Magic22.SetActive(true);
            if (hero.isGrinderTrapAdded && !hero.isGrinderTrapUsed) Magic23.SetActive(true);
            if (hero.isBladeTrapAdded && !hero.isBladeTrapUsed) Magic24.SetActive(true);
            if (hero.isCutterTrapAdded && !hero.isCutterTrapUsed) Magic25.SetActive(true);

            // Nature spells 1 to 10 close the panel. No Nature 11 button exists here, even though
            // TriggerNature_11_Magic sets a matching applied flag.
            if (hero.isNature_1_Added && !hero.isNature_1_Used) Spell_Nature_1.SetActive(true);
            if (hero.isNature_2_Added && !hero.isNature_2_Used) Spell_Nature_2.SetActive(true);
            if (hero.isNature_3_Added && !hero.isNature_3_Used) Spell_Nature_3.SetActive(true);
            if (hero.isNature_4_Added && !hero.isNature_4_Used) Spell_Nature_4.SetActive(true);
            if (hero.isNature_5_Added && !hero.isNature_5_Used) Spell_Nature_5.SetActive(true);
            if (hero.isNature_6_Added && !hero.isNature_6_Used) Spell_Nature_6.SetActive(true);
            if (hero.isNature_7_Added && !hero.isNature_7_Used) Spell_Nature_7.SetActive(true);
            if (hero.isNature_8_Added && !hero.isNature_8_Used) Spell_Nature_8.SetActive(true);
            if (hero.isNature_9_Added && !hero.isNature_9_Used) Spell_Nature_9.SetActive(true);
            if (hero.isNature_10_Added && !hero.isNature_10_Used) Spell_Nature_10.SetActive(true);
        }
        #region Barbarian Magic
        /// <summary>
        /// Selects the burst ability. It gets HudManager's current hero, clears the hero's
        /// applied-magic flags, sets isBurstMagicApplied and turns magic mode on. Every other
        /// Trigger method repeats these same steps with a different flag.
        /// </summary>
        public void TriggerBurstMagic()
        {
            Debug.Log("WizardBuffTrigger->TriggerBurstMagic");

            // Replaces the shared hero field, so a later DisplayMagic call reads this hero.
            hero = HudManager.Instance.HeroUnit;
            // Without a hero, nothing changes: no flags are touched and magic mode keeps its
            // current value.
            if (hero == null) return;

            // The reset has to come before the flag is set. In the other order,
            // ResetMagicAppliedStatus could clear the ability just chosen.
            hero.ResetMagicAppliedStatus();
            hero.isBurstMagicApplied = true;
            // Set last, after the applied flag, so magic mode is on only once an ability has
            // actually been marked.
            InputManager.Instance.IsMagicMode = true;
        }

        /// <summary>
        /// Selects level-two meteor shower by setting isMeteorshowMagicApplied_Lvl2. Its log
        /// message is the same text as TriggerBurstMagic's, so the log alone cannot tell these two
        /// calls apart.
        /// </summary>
        public void TriggerMeteorshowMagic_Lvl2()
        {
            Debug.Log("WizardBuffTrigger->TriggerBurstMagic");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isMeteorshowMagicApplied_Lvl2 = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Selects an ability by level, using 3 as the default. TriggerIgniteMagic() sets
        /// isIgnitMagicApplied, and TriggerIgniteMagic(1) sets isMeteorshowMagicApplied_lvl1, the
        /// same as TriggerMeteorshowMagic_lvl1. Any other level, such as 2, sets no applied flag,
        /// yet still clears the existing ones and turns magic mode on.
        /// </summary>
        public void TriggerIgniteMagic(int level = 3)
        {
            Debug.Log("WizardBuffTrigger->TriggerIgniteBuff");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            // Only 1 and 3 are matched. The reset above has already run, so a level outside these
            // leaves the hero with no applied ability.
            if (level == 1)
            {
                hero.isMeteorshowMagicApplied_lvl1 = true;
            }
            else if (level == 3)
            {
                hero.isIgnitMagicApplied = true;
            }

            // Runs whatever the level, so magic mode turns on even when neither branch matched.
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Selects level-one meteor shower directly. This matches TriggerIgniteMagic(1) except for
        /// the log text.
        /// </summary>
        public void TriggerMeteorshowMagic_lvl1()
        {
            Debug.Log("WizardBuffTrigger->TriggerIgniteBuff");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isMeteorshowMagicApplied_lvl1 = true;
            InputManager.Instance.IsMagicMode = true;
        }
        #endregion


        #region Thief Magic
        // Oil Barrel
        public void TriggerOilBarrelMagic()
        {
            // Log text is shared by several barrel and trap methods below, so these entries do not
            // show which method ran.
            Debug.Log("WizardBuffTrigger->TriggerOilBarrelMagic");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isOilBarrelMagicApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }


        /// <summary>
        /// Selects the water barrel: after the reset, only isWaterBarrelMagicApplied is set by this
        /// call.
        /// </summary>
        public void TriggerWaterBarrelMagic()
        {
            Debug.Log("WizardBuffTrigger->TriggerOilBarrelMagic");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isWaterBarrelMagicApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Selects the acid barrel by setting isAcidBarrelMagicApplied after the reset.
        /// </summary>
        public void TriggerAcidBarrelMagic()
        {
            Debug.Log("WizardBuffTrigger->TriggerOilBarrelMagic");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isAcidBarrelMagicApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Selects the saw trap. Its button, Magic21, comes from the isSawTrapAdded and
        /// isSawTrapUsed pair in DisplayMagic.
        /// </summary>
        public void TriggerSawTrapMagic()
        {
            Debug.Log("WizardBuffTrigger->TriggerOilBarrelMagic");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isSawTrapApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Selects the spear trap by setting isSpearTrapApplied.
        /// </summary>
        public void TriggerSpearTrapMagic()
        {
            Debug.Log("WizardBuffTrigger->TriggerOilBarrelMagic");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isSpearTrapApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Selects the grinder trap. From here on most Trigger methods write no log entry, but
        /// follow the same reset, set, magic-mode order.
        /// </summary>
        public void TriggerGrinderTrapMagic()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isGrinderTrapApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Selects the blade trap by setting isBladeTrapApplied.
        /// </summary>
        public void TriggerBladeTrapMagic()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isBladeTrapApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Selects the cutter trap by setting isCutterTrapApplied.
        /// </summary>
        public void TriggerCutterTrapMagic()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isCutterTrapApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }

        /// <summary>
        /// Fire spell 1. Each numbered Trigger method sets exactly one isX_n_Applied flag and is
        /// paired with the Spell_X_n button that DisplayMagic shows. A new numbered spell needs a
        /// button field, a DisplayMagic check, a HideAllMagics line and a Trigger method like this
        /// one.
        /// </summary>
        public void TriggerFire_1_Magic()
        {

            // Reads the hero fresh on every call rather than trusting the stored field, which may
            // point to an earlier hero.
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isFire_1_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerFire_2_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isFire_2_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Fire spell 3. It follows the same sequence; only the flag name differs.
        /// </summary>
        public void TriggerFire_3_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isFire_3_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerFire_4_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isFire_4_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerFire_5_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isFire_5_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerFire_6_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isFire_6_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Fire spell 7. The reset clears any Fire spell selected before it, along with any other
        /// ability.
        /// </summary>
        public void TriggerFire_7_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isFire_7_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerFire_8_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isFire_8_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerFire_9_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isFire_9_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerFire_10_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isFire_10_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerFire_11_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isFire_11_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Fire spell 12, the last Fire slot, matching the Spell_Fire_12 field.
        /// </summary>
        public void TriggerFire_12_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isFire_12_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }



        /// <summary>
        /// Ice spell 1. It starts the Ice group, which covers twelve slots like Fire.
        /// </summary>
        public void TriggerIce_1_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isIce_1_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerIce_2_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isIce_2_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerIce_3_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isIce_3_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerIce_4_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isIce_4_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerIce_5_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isIce_5_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Ice spell 6. Calling it twice in a row leaves the same state as calling it once, since
        /// it resets and then sets the same flag.
        /// </summary>
        public void TriggerIce_6_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isIce_6_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerIce_7_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isIce_7_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerIce_8_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isIce_8_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerIce_9_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isIce_9_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerIce_10_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isIce_10_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerIce_11_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isIce_11_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Ice spell 12, the last Ice slot.
        /// </summary>
        public void TriggerIce_12_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isIce_12_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }



        /// <summary>
        /// Storm spell 1. The Storm group has ten slots, matching Spell_Storm_1 to Spell_Storm_10.
        /// </summary>
        public void TriggerStorm_1_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isStorm_1_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerStorm_2_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isStorm_2_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerStorm_3_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isStorm_3_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerStorm_4_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isStorm_4_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerStorm_5_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isStorm_5_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Storm spell 6, which sets isStorm_6_Applied.
        /// </summary>
        public void TriggerStorm_6_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isStorm_6_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerStorm_7_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isStorm_7_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerStorm_8_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isStorm_8_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerStorm_9_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isStorm_9_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Storm spell 10, the last Storm slot.
        /// </summary>
        public void TriggerStorm_10_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isStorm_10_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }



        /// <summary>
        /// Light spell 1. The Light group has eleven slots, matching Spell_Light_1 to
        /// Spell_Light_11.
        /// </summary>
        public void TriggerLight_1_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isLight_1_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerLight_2_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isLight_2_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerLight_3_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isLight_3_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerLight_4_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isLight_4_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerLight_5_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isLight_5_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Light spell 6, which sets isLight_6_Applied.
        /// </summary>
        public void TriggerLight_6_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isLight_6_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerLight_7_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isLight_7_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerLight_8_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isLight_8_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerLight_9_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isLight_9_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerLight_10_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isLight_10_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Light spell 11, the last Light slot.
        /// </summary>
        public void TriggerLight_11_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isLight_11_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }




        /// <summary>
        /// Nature spell 1. The Nature Trigger methods run from 1 to 11, while the button fields and
        /// DisplayMagic checks stop at 10.
        /// </summary>
        public void TriggerNature_1_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isNature_1_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerNature_2_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isNature_2_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerNature_3_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isNature_3_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerNature_4_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isNature_4_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerNature_5_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isNature_5_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Nature spell 6, which sets isNature_6_Applied.
        /// </summary>
        public void TriggerNature_6_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isNature_6_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerNature_7_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isNature_7_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerNature_8_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isNature_8_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerNature_9_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isNature_9_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        public void TriggerNature_10_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isNature_10_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Nature spell 11 sets isNature_11_Applied. DisplayMagic shows no button for this slot, so
        /// it can only be triggered by code that calls it directly.
        /// </summary>
        public void TriggerNature_11_Magic()
        {

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isNature_11_Applied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        #endregion

        #region Cleric Magic
        // Rain
        public void TriggerRainMagic()
        {
            // Selects rain by setting isRainMagicApplied. Its button, Magic5, is controlled by the
            // rain flag pair in DisplayMagic.
            Debug.Log("WizardBuffTrigger->TriggerRainMagic");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isRainMagicApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }

        // IceCone
        public void TriggerIceConeMagic(int level = 1)
        {
            Debug.Log("WizardBuffTrigger->TriggerIceConeMagic");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            // Level 1 maps to the Magic18 flag family and level 3 to the Magic6 family, going by
            // the flag names DisplayMagic checks.
            if (level == 1)
            {
                hero.isIceConeMagicApplied_Lvl1 = true;
            }
            else if (level == 3)
            {
                hero.isIceConeMagicApplied = true;
            }
            InputManager.Instance.IsMagicMode = true;
        }

        // IceFreeze
        public void TriggerIceFreezeMagic()
        {
            // Selects ice freeze. The log text is the ice-cone message, so the log does not tell
            // these two calls apart.
            Debug.Log("WizardBuffTrigger->TriggerIceConeMagic");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isIceFreezeMagicApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }

        // IceHeal
        public void TriggerIceHealMagic()
        {
            // Selects ice heal by setting isIceHealMagicApplied. This log line reuses the ice-cone
            // text as well.
            Debug.Log("WizardBuffTrigger->TriggerIceConeMagic");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isIceHealMagicApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        #endregion
        #region Mage
        /// <summary>
        /// Selects rock by setting isRockMagicApplied, using the usual reset-before-set order.
        /// </summary>
        public void TriggerRockMagic()
        {
            Debug.Log("WizardBuffTrigger->TriggerRockMagic");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isRockMagicApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Selects oil (not the oil barrel) by setting isOilMagicApplied. Its button is Magic10,
        /// while the oil barrel uses Magic4.
        /// </summary>
        public void TriggerOilMagic()
        {
            Debug.Log("WizardBuffTrigger->TriggerOilMagic");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isOilMagicApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// The method name is spelled "Aicd", but the flag it sets is isAcidMagicApplied. Callers
        /// must use the name exactly as written.
        /// </summary>
        public void TriggerAicdMagic()
        {
            Debug.Log("WizardBuffTrigger->TriggerAcidMagic");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isAcidMagicApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Selects smoke by setting isSmokeMagicApplied.
        /// </summary>
        public void TriggerSmokeMagic()
        {
            Debug.Log("WizardBuffTrigger->TriggerSmokeMagic");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isSmokeMagicApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Selects lightning by setting isLightningMagicApplied. It writes no log line.
        /// </summary>
        public void TriggerLightningMagic()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isLightningMagicApplied = true;
            InputManager.Instance.IsMagicMode = true;        
        }

        /// <summary>
        /// Selects stone spike by setting isStoneSpikeMagicApplied.
        /// </summary>
        public void TriggerStoneSpikeMagic()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isStoneSpikeMagicApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        /// <summary>
        /// Selects swamp by setting isSwampMagicApplied.
        /// </summary>
        public void TriggerSwampMagic()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isSwampMagicApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }
        #endregion
        /// <summary>
        /// Selects the explosive trap by setting isExplosiveTrapMagicApplied. Its button is Magic2.
        /// </summary>
        public void TriggerExplosiveTrapMagic()
        {
            Debug.Log("WizardBuffTrigger->TriggerExplosiveTrapMagic");

            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            hero.ResetMagicAppliedStatus();
            hero.isExplosiveTrapMagicApplied = true;
            InputManager.Instance.IsMagicMode = true;
        }


        /// <summary>
        /// Maps hero level to a damage step. The checks run in rising order and each later match
        /// overwrites the earlier one: level 0 or any negative gives 1, levels 1 to 6 give 1,
        /// levels 7 and 8 give 2, and level 9 or higher gives 3. The result is never below 1 or
        /// above 3.
        /// </summary>
        int GetInspireDamage(int heroLevel)
        {
            int damage = 1;
            // This check leaves the value at the starting 1, so levels below 7 all give 1.
            if (heroLevel >= 1) damage = 1;
            if (heroLevel >= 7) damage = 2;
            if (heroLevel >= 9) damage = 3;

            return damage;
        }

        /// <summary>
        /// Sends the text and colour to the GuiController singleton for the given hero, with a
        /// fixed 0f as the final argument. The parameter named hero hides the field of the same
        /// name within this method.
        /// </summary>
        void ShowFloatingText(string displayText, Color color, Hero hero)
        {
            GuiController.Instance.ShowFloatingText(displayText, color, hero, 0f);
        }


        #region faction->Thief
        /// <summary>
        /// Opens the shared magic info panel. Every Show indicator method calls this after showing
        /// its indicator.
        /// </summary>
        void ShowMagicInfo()
        {
           GuiController.Instance.ShowMagicInfo(true);
        }

        /// <summary>
        /// Closes the shared magic info panel through the same GuiController call with false.
        /// </summary>
        void HideMagicInfo()
        {
            GuiController.Instance.ShowMagicInfo(false);
        }

        /// <summary>
        /// Hides the burst indicator on the current hero, then closes the info panel. Both early
        /// returns happen before either step, so with no hero nothing is hidden. Here the panel is
        /// closed after the indicator, while the other Hide methods close it first.
        /// </summary>
        public void HideBurstIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            // Looks up the Hero component on the hero's GameObject. If that lookup finds nothing,
            // the method returns before touching the indicator or the panel.
            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;

            obj.HideBurstMagicIndicator();
            HideMagicInfo();
        }
        /// <summary>
        /// Hides the ignite indicator. The info panel is closed first, so if hiding the indicator
        /// fails the panel is already shut.
        /// </summary>
        public void HideIgniteIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;
            HideMagicInfo();

            obj.HideIgniteMagicIndicator();
        }
        /// <summary>
        /// Hides the explosive-trap indicator and closes the info panel. It does nothing when there
        /// is no hero.
        /// </summary>
        public void HideExplosiveTrapIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;
            HideMagicInfo();

            obj.HideExplosiveTrapMagicIndicator();
        }
        /// <summary>
        /// Hides the oil-barrel indicator. It pairs with ShowOilBarrelIndicator, which opens the
        /// panel this method closes.
        /// </summary>
        public void HideOilBarrelIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;
            HideMagicInfo();

            obj.HideOilBarrelMagicIndicator();
        }
        #endregion
        #region faction->Cleric
        /// <summary>
        /// Hides the rain indicator after closing the info panel, with the same null checks on the
        /// hero and its Hero component.
        /// </summary>
        public void HideRainIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;
            HideMagicInfo();

            obj.HideRainMagicIndicator();
        }

        /// <summary>
        /// Hides the ice-cone indicator. It uses the single HideIceConeMagicIndicator call
        /// whichever ice-cone level was triggered.
        /// </summary>
        public void HideIceConeIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;
            HideMagicInfo();

            obj.HideIceConeMagicIndicator();
        }

        /// <summary>
        /// Hides the ice-freeze indicator and closes the info panel.
        /// </summary>
        public void HideIceFreezeIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;
            HideMagicInfo();

            obj.HideIceFreezeMagicIndicator();
        }

        /// <summary>
        /// Hides the ice-heal indicator. Note that the matching Show method is named
        /// ShowIceHealMagicIndicator, not ShowIceHealIndicator.
        /// </summary>
        public void HideIceHealIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;
            HideMagicInfo();

            obj.HideIceHealMagicIndicator();
        }
        #endregion
        #region faction->Mage
            /// <summary>
            /// Hides the rock indicator and closes the info panel. Its matching Show method is
            /// ShowRockMagicIndicator.
            /// </summary>
            public void HideRockIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;
            HideMagicInfo();

            obj.HideRockMagicIndicator();
        }

        /// <summary>
        /// Hides the oil indicator. It has no matching Show method in this class.
        /// </summary>
        public void HideOilIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;
            HideMagicInfo();

            obj.HideOilMagicIndicator();
        }

        /// <summary>
        /// Hides the acid indicator and closes the shared info panel.
        /// </summary>
        public void HideAcidIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;
            HideMagicInfo();

            obj.HideAcidMagicIndicator();
        }

        /// <summary>
        /// Hides the lightning indicator and closes the info panel.
        /// </summary>
        public void HideLightningIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;
            HideMagicInfo();

            obj.HideLightningMagicIndicator();
        }
        /// <summary>
        /// Hides the smoke indicator and closes the info panel.
        /// </summary>
        public void HideSmokeIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;
            HideMagicInfo();

            obj.HideSmokeMagicIndicator();
        }

        /// <summary>
        /// Hides the stone-spike indicator and closes the info panel.
        /// </summary>
        public void HideStoneSpikeIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;
            HideMagicInfo();

            obj.HideStoneSpikeMagicIndicator();
        }
        /// <summary>
        /// Hides the swamp indicator. Like the other Hide methods, it replaces the hero field with
        /// HudManager's current hero first.
        /// </summary>
        public void HideSwampIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;
            HideMagicInfo();

            obj.HideSwampMagicIndicator();
        }
        #endregion

        /// <summary>
        /// Shows the burst indicator on the current hero, then opens the info panel. If there is no
        /// hero or no Hero component, neither happens, so the panel never opens without an
        /// indicator.
        /// </summary>
        public void ShowBurstIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;

            obj.ShowBurstMagicIndicator();
            ShowMagicInfo();
        }
        /// <summary>
        /// Shows the ignite indicator and then opens the info panel, in that order.
        /// </summary>
        public void ShowIgniteIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;

            obj.ShowIgniteMagicIndicator();
            ShowMagicInfo();
        }
        /// <summary>
        /// Shows the explosive-trap indicator and opens the info panel. HideExplosiveTrapIndicator
        /// undoes both.
        /// </summary>
        public void ShowExplosiveTrapIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;

            obj.ShowExplosiveTrapMagicIndicator();
            ShowMagicInfo();
        }
        /// <summary>
        /// Shows the oil-barrel indicator and opens the info panel.
        /// </summary>
        public void ShowOilBarrelIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;

            obj.ShowOilBarrelMagicIndicator();
            ShowMagicInfo();
        }


        /// <summary>
        /// Shows the rain indicator and opens the info panel. Only Burst, Ignite, ExplosiveTrap,
        /// OilBarrel, Rain, IceCone, IceFreeze, IceHeal and Rock have Show methods here.
        /// </summary>
        public void ShowRainIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;

            obj.ShowRainMagicIndicator();
            ShowMagicInfo();
        }

        /// <summary>
        /// Shows the ice-cone indicator on the hero and opens the info panel.
        /// </summary>
        public void ShowIceConeIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;

            obj.ShowIceConeMagicIndicator();
            ShowMagicInfo();
        }
        /// <summary>
        /// Shows the ice-freeze indicator and opens the info panel.
        /// </summary>
        public void ShowIceFreezeIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;

            obj.ShowIceFreezeMagicIndicator();
            ShowMagicInfo();
        }

        /// <summary>
        /// Shows the ice-heal indicator. HideIceHealIndicator closes both the indicator and the
        /// panel again.
        /// </summary>
        public void ShowIceHealMagicIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;

            obj.ShowIceHealMagicIndicator();
            ShowMagicInfo();
        }
        /// <summary>
        /// Shows the rock indicator and opens the info panel. Like every Show method, it resolves
        /// the hero from HudManager first, so it acts on the same hero the Trigger methods use.
        /// </summary>
        public void ShowRockMagicIndicator()
        {
            hero = HudManager.Instance.HeroUnit;
            if (hero == null) return;

            Hero obj = hero.GetComponent<Hero>();
            if (obj == null) return;

            obj.ShowRockMagicIndicator();
            ShowMagicInfo();
        }
    }
}
