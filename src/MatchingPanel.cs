/*
 * Runs the matchmaking screen before a match. It shows the player's rank pictures, their character
 * dancing and their win rate, plus a row of AI opponents with random names and win rates that
 * appear one after another. Show resets a timer that Update advances. One second in, Update starts
 * loading the game with 10; at five seconds it hides the panel, opens the game panel, plays one of
 * two music tracks and lifts the global pause that Show set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MatchingPanel : UIBase
{
    private Transform m_3dTrans;
    private GameObject m_playeroObj;
    private MatchingPanelItem m_myItem;
    /// <summary>
    /// Each item must carry an Animation component, which Init reads once.
    /// </summary>
    public List<MatchingPanelItem> m_lstMatchingItem;
    private List<Animation> m_lstMatchingItemAnim;
    private RawImage m_gradingNameImage;
    private RawImage m_gradingImage;

    private float m_fInGameTime;
    private bool m_bLoadGame;
    public override void Init()
    {
        base.Init();

        m_3dTrans = transform.Find("3D");
        m_myItem = transform.Find("MyItem").GetComponent<MatchingPanelItem>();
        m_gradingNameImage = transform.Find("GradingNameImage").GetComponent<RawImage>();
        m_gradingImage = transform.Find("GradingImage").GetComponent<RawImage>();

        m_lstMatchingItemAnim = new List<Animation>();
        for (int i = 0; i < m_lstMatchingItem.Count; i++)
        {
            m_lstMatchingItemAnim.Add(m_lstMatchingItem[i].GetComponent<Animation>());
        }
    }
    public override void Show()
    {
        base.Show();

        m_gradingNameImage.texture = Resources.Load<Texture2D>("UIImage/MatchingPanel/g" + PlayerData.Instance.pGrading);
        m_gradingImage.texture = Resources.Load<Texture2D>("UIImage/MainPanel/" + PlayerData.Instance.pGrading);

        //Player
        if (m_playeroObj != null)
        {
            // The previous model is destroyed so repeated Shows do not pile up characters.
            Destroy(m_playeroObj);
        }
        m_playeroObj = UIShowPlayerMgr.Instance.CreatePlayer(PlayerData.Instance.pSkin);
        m_playeroObj.transform.SetParent(m_3dTrans);
        m_playeroObj.transform.localScale = Vector3.one;
        m_playeroObj.transform.localPosition = Vector3.zero;

        Animator pAnimator = m_playeroObj.transform.GetChild(0).GetComponent<Animator>();
        pAnimator.SetTrigger("Dance" + PlayerData.Instance.pDance);

        //胜率
        int iWin = 0;
        if (PlayerData.Instance.pPlayGame != 0)
        {
            // Integer percent, truncated: 7 wins in 20 games gives 35. With no games played it
            // stays 0, so there is no division by zero.
            iWin = (int)((float)PlayerData.Instance.pPlayGameWin / PlayerData.Instance.pPlayGame * 100);
        }
        m_myItem.SetItem(PlayerData.Instance.pName, iWin.ToString());

        m_fInGameTime = 0;
        GlobalMgr.Instance.pPause = true;
        m_bLoadGame = true;

        // Ten names are prepared, and the loop reads pLstSureAiName by item index.
        PlayerCreateMgr.Instance.InitRandAiName(10);
        for (int i = 0; i < m_lstMatchingItem.Count; i++)
        {
            int iRandWin = 0;
            // Integer Random.Range excludes its upper bound, so grading 0 yields 10 to 35 and any
            // grading above 3 yields 55 to 99.
            switch (PlayerData.Instance.pGrading)
            {
                case 0:
                    iRandWin = Random.Range(10, 36);
                    break;
                case 1:
                    iRandWin = Random.Range(22, 55);
                    break;
                case 2:
                    iRandWin = Random.Range(34, 65);
                    break;
                case 3:
                    iRandWin = Random.Range(41, 70);
                    break;
                default:
                    iRandWin = Random.Range(55, 100);
                    break;
            }
            m_lstMatchingItem[i].SetItem(PlayerCreateMgr.Instance.pLstSureAiName[i], iRandWin.ToString());
        }

        SEHAudioManager.Instance.StopBackground();

        StartCoroutine(DelayPlayAnim());
    }
    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// Hides all items, then reveals and plays them one at a time, 0.2 seconds apart. With 5 items,
    /// the last one appears after 1 second.
    /// </summary>
    IEnumerator DelayPlayAnim()
    {
        for (int i = 0; i < m_lstMatchingItemAnim.Count; i++)
        {
            m_lstMatchingItemAnim[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < m_lstMatchingItemAnim.Count; i++)
        {
            yield return new WaitForSeconds(0.2f);
            m_lstMatchingItemAnim[i].gameObject.SetActive(true);
            m_lstMatchingItemAnim[i].Play();
        }
    }
    void Update()
    {
        m_fInGameTime += Time.deltaTime;

        // m_bLoadGame makes this load step run once per Show.
        if (m_fInGameTime >= 1 && m_bLoadGame)
        {
            //加载游戏场景
            GameSceneMgr.Instance.StartGame(10);
            m_bLoadGame = false;
        }

        if (m_fInGameTime >= 5)
        {
            //进入游戏
            Hide();
            UIManage.Instance.GetPanel("GamePanel").Show();

            // Range(0, 2) returns 0 or 1, so each game track has an equal chance.
            if (Random.Range(0, 2) == 0)
            {
                SEHAudioManager.Instance.PlayAudio("Bgm_Game01", true, true, AudioType.BgMusic);
            }
            else
            {
                SEHAudioManager.Instance.PlayAudio("Bgm_Game02", true, true, AudioType.BgMusic);
            }
            SEHAudioManager.Instance.PlayAudio("Game_Start", false, true, AudioType.Sound);

            GlobalMgr.Instance.pPause = false;
        }
    }
}
