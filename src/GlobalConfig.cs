/*
 * Loads the game's protobuf-encoded config bytes from StreamingAssets and indexes each table into
 * static dictionaries that the rest of the game queries by ID, key or level. LoadDataConfig is a
 * coroutine that fetches the bytes and hands them to AnalyzeProtobufferData, which fills every
 * table and forwards the localization rows to LocalizationManager. Until that finishes, the
 * getters find nothing. For random libraries it also turns per-entry weights into cumulative
 * thresholds on a 0 to 100 scale per reward type, which GetDealRandomLibrariesByType samples. Skin
 * entries are skipped at load time and get their thresholds only when RefreshSkin runs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using GameDef;
using System.Collections;
using ProtoBuf;

public static class GlobalConfig
{
    /// <summary>
    /// Filled once by AnalyzeProtobufferData, keyed by each row's ID, and read by the lookup
    /// methods below.
    /// </summary>
    private static Dictionary<int, CoinDefine> Coins = new Dictionary<int, CoinDefine>();
    private static Dictionary<int, MainHoodleDefine> MainHoodles = new Dictionary<int, MainHoodleDefine>();
    private static Dictionary<int, LevelDefine> Levels = new Dictionary<int, LevelDefine>();
    
    #region 随机库

    //ID--RandomLibraryDefine
    private static Dictionary<int, RandomLibraryDefine> RandomLibraries = new Dictionary<int, RandomLibraryDefine>();
    //皮肤类型--RandomLibraryDefine
    private static Dictionary<RewardType, List<RandomLibraryDefine>> RandomLibrariesByType = new Dictionary<RewardType, List<RandomLibraryDefine>>();

    //皮肤类型--DealRandomLibrary
    private static Dictionary<RewardType, List<DealRandomLibrary>> DealRandomLibraries = new Dictionary<RewardType, List<DealRandomLibrary>>();
    //概率%值--ID
    public class DealRandomLibrary
    {
        /// <summary>
        /// Both probabilities are cumulative upper bounds, not per-entry weights: an entry owns the
        /// interval from the previous entry's value up to its own, so the last entry in a list ends
        /// at about 100.
        /// </summary>
        public int Id;
        public float DealShowProbability;
        public float DealGetProbability;
        public DealRandomLibrary(int id, float dealShowProbability, float dealGetProbability)
        {
            Id = id;
            DealShowProbability = dealShowProbability;
            DealGetProbability = dealGetProbability;
        }
    }

    #endregion

    /// <summary>
    /// EndLessCreateRule is keyed by each row's Level rather than an ID, CDKDictionary by the row's
    /// string Key, and the other endless tables by ID.
    /// </summary>
    private static Dictionary<int, EndLessCreateRuleDefine> EndLessCreateRule = new Dictionary<int, EndLessCreateRuleDefine>();
    private static Dictionary<int, EndLessTriggerDefine> EndLessTrigger = new Dictionary<int, EndLessTriggerDefine>();
    private static Dictionary<int, EndLessObstacleDefine> EndLessObstacle = new Dictionary<int, EndLessObstacleDefine>();
    private static Dictionary<int, EndLessItemDefine> EndLessItem = new Dictionary<int, EndLessItemDefine>();
    private static Dictionary<string, CDKDefine> CDKDictionary = new Dictionary<string, CDKDefine>(); 

    /// <summary>
    /// Coroutine: it must be driven through a MonoBehaviour's StartCoroutine, and anything that
    /// reads the tables has to wait until it completes.
    /// </summary>
    public static IEnumerator LoadDataConfig()
    {

        string filePath = "file://" + Application.streamingAssetsPath;
        if (Application.isMobilePlatform)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                filePath = Application.streamingAssetsPath;
            }
        }

        using (WWW www = new WWW(filePath + "/config.bytes"))
        {
            yield return www;

            // On a load error it only logs, and every table stays empty.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
                yield break;
            }

            // Nothing clears the tables before parsing, so running this coroutine a second time
            // makes Dictionary.Add throw on the repeated IDs.
            AnalyzeProtobufferData(www.bytes);
        }
    }

    #region 序列化protobuffer数据

    private static void AnalyzeProtobufferData(byte[] bytes)
    {
        MemoryStream ms = new MemoryStream(bytes);
        // The whole ClientConfig message is deserialized at once, and each sub-table is then
        // copied into its dictionary. Dictionary.Add throws on a duplicate key, so IDs within a
        // table must be unique in the config.
        GameDef.ClientConfig clientConfig = ProtoBuf.Serializer.Deserialize<GameDef.ClientConfig>(ms);
        
        #region 解析货币列表

        CoinDefineFile coinRoots = clientConfig.CoinInfo;
        for (int i = 0; i < coinRoots.CoinInfo.Count; i++)
        {
            Coins.Add(coinRoots.CoinInfo[i].ID, coinRoots.CoinInfo[i]);
        }

        #endregion

        #region 解析桌球列表

        MainHoodleFile mainHoodleRoots = clientConfig.MainHoodleInfo;
        for (int i = 0; i < mainHoodleRoots.MainHoodlesInfo.Count; i++)
        {
            MainHoodles.Add(mainHoodleRoots.MainHoodlesInfo[i].ID, mainHoodleRoots.MainHoodlesInfo[i]);
        }

        #endregion

        #region 解析关卡列表

        LevelFile levelRoots = clientConfig.LevelInfo;
        for (int i = 0; i < levelRoots.LevelInfo.Count; i++)
        {
            Levels.Add(levelRoots.LevelInfo[i].ID, levelRoots.LevelInfo[i]);
        }

        #endregion

        #region 解析本地化必须数据

        GameDef.LocalizationFile localizationGeneralRoots = clientConfig.LocalizationInfo;
        for (int i = 0; i < localizationGeneralRoots.LocalizationInfo.Count; i++)
        {
            LocalizationManager.Instance.AddLocalizationDefine(localizationGeneralRoots.LocalizationInfo[i]);
        }

        #endregion

        #region 解析随机库列表

        GameDef.RandomLibraryFile randomLibraryRoots = clientConfig.RandomLibraryInfo;
        for (int i = 0; i < randomLibraryRoots.RandomLibraryInfo.Count; i++)
        {
            RandomLibraries.Add(randomLibraryRoots.RandomLibraryInfo[i].ID, randomLibraryRoots.RandomLibraryInfo[i]);
            // Groups entries by reward type while also indexing them by ID. The list order here is
            // the config order, which fixes the order of the thresholds built below.
            if (!RandomLibrariesByType.ContainsKey(randomLibraryRoots.RandomLibraryInfo[i].Type))
            {
                RandomLibrariesByType.Add(randomLibraryRoots.RandomLibraryInfo[i].Type, new List<RandomLibraryDefine>());
            }

            RandomLibrariesByType[randomLibraryRoots.RandomLibraryInfo[i].Type].Add(randomLibraryRoots.RandomLibraryInfo[i]);
        }

        foreach (KeyValuePair<RewardType, List<RandomLibraryDefine>> pair in RandomLibrariesByType)
        {
            // Skin weights depend on which skins the player has unlocked, so their thresholds are
            // built later by RefreshSkin instead of here.
            if (pair.Key == RewardType.Skin)
            {
                continue;
            }

            float sumShowProbability = 0f;
            float sumGetProbability = 0f;
            for (int i = 0; i < pair.Value.Count; i++)
            {
                sumShowProbability += pair.Value[i].ShowProbability;
                sumGetProbability += pair.Value[i].GetProbability;
            }

            // Scales the weights so they total 100, then accumulates them. Example: show weights
            // 2, 3 and 5 sum to 10, the scale is 10, and the thresholds become 20, 50 and 100.
            float dealShowProbabilityScale = 100f / sumShowProbability;
            float dealGetProbabilityScale = 100f / sumGetProbability;
            sumShowProbability = 0;
            sumGetProbability = 0;
            for (int i = 0; i < pair.Value.Count; i++)
            {
                RandomLibraryDefine randomLibraryDefine = pair.Value[i];
                if (!DealRandomLibraries.ContainsKey(randomLibraryDefine.Type))
                {
                    DealRandomLibraries.Add(randomLibraryDefine.Type, new List<DealRandomLibrary>());
                }
                // Each stored value is the running total including this entry, so thresholds
                // ascend in list order, which the interval search in GetDealRandomLibrariesByType
                // relies on.
                DealRandomLibraries[randomLibraryDefine.Type].Add(new DealRandomLibrary(randomLibraryDefine.ID, sumShowProbability + randomLibraryDefine.ShowProbability * dealShowProbabilityScale, sumGetProbability + randomLibraryDefine.GetProbability * dealGetProbabilityScale));

                sumShowProbability += randomLibraryDefine.ShowProbability * dealShowProbabilityScale;
                sumGetProbability += randomLibraryDefine.GetProbability * dealGetProbabilityScale;
            }
        }

        #endregion

        #region 解析无尽模式关卡创建规则

        EndLessCreateRuleFile endLessCreateRuleRoot = clientConfig.EndLessCreateRuleInfo;
        for (int i = 0; i < endLessCreateRuleRoot.EndLessCreateRuleInfo.Count; i++)
        {
            // Keyed by Level, which is what GetProtoEndlessCreateRuleByLevel looks up.
            EndLessCreateRule.Add(endLessCreateRuleRoot.EndLessCreateRuleInfo[i].Level, endLessCreateRuleRoot.EndLessCreateRuleInfo[i]);
        }

        #endregion

        #region 解析无尽模式触发器

        EndLessTriggerFile endLessTriggerRoot = clientConfig.EndLessTriggerInfo;
        for (int i = 0; i < endLessTriggerRoot.EndLessTriggerInfo.Count; i++)
        {
            EndLessTrigger.Add(endLessTriggerRoot.EndLessTriggerInfo[i].ID, endLessTriggerRoot.EndLessTriggerInfo[i]);
        }

        #endregion

        #region 解析无尽模式场景物件

        EndLessObstacleFile endLessObstacleRoot = clientConfig.EndLessObstacleInfo;
        for (int i = 0; i < endLessObstacleRoot.EndLessObstacleInfo.Count; i++)
        {
            EndLessObstacle.Add(endLessObstacleRoot.EndLessObstacleInfo[i].ID, endLessObstacleRoot.EndLessObstacleInfo[i]);
        }

        #endregion

        #region 解析无尽模式物件

        EndLessItemFile endLessItemRoot = clientConfig.EndLessItemInfo;
        for (int i = 0; i < endLessItemRoot.EndLessItemInfo.Count; i++)
        {
            EndLessItem.Add(endLessItemRoot.EndLessItemInfo[i].ID, endLessItemRoot.EndLessItemInfo[i]);
        }

        #endregion

        #region 解析CDK兑换

        CDKDefineFile cdkDefineRoot = clientConfig.CDKInfo;
        for (int i = 0; i < cdkDefineRoot.CDKInfo.Count; i++)
        {
            CDKDictionary.Add(cdkDefineRoot.CDKInfo[i].Key, cdkDefineRoot.CDKInfo[i]);
        }

        #endregion
    }

    #endregion

    #region Coin

    /// <summary>
    /// An unknown ID returns null rather than throwing. The other ID and key getters below follow
    /// the same pattern, except the endless create rule lookup.
    /// </summary>
    public static CoinDefine GetProtoCoinById(int id)
    {
        if (!Coins.ContainsKey(id))
        {
            return null;
        }

        return Coins[id];
    }
    /// <summary>
    /// Scans every coin row and builds a new list on each call, in the dictionary's enumeration
    /// order. The list is empty when no coin has the type.
    /// </summary>
    public static List<CoinDefine> GetProtoCoinByType(CoinType type)
    {
        List<CoinDefine> coinDefines = new List<CoinDefine>();
        foreach (KeyValuePair<int, CoinDefine> pair in Coins)
        {
            if (pair.Value.Type == type)
            {
                coinDefines.Add(pair.Value);
            }
        }

        return coinDefines;
    }

    #endregion

    #region MainHoodle

    /// <summary>
    /// Returns the shared dictionary itself, so any change the caller makes alters the table that
    /// every other lookup sees.
    /// </summary>
    public static Dictionary<int,MainHoodleDefine> GetProtoMainHoodles()
    {
        return MainHoodles;

    }
    public static MainHoodleDefine GetProtoMainHoodleById(int id)
    {
        if (!MainHoodles.ContainsKey(id))
        {
            return null;
        }

        return MainHoodles[id];
    }

    #endregion

    #region Level

    public static LevelDefine GetProtoLevelById(int id)
    {
        if (!Levels.ContainsKey(id))
        {
            return null;
        }

        return Levels[id];
    }
    /// <summary>
    /// Counts the loaded rows, which equals the highest level ID only when IDs run from 1 without
    /// gaps.
    /// </summary>
    public static int GetProtoLevelNum()
    {
        return Levels.Count;
    }
    #endregion

    #region Random

    public static RandomLibraryDefine GetProtoRandomLibraryById(int id)
    {
        if (!RandomLibraries.ContainsKey(id))
        {
            return null;
        }

        return RandomLibraries[id];
    }

    /// <summary>
    /// Rebuilds the skin thresholds from only the skins whose SkinIdOrNum PlayerSys reports as not
    /// unlocked, rescaled so the remaining weights total 100, which drops unlocked skins from the
    /// draw. Call it after LoadDataConfig and again whenever the unlocked set changes. Until it has
    /// run, skin draws return an empty list.
    /// </summary>
    public static void RefreshSkin()
    {
        if (RandomLibrariesByType.ContainsKey(RewardType.Skin))
        {
            List<RandomLibraryDefine> randomLibraryDefines = RandomLibrariesByType[RewardType.Skin];
            float sumShowProbability = 0f;
            float sumGetProbability = 0f;
            for (int i = 0; i < randomLibraryDefines.Count; i++)
            {
                if (!PlayerSys.Instance.IsUnLockMainHoodle(randomLibraryDefines[i].SkinIdOrNum))
                {
                    sumShowProbability += randomLibraryDefines[i].ShowProbability;
                    sumGetProbability += randomLibraryDefines[i].GetProbability;
                }
            }

            float dealShowProbabilityScale = 100f / sumShowProbability;
            float dealGetProbabilityScale = 100f / sumGetProbability;
            sumShowProbability = 0;
            sumGetProbability = 0;
            // Clears and reuses the existing list, so repeated calls replace the thresholds
            // instead of appending to them.
            if (DealRandomLibraries.ContainsKey(RewardType.Skin))
            {
                DealRandomLibraries[RewardType.Skin].Clear();
            }
            else
            {
                DealRandomLibraries.Add(RewardType.Skin, new List<DealRandomLibrary>());
            }

            for (int i = 0; i < randomLibraryDefines.Count; i++)
            {
                if (!PlayerSys.Instance.IsUnLockMainHoodle(randomLibraryDefines[i].SkinIdOrNum))
                {
                    RandomLibraryDefine randomLibraryDefine = randomLibraryDefines[i];
                    DealRandomLibraries[RewardType.Skin].Add(new DealRandomLibrary(randomLibraryDefine.ID, sumShowProbability + randomLibraryDefine.ShowProbability * dealShowProbabilityScale, sumGetProbability + randomLibraryDefine.GetProbability * dealGetProbabilityScale));

                    sumShowProbability += randomLibraryDefine.ShowProbability * dealShowProbabilityScale;
                    sumGetProbability += randomLibraryDefine.GetProbability * dealGetProbabilityScale;

                }
            }
        }
    }

    #endregion

    #region IAP

    /// <summary>
    /// A linear scan that returns the first coin row whose ProductID matches, or null when none
    /// does. Both IAP purchase paths depend on it.
    /// </summary>
    public static CoinDefine GetCoinDefineByProductID(string productID)
    {
        foreach (KeyValuePair<int, CoinDefine> pair in Coins)
        {
            if (pair.Value.ProductID == productID)
            {
                return pair.Value;
            }
        }

        return null;
    }

    #endregion

    /// <summary>
    /// 先生成num个概率，存到List中，再按概率区间取对应的ID
    /// </summary>
    /// <param name="type"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public static List<int> GetDealRandomLibrariesByType(RewardType type, int num)
    {
        // Draws num values between 0 and 100 up front. Only the show thresholds map them to IDs;
        // the get thresholds play no part here.
        List<float> numsForRotate = new List<float>();
        for (int i = 0; i < num; i++)
        {
            numsForRotate.Add(UnityEngine.Random.value * 100);
        }

        List<int> ids = new List<int>();
        // An unknown type or an empty list yields an empty result, whatever num is.
        if (DealRandomLibraries.ContainsKey(type) && DealRandomLibraries[type].Count > 0)
        {
            List<DealRandomLibrary> idAndProbabilitys = DealRandomLibraries[type];
            for (int i = 0; i < numsForRotate.Count; i++)
            {
                // Picks the entry whose interval holds the value, and an exact threshold value
                // goes to the entry that threshold ends. Example: with thresholds 20, 50 and 100,
                // a draw of 12 gives the first ID, 35 or exactly 50 gives the second, and 73 gives
                // the third.
                if (numsForRotate[i] < idAndProbabilitys[0].DealShowProbability)
                {
                    ids.Add(idAndProbabilitys[0].Id);
                }
                else
                {
                    for (int j = 1; j < idAndProbabilitys.Count; j++)
                    {
                        if (numsForRotate[i] <= idAndProbabilitys[j].DealShowProbability && numsForRotate[i] >= idAndProbabilitys[j - 1].DealShowProbability)
                        {
                            ids.Add(idAndProbabilitys[j].Id);
                            break;
                        }
                    }
                }
            }
        }

        return ids;
    }

    #region EndLessCreateRule

    /// <summary>
    /// A level without its own rule falls back to key Count - 4 + (level - 1) % 5, which cycles
    /// through the five keys from Count - 4 to Count. Example: with 20 rules, level 23 gives 22 % 5
    /// = 2, so key 18. Unlike the other getters, this one throws if the computed key is absent.
    /// </summary>
    public static EndLessCreateRuleDefine GetProtoEndlessCreateRuleByLevel(int level)
    {
        if (!EndLessCreateRule.ContainsKey(level))
        {
            return EndLessCreateRule[(EndLessCreateRule.Count - 4 + (level - 1) % 5)];
        }

        return EndLessCreateRule[level];
    }

    #endregion

    #region EndLessTrigger

    public static EndLessTriggerDefine GetProtoEndLessTriggerById(int id)
    {
        if (!EndLessTrigger.ContainsKey(id))
        {
            return null;
        }

        return EndLessTrigger[id];
    }

    #endregion

    #region EndLessObstacle

    public static EndLessObstacleDefine GetProtoEndLessObstacleById(int id)
    {
        if (!EndLessObstacle.ContainsKey(id))
        {
            return null;
        }

        return EndLessObstacle[id];
    }

    #endregion

    #region EndLessItem

    public static EndLessItemDefine GetProtoEndLessItemById(int id)
    {
        if (!EndLessItem.ContainsKey(id))
        {
            return null;
        }

        return EndLessItem[id];
    }

    #endregion

    #region CDKDefine

    /// <summary>
    /// Needs an exact, case-sensitive match of the code string.
    /// </summary>
    public static CDKDefine GetCDKDefineByKey(string key)
    {
        if (!CDKDictionary.ContainsKey(key))
        {
            return null;
        }

        return CDKDictionary[key];
    }

    #endregion
}
