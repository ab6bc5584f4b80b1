/*
 * Adds experience and turns it into levels, with a per-level requirement that grows faster than
 * linearly.
 */
using UnityEngine;

public class PlayerLevelSystem
{
    public static int BASIC_EXP = 450; 
    public static int CONTROLLER_EXP = 350; 

    /// <summary>
    /// Add와 Increase는 다른 개념으로 혼동하지 말것. 본 로직은 Add이다.
    /// </summary>
    /// <param name="exp">경험치 추가</param>
    public static void AddExp(int exp)
    {
        GameDataManager.PlayerLevelExperience += exp;
        // The loop allows several level-ups from one gain, and the leftover is kept; for example,
        // 900 at level 1 becomes level 2 with 450.
        while (GameDataManager.PlayerLevelExperience >= GetExpRequiredByLevel(GameDataManager.PlayerLevel))
        {
            GameDataManager.PlayerLevelExperience -= GetExpRequiredByLevel(GameDataManager.PlayerLevel);
            GameDataManager.PlayerLevel++;
        }
    }

    public static int GetExpRequiredByLevel(int level)
    {
        // Levels 1, 2, 3 and 4 need 450, 800, 1500 and 2550, because the triangular term adds 350
        // at level 3 and 1050 at level 4.
        int requiredExp = BASIC_EXP + (level - 1) * CONTROLLER_EXP;
        if (level > 2)
        {
            int backLevel = level - 2;
            requiredExp += CONTROLLER_EXP * (backLevel * (backLevel + 1) / 2);
        }
        return requiredExp;
    }
}
