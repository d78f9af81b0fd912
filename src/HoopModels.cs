/*
 * Level table asset: GetLevelData takes a 0-based index into levelData, and each LevelData gives
 * one level's time, score target, hoop movement and bonus settings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[CreateAssetMenu]
public class HoopLevelData : ScriptableObject
{
    public List<LevelData> levelData;

    public LevelData GetLevelData(int level)
    {
        return levelData[level];
    }
}

[Serializable]
public class LevelData
{
    public float roundTime;
    public int scorePerShot;
    public int scoreToAdvance;
    public string hoopType;
    public float hoopSpeed;
    public bool hasBonusRound;

    public float singleCoinChance;
    public float coinBundleChance;
    public float prizeChance;
}
