/*
 * ScriptableObject asset that maps CellType to a prefab through a serialized list.
 * PrefabForCellType scans the list in order and returns the first match, or null if there is none.
 */
using UnityEngine;

[CreateAssetMenu]
public class RewardPrefab : ScriptableObject
{
    public RewardPair[] list;

    public GameObject PrefabForCellType(CellType type)
    {
        foreach (RewardPair rewardPair in list)
        {
            if (type == rewardPair.cellType)
            {
                return rewardPair.prefab;
            }
            
        }

        return null;
    }
}

[System.Serializable]
public class RewardPair
{
    public CellType cellType;
    public GameObject prefab;
}
