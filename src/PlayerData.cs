/*
 * Keeps the player's profile, settings and unlock states in memory and moves them to and from
 * PlayerPrefs. The constructor runs Load, which reads each value with a default and builds the
 * three unlock lists through LoadUnlock. When the saved day differs from today's local date, Load
 * also resets the daily claim flag and the free-coin count in memory. Save writes every property,
 * the lists as comma-joined strings and today's date, then flushes. Nothing changed through the
 * setters persists until Save is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved player data in PlayerPrefs. Unlock lists hold 0 locked, 1 owned, 2 in use; pDance is the
/// dance id + 1. Loads itself on first use, so panels that read it while loading see saved values.
/// </summary>
public class PlayerData : SingletonNoMono<PlayerData>
{
    /// <summary>
    /// Indexed by item id. Load always rebuilds these lists at 13, 10 and 10 entries, so a Set call
    /// with an id outside that range throws from the List indexer.
    /// </summary>
    private List<int> m_lstSkinUnlock;
    private List<int> m_lstBoatUnlock;
    private List<int> m_lstDanceUnlock;

    public string pName { get; set; }
    public int pSkin { get; set; }
    public int pBoat { get; set; }
    public int pDance { get; set; }
    public int pMoney { get; set; }
    public int pGrading { get; set; }
    public int pGradingScore { get; set; }
    public int pPlayGame { get; set; }
    public int pPlayGameWin { get; set; }
    //今日已领取免费金币次数
    public int pGetMoneyCount { get; set; }
    //每日福利 1未领取 0已领取
    public int pLogin { get; set; }
    public int pSpeedUpPropCount { get; set; }
    public int pSuperPropCount { get; set; }
    public int pShieldPropCount { get; set; }
    public int pMusic { get; set; }
    public int pSound { get; set; }

    public PlayerData()
    {
        Load();
    }

    /// <summary>
    /// The live list is returned, so a caller's edits count as changes and are written by the next
    /// Save.
    /// </summary>
    public List<int> GetSkinUnlock() { return m_lstSkinUnlock; }
    public List<int> GetBoatUnlock() { return m_lstBoatUnlock; }
    public List<int> GetDanceUnlock() { return m_lstDanceUnlock; }

    public void SetSkinUnlock(int _id, int _status) { m_lstSkinUnlock[_id] = _status; }
    public void SetBoatUnlock(int _id, int _status) { m_lstBoatUnlock[_id] = _status; }
    public void SetDanceUnlock(int _id, int _status) { m_lstDanceUnlock[_id] = _status; }

    //读取
    public void Load()
    {
        pName = PlayerPrefs.GetString("Name", "玩家");
        pSkin = PlayerPrefs.GetInt("Skin", 0);
        pBoat = PlayerPrefs.GetInt("Boat", 0);
        // Default 1 means dance id 0 under the id + 1 rule.
        pDance = PlayerPrefs.GetInt("Dance", 1);
        pMoney = PlayerPrefs.GetInt("Money", 0);
        pGrading = PlayerPrefs.GetInt("Grading", 0);
        pGradingScore = PlayerPrefs.GetInt("GradingScore", 0);
        pPlayGame = PlayerPrefs.GetInt("PlayGame", 0);
        pPlayGameWin = PlayerPrefs.GetInt("PlayGameWin", 0);
        pGetMoneyCount = PlayerPrefs.GetInt("GetMoneyCount", 0);
        pLogin = PlayerPrefs.GetInt("Login", 1);
        pSpeedUpPropCount = PlayerPrefs.GetInt("SpeedUpPropCount", 0);
        pSuperPropCount = PlayerPrefs.GetInt("SuperPropCount", 0);
        pShieldPropCount = PlayerPrefs.GetInt("ShieldPropCount", 0);
        pMusic = PlayerPrefs.GetInt("Music", 1);
        pSound = PlayerPrefs.GetInt("Sound", 1);

        //13个皮肤、10艘船、10个舞蹈
        m_lstSkinUnlock = LoadUnlock("SkinUnlock", 13);
        m_lstBoatUnlock = LoadUnlock("BoatUnlock", 10);
        m_lstDanceUnlock = LoadUnlock("DanceUnlock", 10);

        // 新的一天恢复每日福利和免费金币次数
        if (PlayerPrefs.GetString("Day", "") != DateTime.Now.ToString("yyyy-MM-dd"))
        {
            pLogin = 1;
            pGetMoneyCount = 0;
        }
    }

    //存储
    public void Save()
    {
        PlayerPrefs.SetString("Name", pName);
        PlayerPrefs.SetInt("Skin", pSkin);
        PlayerPrefs.SetInt("Boat", pBoat);
        PlayerPrefs.SetInt("Dance", pDance);
        PlayerPrefs.SetInt("Money", pMoney);
        PlayerPrefs.SetInt("Grading", pGrading);
        PlayerPrefs.SetInt("GradingScore", pGradingScore);
        PlayerPrefs.SetInt("PlayGame", pPlayGame);
        PlayerPrefs.SetInt("PlayGameWin", pPlayGameWin);
        PlayerPrefs.SetInt("GetMoneyCount", pGetMoneyCount);
        PlayerPrefs.SetInt("Login", pLogin);
        PlayerPrefs.SetInt("SpeedUpPropCount", pSpeedUpPropCount);
        PlayerPrefs.SetInt("SuperPropCount", pSuperPropCount);
        PlayerPrefs.SetInt("ShieldPropCount", pShieldPropCount);
        PlayerPrefs.SetInt("Music", pMusic);
        PlayerPrefs.SetInt("Sound", pSound);
        PlayerPrefs.SetString("SkinUnlock", string.Join(",", m_lstSkinUnlock));
        PlayerPrefs.SetString("BoatUnlock", string.Join(",", m_lstBoatUnlock));
        PlayerPrefs.SetString("DanceUnlock", string.Join(",", m_lstDanceUnlock));
        // Storing today's date here is what keeps the next Load on the same day from resetting the
        // daily values.
        PlayerPrefs.SetString("Day", DateTime.Now.ToString("yyyy-MM-dd"));
        PlayerPrefs.Save();
    }

    // 第0个默认使用中
    private List<int> LoadUnlock(string _key, int _count)
    {
        List<int> lstUnlock = new List<int>();
        string[] arr = PlayerPrefs.GetString(_key, "").Split(',');
        for (int i = 0; i < _count; i++)
        {
            int iStatus;
            // A missing or non-numeric entry takes the default instead of failing the whole load.
            if (i >= arr.Length || !int.TryParse(arr[i], out iStatus))
            {
                iStatus = i == 0 ? 2 : 0;
            }
            lstUnlock.Add(iStatus);
        }
        return lstUnlock;
    }
}
