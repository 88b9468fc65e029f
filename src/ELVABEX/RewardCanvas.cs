/*
 * Builds the post-combat reward choice and hands the picked reward to the inventory. Start reads
 * the current level type, gets freshly instantiated reward objects from GetItemsByLevelType, and
 * parents them under the RewardContent child, wiring each RewardItem's click to
 * RewardCanvas_OnRewardClickd. Generation blends a progress-based quality boost, taken from saved
 * level counters, into per-level tier thresholds. Each concrete item is drawn through
 * FetchNotUsedRewardNodeIndex, which prefers items missing from the saved collected list and not
 * yet drawn on this screen. A click stores the selection and updates the display and scroll;
 * Continue grants the selected or first reward, saves its name as collected, then shows level
 * completion.
 */
using DG.Tweening;
using Pixelplacement;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace ELVABEX
{
    /// <summary>
    /// recompense gain de combat
    /// </summary>
    public class RewardCanvas : MonoBehaviour
    {
        /// <summary>
        /// Optional. When set, it must carry a RewardDisplay component, which the click handler
        /// fills with the clicked reward.
        /// </summary>
        public GameObject DisplayRewardPanel;
        /// <summary>
        /// Optional. When set, it must carry a HorizontalScrollSnap, which is moved to the clicked
        /// item's PageIndex. That index is reassigned in Start to match the child order under
        /// RewardContent.
        /// </summary>
        public GameObject RewardScroll;

        /// <summary>
        /// AddCoin reads only index 0 of this list, so a single entry is enough.
        /// </summary>
        [Header("Coins")]
        public List<RewardNode> Coins_Common;

        /// <summary>
        /// AddEquipment maps EquipmentType Common, UnCommon, Rare and Boss onto these four lists.
        /// Generation here asks only for Common, UnCommon and Rare.
        /// </summary>
        [Header("Equipments")]
        public List<RewardNode> Equipments_Common;
        public List<RewardNode> Equipments_UnCommon;
        public List<RewardNode> Equipments_Rare;
        public List<RewardNode> Equipments_Boss;

        [Header("Potions")]
        public List<RewardNode> Potions_Common;

        [Header("Magics")]
        public List<RewardNode> Magics_Common;
        public List<RewardNode> Magics_UnCommon;

        /// <summary>
        /// AddRelic maps RelicType onto these lists, and RelicType.Boss also draws from
        /// Relics_Rare.
        /// </summary>
        [Header("Relics")]
        public List<RewardNode> Relics_Starter;
        public List<RewardNode> Relics_Common;
        public List<RewardNode> Relics_UnCommon;
        public List<RewardNode> Relics_Rare;

        /// <summary>
        /// Holds the generated reward objects in display order after Start. Continue falls back to
        /// index 0 when nothing was clicked.
        /// </summary>
        private List<GameObject> randomItems;
        
        // Clé pour sauvegarder les éléments déjà collectés
        private const string COLLECTED_ITEMS_KEY = "CollectedRewardItems";
        
        // Variable pour stocker l'élément sélectionné
        private RewardItem selectedRewardItem;

        /// <summary>
        /// Clearing the per-screen pick set first means duplicate avoidance within a draw spans
        /// only the rewards generated for this canvas.
        /// </summary>
        void Start()
        {
            sessionUsedRelicNames.Clear();
            LevelType level = GameManager.Instance.LevelType;
            Debug.Log($"[RewardCanvas] Generating rewards for level type: {level}");
            
            // Every returned object is already instantiated but not yet parented; the loop below
            // places it.
            randomItems = GetItemsByLevelType<GameObject>(level);
            
            // Check if rewards were generated
            if (randomItems == null || randomItems.Count == 0)
            {
                Debug.LogWarning($"[RewardCanvas] No rewards generated for level type: {level}. " +
                    "This may be because:\n" +
                    "- Level type is not supported (supported: MinorEnemy, Treasure, EliteEnemy, MiniBoss, Boss)\n" +
                    "- Reward lists (Equipments/Relics) are empty in the inspector\n" +
                    "RewardCanvas should not be shown for this level type.");
                // Returning here leaves randomItems as an empty list, so a later Continue grants
                // nothing and goes straight to level completion.
                return;
            }
            
            Debug.Log($"[RewardCanvas] Generated {randomItems.Count} rewards for {level}");
            // Sorting uses the PageIndex each prefab carries before the loop overwrites it, and
            // OrderBy keeps generation order for ties. Every object must have a RewardItem child,
            // or the key lookup throws.
            randomItems = randomItems.OrderBy(o => o.GetComponentInChildren<RewardItem>().PageIndex).ToList();

            for (int i = 0; i < randomItems.Count; i++)
            {
                // 根据rewardType将奖励消息传进背包
                var content = GetComponentInChildren<RewardContent>();
                // The content lookup is repeated for each item; if it is missing, that item stays
                // unparented but remains in randomItems.
                if (content == null)
                {
                    Debug.LogError("[RewardCanvas] RewardContent not found!");
                    continue;
                }
                
                // Passing false keeps the prefab's local layout under the content instead of
                // preserving its world position.
                randomItems[i].transform.SetParent(content.transform, false);

                var rewardItemTransform = randomItems[i].GetComponentInChildren<RewardItem>();
                if (rewardItemTransform != null)
                {
                    rewardItemTransform.OnRewardClickd += RewardCanvas_OnRewardClickd;
                    // PageIndex is rewritten to the item's final position, so the scroll snap in
                    // the click handler lands on the right screen.
                    rewardItemTransform.PageIndex = i;

                    // Magic and Potion rewards go into the inventory as soon as they are
                    // displayed, rather than waiting for Continue.
                    if(rewardItemTransform.rewardType == RewardType.Magic || rewardItemTransform.rewardType == RewardType.Potion)
                    {
                        GuiController.Instance.AddInventoryItem(rewardItemTransform.Reward);
                    }
                    
                }

            }
        }

        /// <summary>
        /// The sender must be a RewardItem. Any other sender sets selectedRewardItem to null before
        /// returning, which clears the previous choice.
        /// </summary>
        private void RewardCanvas_OnRewardClickd(object sender, System.EventArgs e)
        {
            selectedRewardItem = sender as RewardItem;
            if (selectedRewardItem == null) return;

            // 将选中的按钮的具体介绍显示在右侧按钮区
            if (DisplayRewardPanel != null) DisplayRewardPanel.GetComponent<RewardDisplay>().DisplayReward(selectedRewardItem);
            
            if (RewardScroll != null) RewardScroll.GetComponent<HorizontalScrollSnap>().GoToScreen(selectedRewardItem.PageIndex);
            
            // 如果选中的item是magic/potion类型，缩小隐藏该按钮
            if (selectedRewardItem.rewardType == RewardType.Magic || selectedRewardItem.rewardType == RewardType.Potion)
            {
                // The item tweens to zero scale over 2 seconds but stays active and stays in
                // randomItems.
                selectedRewardItem.gameObject.transform.DOScale(0f, 2f);
            }
        }

        /// <summary>
        /// A factor below 33 gives Small, 33 to 65 gives Medium, and anything else gives Large. For
        /// example, 40 maps to Medium and 66 maps to Large.
        /// </summary>
        private TreasureBoxType GetTreasureBoxTypeByRandomFactor()
        {
            var randomFactor = GuiController.Instance.FetchRandomFactor();
            if(randomFactor< 33)
                return TreasureBoxType.Small;
            else if(randomFactor >= 33 && randomFactor < 66)
                return TreasureBoxType.Medium;
            else
                return TreasureBoxType.Large;
        }

        /// <summary>
        /// 累计已完成的关卡数量，作为游戏进度
        /// </summary>
        private int GetGameProgress()
        {
            // 累计已完成的关卡数量
            int minorEnemyLevels = ES3.Load<int>("PlayedNumOfMinorEnemyLevel", "elvabex.es3", 0);
            // Each counter defaults to 0 when its key is absent, so a fresh save reports progress
            // 0 and gives no quality boost.
            int eliteEnemyLevels = ES3.Load<int>("PlayedNumOfEliteEnemyLevel", "elvabex.es3", 0);
            int treasureLevels = ES3.Load<int>("PlayedNumOfTreasureEnemyLevel", "elvabex.es3", 0);
            int miniBossLevels = ES3.Load<int>("PlayedNumMiniBossLevel", "elvabex.es3", 0);
            int bossLevels = ES3.Load<int>("PlayedNumBossLevel", "elvabex.es3", 0);
            
            // Example: 5 minor, 2 elite, 1 treasure, 1 mini boss and 0 boss levels give 9, which
            // GetQualityBoostFactor turns into 0.09.
            return minorEnemyLevels + eliteEnemyLevels + treasureLevels + miniBossLevels + bossLevels;
        }

        /// <summary>
        /// 根据游戏进度计算质量提升因子（0-0.5）
        /// </summary>
        private float GetQualityBoostFactor(int gameProgress)
        {
            // 每闯越1层，增加1%的质量提升，最大50%
            return Mathf.Min(gameProgress * 0.01f, 0.5f);
        }

        /// <summary>
        /// Returns newly instantiated reward objects, unparented and untouched by the UI. Only
        /// MinorEnemy and Treasure check their lists up front. EliteEnemy, MiniBoss and Boss rely
        /// on AddEquipment or AddRelic logging and skipping an empty tier, so they can return fewer
        /// items than their target.
        /// </summary>
        public List<GameObject> GetItemsByLevelType<T>(LevelType levelType)
        {
            List<GameObject> newList = new List<GameObject>();
            int numberOfRelics = 0;
            
            // 根据游戏进度计算质量提升因子
            int gameProgress = GetGameProgress();
            // Example: progress 20 gives a boost of 0.2. Progress 50 or more hits the 0.5 cap.
            float qualityBoostFactor = GetQualityBoostFactor(gameProgress);
            
            Debug.Log($"[RewardCanvas] Game progress: {gameProgress} levels completed, quality boost: {qualityBoostFactor * 100f:F1}%");

            if (levelType == LevelType.MinorEnemy)
            {
                // 普通怪物：生成3个奖励（可能是装备或遗物）
                int NumberOfRewards = 3;
                Debug.Log($"[RewardCanvas] Generating {NumberOfRewards} mixed rewards for MinorEnemy level");
                
                // 检查奖励列表是否为空
                int relicsCommonCount = Relics_Common != null && Relics_Common.Count > 0 ? Relics_Common.Count : 0;
                // The counts are taken once and treat a null list like an empty one. Every branch
                // and fallback below trusts these snapshots.
                int relicsUnCommonCount = Relics_UnCommon != null && Relics_UnCommon.Count > 0 ? Relics_UnCommon.Count : 0;
                int equipmentsCommonCount = Equipments_Common != null && Equipments_Common.Count > 0 ? Equipments_Common.Count : 0;
                int equipmentsUnCommonCount = Equipments_UnCommon != null && Equipments_UnCommon.Count > 0 ? Equipments_UnCommon.Count : 0;
                
                Debug.Log($"[RewardCanvas] Available: Relics_Common={relicsCommonCount}, Relics_UnCommon={relicsUnCommonCount}, " +
                         $"Equipments_Common={equipmentsCommonCount}, Equipments_UnCommon={equipmentsUnCommonCount}");
                
                // 如果没有可用的奖励列表，直接返回
                if (relicsCommonCount == 0 && relicsUnCommonCount == 0 && 
                    equipmentsCommonCount == 0 && equipmentsUnCommonCount == 0)
                {
                    Debug.LogError("[RewardCanvas] All reward lists are empty! Cannot generate MinorEnemy rewards.");
                    return newList;
                }
                
                // 先确定要生成的奖励类型列表，确保奖励类型不全相同
                List<RewardType> rewardTypes = new List<RewardType>();
                
                // 随机选择每个奖励类型
                for (int i = 0; i < NumberOfRewards; i++)
                {
                    RewardType rewardType;
                    // A factor below 60 makes this slot a relic; otherwise it is equipment.
                    if (GuiController.Instance.FetchRandomFactor() < 60)
                    {
                        // 生成遗物
                        rewardType = RewardType.Relic;
                    }
                    else
                    {
                        // 生成装备
                        rewardType = RewardType.Equipment;
                    }
                    rewardTypes.Add(rewardType);
                }
                
                // 如果所有奖励类型都相同，则调整最后一个
                if (new HashSet<RewardType>(rewardTypes).Count == 1)
                {
                    // 如果第一个是Relic，最后一个改为Equipment；反之亦然
                    RewardType newType = rewardTypes[0] == RewardType.Relic ? RewardType.Equipment : RewardType.Relic;
                    // Flipping the last slot guarantees a 2-to-1 mix. For example, Relic, Relic,
                    // Relic becomes Relic, Relic, Equipment.
                    rewardTypes[NumberOfRewards - 1] = newType;
                    Debug.Log($"[RewardCanvas] Adjusted reward types to ensure variety: {string.Join(", ", rewardTypes)}");
                }
                
                // 为每个奖励类型生成对应的物品
                for (int i = 0; i < NumberOfRewards; i++)
                {
                    RewardType rewardType = rewardTypes[i];
                    int listCountBefore = newList.Count;
                    bool added = false;
                    
                    if (rewardType == RewardType.Relic)
                    {
                        // 根据质量提升因子调整遗物奖励的概率（刷级制度：17%~50%）
                        int relicQualityFactor = GuiController.Instance.FetchRandomFactor();
                        RelicType relicType;
                        // 刷级制度：17% + qualityBoost * 100% * 0.66，最大50%
                        float uncommonThreshold = 17f + qualityBoostFactor * 100f * 0.66f;
                        // Example: progress 20 gives 17 + 0.2 × 100 × 0.66 = 30.2, so factors
                        // below 30.2 aim for UnCommon. The cap of 50 is reached at progress 50 (17
                        // + 33).
                        uncommonThreshold = Mathf.Min(uncommonThreshold, 50f); // 最大50%
                        // UnCommon is chosen only when that list has entries. Otherwise the slot
                        // falls back to Common, then UnCommon, then equipment.
                        if (relicQualityFactor < uncommonThreshold && relicsUnCommonCount > 0)
                        {
                            relicType = RelicType.UnCommon;
                        }
                        else if (relicsCommonCount > 0)
                        {
                            relicType = RelicType.Common;
                        }
                        else if (relicsUnCommonCount > 0)
                        {
                            relicType = RelicType.UnCommon;
                        }
                        else
                        {
                            Debug.LogWarning("[RewardCanvas] No available relic lists, trying equipment as fallback");
                            // Fallback到装备
                            if (equipmentsCommonCount > 0 || equipmentsUnCommonCount > 0)
                            {
                                EquipmentType equipmentType = equipmentsCommonCount > 0 ? EquipmentType.Common : EquipmentType.UnCommon;
                                AddEquipment(newList, equipmentType);
                                added = newList.Count > listCountBefore;
                                // The continue skips the final fallback and success log at the
                                // loop's end, even if AddEquipment added nothing.
                                continue; // 跳过AddRelic调用
                            }
                            else
                            {
                                Debug.LogError("[RewardCanvas] No available reward lists at all!");
                                continue; // 跳过这个奖励
                            }
                        }
                        AddRelic(newList, relicType);
                        added = newList.Count > listCountBefore;
                    }
                    else if (rewardType == RewardType.Equipment)
                    {
                        // 根据质量提升因子调整装备奖励的概率（刷级制度：20%~50%）
                        int equipmentQualityFactor = GuiController.Instance.FetchRandomFactor();
                        EquipmentType equipmentType;
                        // 刷级制度：20% + qualityBoost * 100% * 0.6，最大50%
                        float uncommonThreshold = 20f + qualityBoostFactor * 100f * 0.6f;
                        // Example: progress 20 gives 20 + 0.2 × 100 × 0.6 = 32. The cap of 50 is
                        // reached at progress 50 (20 + 30).
                        uncommonThreshold = Mathf.Min(uncommonThreshold, 50f); // 最大50%
                        if (equipmentQualityFactor < uncommonThreshold && equipmentsUnCommonCount > 0)
                        {
                            equipmentType = EquipmentType.UnCommon;
                        }
                        else if (equipmentsCommonCount > 0)
                        {
                            equipmentType = EquipmentType.Common;
                        }
                        else if (equipmentsUnCommonCount > 0)
                        {
                            equipmentType = EquipmentType.UnCommon;
                        }
                        else
                        {
                            Debug.LogWarning("[RewardCanvas] No available equipment lists, trying relic as fallback");
                            // Fallback到遗物
                            if (relicsCommonCount > 0 || relicsUnCommonCount > 0)
                            {
                                RelicType relicType;
                                if (relicsCommonCount > 0 && relicsUnCommonCount > 0)
                                {
                                    // This fallback split ignores the quality boost: a factor
                                    // below 83 gives Common, anything else gives UnCommon.
                                    relicType = GuiController.Instance.FetchRandomFactor() < 83 ? RelicType.Common : RelicType.UnCommon;
                                }
                                else if (relicsCommonCount > 0)
                                {
                                    relicType = RelicType.Common;
                                }
                                else
                                {
                                    relicType = RelicType.UnCommon;
                                }
                                AddRelic(newList, relicType);
                                added = newList.Count > listCountBefore;
                                continue; // 跳过AddEquipment调用
                            }
                            else
                            {
                                Debug.LogError("[RewardCanvas] No available reward lists at all!");
                                continue; // 跳过这个奖励
                            }
                        }
                        AddEquipment(newList, equipmentType);
                        added = newList.Count > listCountBefore;
                    }
                    
                    // 如果添加失败，尝试fallback
                    int listCountAfter = newList.Count;
                    // This path is reached when the chosen Add call returned early. It tries one
                    // more item in fixed order: relic Common, relic UnCommon, equipment Common,
                    // equipment UnCommon. The choice goes by the snapshot counts.
                    if (!added && listCountAfter == listCountBefore)
                    {
                        Debug.LogWarning($"[RewardCanvas] Failed to add {rewardType} reward, trying final fallback");
                        // 最后尝试：优先遗物，然后装备
                        if (relicsCommonCount > 0)
                        {
                            AddRelic(newList, RelicType.Common);
                        }
                        else if (relicsUnCommonCount > 0)
                        {
                            AddRelic(newList, RelicType.UnCommon);
                        }
                        else if (equipmentsCommonCount > 0)
                        {
                            AddEquipment(newList, EquipmentType.Common);
                        }
                        else if (equipmentsUnCommonCount > 0)
                        {
                            AddEquipment(newList, EquipmentType.UnCommon);
                        }
                    }
                    else if (added)
                    {
                        Debug.Log($"[RewardCanvas] Successfully added {rewardType} reward");
                    }
                }
                
                // A short list is only logged; whatever was generated is still returned and shown.
                if (newList.Count == 0)
                {
                    Debug.LogError("[RewardCanvas] Failed to generate any rewards for MinorEnemy! Please check that reward lists are configured in the inspector.");
                }
                else if (newList.Count < NumberOfRewards)
                {
                    Debug.LogWarning($"[RewardCanvas] Generated only {newList.Count} rewards instead of {NumberOfRewards}. " +
                                   "Some reward lists may be empty in the inspector.");
                }
                Debug.Log($"[RewardCanvas] Generated {newList.Count} rewards for MinorEnemy (target: {NumberOfRewards})");
            }
            else if (levelType == LevelType.Treasure)
            {
                // 宝箱关卡：生成2个遗物，根据质量提升因子调整概率
                numberOfRelics = 2;
                Debug.Log($"[RewardCanvas] Generating {numberOfRelics} relics for Treasure level");
                
                // 检查是否有可用的奖励列表
                int commonCount = Relics_Common != null && Relics_Common.Count > 0 ? Relics_Common.Count : 0;
                // As in the MinorEnemy branch, a null list counts as 0 entries.
                int unCommonCount = Relics_UnCommon != null && Relics_UnCommon.Count > 0 ? Relics_UnCommon.Count : 0;
                Debug.Log($"[RewardCanvas] Relics_Common: {commonCount} items");
                Debug.Log($"[RewardCanvas] Relics_UnCommon: {unCommonCount} items");
                
                if (commonCount == 0 && unCommonCount == 0)
                {
                    Debug.LogError("[RewardCanvas] All relic lists (Common, UnCommon) are empty! Cannot generate Treasure rewards.");
                    return newList;
                }
                
                for (int i = 0; i < numberOfRelics; i++)
                {
                    // 根据质量提升因子调整遗物类型的概率（刷级制度：60%~80%）
                    // 刷级制度：60% + qualityBoost * 100% * 0.4，最大80%
                    int relicQualityFactor = GuiController.Instance.FetchRandomFactor();
                    float uncommonThreshold = 60f + qualityBoostFactor * 100f * 0.4f;
                    // Example: progress 10 gives 60 + 0.1 × 100 × 0.4 = 64, so factors below 64
                    // aim for UnCommon. The cap of 80 is reached at progress 50.
                    uncommonThreshold = Mathf.Min(uncommonThreshold, 80f); // 最大80%
                    
                    RelicType relicType;
                    // UnCommon needs both a low factor and a non-empty UnCommon list; otherwise
                    // Common is used when it has entries.
                    if (relicQualityFactor < uncommonThreshold && unCommonCount > 0)
                    {
                        relicType = RelicType.UnCommon;
                    }
                    else if (commonCount > 0)
                    {
                        relicType = RelicType.Common;
                    }
                    else if (unCommonCount > 0)
                    {
                        relicType = RelicType.UnCommon;
                    }
                    else if (commonCount > 0)
                    {
                        relicType = RelicType.Common;
                    }
                    else
                    {
                        Debug.LogError("[RewardCanvas] No available relic lists for Treasure level!");
                        break; // 跳出循环
                    }
                    
                    Debug.Log($"[RewardCanvas] Attempting to add {relicType} relic (randomFactor: {relicQualityFactor})");
                    int listCountBefore = newList.Count;
                    AddRelic(newList, relicType);
                    
                    // 如果添加失败，尝试另一种类型
                    if (newList.Count == listCountBefore)
                    {
                        Debug.LogWarning($"[RewardCanvas] Failed to add {relicType} relic - trying fallback");
                        // Only one retry with the other tier is made. A second failure leaves this
                        // slot empty, so fewer than two relics are returned.
                        if (relicType != RelicType.UnCommon && unCommonCount > 0)
                        {
                            AddRelic(newList, RelicType.UnCommon);
                        }
                        else if (relicType != RelicType.Common && commonCount > 0)
                        {
                            AddRelic(newList, RelicType.Common);
                        }
                    }
                    else
                    {
                        Debug.Log($"[RewardCanvas] Successfully added {relicType} relic");
                    }
                }
            }
            else if (levelType == LevelType.EliteEnemy)
            {
                // 精英怪物：生成2个装备，根据质量提升因子调整概率
                int NumberOfRewards = 2;
                for (int i = 0; i < NumberOfRewards; i++)
                {
                    // 根据质量提升因子调整装备类型的概率（刷级制度：70%~90%）
                    int equipmentQualityFactor = GuiController.Instance.FetchRandomFactor();
                    float uncommonThreshold = 70f + qualityBoostFactor * 100f * 0.4f;
                    // Example: progress 25 gives 70 + 10 = 80, so factors below 80 give UnCommon.
                    // The cap of 90 is reached at progress 50.
                    uncommonThreshold = Mathf.Min(uncommonThreshold, 90f); // 最大90%
                    // Factors at or above the threshold give Common. If the chosen list is empty,
                    // AddEquipment adds nothing for this slot.
                    EquipmentType equipmentType = (equipmentQualityFactor < uncommonThreshold) ? EquipmentType.UnCommon : EquipmentType.Common;
                    AddEquipment(newList, equipmentType);
                }
            }
            else if (levelType == LevelType.MiniBoss)
            {
                // 小Boss：生成3个装备，根据质量提升因子大幅调整概率
                int NumberOfRewards = 3;
                for (int i = 0; i < NumberOfRewards; i++)
                {
                    // 根据质量提升因子调整装备类型的概率（刷级制度：60%~80%）
                    int equipmentQualityFactor = GuiController.Instance.FetchRandomFactor();
                    float rareThreshold = 60f + qualityBoostFactor * 100f * 0.4f;
                    // Example: progress 0 gives a threshold of 60; progress 50 reaches the cap of
                    // 80. Below the threshold gives Rare, otherwise UnCommon.
                    rareThreshold = Mathf.Min(rareThreshold, 80f); // 最大80%
                    EquipmentType equipmentType = (equipmentQualityFactor < rareThreshold) ? EquipmentType.Rare : EquipmentType.UnCommon;
                    AddEquipment(newList, equipmentType);
                }
            }
            else if (levelType == LevelType.Boss)
            {
                // 大Boss：生成4个遗物，根据质量提升因子大幅调整概率
                numberOfRelics = 4;
                for (int i = 0; i < numberOfRelics; i++)
                {
                    // 根据质量提升因子调整遗物类型的概率（刷级制度：75%~90%）
                    int relicQualityFactor = GuiController.Instance.FetchRandomFactor();
                    float bossThreshold = 75f + qualityBoostFactor * 100f * 0.3f;
                    // Example: progress 0 gives 75; progress 50 gives 75 + 15 = 90, the cap. Below
                    // the threshold gives Rare, otherwise UnCommon.
                    bossThreshold = Mathf.Min(bossThreshold, 90f); // 最大90%
                    RelicType relicType = (relicQualityFactor < bossThreshold) ? RelicType.Rare : RelicType.UnCommon;
                    AddRelic(newList, relicType);
                }
            }

            // Level types other than the five handled above fall through and get an empty list.
            return newList;

        }

        /// <summary>
        /// Appends at most one relic object to newList. Callers detect failure by comparing
        /// newList.Count before and after the call.
        /// </summary>
        private void AddRelic(List<GameObject> newList, RelicType relicType = RelicType.Common)
        {
            int idx = 0;
            GameObject rewardItem = null;
            
            // 根据类型获取对应的奖励列表
            List<RewardNode> rewards = null;
            switch (relicType)
            {
                case RelicType.Starter:
                    rewards = Relics_Starter;
                    break;
                case RelicType.Common:
                    rewards = Relics_Common;
                    break;
                case RelicType.UnCommon:
                    rewards = Relics_UnCommon;
                    break;
                case RelicType.Rare:
                    rewards = Relics_Rare;
                    break;
                case RelicType.Boss:
                    rewards = Relics_Rare; // Boss遗物暂时使用Rare列表
                    break;
                // These cases leave rewards null, so the empty check below logs a warning and
                // nothing is added.
                case RelicType.Event:
                case RelicType.Shop:
                case RelicType.Special:
                    // 这些类型暂时不处理
                    break;
            }
            
            // 检查列表是否为空
            if (rewards == null || rewards.Count == 0)
            {
                Debug.LogWarning($"[RewardCanvas] Cannot add {relicType} relic: Relic list is null or empty. " +
                    $"Please check the Relics_{relicType} list in the RewardCanvas inspector.");
                return;
            }
            
            // 使用FetchNotUsedRewardNodeIndex获取未使用的奖励节点索引
            idx = FetchNotUsedRewardNodeIndex(rewards);
            
            // The node's whole GameObject is cloned with no parent; Start reparents it under
            // RewardContent later.
            rewardItem = Instantiate(rewards[idx].gameObject);

            if (rewardItem == null)
            {
                Debug.LogWarning($"[RewardCanvas] Failed to instantiate {relicType} relic reward");
                return;
            }
            
            var item = rewardItem.GetComponentInChildren<RewardItem>();
            // The type is stamped onto the clone whatever the prefab held, so Start and the click
            // handler treat it as a relic.
            if (item != null) item.rewardType = RewardType.Relic;
            newList.Add(rewardItem);
        }

        /// <summary>
        /// 获取已收集的奖励物品名称列表
        /// </summary>
        private HashSet<string> GetCollectedItemNames()
        {
            var collected = ES3.Load<List<string>>(COLLECTED_ITEMS_KEY, "elvabex.es3", new List<string>());
            // A missing key loads an empty list. Converting to a HashSet drops any duplicate names
            // in the save.
            return new HashSet<string>(collected);
        }

        /// <summary>
        /// 将奖励物品添加到已收集列表
        /// </summary>
        private void AddToCollectedItems(string itemName)
        {
            if (string.IsNullOrEmpty(itemName)) return;
            
            var collected = GetCollectedItemNames();
            // The file is rewritten only when the name is new, so collecting the same item twice
            // changes nothing.
            if (collected.Add(itemName)) // Add返回true表示这是新的物品
            {
                ES3.Save(COLLECTED_ITEMS_KEY, collected.ToList(), "elvabex.es3");
                Debug.Log($"[RewardCanvas] Added {itemName} to collected items list");
            }
        }

        /// <summary>
        /// 获取奖励节点的物品名称
        /// </summary>
        private string GetRewardItemName(RewardNode rewardNode)
        {
            // Falls back to the node's GameObject name when there is no RewardItem or no Reward. A
            // null node gives null, which the filters in FetchNotUsedRewardNodeIndex reject.
            if (rewardNode == null) return null;
            
            // 尝试从RewardItem获取名称
            var rewardItem = rewardNode.GetComponentInChildren<RewardItem>();
            if (rewardItem != null && rewardItem.Reward != null)
            {
                return rewardItem.Reward.Name;
            }
            
            // 如果没有RewardItem，尝试从GameObject名称获取
            return rewardNode.gameObject.name;
        }

        // 本次游戏已选中的遗物名称（避免同局重复）
        private HashSet<string> sessionUsedRelicNames = new HashSet<string>();

        // 找到一个没有使用过的奖励物品（已存档/已拿到过的才排除，优先从未拿到过的物品中选）
        private int FetchNotUsedRewardNodeIndex(List<RewardNode> rewards)
        {
            // An empty list gives 0, so callers must check emptiness themselves before indexing.
            if (rewards == null || rewards.Count == 0) return 0;

            // The saved list is reloaded on every pick, so a name saved by Continue is seen on the
            // next draw.
            var collectedItems = GetCollectedItemNames();

            // 只在「从未拿到过」的物品里选：排除存档里已拿到过的，再排除本局已选过的（避免双倍遗物只拿到同一个）
            var available = rewards.Where(r => {
                if (r == null) return false;
                var name = GetRewardItemName(r);
                if (string.IsNullOrEmpty(name)) return false;
                // The collected check compares item names from GetRewardItemName, while the
                // session check compares node GameObject names. The same session set is shared by
                // relic and equipment draws.
                return !collectedItems.Contains(name) && !sessionUsedRelicNames.Contains(r.gameObject.name);
            }).ToList();
            
            // 如果所有从未拿到的物品都被本局选过了，只排除存档已拿过的，允许本局本次类型内再随机（避免类型用完）
            if (available.Count == 0)
            {
                // The second pass drops the session filter and keeps only items never collected in
                // the save.
                available = rewards.Where(r => {
                    if (r == null) return false;
                    var name = GetRewardItemName(r);
                    return !string.IsNullOrEmpty(name) && !collectedItems.Contains(name);
                }).ToList();
            }
            if (available.Count == 0)
            {
                available = rewards.Where(r => {
                    if (r == null) return false;
                    var name = GetRewardItemName(r);
                    return !string.IsNullOrEmpty(name) && !collectedItems.Contains(name);
                }).ToList();
                // This pass repeats the collected-only filter and additionally empties the session
                // set, so later draws on this screen start fresh.
                sessionUsedRelicNames.Clear(); // 本局已抽完，清空以便重复时再随机，仍优先存档未拿到的
            }
            
            // 如果还是没有，使用所有物品
            if (available.Count == 0)
            {
                // At this point every saved item has been collected, so any non-null node may be
                // shown again.
                available = rewards.Where(r => r != null).ToList();
                Debug.LogWarning("[RewardCanvas] All rewards have been collected! Showing all items.");
            }
            
            // 随机选择一个
            int randomIndex = UnityEngine.Random.Range(0, available.Count);
            // Random.Range with int arguments excludes the upper bound. With 4 candidates, for
            // example, the index is 0 to 3.
            var selectedReward = available[randomIndex];
            // Recording the GameObject name makes later first-pass draws on this screen skip this
            // node.
            sessionUsedRelicNames.Add(selectedReward.gameObject.name);
            
            // 找到原始列表中对应的索引
            int originalIndex = rewards.FindIndex(a => a != null && a.gameObject.name == selectedReward.gameObject.name);
            // The pick is mapped back by GameObject name, so nodes that share a name always
            // resolve to the earliest one in the list.
            if (originalIndex < 0) originalIndex = 0; // 如果找不到，使用第一个
            
            return originalIndex;
        }

        private void AddCoin(List<GameObject> newList)
        {
            // Random.Range(0, 1) on ints always returns 0, so the first coin prefab is used every
            // time.
            int randomValue = UnityEngine.Random.Range(0, 1);
            // No guard is applied here, so Coins_Common must have at least one entry.
            GameObject coin = Instantiate(Coins_Common[randomValue].gameObject);

            if (coin == null)
            {
                return;
            }

            var item = coin.GetComponentInChildren<RewardItem>();
            if (item != null) item.rewardType = RewardType.Coin;

            newList.Add(coin);
        }

        /// <summary>
        /// Mirrors AddRelic for equipment. It adds at most one cloned object, and an enum value
        /// without a case leaves rewards null.
        /// </summary>
        private void AddEquipment(List<GameObject> newList, EquipmentType equipmentType = EquipmentType.Common)
        {
            int idx = 0;
            GameObject equipment = null;
            
            // 根据类型获取对应的奖励列表
            List<RewardNode> rewards = null;
            switch (equipmentType)
            {
                case EquipmentType.Common:
                    rewards = Equipments_Common;
                    break;
                case EquipmentType.UnCommon:
                    rewards = Equipments_UnCommon;
                    break;
                case EquipmentType.Rare:
                    rewards = Equipments_Rare;
                    break;
                case EquipmentType.Boss:
                    rewards = Equipments_Boss;
                    break;
            }
            
            // 检查列表是否为空
            if (rewards == null || rewards.Count == 0)
            {
                Debug.LogWarning($"[RewardCanvas] Cannot add {equipmentType} equipment: Equipment list is null or empty. " +
                    $"Please check the Equipments_{equipmentType} list in the RewardCanvas inspector.");
                return;
            }
            
            // 使用FetchNotUsedRewardNodeIndex获取未使用的奖励节点索引
            idx = FetchNotUsedRewardNodeIndex(rewards);
            
            // The clone has no parent until Start places it under RewardContent.
            equipment = Instantiate(rewards[idx].gameObject);

            if (equipment == null)
            {
                Debug.LogWarning($"[RewardCanvas] Failed to instantiate {equipmentType} equipment reward");
                return;
            }

            var item = equipment.GetComponentInChildren<RewardItem>();
            // Stamping Equipment keeps Start from putting this item into the inventory on display.
            if (item != null) item.rewardType = RewardType.Equipment;

            newList.Add(equipment);
        }

        private void AddPotion(List<GameObject> newList)
        {
            // An empty or null potion list returns silently, without the warning the other Add
            // methods log.
            if (Potions_Common == null || Potions_Common.Count == 0) return;
            
            // Example: with 3 potions the index is 0, 1 or 2.
            int randomValue = UnityEngine.Random.Range(0, Potions_Common.Count);
            GameObject potion = Instantiate(Potions_Common[randomValue].gameObject);

            if (potion == null)
            {
                return;
            }

            var item = potion.GetComponentInChildren<RewardItem>();
            if (item != null) item.rewardType = RewardType.Potion;

            newList.Add(potion);
        }

        /// <summary>
        /// Grants at most one reward: the clicked item, or else the first displayed one. It then
        /// records the reward's name so later draws avoid it, and always ends by showing level
        /// completion.
        /// </summary>
        public void Continue()
        {
            // 保存当前选中的物品到收集列表
            RewardItem itemToCollect = null;
            if (selectedRewardItem != null)
            {
                itemToCollect = selectedRewardItem;
                GuiController.Instance.AddInventoryItem(selectedRewardItem.Reward);
            }
            else
            {
                // 如果没有选中，使用第一个奖励
                if (randomItems.Count > 0)
                {
                    // This is the item at display position 0 after the sort in Start. It is
                    // assumed to have a RewardItem child.
                    var firstItem = randomItems[0].GetComponentInChildren<RewardItem>();
                    itemToCollect = firstItem;
                    GuiController.Instance.AddInventoryItem(firstItem.Reward);
                }
            }
            
            // 将物品添加到已收集列表，下次生成时不再刷出
            if (itemToCollect != null && itemToCollect.Reward != null)
            {
                // Saving the name makes FetchNotUsedRewardNodeIndex exclude this item from its
                // first two passes on future screens.
                AddToCollectedItems(itemToCollect.Reward.Name);
            }
            
            // Runs even when nothing was granted, for example when generation produced no rewards.
            GuiController.Instance.ShowLevelComplete();
        }
    }
}
