/*
 * Plays game audio through two AudioSources that Awake adds to this object. Clips come from a
 * SoundConfig asset, which is loaded from Resources when none is assigned. Start reads the saved
 * music volume from the ES3 options file and applies it to both sources. Every effect method
 * except PlaySFX calls PlayOneShot on the music source, so those effects follow its volume and
 * fades. Music changes go through the PlayBackGroundMusic coroutine, which fades the current track
 * out, swaps the clip and fades back in.
 */
using System.Collections.Generic;
using DG.Tweening;
using MEC;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// A singleton audio manager that plays sound effects and background music
    /// with the clips assigned in a SoundConfig.
    /// </summary>
    public class SoundManager : Singleton<SoundManager>
    {
        /// <summary>
        /// Clip set for every Play method except PlaySFX. If it is still null after Awake's
        /// Resources lookup, those methods return without sound.
        /// </summary>
        [Header("Sound Config")]
        public SoundConfig SoundConfig;

        /// <summary>
        /// _musicSource carries the music and, through PlayOneShot, the effects; _sfxSource serves
        /// only PlaySFX.
        /// </summary>
        private AudioSource _musicSource, _sfxSource;

        /// <summary>
        /// Volume read in Start and used as the fade-in target of PlayBackGroundMusic.
        /// </summary>
        float originalAudioVolume;
        public AudioSource GetMusicSource()
        {
            return _musicSource;
        }

        public AudioSource GetSfxSource()
        {
            return _sfxSource;
        }

        private void Awake()
        {
            // 调试：强制加载一次SoundConfig，确保资源正确
            if (SoundConfig == null)
            {
                // Resources.Load returns null when no asset named SoundConfig sits in a Resources
                // folder. The Play methods then stay silent instead of throwing.
                SoundConfig = Resources.Load<SoundConfig>("SoundConfig");
            }
            // 动态添加AudioSource组件
            _musicSource = gameObject.AddComponent<AudioSource>();
            _sfxSource = gameObject.AddComponent<AudioSource>();
            
            // 基础配置
            _musicSource.loop = true;// 根据实际需求可调整
            // playOnAwake is false, so nothing sounds until a Play method assigns a clip.
            _musicSource.playOnAwake = false;
            
            _sfxSource.loop = false;
            _sfxSource.playOnAwake = false;
        }

        private void Start()
        {
            // GetComponent returns the first AudioSource on this object, which can be one placed
            // in the editor rather than one added in Awake. Whichever it returns is the music
            // source from here on.
            _musicSource = this.GetComponent<AudioSource>();
            if (_musicSource != null)
            {
                // Reads key GameMusicVolume from the options save file, defaulting to 0.5 when it
                // is absent. The same value goes to both sources.
                originalAudioVolume = ES3.Load<float>("GameMusicVolume", "elvabex.opt.es3", 0.5f);
                _musicSource.volume = originalAudioVolume;
                _sfxSource.volume = originalAudioVolume;
            }
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper one, so for 3 clips the index is 0, 1 or
        /// 2. A null or empty list yields null, which callers treat as nothing to play.
        /// </summary>
        public AudioClip GetRandomClip(List<AudioClip> clips)
        {
            if (clips == null || clips.Count == 0)
            {
                return null;
            }
            return clips[Random.Range(0, clips.Count)];
        }

        #region sfx sounds
        public void PlayMenuButtonClickSound()
        {
            if (SoundConfig == null)
            {
                return;
            }
            if (SoundConfig.ButtonClipSound == null)
            {
                return;
            }
            // PlayOneShot leaves the current music playing and mixes the effect over it, scaled by
            // the source's current volume, so an effect played during a fade comes out quieter.
            _musicSource.PlayOneShot(SoundConfig.ButtonClipSound);
        }

        /// <summary>
        /// List-based effects pick a fresh random clip on each call, so repeated impacts can sound
        /// different.
        /// </summary>
        public void PlayWoodImpact()
        {
            if (SoundConfig == null || SoundConfig.WoodImpactSounds == null)
            {
                return;
            }

            var clip = GetRandomClip(SoundConfig.WoodImpactSounds);
            if (clip != null)
            {
                _musicSource.PlayOneShot(clip);
            }
        }

        public void PlayCrateDestroySound()
        {
            if (SoundConfig == null || SoundConfig.WoodCrateDestroySounds == null)
            {
                return;
            }
            var clip = GetRandomClip(SoundConfig.WoodCrateDestroySounds);
            if (clip != null)
            {
                _musicSource.PlayOneShot(clip);
            }
        }

        public void PlayEnemyPreSpawnSound()
        {
            if (SoundConfig == null || SoundConfig.EnemyPreSpawnSounds == null)
            {
                return;
            }
            var clip = GetRandomClip(SoundConfig.EnemyPreSpawnSounds);
            if (clip != null)
            {
                _musicSource.PlayOneShot(clip);
            }
        }
        public void PlayEnemySpawnSound()
        {
            if (SoundConfig == null || SoundConfig.EnemySpawnSounds == null)
            {
                return;
            }
            var clip = GetRandomClip(SoundConfig.EnemySpawnSounds);
            if (clip != null)
            {
                _musicSource.PlayOneShot(clip);
            }
        }
        public void PlayEnemyBuffSound()
        {
            if (SoundConfig == null || SoundConfig.EnemyBuffSounds == null)
            {
                return;
            }
            var clip = GetRandomClip(SoundConfig.EnemyBuffSounds);
            if (clip != null)
            {
                _musicSource.PlayOneShot(clip);
            }
        }

        public void PlayDoorOpenSound()
        {
            if (SoundConfig == null)
            {
                return;
            }
            if (SoundConfig.DoorOpenSound == null)
            {
                return;
            }
            _musicSource.PlayOneShot(SoundConfig.DoorOpenSound);
        }

        public void PlayEnemyFleePotalSound()
        {
            if (SoundConfig == null)
            {
                return;
            }
            if (SoundConfig.EnemyFleePotalSound == null)
            {
                return;
            }
            _musicSource.PlayOneShot(SoundConfig.EnemyFleePotalSound);
        }

        /// <summary>
        /// 播放怪物入传送门音效
        /// </summary>
        public void PlayEnemyEnterPotalSound()
        {
            if (SoundConfig == null)
            {
                return;
            }
            if (SoundConfig.EnemyEnterPotalSound == null)
            {
                return;
            }
            _musicSource.PlayOneShot(SoundConfig.EnemyEnterPotalSound);
        }
        /// <summary>
        /// 播放英雄技能施放音效
        /// </summary>
        public void PlayHeroSkillSound()
        {
            if (SoundConfig == null)
            {
                return;
            }
            if (SoundConfig.HeroSkillSound == null)
            {
                return;
            }

            _musicSource.PlayOneShot(SoundConfig.HeroSkillSound);
        }

        /// <summary>
        /// 播放英雄action-execute按钮音效
        /// </summary>
        public void PlayHeroActionButtonSound()
        {
            if (SoundConfig == null)
            {
                return;
            }
            if (SoundConfig.HeroActionButtonSound == null)
            {
                return;
            }

            _musicSource.PlayOneShot(SoundConfig.HeroActionButtonSound);
        }

        /// <summary>
        /// 播放英雄升感增加音效
        /// </summary>
        public void PlayLevelUpSound()
        {
            if (SoundConfig == null)
            {
                return;
            }
            if (SoundConfig.LevelUpSound == null)
            {
                return;
            }

            _musicSource.PlayOneShot(SoundConfig.LevelUpSound);
        }

        #endregion

        #region BackGround sounds
        /// <summary>
        /// Victory plays once rather than looping, after the current track fades out over the
        /// default half second.
        /// </summary>
        public void PlayVictoryMusic()
        {
            if (SoundConfig == null)
            {
                return;
            }
            if (SoundConfig.VictorySound == null)
            {
                return;
            }
            Timing.RunCoroutine(PlayBackGroundMusic(_musicSource, SoundConfig.VictorySound, false));
        }

        /// <summary>
        /// Callers start this through Timing.RunCoroutine. With a clip, it fades the given source
        /// to 0 over fadeTime, waits, stops it, and loads the clip. It then loops the clip with
        /// Play or plays it once with PlayOneShot, and fades back to originalAudioVolume. With no
        /// clip it only fades out and stops. Loop, clip and playback are set on _musicSource, which
        /// every caller here also passes as audioSouce.
        /// </summary>
        public IEnumerator<float> PlayBackGroundMusic(AudioSource audioSouce, AudioClip audioClip, bool isLoop = true, float fadeTime = 0.5f)
        {
            if (audioSouce == null)
            {
                yield return float.NegativeInfinity;
            }
            if (audioClip != null)
            {
                audioSouce.DOFade(0, fadeTime);
                yield return Timing.WaitForSeconds(fadeTime);
                audioSouce.Stop();
                _musicSource.loop = isLoop;
                _musicSource.clip = audioClip;
                // Non-looping tracks go through PlayOneShot, so they play through once and end.
                if (isLoop) _musicSource.Play();
                else _musicSource.PlayOneShot(audioClip);
                // Playback starts at volume 0 after the earlier fade, so the new track rises to
                // the saved volume over fadeTime.
                audioSouce.DOFade(originalAudioVolume, fadeTime);
            }
            else
            {
                audioSouce.DOFade(0, fadeTime);
                yield return Timing.WaitForSeconds(fadeTime);
                audioSouce.Stop();
            }
        }

        public void PlayOpenAwardSound()
        {
            // Reuses the level-up clip; SoundConfig has no separate award clip.
            PlayLevelUpSound();
        }

        public void PlayMissionCompleteMusic()
        {
            if (SoundConfig == null)
            {
                return;
            }
            if (SoundConfig.ShowMissionCompleteSound == null)
            {
                return;
            }
            // Pitch is reset because battle music may have left a different pitch on this source.
            // Stop cuts the current track at once, so the one-second fade-out in the coroutine
            // runs on silence before the clip starts.
            _musicSource.pitch = 1f;
            _musicSource.Stop();
            Timing.RunCoroutine(PlayBackGroundMusic(_musicSource, SoundConfig.ShowMissionCompleteSound, false, 1f));
        }

        public void PlayBarrelExposionSound()
        {
            if (SoundConfig == null)
            {
                return;
            }
            if (SoundConfig.BarrelExposionSound == null)
            {
                return;
            }

            _musicSource.PlayOneShot(SoundConfig.BarrelExposionSound);
        }

        public void PlayFailMusic()
        {
            if (SoundConfig == null)
            {
                return;
            }
            if (SoundConfig.FailSound == null)
            {
                return;
            }
            // Same reset and immediate stop as PlayMissionCompleteMusic, but with the default
            // half-second fade.
            _musicSource.pitch = 1f;
            _musicSource.Stop();
            Timing.RunCoroutine(PlayBackGroundMusic(_musicSource, SoundConfig.FailSound, false));
        }

        public void PlaySFX(AudioClip clip, float volume = 1.0f)
        {
            if (clip == null)
            {
                return;
            }

            // The only method that uses the effects source and the only one that takes a per-call
            // volume scale, which multiplies that source's volume.
            _sfxSource.PlayOneShot(clip, volume);
        }

        /// <summary>
        /// Draws a random track from the battle list each time, so separate battles may get
        /// different music.
        /// </summary>
        public void PlayBattleMusic(float pitch = 1.0f)
        {
            if (SoundConfig == null || SoundConfig.BattleSound == null)
            {
                return;
            }

            AudioClip battleClip = GetRandomClip(SoundConfig.BattleSound);

            if (battleClip != null)
            { 
                
                // Pitch is set before the coroutine starts, so it also applies to the old track
                // during its fade-out.
                _musicSource.pitch = pitch;
                Timing.RunCoroutine(PlayBackGroundMusic(_musicSource, battleClip, true));
            }
        }

        public void PlayEliteTreasureBattleMusic(float pitch = 1.0f)
        {
            if (SoundConfig == null || SoundConfig.EliteTreasureBattleSound == null)
            {
                return;
            }

            // Same steps as PlayBattleMusic, drawing from the elite treasure list.
            AudioClip battleClip = GetRandomClip(SoundConfig.EliteTreasureBattleSound);

            if (battleClip != null)
            {
                _musicSource.pitch = pitch;
                Timing.RunCoroutine(PlayBackGroundMusic(_musicSource, battleClip, true));
            }
        }

        public void PlayBossBattleMusic(float pitch = 1.0f)
        {
            if (SoundConfig == null || SoundConfig.BossBattleMusic == null)
            {
                return;
            }

            // Same steps as PlayBattleMusic, drawing from the boss list.
            AudioClip battleClip = GetRandomClip(SoundConfig.BossBattleMusic);

            if (battleClip != null)
            {
                _musicSource.pitch = pitch;
                Timing.RunCoroutine(PlayBackGroundMusic(_musicSource, battleClip, true));
            }
        }

        public void PlayMainMenuMusic()
        {
            if (SoundConfig == null)
            {
                return;
            }
            if (SoundConfig.MainMenuSound == null)
            {
                return;
            }

            // Re-reads the first AudioSource on this object as the music source and resets any
            // pitch left by a battle method before the track changes.
            _musicSource = this.GetComponent<AudioSource>();
            _musicSource.pitch = 1.0f;

            Timing.RunCoroutine(PlayBackGroundMusic(_musicSource, SoundConfig.MainMenuSound, true));
        }

        public void PlayRestMusic()
        {
            if (SoundConfig == null)
            {
                return;
            }
            if (SoundConfig.RestSound == null)
            {
                return;
            }

            // Pitch is not reset here, nor in PlayStoreMusic or PlayLevelSelectionMusic, so a
            // pitch set by a battle method carries over.
            _musicSource = this.GetComponent<AudioSource>();

            Timing.RunCoroutine(PlayBackGroundMusic(_musicSource, SoundConfig.RestSound, true));
        }

        public void PlayStoreMusic()
        {
            if (SoundConfig == null)
            {
                return;
            }
            if (SoundConfig.StoreSound == null)
            {
                return;
            }

            _musicSource = this.GetComponent<AudioSource>();

            Timing.RunCoroutine(PlayBackGroundMusic(_musicSource, SoundConfig.StoreSound, true));
        }

        public void PlayLevelSelectionMusic()
        {
            if (SoundConfig == null)
            {
                return;
            }
            if (SoundConfig.LevelSelectionSound == null)
            {
                return;
            }

            _musicSource = this.GetComponent<AudioSource>();

            Timing.RunCoroutine(PlayBackGroundMusic(_musicSource, SoundConfig.LevelSelectionSound, true));
        }

        public void PlayInventoryMusic()
        {
        }
        #endregion
    }
}
