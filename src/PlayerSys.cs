/*
 * Wraps one ArchiveDef.ArchiveData save record behind a lazily created singleton. Every setter
 * writes its change and then calls ArchiveManager.Instance.SaveArchive. LoadArchive must run
 * before any other member, because it alone assigns the record, and it rebuilds defaults when no
 * record is stored or the stored version differs. Energy refills one point per two minutes up to
 * 20 and is capped at 99. Six reward slots are rerolled after each 9:00, 12:00 or 18:00 boundary,
 * with -1 marking a claimed or empty slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家信息系统
/// </summary>
public class PlayerSys {

    /// <summary>
    /// Invoked after every ChangeGold that succeeds, once the new total has been saved.
    /// </summary>
    public Action RefreshCoin;

    /// <summary>
    /// Invoked after every energy change that succeeds, including refills applied inside
    /// GetRecoverEnergy, and after SetUnlimitedDateTime.
    /// </summary>
    public Action RefreshEnergy;

    public Action BuyUnlimitEnergy;

    /// <summary>
    /// Scratch list that GetActivityLeftTimes refills with the indexes of reward slots not yet
    /// claimed; only its count is returned.
    /// </summary>
    private readonly List<int> _LeftRewards = new List<int>();

    /// <summary>
    /// 当前结档版本号
    /// </summary>
    private const int NowArchiveVersion = 0;

    private static PlayerSys Instance_;

    /// <summary>
    /// Null until LoadArchive runs, so every other member depends on that call having happened
    /// first.
    /// </summary>
    private ArchiveDef.ArchiveData Archive;

    public static PlayerSys Instance
    {
        get
        {
            if (Instance_ == null)
            {
                // The first access creates the instance and then initializes the archive system;
                // LoadArchive still has to be called separately.
                Instance_ = new PlayerSys();
                ArchiveManager.Instance.InitArchiveSystem();
                return Instance_;
            }
            else
            {
                return Instance_;
            }
        }
    }

    public PlayerSys() { }

    /// <summary>
    /// 加载存档信息
    /// </summary>
    public void LoadArchive()
    {
        Archive = ArchiveManager.Instance.GetArchiveData(NowArchiveVersion);
        // A missing record, or one written under another version, is replaced by a fresh one: skin
        // 1 selected and unlocked, music on, language SystemLanguage.Unknown, and 20 energy, the
        // level at which refilling stops.
        if (null == Archive || Archive.ArchiveVersion != NowArchiveVersion)
        {
            Archive = new ArchiveDef.ArchiveData();
            Archive.MaxLevel = 0;
            
            Archive.NowMainHoodle = 1;
            // Skin 1 skips the achievement reports in UnLockMainHoodle.
            UnLockMainHoodle(1);
            Archive.MusicOn = true;
            Archive.CurLanguage = (int)SystemLanguage.Unknown;
            Archive.Energy = Def.MaxEnergy;
            Archive.ArchiveVersion = NowArchiveVersion;
            ArchiveManager.Instance.AddArchiveData(Archive);
        }

    }

    /// <summary>
    /// 设置上次使用的皮肤
    /// </summary>
    /// <param name="id">角色皮肤ID</param>
    public void SetNowMainHoodleId(int id)
    {
        Archive.NowMainHoodle = id;
        ArchiveManager.Instance.SaveArchive();
    }

    /// <summary>
    /// 获取当前装备的皮肤
    /// </summary>
    public int GetNowMainHoodleId()
    {
        return Archive.NowMainHoodle;
    }

    public void UnLockMainHoodle(int id)
    {
        // Achievement progress is reported only the first time a skin other than 1 is unlocked;
        // repeated unlocks still rewrite the record and save.
        if (id != 1 && !Utility.CompareBinary(Archive.UnLockMainHoodles, id))
        {
            GameCenterManager.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 1);
            GameCenterManager.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 1);
            GameCenterManager.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 1);
        }
        Archive.UnLockMainHoodles = Utility.AddBinary(Archive.UnLockMainHoodles, id);
        ArchiveManager.Instance.SaveArchive();
    }

    public bool IsUnLockMainHoodle(int id)
    {
        return Utility.CompareBinary(Archive.UnLockMainHoodles, id);
    }

    /// <summary>
    /// 获取新的角色皮肤个数
    /// </summary>
    public int GetNewMainHoodleNum()
    {
        return Archive.NewMainHoodles.Count;
    }

    /// <summary>
    /// 添加一个新的角色皮肤
    /// </summary>
    /// <param name="id">角色皮肤ID</param>
    public void AddNewMainHoodle(int id)
    {
        // Duplicates are not checked, so adding the same id twice leaves two entries and
        // GetNewMainHoodleNum counts both.
        Archive.NewMainHoodles.Add(id);
        ArchiveManager.Instance.SaveArchive();
    }
    
    /// <summary>
    /// 是否是新的ID
    /// </summary>
    public bool IsNewMainHoodle(int id)
    {
        for (int i = 0; i < Archive.NewMainHoodles.Count; i++)
        {
            if (id == Archive.NewMainHoodles[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 删除一个新的皮肤
    /// </summary>
    public void DeleteNewMainHoodle(int id)
    {
        for (int i = 0; i < Archive.NewMainHoodles.Count; i++)
        {
            if (id == Archive.NewMainHoodles[i])
            {
                // Removes only the first matching entry; the save below runs whether or not the id
                // was found.
                Archive.NewMainHoodles.Remove(id);
                break;
            }
        }
        ArchiveManager.Instance.SaveArchive();
    }

    /// <summary>
    /// 获取解锁最大关数
    /// </summary>
    public int GetMaxLevel()
    {
        return Archive.MaxLevel;
    }

    /// <summary>
    /// 设置解锁最大关数
    /// </summary>
    /// <param name="num">解锁关数</param>
    public void SetMaxLevel(int num)
    {
        Archive.MaxLevel = num;
        ArchiveManager.Instance.SaveArchive();
        // Also reports the level through TDGAManager; the value is stored as given, with no check
        // that it exceeds the current maximum.
        TDGAManager.Instance.SetLevel(num);
    }

    /// <summary>
    /// 获得全部金币数
    /// </summary>
    public int GetAllGold()
    {
        return Archive.Gold;
    }

    /// <summary>
    /// 变化金币数。输入变化量
    /// </summary>
    /// <param name="num">金币变化量，正为增加，负为减少</param>
    /// <returns>是否成功，如果金币不够，则失败</returns>
    public bool ChangeGold(int num)
    {
        // A spend larger than the balance is refused with no save and no event: with 30 gold,
        // ChangeGold(-50) returns false and leaves 30. A change of 0 still saves and fires
        // RefreshCoin.
        if (num < 0 && Archive.Gold < (-num))
        {
            return false;
        }
        Archive.Gold += num;
        ArchiveManager.Instance.SaveArchive();
        if(null != RefreshCoin)
        {
            RefreshCoin();
        }
        return true;
    }

    /// <summary>
    /// 音乐开关
    /// </summary>
    public bool IsMusicOn()
    {
        return Archive.MusicOn;
    }
    /// <summary>
    /// 打开音乐开关
    /// </summary>
    /// <param name="on">是否打开音乐</param>
    public void SetMusicOn(bool on)
    {
        Archive.MusicOn = on;
        ArchiveManager.Instance.SaveArchive();
    }

    public List<int> GetRewards()
    {
        // Returns the archive's list itself, not a copy, so edits made by callers change the saved
        // data.
        return Archive.Rewards;
    }

    /// <summary>
    /// 设置奖励已经领取
    /// </summary>
    /// <param name="index">奖励索引</param>
    public void SetRewardIsGotten(int index)
    {
        // -1 marks a claimed slot; GetActivityLeftTimes counts every other value as still
        // available. index must lie within the list.
        Archive.Rewards[index] = -1;
        ArchiveManager.Instance.SaveArchive();
    }

    public void SetLastRefreshTime(long lastRefreshTime)
    {
        Archive.LastRefreshTime = lastRefreshTime;
        ArchiveManager.Instance.SaveArchive();
    }

    public long GetLastRefreshTime()
    {
        return Archive.LastRefreshTime;
    }

    /// <summary>
    /// 获取活动剩余可用次数
    /// </summary>
    public int GetActivityLeftTimes()
    {
        // Finds the latest refresh boundary at or before now among 9:00, 12:00 and 18:00; before
        // 9:00 that boundary is yesterday's 18:00. Example: at 10:30 the boundary is 9:00 today,
        // so a last refresh at 8:50 causes a reroll, while one at 9:05 does not.
        DateTime lastRefreshTime = new DateTime(Instance.GetLastRefreshTime());
        DateTime nowTime = DateTime.Now;
        DateTime toBeComparedTime = DateTime.MinValue;//要比较的时间
        if (nowTime.Hour < Def.RefreshActivityTime.First)
        {
            DateTime yesterday = nowTime.AddDays((-1));
            toBeComparedTime = new DateTime(yesterday.Year, yesterday.Month, yesterday.Day, Def.RefreshActivityTime.Third, 0, 0);
        }
        else if (nowTime.Hour >= Def.RefreshActivityTime.First && nowTime.Hour < Def.RefreshActivityTime.Second)
        {
            toBeComparedTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, Def.RefreshActivityTime.First, 0, 0);
        }
        else if (nowTime.Hour >= Def.RefreshActivityTime.Second && nowTime.Hour < Def.RefreshActivityTime.Third)
        {
            toBeComparedTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, Def.RefreshActivityTime.Second, 0, 0);
        }
        else if (nowTime.Hour >= Def.RefreshActivityTime.Third && nowTime.Hour <= 24)
        {
            toBeComparedTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, Def.RefreshActivityTime.Third, 0, 0);
        }
        bool isRefresh = false;
        if (lastRefreshTime < toBeComparedTime)
        {
            // Stores the current time, so later calls in the same window find the last refresh
            // past the boundary and keep the existing rewards.
            SetLastRefreshTime(DateTime.Now.Ticks);
            isRefresh = true;
        }
        if (isRefresh)
        {
            GlobalConfig.RefreshSkin();
            List<int> rewards = new List<int>();
            // Picks two different slots from 0 to 5, one for a skin reward and one for an energy
            // reward; the other four get gold. Example: skinIndex 2 and energyIndex 5 give gold,
            // gold, skin, gold, gold, energy.
            int skinIndex = RandomANeverSeeIndex(new int[]{}, 0, Def.ACTIVITY_NUM);
            int energyIndex = RandomANeverSeeIndex(new int[] { skinIndex }, 0, Def.ACTIVITY_NUM);
            for (int i = 0; i < Def.ACTIVITY_NUM; i++)
            {
                if (i == skinIndex)
                {
                    rewards.AddRange(GlobalConfig.GetDealRandomLibrariesByType(GameDef.RewardType.Skin, 1));
                }
                else if (i == energyIndex)
                {
                    rewards.AddRange(GlobalConfig.GetDealRandomLibrariesByType(GameDef.RewardType.EnergyLib, 1));
                }
                else
                {
                    rewards.AddRange(GlobalConfig.GetDealRandomLibrariesByType(GameDef.RewardType.Gold, 1));
                }
            }
            Archive.Rewards.Clear();
            Archive.Rewards.AddRange(rewards);
            // Pads the list to six entries with -1, so any slots the libraries did not fill count
            // as already claimed.
            for (int i = rewards.Count; i < Def.ACTIVITY_NUM; i++)
            {
                Archive.Rewards.Add(-1);
            }
            ArchiveManager.Instance.SaveArchive();
        }
        // The count returned is the number of slots not marked -1, taken after any reroll.
        _LeftRewards.Clear();
        for (int i = 0; i < Archive.Rewards.Count; i++)
        {
            if (Archive.Rewards[i] != -1)
            {
                _LeftRewards.Add(i);
            }
        }
        return _LeftRewards.Count;
    }

    public TimeSpan GetLeftActivityRefreshTime()
    {
        // Returns the time until the next of 9:00, 12:00 or 18:00; after 18:00 the next one is
        // tomorrow's 9:00. Example: at 13:15 it returns 4 hours 45 minutes.
        DateTime nowTime = DateTime.Now;
        DateTime toBeComparedTime = DateTime.MaxValue;//要比较的时间
        if (nowTime.Hour < Def.RefreshActivityTime.First)
        {
            toBeComparedTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, Def.RefreshActivityTime.First, 0, 0);
        }
        else if (nowTime.Hour >= Def.RefreshActivityTime.First && nowTime.Hour < Def.RefreshActivityTime.Second)
        {
            toBeComparedTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, Def.RefreshActivityTime.Second, 0, 0);
        }
        else if (nowTime.Hour >= Def.RefreshActivityTime.Second && nowTime.Hour < Def.RefreshActivityTime.Third)
        {
            toBeComparedTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, Def.RefreshActivityTime.Third, 0, 0);
        }
        else if (nowTime.Hour >= Def.RefreshActivityTime.Third && nowTime.Hour <= 24)
        {
            DateTime tomorrow = nowTime.AddDays(1);
            toBeComparedTime = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, Def.RefreshActivityTime.First, 0, 0);
        }
        return (toBeComparedTime - nowTime);
    }

    /// <summary>
    /// 随机产生一个新的从来没见过的位置，防止重复
    /// </summary>
    /// <param name="already">已经见过的index</param>
    /// <param name="start">开始</param>
    /// <param name="end">必须小于这个值</param>
    private int RandomANeverSeeIndex(int[] already, int start, int end)
    {
        // UnityEngine.Random.Range with ints excludes end. A value already in already makes the
        // method call itself to draw again, so at least one value in the range must be absent from
        // already.
        int index = UnityEngine.Random.Range(start, end);
        foreach (int present in already)
        {
            if (present == index)
            {
                index = RandomANeverSeeIndex(already, start, end);
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// 设置，获取当前语言
    /// </summary>
    public SystemLanguage CurLanguage
    {
        get
        {
            // Stored as an int in the archive and cast back on read.
            return (SystemLanguage)Archive.CurLanguage;
        }
        set
        {
            Archive.CurLanguage = (int)value;
            ArchiveManager.Instance.SaveArchive();
        }
    }

    /// <summary>
    /// 显示当前体力
    /// </summary>
    public int GetEnergy()
    {
        return Archive.Energy;
    }

    /// <summary>
    /// 改变当前Energy
    /// </summary>
    /// <param name="num">Energy的改变值</param>
    public bool ChangeEnergy(int num)
    {
        // Gains are capped at 99: with 90 energy, +15 gives 99. A spend needs enough energy or
        // returns false with nothing saved. A change of 0 still saves and fires RefreshEnergy.
        if(num > 0)
        {
            if(Archive.Energy + num >= Def.MaxOverflowEnergy)
            {
                Archive.Energy += Def.MaxOverflowEnergy - Archive.Energy;
            }
            else
            {
                Archive.Energy += num;
            }
        }
        else if(num < 0)
        {
            if(Archive.Energy >= (-num))
            {
                Archive.Energy += num;
                // Any spend that leaves energy below 20 restarts the refill clock at now, even if
                // a refill was already counting down.
                if(Archive.Energy < Def.MaxEnergy)
                {
                    Archive.CostEnergyTick = DateTime.Now.Ticks;
                }
            }
            else
            {
                return false;
            }
        }
        ArchiveManager.Instance.SaveArchive();
        if(null != RefreshEnergy)
        {
            RefreshEnergy();
        }
        return true;
    }

    /// <summary>
    /// 获取回复Energy的时间
    /// </summary>
    public TimeSpan GetRecoverEnergy()
    {
        // Returns TimeSpan.MaxValue when no refill is due. Below 20 it also applies the refills
        // earned so far, so this getter can change and save energy.
        if (Archive.Energy >= Def.MaxEnergy)
        {
            return TimeSpan.MaxValue;
        }
        else
        {
            TimeSpan span = new TimeSpan(DateTime.Now.Ticks - Archive.CostEnergyTick);
            // Grants one point per full two minutes since CostEnergyTick. Example: 15 energy with
            // 7 minutes elapsed gives 3 points, reaching 18.
            int totalRecoverEnergy = (int)(span.TotalMinutes / Def.RecoverEnergy);
            if (totalRecoverEnergy >= 1)
            {
                // A refill that would reach 20 stops at exactly 20 and returns MaxValue.
                if (Archive.Energy + totalRecoverEnergy >= Def.MaxEnergy)
                {
                    ChangeEnergy(Def.MaxEnergy - GetEnergy());
                    return TimeSpan.MaxValue;
                }
                // Moves the clock back from now by the leftover part of an interval so that time
                // is kept: in the 7-minute example the tick becomes one minute ago, and one minute
                // is returned until the next point.
                Archive.CostEnergyTick = DateTime.Now.AddMinutes(-(span.TotalMinutes % Def.RecoverEnergy)).Ticks;
                ChangeEnergy(totalRecoverEnergy);
            }
            return (new DateTime(Archive.CostEnergyTick).AddMinutes(Def.RecoverEnergy)) - DateTime.Now;
        }
    }

    public bool GetAlreadyUnlockLevel()
    {
        return Archive.AlreadyUnlockLevel;
    }

    public void SetAlreadyUnlockLevel(bool unlock)
    {
        Archive.AlreadyUnlockLevel = unlock;
        ArchiveManager.Instance.SaveArchive();
    }

    public bool GetAlreadyForwardLevel()
    {
        return Archive.AlreadyForwardLevel;
    }

    public void SetAlreadyForwardLevel(bool unlock)
    {
        Archive.AlreadyForwardLevel = unlock;
        ArchiveManager.Instance.SaveArchive();
    }

    public DateTime GetUnlimitedDateTime()
    {
        return new DateTime(Archive.UnlimitedTick);
    }

    public void SetUnlimitedDateTime(DateTime dateTime)
    {
        Archive.UnlimitedTick = dateTime.Ticks;
        ArchiveManager.Instance.SaveArchive();
        if(null != RefreshEnergy){
            RefreshEnergy();
        }

        if (null != BuyUnlimitEnergy)
        {
            BuyUnlimitEnergy();
        }
    }

    public bool IsUnlimitedEnergy()
    {
        // Unlimited energy lasts while now is before the stored tick; ChangeEnergy does not
        // consult this.
        return DateTime.Now.Ticks < Archive.UnlimitedTick;
    }

    public int GetLastPageIndex()
    {
        return Archive.LatePageIndex;
    }

    public void SetLastPageIndex(int index)
    {
        Archive.LatePageIndex = index;
        ArchiveManager.Instance.SaveArchive();
    }

    /// <summary>
    /// 获取最高的无尽分数
    /// </summary>
    public int GetMaxScore()
    {
        return Archive.BestEndlessScore;
    }

    /// <summary>
    /// 设置无尽最高分数
    /// </summary>
    public void SetMaxScore(int score)
    {
        // Overwrites the stored score unconditionally; the caller has to compare it with
        // GetMaxScore first.
        Archive.BestEndlessScore = score;
        ArchiveManager.Instance.SaveArchive();
    }

    /// <summary>
    /// 该优惠券已经使用过了
    /// </summary>
    public bool CDKHasRedeemed(string key)
    {
        // Compares the key by exact string equality against every key redeemed so far.
        for (int i = 0; i < Archive.CDK.Count; i++)
        {
            if (Archive.CDK[i] == key)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 兑换该优惠券
    /// </summary>
    public void Redeem(GameDef.CDKDefine cdkDefine)
    {
        // Redeem does not check CDKHasRedeemed itself; the key is recorded only after all gifts
        // have been applied.
        string tip = LocalizationManager.Instance.GetCurLocal(161);//恭喜您~获得了
        for (int i = 0; i < cdkDefine.Gift.Count; i++)
        {
            switch(cdkDefine.Gift[i].Type)
            {
                case GameDef.GiftType.EnergyType:
                    // Energy gifts go through ChangeEnergy, so they are capped at 99.
                    ChangeEnergy(cdkDefine.Gift[i].Amount);
                    tip += string.Format(LocalizationManager.Instance.GetCurLocal(159), cdkDefine.Gift[i].Amount);
                    break;
                case GameDef.GiftType.ResourceType:
                    ChangeGold(cdkDefine.Gift[i].Amount);
                    tip += string.Format(LocalizationManager.Instance.GetCurLocal(158), cdkDefine.Gift[i].Amount);
                    break;
                case GameDef.GiftType.SkinType:
                    // A skin gift is both flagged as new and unlocked, which reports achievements
                    // on the first unlock of a skin other than 1.
                    AddNewMainHoodle(cdkDefine.Gift[i].ID);
                    UnLockMainHoodle(cdkDefine.Gift[i].ID);
                    GameDef.MainHoodleDefine hoodleDefine = GlobalConfig.GetProtoMainHoodleById(cdkDefine.Gift[i].ID);
                    tip += string.Format(LocalizationManager.Instance.GetCurLocal(160), LocalizationManager.Instance.GetCurLocal(hoodleDefine.NameId));
                    break;
                default:
                    break;
            }
            // Called once per gift with the text gathered so far, so the last call carries every
            // gift.
            Global.Instance.ShowReward(tip);
        }
        Archive.CDK.Add(cdkDefine.Key);
        ArchiveManager.Instance.SaveArchive();
    }

    /// <summary>
    /// The rating-prompt flags here and below are one-way: their setters only ever set them to
    /// true.
    /// </summary>
    public bool IsAlreadyGiveScore()
    {
        return Archive.AlreadyGiveScore;
    }

    public void SetAlreadyGiveScore()
    {
        Archive.AlreadyGiveScore = true;
        ArchiveManager.Instance.SaveArchive();
    }

    /// <summary>
    /// 是否已经拒绝过皮肤获取的好评界面
    /// </summary>
    public bool IsRejectGetSkinGiveScore()
    {
        return Archive.AlreadyRejectGetSkinGiveScore;
    }

    /// <summary>
    /// 拒绝了获取皮肤的好评
    /// </summary>
    public void SetAlreadyRejectGetSkinGiveScore()
    {
        Archive.AlreadyRejectGetSkinGiveScore = true;
        ArchiveManager.Instance.SaveArchive();
    }

    /// <summary>
    /// 是否已经拒绝过道士通关界面的好评界面
    /// </summary>
    public bool IsRejectFinishBossLevelGiveScore()
    {
        return Archive.AlreadyRejectFinishBossLevelGiveScore;
    }

    /// <summary>
    /// 拒绝了boss通关的好评
    /// </summary>
    public void SetAlreadyRejectFinishBossLevelGiveScore()
    {
        Archive.AlreadyRejectFinishBossLevelGiveScore = true;
        ArchiveManager.Instance.SaveArchive();
    }

    /// <summary>
    /// 是否已经拒绝过无尽结算界面的好评界面
    /// </summary>
    public bool IsRejectEndlessMaxScoreGiveScore()
    {
        return Archive.AlreadyRejectEndlessMaxScoreGiveScore;
    }

    /// <summary>
    /// 拒绝了无尽模式超过历史最高分的好评
    /// </summary>
    public void SetAlreadyRejectEndlessMaxScoreGiveScore()
    {
        Archive.AlreadyRejectEndlessMaxScoreGiveScore = true;
        ArchiveManager.Instance.SaveArchive();
    }
}
