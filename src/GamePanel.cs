/*
 * Runs the in-match HUD. Init finds the template children and fixed widgets, and StarGame starts a
 * 150-second countdown and a 2-second guide. Each Update ticks the countdown while unpaused and
 * the player lives, and at zero it pauses and starts the delayed end. It also refreshes the time,
 * kill and money texts and replays the kill tip on each new kill. It fills up to five team rows
 * and marks the leading team's name tags. The Create methods clone name tags and AI icons per
 * player, and Recycle destroys them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePanel : UIBase
{
    //土著名牌
    private List<PlayerNameItem> m_lstPlayerNameItem;
    /// <summary>
    /// Template cloned for each name tag. Each clone is activated on creation.
    /// </summary>
    private GameObject m_playerNameItemObj;
    private Transform m_playerNameParent;

    // 特效
    private GameObject m_addPeopleEff;

    //AI图标
    private List<AIIconItem> m_lstAiIconItem;
    private GameObject m_aiIconItemObj;
    private Transform m_aiIconItemParent;

    //提示
    private GameObject m_guideParent;
    private float m_fGuideShowTime;

    //时间
    private Text m_timeText;
    private float m_fGameTime;

    //击杀数量
    private Text m_killCountText;
    private Text m_moneyText;

    //击杀提示
    private GameObject m_killTipObj;
    private Text m_killTipCountText;
    /// <summary>
    /// Last kill count shown, so the tip replays only when the count changes. Show resets it to 0.
    /// </summary>
    private int m_iLastKillTipCount;

    //小队排名
    private List<TeamRankingItem> m_lstTeamRankingItem;

    //杀手提示
    private Animation m_killerParentAnim;
    private GameObject m_killerTipParent;
    private RawImage m_killerANameImage;
    private RawImage m_killerBNameImage;
    private float m_fKillerShowTime;

    /// <summary>
    /// Filled by SetKillerNameData and cleared on Hide.
    /// </summary>
    private List<KillerNameData> m_lstKillerNameData;

    public override void Init()
    {
        base.Init();
        //土著名牌
        m_lstPlayerNameItem = new List<PlayerNameItem>();
        m_playerNameParent = transform.Find("PlayerNameParent");
        m_playerNameItemObj = m_playerNameParent.transform.Find("PlayerNameItem").gameObject;

        //AI图标
        m_lstAiIconItem = new List<AIIconItem>();
        m_aiIconItemParent = transform.Find("AIIconParent");
        m_aiIconItemObj = m_aiIconItemParent.transform.Find("AIIconItem").gameObject;


        //提示
        m_guideParent = transform.Find("GuideParent").gameObject;

        //杀手提示
        m_lstKillerNameData = new List<KillerNameData>();

        //时间
        m_timeText = transform.Find("TimeParent/Text").GetComponent<Text>();

        //击杀
        m_killCountText = transform.Find("KillerCountImage/Text").GetComponent<Text>();
        m_moneyText = transform.Find("MoneyParent/Text").GetComponent<Text>();

        //击杀提示
        m_killTipObj = transform.Find("KillerTip").gameObject;
        m_killTipCountText = m_killTipObj.transform.Find("Parent/center/Text").GetComponent<Text>();

        
        //小队排名
        m_lstTeamRankingItem = new List<TeamRankingItem>();
        Transform parent = transform.Find("TeamRankingParent");
        // One row per child, in hierarchy order. Update fills at most the first five rows, so five
        // children are needed whenever five or more teams are ranked.
        for (int i = 0; i < parent.childCount; i++)
        {
            m_lstTeamRankingItem.Add(parent.GetChild(i).GetComponent<TeamRankingItem>());
        }

        // 增加人数特效
        m_addPeopleEff = transform.Find("EUI_member_add").gameObject;
        m_addPeopleEff.SetActive(false);
    }

    public override void Show()
    {
        base.Show();
        m_killTipObj.SetActive(false);
        m_iLastKillTipCount = 0;
    }

    public override void Hide()
    {
        base.Hide();
        m_lstKillerNameData.Clear();
    }

    private void Update()
    {
        // 提示计时
        if(m_fGuideShowTime > 0)
        {
            // The guide stays visible while time remains and is hidden on the frame after the time
            // reaches 0.
            m_guideParent.SetActive(true);
            m_fGuideShowTime -= Time.deltaTime;
            if(m_fGuideShowTime <= 0)
            {
                m_fGuideShowTime = 0;
            }
        }
        else
        {
            m_guideParent.SetActive(false);
        }

        if(!GlobalMgr.Instance.pPause && !PlayerCreateMgr.Instance.pPlayer.IsDead())
        {
            // The countdown freezes while paused or while the player is dead.
            m_fGameTime -= Time.deltaTime;
        }
        // The end starts only while unpaused; setting pPause here stops the countdown and keeps
        // the end from starting again on the next frames.
        if(m_fGameTime <= 0 && !GlobalMgr.Instance.pPause)
        {
            GlobalMgr.Instance.pPause = true;
            StartCoroutine(DelayEnd());
            m_fGameTime = 0;
        }

        int killCount = PlayerCreateMgr.Instance.pPlayer.GetKillCount();
        m_timeText.text = GetStringTime(m_fGameTime);
        m_killCountText.text = "x" + killCount.ToString();
        m_moneyText.text = PlayerData.Instance.pMoney.ToString();


        if(m_iLastKillTipCount != killCount)
        {
            // Deactivating and then reactivating restarts whatever plays when the tip is enabled,
            // so it replays for each new kill. ShowAddPeopleEff uses the same step.
            m_killTipObj.SetActive(false);
            m_killTipObj.SetActive(true);
            m_killTipCountText.text = killCount.ToString();

            m_iLastKillTipCount = killCount;
        }

        // 小队排名
        List<PlayerPeopleRanking> lstPlayerPeop = PlayerCreateMgr.Instance.pLstPeopleRanking;
        // Sorts the shared list in place, using PlayerPeopleRanking as the comparer. Index 0 is
        // then the leader used for the name tags below.
        lstPlayerPeop.Sort(new PlayerPeopleRanking());

        for (int i = 0; i < lstPlayerPeop.Count; i++)
        {
            if(i <= 4)
            {
                m_lstTeamRankingItem[i].SetNameText(lstPlayerPeop[i].pName);
                m_lstTeamRankingItem[i].SetNumText((int)lstPlayerPeop[i].pPeopleCount);
            }
        }

        // 刷新土著名牌，
        for(int i = 0; i < m_lstPlayerNameItem.Count; i++)
        {
            // A tag is marked first when its player's sole ID equals the leader's sole ID.
            if(lstPlayerPeop[0].pSoleID == m_lstPlayerNameItem[i].GetPlayerSoleID())
            {
                m_lstPlayerNameItem[i].ActiveFirst(true);
            }
            else
            {
                m_lstPlayerNameItem[i].ActiveFirst(false);
            }
        }
    }

    private IEnumerator DelayEnd()
    {
        // 0.5 s after time runs out the dead camera opens. A further 1 s later the end panel
        // shows, which then runs the results.
        yield return new WaitForSeconds(0.5f);
        CameraMgr.Instance.OpenDeadCamera();

        yield return new WaitForSeconds(1f);
        UIManage.Instance.GetPanel("EndPanel").Show();
    }

    // 开始游戏
    public void StarGame()
    {
        // Update counts down both this value and the guide time.
        m_fGameTime = 150;   // 150秒游戏时间

        // 刚开始时显示提示
        m_fGuideShowTime = 2;   // 2秒
        m_guideParent.SetActive(true);
    }

    // 创建土著名牌
    public void CreatePlayerNameItem(PlayerBase _playerBase)
    {
        // Each clone starts active at scale 1 under the name parent. The tag gets its player and
        // this panel as soon as it is created.
        GameObject itemObj = GameObject.Instantiate(m_playerNameItemObj) as GameObject;
        itemObj.SetActive(true);
        itemObj.transform.SetParent(m_playerNameParent);
        itemObj.transform.localScale = Vector3.one;

        PlayerNameItem playerNameItem = itemObj.GetComponent<PlayerNameItem>();
        playerNameItem.m_playerBase = _playerBase;
        playerNameItem.m_gamePanel = this;
        m_lstPlayerNameItem.Add(playerNameItem);
    }

    // 复活时重新显示土著名牌
    public void ResurgencePlayerNameItem(PlayerBase _playerBase)
    {
        // Reactivates every tag bound to this player. If the player has no tag, nothing changes.
        for(int i = 0; i < m_lstPlayerNameItem.Count; i++)
        {
            if(m_lstPlayerNameItem[i].m_playerBase == _playerBase)
            {
                m_lstPlayerNameItem[i].gameObject.SetActive(true);
            }
        }
    }

    // 创建AI的图标
    public void CreateAIIconItem(PlayerBase _playerBase)
    {
        // Same cloning as the name tags. AIIconItem.Start reads both references set here.
        GameObject itemObj = GameObject.Instantiate(m_aiIconItemObj) as GameObject;
        itemObj.SetActive(true);
        itemObj.transform.SetParent(m_aiIconItemParent);
        itemObj.transform.localScale = Vector3.one;

        AIIconItem aiIconItem = itemObj.GetComponent<AIIconItem>();
        aiIconItem.m_playerBase = _playerBase;
        aiIconItem.m_gamePanel = this;
        m_lstAiIconItem.Add(aiIconItem);
    }

    private void ShowKillerParent(KillerNameData _data)
    {
        // Sets a 1-second show time and plays the intro animation. SetNativeSize sizes each name
        // image to its texture.
        m_fKillerShowTime = 1;
        m_killerTipParent.SetActive(true);
        m_killerParentAnim.Play("KillerParentIn");
        m_killerANameImage.texture = _data.ATexture;
        m_killerANameImage.SetNativeSize();
        m_killerBNameImage.texture = _data.BTexture;
        m_killerBNameImage.SetNativeSize();
    }

    // 设置杀手数据
    public void SetKillerNameData(KillerNameData _data)
    {
        m_lstKillerNameData.Add(_data);
    }

    // 增加人数特效
    public void ShowAddPeopleEff()
    {
        m_addPeopleEff.SetActive(false);
        m_addPeopleEff.SetActive(true);
    }

    public void OnMoveStart()
    {
        Player.Instance.OnMoveStart();
    }

    public void OnMove(Vector2 _pos)
    {
        // Stick x maps to world x and stick y to world z, with height 0.
        Player.Instance.LookAtDir(new Vector3(_pos.x, 0, _pos.y));
    }

    public void OnMoveEnd()
    {
        Player.Instance.OnMoveEnd();
    }

    /// <summary>
    /// Destroys every clone and empties both lists, so the next match starts with none.
    /// </summary>
    public void Recycle()
    {
        // 销毁角色姓名牌
        for (int i = 0; i < m_lstPlayerNameItem.Count; i++)
        {
            GameObject.Destroy(m_lstPlayerNameItem[i].gameObject);
        }
        m_lstPlayerNameItem.Clear();

        // 销毁AI头像
        for (int i = 0; i < m_lstAiIconItem.Count; i++)
        {
            GameObject.Destroy(m_lstAiIconItem[i].gameObject);
        }
        m_lstAiIconItem.Clear();

    }
}

/// <summary>
/// Pair of name textures for one killer tip, applied to the A and B images by ShowKillerParent.
/// </summary>
public class KillerNameData
{
    public Texture2D ATexture;
    public Texture2D BTexture;
}
