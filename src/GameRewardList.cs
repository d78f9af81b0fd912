/*
 * Asset holding reward definitions split into typed lists. GetMasterRewardList flattens them into
 * one list of the base type in a fixed order: general, random, powerup, chest, membership, bundle.
 * GetRewardForKey searches that flattened list by key. Each data class below adds the fields its
 * kind of reward needs on top of the shared key, name, sprites and openable flag.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class GameRewardList : ScriptableObject {
    public List<GameRewardData> rewardList;
    //Random Rewards
    public List<RandomGameRewardData> randomRewardList;
    public List<PowerupRewardData> powerupRewardList;
    public List<ChestRewardData> chestRewardList;
    public List<MembershipRewardData> membershipRewardList;
    //Bundle
    public List<BundleRewardData> bundleRewardList;

    /// <summary>
    /// Builds a new list on every call; a null list field throws when iterated.
    /// </summary>
    public List<GameRewardData> GetMasterRewardList() {
        List<GameRewardData> masterRewardList = new List<GameRewardData>();

        foreach(GameRewardData rewardData in rewardList) {
            masterRewardList.Add(rewardData);
        }
        foreach(RandomGameRewardData randomGameRewardData in randomRewardList) {
            masterRewardList.Add(randomGameRewardData);
        }
        foreach(PowerupRewardData powerupRewardData in powerupRewardList) {
            masterRewardList.Add(powerupRewardData);
        }
        foreach(ChestRewardData chestRewardData in chestRewardList) {
            masterRewardList.Add(chestRewardData);
        }
        foreach (MembershipRewardData membershipRewardData in membershipRewardList) {
            masterRewardList.Add(membershipRewardData);
        }
        foreach (BundleRewardData bundleRewardData in bundleRewardList) {
            masterRewardList.Add(bundleRewardData);
        }

        return masterRewardList;
    }

    public GameRewardData GetRewardForKey(string key) {
        // Find returns the first match, so when keys repeat the entry from the earlier list in the
        // flattened order wins. The whole master list is rebuilt for every lookup.
        GameRewardData rewardData = GetMasterRewardList().Find(x => x.key == key);
        // A missing key is only logged; the caller receives null and must check for it.
        if (rewardData == null) {
            Debug.Log("Could not find reward for key: " + key);
        }
        return rewardData;
    }
}

[System.Serializable]
public class GameRewardData {
    public enum RewardType {
        General,
        Random,
        Powerup,
        Chest,
        Bundle
    }

    public string key;
    public string rewardName;
    public Sprite rewardSprite;
    public Sprite rewardParticleSprite;
    public bool isOpenable;
}

[System.Serializable]
public class BundleRewardData : GameRewardData {
    public BundleShopItem bundle;
}

[System.Serializable]
public class RandomGameRewardData : GameRewardData {
    public Vector2 range;
}

[System.Serializable]
public class PowerupRewardData : GameRewardData {
    public PowerupType powerupType;
    public GameType gameType;
    /// <summary>
    /// Display name for gameType; any game type not listed here returns an empty string.
    /// </summary>
    public string GameName {
        get {
            switch (gameType) {
                case GameType.UFOCatcher:
                    return "UFO Catcher";
                case GameType.CoinPusher:
                    return "Coin Pusher";
                case GameType.AlienWhacker:
                    return "Alien Whacker";
                case GameType.HoopHero:
                    return "Hoop Hero";
                default:
                    return string.Empty;
            }
        }
    }
}

[System.Serializable]
public class ChestRewardData : GameRewardData {
    public ChestType chestType;
    public int noOfCoins;
    public int noOfPowerups;
}

[System.Serializable]
public class MembershipRewardData : GameRewardData {
    public MembershipType membershipType;
    public ChestType chestType;
    public int noOfCoins;
}
