/*
 * Holds one player's saved game state and converts it in both directions between runtime fields
 * and the string map used for PlayFab user data. Game code reads and writes through the properties
 * and accessor methods, and each property setter raises NotifyPropertyChanged when its value
 * actually changes. GetUserData turns the state into keyed strings, most of them JSON built with
 * MiniJSON. IngestUserData parses those same keys back through the Ingest helpers, and Equals
 * walks them to find the first value that differs from the local one. For local serialization,
 * PreSerialize copies the power-up and stat hashtables into JSON string fields, and
 * PostDeserialize rebuilds the tables from those strings, or from the older list form when
 * DataModelVersion is "1".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lanretor.PlayFab;
using MiniJSON;
using Lanretor.Util;
using System;
using PlayFab.ClientModels;

/// <summary>
/// .NET serialization skips fields marked NonSerialized, so the two hashtables reach storage
/// through the OptionalField string fields instead. OptionalField lets saved data that lacks a
/// newer field still load, with that field left at its default.
/// </summary>
[System.Serializable]
public class PlayerData : PlayFabData
{
    private DateTime _lastActiveSessionTime;

    private float               _lerpTime;
    /// <summary>
    /// Coin balance kept in an EncryptedInt and always accessed through its Value property, both by
    /// Coins and by IngestUserData and Equals.
    /// </summary>
    private EncryptedInt    _coins;
    private float               _coinRestockTimer;
    /// <summary>
    /// Power-up counts in the older list form, where position i belongs to (PowerupType)i. This
    /// list is read only by PostDeserialize, and only for data model version "1".
    /// </summary>
    private List<EncryptedInt>  _powerUps;
    /// <summary>
    /// Runtime power-up table keyed by the PowerupType member name, holding EncryptedInt values. It
    /// is not serialized, so PreSerialize and PostDeserialize carry it through _powerupsString.
    /// </summary>
    [System.NonSerialized]
    private Hashtable _powerUpsV1;
    [System.Runtime.Serialization.OptionalField(VersionAdded = 2)]
    private string _powerupsString;

    private List<ItemSpawnData>  _craneItems;
    private List<ItemSpawnData>  _coinDozerItems;

    private List<CollectedPrize> _collectedPrizes;

    /// <summary>
    /// Holds one entry per RewardType, indexed by the enum's integer value. Init sizes the list so
    /// that every such index is in range.
    /// </summary>
    private List<EncryptedInt>   _gameRewards;

    /// <summary>
    /// Stats keyed by any string, holding EncryptedInt values. Like the power-up table it is not
    /// serialized and travels through _statsString.
    /// </summary>
    [System.NonSerialized]
    private Hashtable _statValues;
    [System.Runtime.Serialization.OptionalField(VersionAdded = 2)]
    private string _statsString;
    private EncryptedInt _dailiesEarned;
    private DateTime _dailyRewardClaimDate;

    private EncryptedInt _membershipType;
    private DateTime _membershipStartDate;
    private DateTime _membershipRewardClaimDate;

    private bool _isMusicEnabled;
    private bool _isSFXEnabled;

    [System.Runtime.Serialization.OptionalField(VersionAdded = 2)]
    private bool _hasPurchasedInApp;

    [System.Runtime.Serialization.OptionalField(VersionAdded = 3)]
    private string _reviewedVersion;

    [System.Runtime.Serialization.OptionalField(VersionAdded = 3)]
    private int _languageSetting;

    public PlayerData() {}

    public DateTime LastActiveSessionTime
    {
        get { return _lastActiveSessionTime; }
        set
        {
            if (value != _lastActiveSessionTime)
            {
                _lastActiveSessionTime = value;
                // Inside a property setter, GetCurrentMethod().Name is "set_" plus the property
                // name, so Substring(4) turns "set_LastActiveSessionTime" into
                // "LastActiveSessionTime". The notification fires only when the new value differs
                // from the old one. Every property setter below follows the same pattern.
                NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }
    }
    
    public float LerpTime
    {
        get { return _lerpTime; }
        set
        {
            if (value != _lerpTime)
            {
                _lerpTime = value;
                NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }
    }
    
    /// <summary>
    /// Exposes the plain int held in the EncryptedInt wrapper. The setter compares against the
    /// current Value before writing, so assigning the same balance raises no notification.
    /// </summary>
    public int Coins
    {
        get { return _coins.Value; }
        set 
        { 
            if (value != _coins.Value)
            {          
                _coins.Value = value;
                NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }
    }
    
    public float CoinRestockTimer
    {
        get { return _coinRestockTimer; }
        set
        {
            if (value != _coinRestockTimer)
            {
                _coinRestockTimer = value;
                NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }
    }
    
    /// <summary>
    /// Looks up the count by the enum member's name, which matches the keys written by Init and
    /// SetPowerUp. A name with no entry returns 0 instead of throwing.
    /// </summary>
    public int GetPowerUp(PowerupType type)
    {
        if (!_powerUpsV1.ContainsKey(System.Enum.GetName(typeof(PowerupType), type)))
        {
            return 0;
        }

        return ((EncryptedInt)_powerUpsV1[System.Enum.GetName(typeof(PowerupType), type)]).Value;
    }

    /// <summary>
    /// Replaces the entry with a new EncryptedInt, adding the key if it is absent. Unlike the
    /// property setters, it notifies even when the count is unchanged.
    /// </summary>
    public void SetPowerUp(PowerupType type, int value)
    {
        _powerUpsV1[System.Enum.GetName(typeof(PowerupType), type)] = new EncryptedInt(value);
        NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
    }

    public List<ItemSpawnData> CraneItems
    {
        get { return _craneItems; }
    }

    /// <summary>
    /// Stores the item's key together with its transform's position and rotation as they are at the
    /// moment of the call.
    /// </summary>
    public void AddCraneItem(BaseItem item)
    {
        ItemSpawnData itemData = new ItemSpawnData(item.key, item.transform.position, item.transform.rotation);
        _craneItems.Add(itemData);
        NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
    }

    public List<ItemSpawnData> CoinDozerItems
    {
        get { return _coinDozerItems; }
    }

    /// <summary>
    /// Works like AddCraneItem, but appends to the coin-dozer list instead.
    /// </summary>
    public void AddCoinDozerItem(BaseItem item)
    {
        ItemSpawnData itemData = new ItemSpawnData(item.key, item.transform.position, item.transform.rotation);
        _coinDozerItems.Add(itemData);
        NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
    }


    public List<CollectedPrize> CollectedPrizes
    {
        get { return _collectedPrizes; }
    }

    /// <summary>
    /// Finds the prize by key or creates it, starting at a quantity of 0, then adds one. For
    /// example, the first call for a key leaves Qty at 1 and a second call leaves it at 2.
    /// </summary>
    public void CollectPrize(string prizeKey)
    {
        CollectedPrize prize = _collectedPrizes.Find(delegate(CollectedPrize p) {
            return p.Key == prizeKey;
        });

        if (prize == null)
        {
            prize = new CollectedPrize(prizeKey);
            _collectedPrizes.Add(prize);
        }

        prize.Qty++;

        NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name);
    }

    /// <summary>
    /// Searches the prize list linearly by key. IngestCollectedPrizesJSON and Equals use it to test
    /// whether a key is already present.
    /// </summary>
    public bool HasCollectedPrize(string prizeKey)
    {
        return _collectedPrizes.Exists(delegate(CollectedPrize p) {
            return p.Key == prizeKey;
        });
    }

    public List<EncryptedInt> GameRewards
    {
        get { return _gameRewards; }
    }

    /// <summary>
    /// Indexes the list by the RewardType's integer value and casts the stored int to RewardState.
    /// This depends on Init having created an entry at that index.
    /// </summary>
    public RewardState GetGameReward(RewardType rewardType)
    {
        EncryptedInt encReward = _gameRewards[(int)rewardType];

        return (RewardState)encReward.Value;
    }

    /// <summary>
    /// Writes the state's integer value into the existing entry for that reward type.
    /// </summary>
    public void SetGameReward(RewardType rewardType, RewardState rewardState)
    {
        EncryptedInt encReward = _gameRewards[(int)rewardType];

        encReward.Value = (int)rewardState;
        
        NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
    }

    /// <summary>
    /// An unknown key reads as 0, so callers need not create a stat before reading it.
    /// </summary>
    public int GetStat(string key)
    {
        if (!_statValues.ContainsKey(key))
        {
            return 0;
        }

        return ((EncryptedInt)_statValues[key]).Value;
    }
    
    public void SetStat(string key, int value)
    {
        _statValues[key] = new EncryptedInt(value);
        NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
    }

    /// <summary>
    /// When the key exists, adds the increment to the stored value; otherwise starts the stat at
    /// the increment. For example, a stat of 5 incremented by 3 becomes 8, and a missing key
    /// incremented by 3 becomes 3.
    /// </summary>
    public void IncrementStat(string key, int increment)
    {
        if (_statValues.ContainsKey(key))
        {
            EncryptedInt stat = (EncryptedInt)_statValues[key];
            stat.Value += increment;
        }
        else
        {
            _statValues[key] = new EncryptedInt(increment);
        }
    }

    public int DailiesEarned
    {
        get { return _dailiesEarned.Value; }
        set
        {
            if (value != _dailiesEarned.Value)
            {
                _dailiesEarned.Value = value;
                NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }
    }
    
    public DateTime DailyRewardClaimDate
    {
        get { return _dailyRewardClaimDate; }
        set
        {
            if (value != _dailyRewardClaimDate)
            {
                _dailyRewardClaimDate = value;
                NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }
    }

    public int MembershipType
    {
        get { return _membershipType.Value; }
        set
        {
            if (value != _membershipType.Value)
            {
                _membershipType.Value = value;
                NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }
    }
    
    public DateTime MembershipStartDate
    {
        get { return _membershipStartDate; }
        set
        {
            if (value != _membershipStartDate)
            {
                _membershipStartDate = value;
                NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }
    }

    public DateTime MembershipRewardClaimDate
    {
        get { return _membershipRewardClaimDate; }
        set
        {
            if (value != _membershipRewardClaimDate)
            {
                _membershipRewardClaimDate = value;
                NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }
    }

    public bool IsMusicEnabled
    {
        get { return _isMusicEnabled; }
        set
        {
            if (value != _isMusicEnabled)
            {
                _isMusicEnabled = value;
                NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }
    }
    
    public bool IsSFXEnabled
    {
        get { return _isSFXEnabled; }
        set
        {
            if (value != _isSFXEnabled)
            {
                _isSFXEnabled = value;
                NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }
    }

    public bool HasPurchasedInApp
    {
        get { return _hasPurchasedInApp; }
        set
        {
            if (value != _hasPurchasedInApp)
            {
                _hasPurchasedInApp = value;
                NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }
    }

    public string ReviewedVersion
    {
        get { return _reviewedVersion; }
        set
        {
            if (value != _reviewedVersion)
            {
                _reviewedVersion = value;
                NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }
    }
    
    public int LanguageSetting
    {
        get { return _languageSetting; }
        set
        {
            if (value != _languageSetting)
            {

                _languageSetting = value;
                NotifyPropertyChanged(System.Reflection.MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }
    }

    #region PlayFabData Methods

    /// <summary>
    /// Fills every field with its starting value: zeros, empty collections, DateTime.MinValue for
    /// dates, and sound enabled.
    /// </summary>
    protected override void Init()
    {
        Debug.Log("Initializing save data with default values");

        _lastActiveSessionTime = DateTime.MinValue;
        _lerpTime = 0;
        _coinRestockTimer = 0;
        _craneItems = new List<ItemSpawnData>();
        _coinDozerItems = new List<ItemSpawnData>();

        // Initialize Coins
        _coins = new EncryptedInt(0);

        // Initialize PowerUps
        _powerUpsV1 = new Hashtable();
        // Adds one zero entry per PowerupType name, so GetPowerUpsJSON writes every type even
        // before any of them is set.
        foreach(string powerup in System.Enum.GetNames(typeof(PowerupType)))
        {
            _powerUpsV1.Add(powerup, new EncryptedInt(0));
        }

        // Initialize game rewards
        int numRewards = System.Enum.GetNames(typeof(RewardType)).Length;

        _gameRewards = new List<EncryptedInt>();

        // Adds one zero entry per RewardType member. This makes _gameRewards[(int)rewardType]
        // valid as long as the members are numbered from 0 with no gaps.
        for (int i = 0; i < numRewards; i++)
        {
            _gameRewards.Add(new EncryptedInt(0));
        }

        // Initialize collected prizes
        _collectedPrizes = new List<CollectedPrize>();

        // Initialize daily rewards
        _dailiesEarned = new EncryptedInt(0);
        _dailyRewardClaimDate = DateTime.MinValue;

        // Initialize membership rewards
        _membershipType = new EncryptedInt(0);
        _membershipStartDate = DateTime.MinValue;
        _membershipRewardClaimDate = DateTime.MinValue;

        // Initialize Settings
        _isMusicEnabled = true;
        _isSFXEnabled = true;
        
        // Initiailize Stats
        _statValues = new Hashtable();

        _hasPurchasedInApp = false;

        _reviewedVersion = string.Empty;

        _languageSetting = 0;
    }
    
    /// <summary>
    /// Serializes the prizes as a JSON object mapping each key to its quantity, for example
    /// {"a":2,"b":1}. A key repeated in the list would make Dictionary.Add throw.
    /// </summary>
    private string GetCollectedPrizesJSON()
    {
        Dictionary<string,int> jsonDict = new Dictionary<string,int>();

        foreach (CollectedPrize prize in _collectedPrizes)
        {
            jsonDict.Add(prize.Key, prize.Qty);
        }

        return Json.Serialize(jsonDict);
    }

    /// <summary>
    /// Rebuilds the prize list from a key-to-quantity JSON object, converting each quantity with
    /// Convert.ToInt32.
    /// </summary>
    private void IngestCollectedPrizesJSON(string jsonString)
    {
        Dictionary<string, object> jsonDict = Json.Deserialize(jsonString) as Dictionary<string, object>;

        Debug.Log("the type is: "+jsonDict.GetType());

        // Clearing the list first makes the incoming data replace the local prizes rather than
        // merge with them.
        _collectedPrizes.Clear();

        foreach (KeyValuePair<string, object> kvp in jsonDict)
        {
            Debug.Log("the key: "+kvp.Key+" qty: "+kvp.Value);

            // Skips a key that was already added earlier in this same pass.
            if (HasCollectedPrize(kvp.Key))
            {
                continue;
            }

            CollectedPrize prize = new CollectedPrize(kvp.Key);

            prize.Qty = Convert.ToInt32(kvp.Value);

            _collectedPrizes.Add(prize);
        }
    }

    /// <summary>
    /// Produces nested JSON with three groups:
    /// {"GameRewards":{name:state,...},"DailyRewards":{...},"MembershipRewards":{...}}.
    /// IngestRewardsJSON and Equals read back these same group and field names.
    /// </summary>
    private string GetRewardsJSON()
    {
        Dictionary<string, Dictionary<string,object>> jsonDict = new Dictionary<string, Dictionary<string,object>>();
        jsonDict.Add("GameRewards", new Dictionary<string,object>());

        int i = 0;

        foreach (EncryptedInt encReward in _gameRewards)
        {
            // The list position is used as the RewardType value, so entry 0 is named after the
            // member whose value is 0.
            string rewardKey = ((RewardType)i).ToString();
            (jsonDict["GameRewards"] as Dictionary<string,object>).Add(rewardKey, encReward.Value);
            i++;
        }
        
        jsonDict.Add("DailyRewards", new Dictionary<string,object>());
        (jsonDict["DailyRewards"] as Dictionary<string,object>).Add("DailiesEarned", DailiesEarned);
        (jsonDict["DailyRewards"] as Dictionary<string,object>).Add("DailyRewardClaimDate", DailyRewardClaimDate);
        
        jsonDict.Add("MembershipRewards", new Dictionary<string,object>());
        (jsonDict["MembershipRewards"] as Dictionary<string,object>).Add("MembershipType", MembershipType);
        (jsonDict["MembershipRewards"] as Dictionary<string,object>).Add("MembershipStartDate", MembershipStartDate);
        (jsonDict["MembershipRewards"] as Dictionary<string,object>).Add("MembershipRewardClaimDate", MembershipRewardClaimDate);

        return Json.Serialize(jsonDict);
    }

    /// <summary>
    /// Each of the three groups is optional. A group missing from the JSON leaves its fields
    /// untouched.
    /// </summary>
    private void IngestRewardsJSON(string jsonString)
    {
        Dictionary<string, object> jsonDict = Json.Deserialize(jsonString) as Dictionary<string, object>;

        object gameReward;
        if (jsonDict.TryGetValue("GameRewards", out gameReward))
        {
            IngestGameRewards(gameReward);
        }

        object dailyRewards;
        if (jsonDict.TryGetValue("DailyRewards", out dailyRewards))
        {
            IngestDailyRewards(dailyRewards);
        }

        object membershipRewards;
        if (jsonDict.TryGetValue("MembershipRewards", out membershipRewards))
        {
            IngestMembershipRewards(membershipRewards);
        }
    }

    /// <summary>
    /// Ignores keys that are not RewardType member names. A matching key overwrites the list entry
    /// at that member's integer value, converted with Convert.ToInt32.
    /// </summary>
    private void IngestGameRewards(object jsonDict)
    {
        Dictionary<string, object> dict = jsonDict as Dictionary<string, object>;

        Debug.Log("the type is: "+dict.GetType());
        
        foreach (KeyValuePair<string, object> kvp in dict)
        {
            Debug.Log("the key: "+kvp.Key+" state: "+kvp.Value);

            if (System.Enum.IsDefined(typeof(RewardType), kvp.Key))
            {
                RewardType reward = (RewardType)System.Enum.Parse(typeof(RewardType), kvp.Key);

                _gameRewards[(int)reward].Value = Convert.ToInt32(kvp.Value);
            }
        }
    }

    /// <summary>
    /// Assigns through the properties, so a value that actually changes also raises a change
    /// notification. The claim date goes through Convert.ToDateTime.
    /// </summary>
    private void IngestDailyRewards(object jsonDict)
    {
        Dictionary<string, object> dict = jsonDict as Dictionary<string, object>;
        
        Debug.Log("the type is: "+dict.GetType());

        object dailies;
        if (dict.TryGetValue("DailiesEarned", out dailies))
        {
            DailiesEarned = Convert.ToInt32(dailies);
        }

        object claimDate;
        if (dict.TryGetValue("DailyRewardClaimDate", out claimDate))
        {
            DailyRewardClaimDate = Convert.ToDateTime(claimDate);
        }
    }

    /// <summary>
    /// Follows the same pattern as IngestDailyRewards, but for the three membership fields.
    /// </summary>
    private void IngestMembershipRewards(object jsonDict)
    {
        Dictionary<string, object> dict = jsonDict as Dictionary<string, object>;
        
        Debug.Log("the type is: "+dict.GetType());
        
        object membership;
        if (dict.TryGetValue("MembershipType", out membership))
        {
            MembershipType = Convert.ToInt32(membership);
        }
        
        object startDate;
        if (dict.TryGetValue("MembershipStartDate", out startDate))
        {
            MembershipStartDate = Convert.ToDateTime(startDate);
        }
        
        object claimDate;
        if (dict.TryGetValue("MembershipRewardClaimDate", out claimDate))
        {
            MembershipRewardClaimDate = Convert.ToDateTime(claimDate);
        }
    }

    /// <summary>
    /// Flattens the power-up table into name-to-count JSON. Hashtable enumeration order is
    /// unspecified, so the key order in the output can vary between calls.
    /// </summary>
    private string GetPowerUpsJSON()
    {
        Dictionary<string,int> jsonDict = new Dictionary<string,int>();

        foreach(DictionaryEntry entry in _powerUpsV1)
        {
            jsonDict.Add((string)entry.Key, ((EncryptedInt)entry.Value).Value);
        }

        return Json.Serialize(jsonDict);
    }

    /// <summary>
    /// Applies each entry whose key names a PowerupType through SetPowerUp. Unknown keys are
    /// dropped, and types absent from the JSON keep their current counts.
    /// </summary>
    private void IngestPowerUpsJSON(string jsonString)
    {
        Dictionary<string, object> jsonDict = Json.Deserialize(jsonString) as Dictionary<string, object>;

        Debug.Log("the type is: "+jsonDict.GetType());

        foreach (KeyValuePair<string, object> kvp in jsonDict)
        {
            Debug.Log("the key: "+kvp.Key+" qty: "+kvp.Value);

            if (System.Enum.IsDefined(typeof(PowerupType), kvp.Key))
            {
                PowerupType type = (PowerupType)System.Enum.Parse(typeof(PowerupType), kvp.Key);

                SetPowerUp(type, Convert.ToInt32(kvp.Value));
            }
        }
    }

    /// <summary>
    /// Reads each value through GetStat to unwrap the EncryptedInt into a plain int.
    /// </summary>
    private string GetStatsJSON()
    {
        Dictionary<string,int> jsonDict = new Dictionary<string,int>();
        
        foreach(string entry in _statValues.Keys)
        {
            jsonDict.Add(entry, GetStat(entry));
        }
        
        return Json.Serialize(jsonDict);
    }
    
    /// <summary>
    /// Starts from a new empty table, so stats that are absent from the JSON are removed rather
    /// than kept.
    /// </summary>
    private void IngestStatsJSON(string jsonString)
    {
        Dictionary<string, object> jsonDict = Json.Deserialize(jsonString) as Dictionary<string, object>;
        
        Debug.Log("the type is: "+jsonDict.GetType());

        _statValues = new Hashtable();

        foreach (KeyValuePair<string, object> kvp in jsonDict)
        {
            Debug.Log("the key: "+kvp.Key+" qty: "+kvp.Value);

            if (_statValues.ContainsKey(kvp.Key))
            {
                continue;
            }

            SetStat(kvp.Key, Convert.ToInt32(kvp.Value));
        }
    }

    /// <summary>
    /// Builds a JSON object holding the single HasPurchasedInApp flag.
    /// </summary>
    private string GetGeneralJSON()
    {
        Dictionary<string,bool> jsonDict = new Dictionary<string,bool>();

        jsonDict.Add("HasPurchasedInApp", HasPurchasedInApp);

        return Json.Serialize(jsonDict);
    }

    private void IngestGeneralJSON(string jsonString)
    {
        Dictionary<string, object> jsonDict = Json.Deserialize(jsonString) as Dictionary<string, object>;
        
        Debug.Log("the type is: "+jsonDict.GetType());
        
        object generalSetting;
        if (jsonDict.TryGetValue("HasPurchasedInApp", out generalSetting))
        {
            HasPurchasedInApp = Convert.ToBoolean(generalSetting);
        }
    }

    /// <summary>
    /// Builds the record map of user data. These six keys are the same ones that IngestUserData and
    /// Equals look up, so renaming one means changing it in all three places.
    /// </summary>
    public override Dictionary<string, string> GetUserData()
    {
        return new Dictionary<string, string>()
        {
            {"Coins",               Convert.ToString(_coins.Value)},
            {"PowerUps",            GetPowerUpsJSON()},
            {"CollectedPrizes",     GetCollectedPrizesJSON()},
            {"Rewards",             GetRewardsJSON()},
            {"Stats",               GetStatsJSON()},
            {"General",             GetGeneralJSON()}
        };
    }

    /// <summary>
    /// Runs the base class's ingest first. Then every record present in userData overwrites the
    /// matching local state, and any missing record leaves the local values as they are.
    /// </summary>
    public override void IngestUserData(Dictionary<string,PlayFab.ClientModels.UserDataRecord> userData)
    {
        base.IngestUserData(userData);

        // Parse Coins
        UserDataRecord coins;
        if (userData.TryGetValue("Coins", out coins))
        {
            // Coins is stored as a plain integer string, not as JSON.
            _coins.Value = Convert.ToInt32(coins.Value);
        }

        // Parse Powerups
        UserDataRecord powerups;
        if (userData.TryGetValue("PowerUps", out powerups))
        {
            IngestPowerUpsJSON(powerups.Value);
        }
        
        // Parse Prizes
        UserDataRecord prizes;
        if (userData.TryGetValue("CollectedPrizes", out prizes))
        {
            IngestCollectedPrizesJSON(prizes.Value);
        }

        // Parse rewards
        UserDataRecord rewards;
        if (userData.TryGetValue("Rewards", out rewards))
        {
            IngestRewardsJSON(rewards.Value);
        }

        // Parse stats
        UserDataRecord stats;
        if (userData.TryGetValue("Stats", out stats))
        {
            IngestStatsJSON(stats.Value);
        }
        
        // Parse general
        UserDataRecord general;
        if (userData.TryGetValue("General", out general))
        {
            IngestGeneralJSON(general.Value);
        }
    }

    /// <summary>
    /// Restores the NonSerialized tables after the base class has finished its own deserialization
    /// step.
    /// </summary>
    protected override void PostDeserialize()
    {
        base.PostDeserialize();

        Debug.Log("Save data deserialized");

        // Version "1" data holds power-ups as a list ordered by PowerupType value. Each index i is
        // written back through SetPowerUp as (PowerupType)i, so _powerUps[2] becomes the count of
        // the member whose value is 2.
        if (DataModelVersion.Equals("1"))
        {
            if (_powerUps != null)
            {
                for (int i = 0; i < _powerUps.Count; i++)
                {
                    PowerupType type = (PowerupType)i;
                    
                    int value = _powerUps[i].Value;
                    
                    SetPowerUp(type, value);
                }
            }
        }
        else
        {
            // Newer data holds both tables as JSON strings written by PreSerialize. A null string
            // leaves the corresponding table as it is.
            if (_powerupsString != null)
            {
                IngestPowerUpsJSON(_powerupsString);
            }
            if (_statsString != null)
            {
                IngestStatsJSON(_statsString);
            }
        }
    }

    /// <summary>
    /// The hashtables are NonSerialized, so this copying into string fields must happen before
    /// serialization or power-ups and stats would not be saved.
    /// </summary>
    protected override void PreSerialize()
    {
        _powerupsString = GetPowerUpsJSON();
        _statsString = GetStatsJSON();
    }

    /// <summary>
    /// Compares cloud records with local state and returns false at the first difference, after
    /// logging it. A record absent from userData is skipped, not treated as a mismatch.
    /// </summary>
    public override bool Equals(Dictionary<string, PlayFab.ClientModels.UserDataRecord> userData)
    {
        // Compare coins
        UserDataRecord coins;
        if (userData.TryGetValue("Coins", out coins))
        {
            EncryptedInt cloudCoins = new EncryptedInt(0);
            cloudCoins.Value = Convert.ToInt32(coins.Value);

            if (_coins.Value != cloudCoins.Value)
            {
                Debug.Log("SYNC CONFLICT: Coins not equal!");
                Debug.Log("Local: "+_coins.Value);
                Debug.Log("Cloud: "+cloudCoins.Value);
                return false;
            }
        }

        // Compare powerups
        UserDataRecord powerups;
        if (userData.TryGetValue("PowerUps", out powerups))
        {
            Dictionary<string, object> jsonDict = Json.Deserialize(powerups.Value) as Dictionary<string, object>;
    
            // Only keys present in the cloud JSON are checked. A power-up that exists locally but
            // is missing from the cloud does not cause a mismatch.
            foreach (KeyValuePair<string, object> kvp in jsonDict)
            {
                if (!_powerUpsV1.ContainsKey(kvp.Key))
                {
                    Debug.Log("SYNC CONFLICT: "+kvp.Key+"does not exist in local record!");
                    return false;
                }

                EncryptedInt jsonPowerup = new EncryptedInt(Convert.ToInt32(kvp.Value));
                EncryptedInt hashPowerup = (EncryptedInt)_powerUpsV1[kvp.Key];

                if (hashPowerup.Value != jsonPowerup.Value)
                {
                    Debug.Log("SYNC CONFLICT: Powerup value for "+kvp.Key+" not equal!");
                    Debug.Log("Local: "+hashPowerup.Value);
                    Debug.Log("Cloud: "+jsonPowerup.Value);
                    return false;
                }
            }
        }

        // Compare collected prizes
        UserDataRecord prizes;
        if (userData.TryGetValue("CollectedPrizes", out prizes))
        {
            Dictionary<string, object> jsonDict = Json.Deserialize(prizes.Value) as Dictionary<string, object>;

            // Prizes are compared by count and by key presence only, so the same keys with
            // different quantities still match.
            if (_collectedPrizes.Count != jsonDict.Count)
            {
                Debug.Log("SYNC CONFLICT: Prize count not equal!");
                Debug.Log("Local: "+_collectedPrizes.Count);
                Debug.Log("Cloud: "+jsonDict.Count);
                return false;
            }

            foreach (KeyValuePair<string, object> kvp in jsonDict)
            {
                if (!HasCollectedPrize(kvp.Key))
                {
                    Debug.Log("SYNC CONFLICT: "+kvp.Key+"does not exist in local record!");
                    return false;
                }
            }
        }

        // Compare game rewards
        UserDataRecord rewards;
        if (userData.TryGetValue("Rewards", out rewards))
        {
            Dictionary<string, object> jsonDict = Json.Deserialize(rewards.Value) as Dictionary<string, object>;

            // Within the Rewards record, only the game and daily groups are compared.
            object gameRewards;
            if (jsonDict.TryGetValue("GameRewards", out gameRewards))
            {
                Dictionary<string, object> dict = gameRewards as Dictionary<string, object>;

                foreach (KeyValuePair<string, object> kvp in dict)
                {
                    // An unknown reward name counts as a mismatch here, whereas IngestGameRewards
                    // simply skips it.
                    if (!System.Enum.IsDefined(typeof(RewardType), kvp.Key))
                    {
                        Debug.Log("SYNC CONFLICT: "+kvp.Key+"is not a valid RewardType!");
                        return false;
                    }

                    RewardType reward = (RewardType)System.Enum.Parse(typeof(RewardType), kvp.Key);

                    int jsonRewardValue = Convert.ToInt32(kvp.Value);
                    int hashRewardValue = _gameRewards[(int)reward].Value;

                    if (jsonRewardValue != hashRewardValue)
                    {
                        Debug.Log("SYNC CONFLICT: Reward value for "+reward+" not equal!");
                        Debug.Log("Local: "+hashRewardValue);
                        Debug.Log("Cloud: "+jsonRewardValue);
                        return false;
                    }
                }
            }

            object dailyRewards;
            if (jsonDict.TryGetValue("DailyRewards", out dailyRewards))
            {
                Dictionary<string, object> dict = dailyRewards as Dictionary<string, object>;

                object dailies;
                if (dict.TryGetValue("DailiesEarned", out dailies))
                {
                    int jsonDailies = Convert.ToInt32(dailies);

                    if (DailiesEarned != jsonDailies)
                    {
                        Debug.Log("SYNC CONFLICT: Dailies earned not equal!");
                        Debug.Log("Local: "+DailiesEarned);
                        Debug.Log("Cloud: "+jsonDailies);
                        return false;
                    }
                }

                object claimDate;
                if (dict.TryGetValue("DailyRewardClaimDate", out claimDate))
                {
                    DateTime jsonClaimDate = Convert.ToDateTime(claimDate);

                    // The time of day is dropped before comparing, so two claims on the same
                    // calendar day match even if they were made at different hours.
                    DateTime cloudDate = new DateTime(jsonClaimDate.Year, jsonClaimDate.Month, jsonClaimDate.Day);
                    DateTime localDate = new DateTime(DailyRewardClaimDate.Year, DailyRewardClaimDate.Month, DailyRewardClaimDate.Day);

                    if (localDate != cloudDate)
                    {
                        Debug.Log("SYNC CONFLICT: Daily reward claim date not equal!");
                        Debug.Log("Local: "+localDate);
                        Debug.Log("Cloud: "+cloudDate);
                        return false;
                    }
                }
            }
        }

        // Compare stats
        UserDataRecord stats;
        if (userData.TryGetValue("Stats", out stats))
        {
            Dictionary<string, object> jsonDict = Json.Deserialize(stats.Value) as Dictionary<string, object>;
            
            // Stats are checked the same way as power-ups: every cloud key must exist locally with
            // an equal value, and local-only keys are not checked.
            foreach (KeyValuePair<string, object> kvp in jsonDict)
            {
                if (!_statValues.ContainsKey(kvp.Key))
                {
                    Debug.Log("SYNC CONFLICT: "+kvp.Key+"does not exist in local record!");
                    return false;
                }
                
                EncryptedInt jsonStat = new EncryptedInt(Convert.ToInt32(kvp.Value));
                EncryptedInt hashStat = (EncryptedInt)_statValues[kvp.Key];
                
                if (hashStat.Value != jsonStat.Value)
                {
                    Debug.Log("SYNC CONFLICT: Stat value for "+kvp.Key+" not equal!");
                    Debug.Log("Local: "+hashStat.Value);
                    Debug.Log("Cloud: "+jsonStat.Value);
                    return false;
                }
            }
        }

        // Compare general
        UserDataRecord general;
        if (userData.TryGetValue("General", out general))
        {
            Dictionary<string, object> jsonDict = Json.Deserialize(general.Value) as Dictionary<string, object>;
            
            object purchased;
            if (jsonDict.TryGetValue("HasPurchasedInApp", out purchased))
            {
                bool boolValue = Convert.ToBoolean(purchased);
        
                if (HasPurchasedInApp != boolValue)
                {
                    Debug.Log("SYNC CONFLICT: HasPurchasedInApp value not equal!");
                    Debug.Log("Local: "+HasPurchasedInApp);
                    Debug.Log("Cloud: "+boolValue);
                    return false;
                }
            }
        }
       
        // Reaching this point means none of the compared values differed.
        return true;
    }

    #endregion
}

/// <summary>
/// Pairs a prize key with its collected count. _qty starts at 0, so CollectPrize's increment makes
/// the first collection equal to 1.
/// </summary>
[System.Serializable]
public class CollectedPrize
{
    public string   _key;
    public int      _qty;

    public CollectedPrize(string key)
    {
        _key = key;
    }

    public string Key { get { return _key; } }

    public int Qty
    {
        get { return _qty; }
        set { _qty = value; }
    }
}
