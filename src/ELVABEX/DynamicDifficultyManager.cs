/*
 * Adjusts a global enemy-strength multiplier from how well each battle went.
 * EvaluateBattlePerformance averages the heroes' health loss, measures hostage survival, sorts the
 * result into a performance tier and moves the factor toward a tier-based target by a smoothed
 * step. The factor starts at 1.0 and stays within 0.7 to 1.5. Other code reads it through
 * GetFinalEnemyStatFactor. A short history of factors is kept only for inspection and is never fed
 * back into the adjustment. ResetDifficulty and SetDifficultyFactor override the result directly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX
{
    public class DynamicDifficultyManager : MonoBehaviour
    {
        private static DynamicDifficultyManager _instance;
        /// <summary>
        /// Lazily creates its own GameObject on first access and keeps it across scene loads.
        /// _instance is assigned only here, so every caller shares the object created by this
        /// getter.
        /// </summary>
        public static DynamicDifficultyManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("DynamicDifficultyManager");
                    _instance = go.AddComponent<DynamicDifficultyManager>();
                    DontDestroyOnLoad(go);
                }
                return _instance;
            }
        }

        // 动态难度系数
        private float _dynamicDifficultyFactor = 1.0f;
        public float DynamicDifficultyFactor
        {
            get { return _dynamicDifficultyFactor; }
        }

        // 最终敌人属性系数 = 基础属性系数 * 动态难度系数
        public float GetFinalEnemyStatFactor(float baseStatFactor)
        {
            // Example: a base factor of 1.2 with a dynamic factor of 1.03 gives 1.236.
            return baseStatFactor * _dynamicDifficultyFactor;
        }

        // 战斗统计
        private const int HISTORY_SIZE = 5; // 保留最近N次游戏的历史记录
        /// <summary>
        /// Capped at HISTORY_SIZE (5) entries; when a sixth is added, the oldest is removed.
        /// </summary>
        private List<float> _recentDifficultyFactors = new List<float>();
        
        // 难度调整边界
        private const float MIN_DIFFICULTY_FACTOR = 0.7f; // 最低难度
        private const float MAX_DIFFICULTY_FACTOR = 1.5f; // 最高难度
        private const float DIFFICULTY_ADJUSTMENT_STEP = 0.1f; // 难度调整步进
        private const float SMOOTHING_FACTOR = 0.3f; // 平滑因子 (0.0-1.0)
        
        // 性能评估阈值
        private const int EXCELLENT_TURN_THRESHOLD = 5; // 优秀回合数阈值
        private const int GOOD_TURN_THRESHOLD = 10;     // 良好回合数阈值
        private const int POOR_TURN_THRESHOLD = 20;     // 较差回合数阈值
        private const float LOW_HEALTH_LOSS_THRESHOLD = 0.3f;  // 低生命损失阈值（玩家表现好）
        private const float HIGH_HEALTH_LOSS_THRESHOLD = 0.7f; // 高生命损失阈值（玩家表现差）
        
        // 人质生存率阈值
        private const float EXCELLENT_HOSTAGE_SURVIVAL_RATE = 0.9f; // 人质全部生存
        private const float GOOD_HOSTAGE_SURVIVAL_RATE = 0.7f;      // 大部分人质生存
        private const float POOR_HOSTAGE_SURVIVAL_RATE = 0.5f;      // 人质损失严重

        /// <summary>
        /// 评估战斗表现并调整难度
        /// </summary>
        /// <param name="turnCount">战斗回合数</param>
        /// <param name="heroes">英雄列表，用于计算生命损失</param>
        /// <param name="bestRecordTurnCount">关卡最佳记录回合数</param>
        /// <param name="hostages">人质列表，用于计算人质生存率（可选）</param>
        public void EvaluateBattlePerformance(int turnCount, List<GameObject> heroes, int bestRecordTurnCount, List<GameObject> hostages = null)
        {
            // With no heroes the call changes nothing, and no history entry or log is produced.
            if (heroes == null || heroes.Count == 0) return;
            
            // 计算生命损失百分比
            float healthLoss = CalculateAverageHealthLoss(heroes);
            
            // 计算人质生存率（只在有人质的情况下）
            float hostageSurvivalRate = CalculateHostageSurvivalRate(hostages);
            
            // 评估战斗表现
            PerformanceLevel performance = EvaluatePerformance(turnCount, healthLoss, bestRecordTurnCount, hostageSurvivalRate, hostages != null && hostages.Count > 0);
            
            // 基于表现调整难度
            AdjustDifficulty(performance, turnCount, healthLoss, hostageSurvivalRate);
            
            // 保存当前难度到历史记录
            _recentDifficultyFactors.Add(_dynamicDifficultyFactor);
            if (_recentDifficultyFactors.Count > HISTORY_SIZE)
            {
                _recentDifficultyFactors.RemoveAt(0);
            }
            
            // 添加日志
            string hostageInfo = (hostages != null && hostages.Count > 0) ? 
                $", HostageSurvivalRate: {hostageSurvivalRate:P0}" : "";
            
            Debug.Log($"[DynamicDifficulty] TurnCount: {turnCount}, HealthLoss: {healthLoss:P0}{hostageInfo}, " +
                      $"Performance: {performance}, New Difficulty Factor: {_dynamicDifficultyFactor:F2}");
        }
        
        /// <summary>
        /// 计算所有英雄的平均生命损失
        /// </summary>
        private float CalculateAverageHealthLoss(List<GameObject> heroes)
        {
            // Heroes that are null, lack a Unit, or have TotalHitPoints of 0 or less are left out
            // of both the sum and the count. For example, heroes at 3/10 and 10/10 give (0.7 + 0)
            // / 2 = 0.35. If every hero is left out, the result is 0.
            float totalHealthLoss = 0f;
            int validHeroCount = 0;
            
            foreach (GameObject heroObj in heroes)
            {
                if (heroObj == null) continue;
                
                Unit unit = heroObj.GetComponent<Unit>();
                if (unit == null) continue;
                
                int currentHP = unit.CurrentHitPoints;
                int maxHP = unit.TotalHitPoints;
                
                if (maxHP > 0)
                {
                    float healthLossPercentage = 1.0f - ((float)currentHP / maxHP);
                    totalHealthLoss += healthLossPercentage;
                    validHeroCount++;
                }
            }
            
            // 防止除以零
            if (validHeroCount <= 0) return 0f;
            
            return totalHealthLoss / validHeroCount;
        }
        
        /// <summary>
        /// 计算人质生存率
        /// </summary>
        /// <param name="hostages">人质列表</param>
        /// <returns>人质生存率（0.0-1.0）</returns>
        private float CalculateHostageSurvivalRate(List<GameObject> hostages)
        {
            if (hostages == null || hostages.Count == 0) return 1.0f; // 默认值（无人质情况）
            
            int survivedCount = 0;
            // The denominator is the full list count, so a null entry or one without a Unit counts
            // as a lost hostage. For example, 4 entries with one null and two alive give 0.5.
            int totalValidHostages = hostages.Count;
            
            foreach (GameObject hostageObj in hostages)
            {
                if (hostageObj == null) continue;
                
                Unit unit = hostageObj.GetComponent<Unit>();
                if (unit == null) continue;
                
                // 计算生存人质
                if (!unit.IsDead)
                {
                    survivedCount++;
                }
            }
            
            // 防止除以零
            if (totalValidHostages <= 0) return 1.0f;
            
            return (float)survivedCount / totalValidHostages;
        }
        
        
        /// <summary>
        /// 评估玩家表现等级（加入人质生存率因素）
        /// </summary>
        private PerformanceLevel EvaluatePerformance(int turnCount, float healthLoss, int bestRecordTurnCount, 
                                                    float hostageSurvivalRate, bool hasHostages)
        {
            // 考虑人质生存率
            if (hasHostages)
            {
                // 如果人质表现差，直接降低难度
                if (hostageSurvivalRate < POOR_HOSTAGE_SURVIVAL_RATE)
                {
                    return PerformanceLevel.Poor;
                }
                
                // 同时考虑人质生存和战斗表现
                if (hostageSurvivalRate >= EXCELLENT_HOSTAGE_SURVIVAL_RATE && 
                    turnCount <= EXCELLENT_TURN_THRESHOLD && healthLoss < LOW_HEALTH_LOSS_THRESHOLD)
                {
                    return PerformanceLevel.Excellent;
                }
                else if (hostageSurvivalRate >= GOOD_HOSTAGE_SURVIVAL_RATE && 
                        turnCount <= GOOD_TURN_THRESHOLD && healthLoss < HIGH_HEALTH_LOSS_THRESHOLD)
                {
                    return PerformanceLevel.Good;
                }
                else if (turnCount > POOR_TURN_THRESHOLD || healthLoss > HIGH_HEALTH_LOSS_THRESHOLD)
                {
                    return PerformanceLevel.Poor;
                }
            }
            else
            {
                // 没有人质情况下的标准评估
                if (turnCount <= EXCELLENT_TURN_THRESHOLD && healthLoss < LOW_HEALTH_LOSS_THRESHOLD)
                {
                    return PerformanceLevel.Excellent;
                }
                else if (turnCount <= GOOD_TURN_THRESHOLD && healthLoss < HIGH_HEALTH_LOSS_THRESHOLD)
                {
                    return PerformanceLevel.Good;
                }
                else if (turnCount > POOR_TURN_THRESHOLD || healthLoss > HIGH_HEALTH_LOSS_THRESHOLD)
                {
                    return PerformanceLevel.Poor;
                }
            }
            
            // 考虑与最佳记录的对比
            if (bestRecordTurnCount > 0)
            {
                if (turnCount < bestRecordTurnCount * 0.8f)
                {
                    // 比最佳记录快20%以上
                    return PerformanceLevel.Excellent;
                }
                else if (turnCount > bestRecordTurnCount * MAX_DIFFICULTY_FACTOR)
                {
                    // 比最佳记录慢50%以上
                    return PerformanceLevel.Poor;
                }
            }
            
            // 默认为平均水平
            return PerformanceLevel.Average;
        }
        
        /// <summary>
        /// 根据表现等级调整难度（加入人质生存率因素）
        /// </summary>
        private void AdjustDifficulty(PerformanceLevel performance, int turnCount, float healthLoss, 
                                     float hostageSurvivalRate)
        {
            // Only the performance tier affects the result in this method; the other parameters
            // are not read.
            float oldDifficulty = _dynamicDifficultyFactor;
            float newDifficulty = oldDifficulty;
            
            // 根据表现调整难度
            switch (performance)
            {
                case PerformanceLevel.Excellent:
                    newDifficulty += DIFFICULTY_ADJUSTMENT_STEP;
                    break;
                case PerformanceLevel.Good:
                    newDifficulty += DIFFICULTY_ADJUSTMENT_STEP * 0.5f;
                    break;
                case PerformanceLevel.Average:
                    // 保持不变
                    break;
                case PerformanceLevel.Poor:
                    newDifficulty -= DIFFICULTY_ADJUSTMENT_STEP;
                    break;
            }
            
            // 不再根据人质情况额外调整难度，保持与营救任务一致
            
            // 应用限制范围
            newDifficulty = Mathf.Clamp(newDifficulty, MIN_DIFFICULTY_FACTOR, MAX_DIFFICULTY_FACTOR);
            
            // 使用指数移动平均来平滑难度调整
            _dynamicDifficultyFactor = Mathf.Lerp(_dynamicDifficultyFactor, newDifficulty, SMOOTHING_FACTOR);
        }

        // 重置难度系数为默认值
        public void ResetDifficulty()
        {
            _dynamicDifficultyFactor = 1.0f;
            _recentDifficultyFactors.Clear();
            Debug.Log("[DynamicDifficulty] Difficulty reset to default");
        }
        
        // 手动设置难度系数（用于调试或特殊情况）
        public void SetDifficultyFactor(float factor)
        {
            // Unlike the smoothed adjustment, this jumps straight to the clamped value and adds no
            // history entry. For example, 2.0 becomes 1.5.
            _dynamicDifficultyFactor = Mathf.Clamp(factor, MIN_DIFFICULTY_FACTOR, MAX_DIFFICULTY_FACTOR);
            Debug.Log($"[DynamicDifficulty] Difficulty manually set to {_dynamicDifficultyFactor:F2}");
        }
        
        // 获取难度历史记录，用于调试和分析
        public List<float> GetDifficultyHistory()
        {
            // Returns a copy, so callers cannot change the stored history.
            return new List<float>(_recentDifficultyFactors);
        }
    }
}
