/*
 * Keeps the most recently awakened component in a static instance and turns a difficulty-mode name
 * into a monster scaling multiplier.
 */
using UnityEngine;
using System;

public class MonsterLevUp : MonoBehaviour {

    static MonsterLevUp inst;

    public static MonsterLevUp Instance { get { return inst; } }
    void Awake() {
        inst = this;
    }

    public static float GetDifficultyModeUpgrade(string difficultyMode) {

        // Enum.Parse throws on a name that is not in the enum. EASY gives 1, NORMAL 1.6 and HARD
        // 2.56 (1.6 × 1.6). Any other parsed value falls through to 1.
        GameValueDefine.PVE_DIFFICULTY_MODE mode = (GameValueDefine.PVE_DIFFICULTY_MODE)Enum.Parse(typeof(GameValueDefine.PVE_DIFFICULTY_MODE), difficultyMode);
        switch (mode) {
            case GameValueDefine.PVE_DIFFICULTY_MODE.EASY: return 1f;
            case GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL: return 1.6f;
            case GameValueDefine.PVE_DIFFICULTY_MODE.HARD: return 2.56f;
        }
        return 1f;
    }

    public static void InitMonsterAttribute(MonsterAttribute monsterAttribute, string difficultyMode) {

    }

}
