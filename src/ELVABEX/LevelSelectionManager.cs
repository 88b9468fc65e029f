using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Map;
using Pathfinding;
using Pixelplacement;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ELVABEX
{
    public class LevelSelectionManager : Singleton<LevelSelectionManager>
    {
        public GameObject MapObj;
        public MapManager MapManagerObj;
        public LooaderManager LoadManager;

        // 分类缓存
        private List<Level> minorLevels = new();
        private List<Level> eliteLevels = new();
        private List<Level> treasureLevels = new();
        private List<Level> bossLevels = new();
        private List<Level> mysteryLevels = new();
        private List<Level> restLevels = new();
        private List<Level> storeLevels = new();
        private List<Level> miniBossLevels = new();

        private Dictionary<int, List<Level>> minorLevelGroups = new();
        private Dictionary<int, List<Level>> eliteLevelGroups = new();
        private Dictionary<int, List<Level>> treasureLevelGroups = new();
        private Dictionary<int, List<Level>> bossLevelGroups = new();
        private Dictionary<int, List<Level>> miniBossLevelGroups = new();

        /// <summary>
        /// Always stays between 1 and maxStage, wrapping from 5 back to 1. Only the stage is saved
        /// through PlayerPrefs key "Stage". IsLoaded flags live in memory and reset on app restart.
        /// </summary>
        private int currentStage = 1;
        private int maxStage = 5;

        public void SaveStageProgress()
        {
            PlayerPrefs.SetInt("Stage", currentStage);
            PlayerPrefs.Save();
        }

        // 从存档加载当前进度
        public void LoadStageProgress()
        {
            currentStage = PlayerPrefs.GetInt("Stage", 1);
        }

        // 重置进度
        public void ResetStageProgress()
        {
            currentStage = 1;
            SaveStageProgress();
        }

        private bool isInitialized;

        /// <summary>
        /// Loads the saved stage and builds the groups once per instance.
        /// </summary>
        private void Awake()
        {
            if (!isInitialized)
            {
                isInitialized = true;
                LoadStageProgress();
                CategorizeLevels();
            }
        }

        // 分类关卡
        private void CategorizeLevels()
        {
            int sceneCount = SceneManager.sceneCountInBuildSettings;
            // Matched against the full scene path, ignoring case. "Level05" gives stage 5,
            // "Level12" gives 12. Scenes without a match go only to the mystery, rest or store
            // lists.
            Regex numberRegex = new Regex(@"Level0?(\d+)", RegexOptions.IgnoreCase);

            for (int i = 0; i < sceneCount; i++)
            {
                string scenePath = SceneUtility.GetScenePathByBuildIndex(i);
                string sceneName = System.IO.Path.GetFileNameWithoutExtension(scenePath).ToLower();
                var levelObj = new Level(i, false);
                var match = numberRegex.Match(scenePath);
                int stageNumber = 1;
                if (match.Success)
                {
                    stageNumber = int.Parse(match.Groups[1].Value);
                    if (sceneName.Contains("minor"))
                    {
                        if (!minorLevelGroups.ContainsKey(stageNumber))
                            minorLevelGroups[stageNumber] = new List<Level>();
                        minorLevelGroups[stageNumber].Add(levelObj);
                    }
                    else if (sceneName.Contains("elite"))
                    {
                        if (!eliteLevelGroups.ContainsKey(stageNumber))
                            eliteLevelGroups[stageNumber] = new List<Level>();
                        eliteLevelGroups[stageNumber].Add(levelObj);
                    }
                    else if (sceneName.Contains("treasure"))
                    {
                        if (!treasureLevelGroups.ContainsKey(stageNumber))
                            treasureLevelGroups[stageNumber] = new List<Level>();
                        treasureLevelGroups[stageNumber].Add(levelObj);
                    }
                    else if (sceneName.Contains("final_boss"))
                    {
                        if (!bossLevelGroups.ContainsKey(stageNumber))
                            bossLevelGroups[stageNumber] = new List<Level>();
                        bossLevelGroups[stageNumber].Add(levelObj);
                    }
                    else if (sceneName.Contains("boss"))
                    {
                        if (!miniBossLevelGroups.ContainsKey(stageNumber))
                            miniBossLevelGroups[stageNumber] = new List<Level>();
                        miniBossLevelGroups[stageNumber].Add(levelObj);
                    }
                }
                else if (sceneName.Contains("mystery") || sceneName.Contains("mistery"))
                {
                    mysteryLevels.Add(levelObj);
                }
                else if (sceneName.Contains("rest") || sceneName.Contains("campfire"))
                {
                    restLevels.Add(levelObj);
                }
                else if (sceneName.Contains("store"))
                {
                    storeLevels.Add(levelObj);
                }
            }

            DebugPrintAllStages();
        }

        public void DebugPrintAllStages()
        {
            void PrintGroup(string type, Dictionary<int, List<Level>> group)
            {
                foreach (var kv in group.OrderBy(kv => kv.Key))
                {
                    var levels = string.Join(", ", kv.Value.Select(l => $"[BuildIndex:{l.BuildIndex}]"));
                    Debug.Log($"{type} - Stage {kv.Key}: {levels}");
                }
            }

            Debug.Log("==== 关卡分组信息 ====");
            PrintGroup("Minor", minorLevelGroups);
            PrintGroup("Elite", eliteLevelGroups);
            PrintGroup("Treasure", treasureLevelGroups);
            PrintGroup("Boss", bossLevelGroups);
            PrintGroup("MiniBoss", miniBossLevelGroups);
        }

        // 按类型和阶段加载
        public void MoveToRandomSceneByType(LevelType levelType)
        {
            Dictionary<int, List<Level>> targetGroup = null;

            // Boss picks come from every stage pooled together, so currentStage does not limit
            // them. The list is rebuilt on each call.
            bossLevels = bossLevelGroups.SelectMany(kv => kv.Value).ToList();
            if (levelType == LevelType.Boss)
            {
                if (bossLevels == null || bossLevels.Count == 0)
                {
                    Debug.LogWarning($"没有可用的Boss关卡");
                    return;
                }

                // When every boss has been used, all are marked unused again and the draw is made
                // from the full list.
                var validLevels = bossLevels.Where(l => !l.IsLoaded).ToList();
                if (validLevels.Count == 0)
                {
                    foreach (var l in bossLevels)
                        l.IsLoaded = false;
                    validLevels = bossLevels;
                }

                if (validLevels.Count > 0)
                {
                    // UnityEngine.Random.Range with ints excludes the upper bound, so idx is
                    // always a valid index.
                    int idx = Random.Range(0, validLevels.Count);
                    validLevels[idx].IsLoaded = true;
                    LooaderManager.Instance.MoveToScene(validLevels[idx].BuildIndex);
                }
                else
                {
                    Debug.LogWarning($"没有可用的Boss关卡");
                }

                return;
            }

            switch (levelType)
            {
                case LevelType.MinorEnemy:
                    targetGroup = minorLevelGroups;
                    break;
                case LevelType.EliteEnemy:
                    targetGroup = eliteLevelGroups;
                    break;
                case LevelType.Treasure:
                    targetGroup = treasureLevelGroups;
                    break;
                case LevelType.Boss:
                    targetGroup = bossLevelGroups;
                    break;
                case LevelType.MiniBoss:
                    targetGroup = miniBossLevelGroups;
                    break;
                default:
                    // The remaining types (mystery, rest, store) are drawn without stages, with
                    // the same reset-when-exhausted rule.
                    var list = GetLevelListByType(levelType);
                    if (list == null || list.Count == 0)
                    {
                        Debug.LogWarning($"没有找到该类型的关卡: {levelType}");
                        return;
                    }

                    var validLevels = list.Where(l => !l.IsLoaded).ToList();
                    if (validLevels.Count == 0)
                    {
                        foreach (var l in list)
                            l.IsLoaded = false;
                        validLevels = list;
                    }

                    if (validLevels.Count > 0)
                    {
                        int idx = Random.Range(0, validLevels.Count);
                        validLevels[idx].IsLoaded = true;
                        LooaderManager.Instance.MoveToScene(validLevels[idx].BuildIndex);
                    }
                    else
                    {
                        Debug.LogWarning($"没有可用的关卡: {levelType}");
                    }

                    return;
            }

            // 先判断targetGroup是否为null
            if (targetGroup != null)
            {
                // Only the current stage's levels are eligible. Stage numbers above maxStage are
                // never reached.
                List<Level> stageLevels = targetGroup.ContainsKey(currentStage) ? targetGroup[currentStage] : null;
                if (stageLevels != null)
                {
                    var ids = string.Join(", ",
                        stageLevels.Select(l => $"[BuildIndex:{l.BuildIndex}, IsLoaded:{l.IsLoaded}]"));
                    Debug.Log($"[Stage {currentStage}] 关卡列表: {ids}");
                }

                if (stageLevels == null || stageLevels.Count == 0)
                {
                    Debug.LogWarning($"没有找到第{currentStage}阶段的关卡: {levelType}");
                    return;
                }

                var validLevels = stageLevels.Where(l => !l.IsLoaded).ToList();
                // The stage is used up, so its levels are reset and the next stage is tried. Each
                // pass resets the stage it leaves, so the recursion ends within one full cycle. A
                // stage with no levels of this type ends it with a warning.
                if (validLevels.Count == 0)
                {
                    foreach (var l in stageLevels)
                        l.IsLoaded = false;
                    currentStage++;
                    if (currentStage > maxStage) currentStage = 1;
                    SaveStageProgress();
                    Debug.Log($"[Stage切换] 当前Stage: {currentStage}");
                    // 递归重新选择
                    MoveToRandomSceneByType(levelType);
                    return;
                }
                else
                {
                    int idx = Random.Range(0, validLevels.Count);
                    validLevels[idx].IsLoaded = true;
                    LooaderManager.Instance.MoveToScene(validLevels[idx].BuildIndex);

                    // A mini-boss pick also advances and saves the stage right after loading its
                    // scene.
                    if (levelType == LevelType.MiniBoss)
                    {
                        currentStage++;
                        if (currentStage > maxStage) currentStage = 1;
                        SaveStageProgress();
                        Debug.Log($"[MiniBoss通关，Stage切换] 当前Stage: {currentStage}");
                    }
                }
            }
        }

        // 辅助函数
        private List<Level> GetLevelListByType(LevelType type)
        {
            switch (type)
            {
                case LevelType.MinorEnemy: return minorLevels;
                case LevelType.EliteEnemy: return eliteLevels;
                case LevelType.Treasure: return treasureLevels;
                case LevelType.Boss: return bossLevels;
                case LevelType.Mistery: return mysteryLevels;
                case LevelType.Rest: return restLevels;
                case LevelType.Store: return storeLevels;
                case LevelType.MiniBoss: return miniBossLevels;
                default: return null;
            }
        }

        public void ShowMap(bool doShow)
        {
            if (MapObj != null)
            {
                MapObj.SetActive(doShow);
            }

            if (MapManagerObj != null)
            {
                MapManagerObj.GenerateNewMap();
            }
        }

        // 兼容旧接口（可选）
        [System.Obsolete("请使用MoveToRandomSceneByType替代")]
        public void MoveToScene(int minBuildIndex, int maxBuildIndex, LevelType levelType, bool doCheckLoaded = true)
        {
            MoveToRandomSceneByType(levelType);
        }

        public void RecoverHeroes()
        {
        }
    }


#if false
    public class Level
    {
        public int BuildIndex { get; set; }
        public bool IsLoaded { get; set; }

        public Level(int buildIndex, bool isLoaded)
        {
            BuildIndex = buildIndex;
            IsLoaded = isLoaded;
        }
    }
#endif
}
