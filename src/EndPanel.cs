/*
 * Runs the end-of-match results. Show reads the final rank and adds or subtracts grading score
 * from a table. It then works out the rank and kill coin rewards, shows the player model dancing,
 * recomputes the grading tier, updates play counts and saves. Finally it recycles the match and
 * hides the game panel. Continue pays the reward; the ad path pays it tripled through AdvCallBack.
 * Both return to the main panel and announce a tier change if UpdateGrading found one.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndPanel : UIBase
{
    private UIButton m_btnContinue;
    private UIButton m_btnAdv;

    private Transform m_3dTrans;

    private Text m_rankText;
    private Text m_scoreText;
    private Text m_awardRankingText;
    private Text m_awardKillText;

    private GameObject m_playeroObj;

    private int m_iRankID;
    private int m_iKillMoney;

    /// <summary>
    /// Both tables are indexed by rank - 1, covering ranks 1 to 15. Scores for ranks 1 to 8 are
    /// added and those for rank 10 and up are subtracted. Rank 9 shows "0" without reading its
    /// entry.
    /// </summary>
    private int[] m_iAryScores = new int[] { 100, 70, 50, 30, 20, 10, 5, 2, 0, 2, 4, 6, 8, 10, 12 };
    /// <summary>
    /// Base coin reward by rank. For example, rank 2 earns 160 before the grading bonus.
    /// </summary>
    private int[] m_iAryMoneys = new int[] { 200, 160, 120, 80, 60, 40, 20, 10, 10, 10, 10, 10, 10, 10, 10};

    /// <summary>
    /// Set by UpdateGrading and read by ReturnGame to choose which tier tip to show.
    /// </summary>
    private int m_iUpDownLevel; // 0等级不变 1升级 2降级

    public override void Init()
    {
        base.Init();

        m_3dTrans = transform.Find("3D");

        m_rankText = transform.Find("RankImage/TextRank").GetComponent<Text>();
        m_scoreText = transform.Find("TextScore").GetComponent<Text>();
        m_awardRankingText = transform.Find("AwardRanking/TextAwardRanking").GetComponent<Text>();
        m_awardKillText = transform.Find("AwardKill/TextAwardKill").GetComponent<Text>();


        m_btnContinue = transform.Find("BtnContinue").gameObject.AddComponent<UIButton>();
        m_btnContinue.OnBindEventClick(ClickBtn);

        m_btnAdv = transform.Find("BtnAdv").gameObject.AddComponent<UIButton>();
        m_btnAdv.OnBindEventClick(ClickBtn);
    }

    public override void Show()
    {
        base.Show();
        int rank = PlayerCreateMgr.Instance.GetRank();
        if(rank == 1)
        {
            SystemCaller.Instance.OnEvent("结算第一名次数", "EndFirst", "EndFirst");
        }
        else if(rank >= 5)
        {
            SystemCaller.Instance.OnEvent("结算第五名以及以下次数", "EndFive", "EndFive");
        }

        m_rankText.text = rank.ToString();
        // Zero-based index into both tables. It is kept for the payout made later on a click.
        m_iRankID = rank - 1;

        if (rank <= 8)
        {
            m_scoreText.text = "+" + m_iAryScores[m_iRankID] + "积分";
            PlayerData.Instance.pGradingScore += m_iAryScores[m_iRankID];
        }
        else if(rank >= 10)
        {
            m_scoreText.text = "-" + m_iAryScores[m_iRankID] + "积分";
            PlayerData.Instance.pGradingScore -= m_iAryScores[m_iRankID];
            if(PlayerData.Instance.pGradingScore <= 0)
            {
                PlayerData.Instance.pGradingScore = 0;
            }
        }
        else
        {
            m_scoreText.text = "0积分";
        }

        // Each kill is worth 20 coins.
        m_iKillMoney = PlayerCreateMgr.Instance.pPlayer.GetKillCount() * 20;
        m_awardRankingText.text = m_iAryMoneys[m_iRankID].ToString();
        m_awardKillText.text = m_iKillMoney.ToString();

        if(m_playeroObj != null)
        {
            Destroy(m_playeroObj);
        }

        m_playeroObj = UIShowPlayerMgr.Instance.CreatePlayer(PlayerData.Instance.pSkin);
        m_playeroObj.transform.SetParent(m_3dTrans);
        m_playeroObj.transform.localScale = Vector3.one;
        m_playeroObj.transform.localPosition = Vector3.zero;
        Animator anim = m_playeroObj.transform.GetChild(0).GetComponent<Animator>();
        anim.SetTrigger("Dance" + PlayerData.Instance.pDance);

        // Must come after the score change above, because tiers are derived from the new score.
        UpdateGrading();
        // Only rank 1 counts as a win.
        if(rank <= 1)
        {
            PlayerData.Instance.pPlayGameWin++;
        }
        PlayerData.Instance.pPlayGame++;
        PlayerData.Instance.Save();

        // Runs only after rank and kill count have been read above.
        GameSceneMgr.Instance.Recycle();
        UIManage.Instance.GetPanel("GamePanel").Hide();


        SEHAudioManager.Instance.StopBackground();
        SEHAudioManager.Instance.PlayAudio("Bgm_End", true, true, AudioType.BgMusic);
        
        if (SystemCaller.Instance.IsAdvTableScreen() == 1)
        {
            SystemCaller.Instance.ShowAdvTableScreen("1004");
        }
    }

    /// <summary>
    /// Tier thresholds on score are: under 400 is 0, 400–1499 is 1, 1500–3199 is 2, 3200–4999 is 3,
    /// and 5000 or more is 4. Comparing with the previous tier sets m_iUpDownLevel. For example,
    /// going from 390 to 410 moves tier 0 to tier 1 and sets 1 (up).
    /// </summary>
    private void UpdateGrading()
    {
        int curGrading = PlayerData.Instance.pGrading;

        int curScore = PlayerData.Instance.pGradingScore;
        if(curScore < 400)
        {
            PlayerData.Instance.pGrading = 0;
        }
        else if(curScore >= 400 && curScore < 1500)
        {
            PlayerData.Instance.pGrading = 1;
        }
        else if(curScore >= 1500 && curScore < 3200)
        {
            PlayerData.Instance.pGrading = 2;
        }
        else if(curScore >= 3200 && curScore < 5000)
        {
            PlayerData.Instance.pGrading = 3;
        }
        else
        {
            PlayerData.Instance.pGrading = 4;
        }

        if(curGrading > PlayerData.Instance.pGrading)
        {
            m_iUpDownLevel = 2;
        }
        else if(curGrading < PlayerData.Instance.pGrading)
        {
            m_iUpDownLevel = 1;
        }
        else
        {
            m_iUpDownLevel = 0;
        }
    }

    public override void Hide()
    {
        base.Hide();
    }

    private void ClickBtn(GameObject _obj)
    {
        if(m_btnContinue.gameObject == _obj)
        {
            // Payout is (rank coins + kill coins) × (1 + 0.1 × tier), truncated to int. For
            // example, rank 2 with 3 kills at tier 2 gives (160 + 60) × 1.2 = 264.
            PlayerData.Instance.pMoney += (int)((m_iAryMoneys[m_iRankID] + m_iKillMoney) * (1 + PlayerData.Instance.pGrading * 0.1f));
            PlayerData.Instance.Save();

            ReturnGame();

            SystemCaller.Instance.OnEvent("结算-“直接领取”按钮点击", "End_CloseClick", "End_CloseClick");
        }
        else if(m_btnAdv.gameObject == _obj)
        {
            if(SystemCaller.Instance.IsAdvCallBack() == 1)
            {
                SystemCaller.Instance.ShowAdvCallBack("1006");
            }
            else
            {
                AdvCallBack();
            }

            SystemCaller.Instance.OnEvent("结算-广告按钮点击", "End_AdsClick", "End_AdsClick");
        }
    }

    public void AdvCallBack()
    {
        // Same formula as the continue payout, times 3. The example above gives 220 × 1.2 × 3 =
        // 792. It is called directly when no ad callback is reported.
        PlayerData.Instance.pMoney += (int)((m_iAryMoneys[m_iRankID] + m_iKillMoney) * 
                                            (1 + PlayerData.Instance.pGrading * 0.1f) * 3);
        PlayerData.Instance.Save();

        ReturnGame();
    }

    private void ReturnGame()
    {
        Hide();
        UIManage.Instance.GetPanel("MainPanel").Show();

        // Matches UpdateGrading: 1 shows the up tip, 2 shows the down tip and 0 shows nothing.
        if (m_iUpDownLevel == 1)
        {
            (UIManage.Instance.GetPanel("GradingTipPanel") as GradingTipPanel).ShowUpGrading();
        }
        else if (m_iUpDownLevel == 2)
        {
            (UIManage.Instance.GetPanel("GradingTipPanel") as GradingTipPanel).ShowDownGrading();
        }
    }
    private void Update()
    {
    }
}
