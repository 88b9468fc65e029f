using System.Collections.Generic;
using System.Reflection;
using ELVABEX;
using Pixelplacement;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// HUD parts the battle canvas held beside its managers: the ability tree entries, the hero
    /// portraits, the attack-mode image, the spell panels' reset, the cursor, and the sound table.
    /// Sprites and clips are blank placeholders.
    /// </summary>
    internal static class HudParts
    {
        /// <summary>
        /// Entries per ability panel: WizardAbility shows one per hero level and would index past
        /// them above this level.
        /// </summary>
        const int AbilityEntries = Constant.SKILL_MAX_LEVEL;

        /// <summary>
        /// The ability panels of the HeroAbilityCanvas, each with its Ability entries: the wizard's
        /// older panel under WizardAbility, the others under HeroAbilityDisplay. They are hidden, as
        /// the canvas's Awake leaves them when the scene loads. A hero's unlock button on the
        /// level-complete screen opens the canvas with that hero's panel, and the close button goes
        /// back to that screen. The entry under the pointer shows its description in the panel's one
        /// description text.
        /// </summary>
        public static void Abilities(HeroAbilityCanvas canvas, LevelComplete complete)
        {
            canvas.KnightAbility = AbilityPanel("KnightAbility", canvas.transform, Constant.KNIGHT, complete.KnightExpAndLevelInfo);
            canvas.WizardAbility = AbilityPanel("WizardAbility", canvas.transform, null, complete.WizardExpAndLevelInfo);
            canvas.GiantAbility = AbilityPanel("GiantAbility", canvas.transform, Constant.BARBARIAN, complete.GiantExpAndLevelInfo);
            canvas.DrawfAbility = AbilityPanel("DrawfAbility", canvas.transform, Constant.DWARF, complete.DwarfExpAndLevelInfo);
            Make.Button("AbilityClose", canvas.transform, complete.GetComponent<DisplayObject>().Solo);
        }

        static GameObject AbilityPanel(string name, Transform parent, string heroName, GameObject heroGain)
        {
            var panel = Make.Go(name, parent);
            // Hidden first, so the entries wake with their references set.
            panel.SetActive(false);
            var unlock = heroGain.GetComponent<HeroGainedExpAndLevel>().UnlockAbilityButton.GetComponent<Button>().onClick;
            unlock.AddListener(parent.GetComponent<DisplayObject>().Solo);
            unlock.AddListener(panel.AddComponent<DisplayObject>().Solo);
            var desc = Make.Add<Text>("AbilityDescText", panel.transform).gameObject;
            for (int i = 1; i <= AbilityEntries; i++)
            {
                var entry = Make.Image(name + i, panel.transform);
                var ability = entry.gameObject.AddComponent<Ability>();
                ability.abilityImage = entry;
                ability.abilitySprite = Sprite(name + i);
                ability.questionMarkSprite = Sprite("QuestionMark");
                ability.abilityDesc = name + i + "_Desc";
                // The name label's text is the localization key that Ability reads in Awake.
                ability.AbilityNameText = Make.Add<Text>("AbilityNameText", entry.transform).gameObject;
                ability.AbilityNameText.GetComponent<Text>().text = name + i;
                ability.AbilityDescText = desc;
                var pointer = entry.gameObject.AddComponent<PointerCalls>();
                pointer.Enter.AddListener(ability.DisplayDesc);
                pointer.Exit.AddListener(ability.Dehighlight);
            }
            if (heroName != null)
            {
                panel.AddComponent<HeroAbilityDisplay>().heroName = heroName;
            }
            else
            {
                panel.AddComponent<WizardAbility>();
            }
            return panel;
        }

        /// <summary>
        /// On the HUD: a portrait per hero of the level (HeroSpawn's list) whose click opens the
        /// hero info, the attack-mode image and the camera buttons on the control panel, and the
        /// reset of each spell panel's buttons.
        /// </summary>
        public static void Hud(HudManager hud)
        {
            foreach (var prefab in Object.FindObjectOfType<HeroSpawn>().HeroPrefabs)
            {
                string hero = prefab.name;
                var portrait = Make.Button(hero + "Info", hud.transform);
                var display = portrait.gameObject.AddComponent<HeroInfoDisplay>();
                display.HeroName = hero;
                display.HeroInfoDesc = hero;
                display.HeroInfoPanel = hud.HeroInfoPanel;
                display.HpBar = Make.Image("HpBar", portrait.transform).gameObject;
                display.LuckBar = Make.Image("LuckBar", portrait.transform).gameObject;
                portrait.onClick.AddListener(display.DisplayHeroInfo);
            }
            var attack = Make.Add<NormalAttack>("NormalAttack", hud.ControlPanel.transform);
            attack.AttackImgObj = Make.Image("AttackImg", attack.transform);
            var buttons = typeof(SwitchButtonsPanelScript).GetField("buttons", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var panel in new[] { hud.WizardMagicPanel, hud.KnightMagicPanel, hud.BarbarianMagicPanel, hud.DwarfMagicPanel })
            {
                buttons.SetValue(panel.AddComponent<SwitchButtonsPanelScript>(), panel.GetComponentsInChildren<Button>(true));
            }
            SceneHelpers.CameraPanel(hud.ControlPanel.transform);
        }

        /// <summary>
        /// The cursor image follows the mouse (MyMouseCursor) and shows CursorManager's sprites.
        /// </summary>
        public static void Cursor(CursorManager cursor)
        {
            Make.Fill(cursor);
            cursor.ImageCursor.gameObject.AddComponent<MyMouseCursor>();
            foreach (var f in typeof(CursorManager).GetFields())
            {
                if (f.FieldType == typeof(Sprite))
                {
                    f.SetValue(cursor, Sprite(f.Name));
                }
            }
        }

        /// <summary>
        /// SoundManager's clip table: a silent clip in each slot and list, so every Play* call
        /// goes through.
        /// </summary>
        public static void Sound(SoundManager sound)
        {
            var config = new SoundConfig { name = "SoundConfig" };
            foreach (var f in typeof(SoundConfig).GetFields())
            {
                if (f.FieldType == typeof(AudioClip))
                {
                    f.SetValue(config, Clip(f.Name));
                }
                else if (f.FieldType == typeof(List<AudioClip>))
                {
                    f.SetValue(config, new List<AudioClip> { Clip(f.Name) });
                }
            }
            sound.SoundConfig = config;
        }

        static AudioClip Clip(string name)
        {
            return AudioClip.Create(name, 1, 1, 44100, false);
        }

        static Sprite Sprite(string name)
        {
            return new Sprite { name = name };
        }
    }
}
