/*
 * Holds the clips SoundManager plays, as an asset created from the Config/SoundConfig menu.
 * Single-clip fields are played as they are. List fields hold alternatives, and SoundManager draws
 * one of them at random per call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// SoundConfig is an experimental script to help assign clips to a sound manager
    /// through a scriptable object.
    /// </summary>
    [CreateAssetMenu(fileName = "SoundConfig", menuName = "Config/SoundConfig")]
    public class SoundConfig : ScriptableObject
    {
        /// <summary>
        /// A clip left unassigned makes the matching SoundManager method return without sound.
        /// </summary>
        public AudioClip ButtonClipSound;
        public AudioClip DoorOpenSound;
        public AudioClip EnemyFleePotalSound;
        public AudioClip EnemyEnterPotalSound;
        /// <summary>
        /// An empty or null list also yields silence, since GetRandomClip returns null for it.
        /// </summary>
        public List<AudioClip> WoodImpactSounds;
        public List<AudioClip> WoodCrateDestroySounds;
        public List<AudioClip> EnemyPreSpawnSounds;
        public List<AudioClip> EnemySpawnSounds;
        public List<AudioClip> EnemyBuffSounds;
        public AudioClip HeroSkillSound;
        public AudioClip HeroActionButtonSound;
        public AudioClip MainMenuSound;
        public AudioClip RestSound;
        public AudioClip StoreSound;
        public AudioClip LevelSelectionSound;
        public List<AudioClip> BattleSound;
        public List<AudioClip> EliteTreasureBattleSound;
        public List<AudioClip> BossBattleMusic;
        public AudioClip VictorySound;
        public AudioClip ShowMissionCompleteSound;
        public AudioClip FailSound;
        public AudioClip LevelUpSound;
        public AudioClip BarrelExposionSound;
        public AudioClip InventorySound;
    }
}
