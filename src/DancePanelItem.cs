/*
 * Drives one dance entry, whose id decides how it unlocks (free, by ad, by coins or by player
 * grading) and which child buttons it wires. State lives in PlayerData's dance-unlock list, where
 * 0 is locked, 1 is unlocked and 2 is in use. ShowData reconciles grading-locked entries with the
 * current grading, and the click handler buys or unlocks. Use makes this entry the one in use, and
 * Update redraws the lock overlay and use button from the saved value each frame. Init must run
 * first, because the others read the children it finds.
 */
using UnityEngine;
using UnityEngine.UI;

public class DancePanelItem : MonoBehaviour
{
    public int id;
    /// <summary>
    /// Shown while this dance is in use (state 2). The Btn child is shown instead while the dance
    /// is only unlocked (state 1).
    /// </summary>
    private GameObject m_useImageObj;
    private UIButton m_btnUse;

    private GameObject m_lockParentObj;
    private UIButton m_btnAdv;
    private UIButton m_btnMoney;

    public void Init()
    {
        m_useImageObj = transform.Find("UseImage").gameObject;

        m_btnUse = transform.Find("Btn").gameObject.AddComponent<UIButton>();
        m_btnUse.OnBindEventClick(ClickBtn);

        // Ids 0 through 9 are handled here. Other ids wire only the use button.
        switch(id)
        {
            case 0:     // 默认无Lock
                break;
            case 2:     // 广告免费解锁，
                m_lockParentObj = transform.Find("LockParent").gameObject;
                m_btnAdv = transform.Find("BtnAdv").gameObject.AddComponent<UIButton>();
                m_btnAdv.OnBindEventClick(ClickBtn);
                break;
            case 1:     // 金币解锁
            case 3:
            case 6:
            case 9:
                m_lockParentObj = transform.Find("LockParent").gameObject;
                m_btnMoney = transform.Find("BtnMoney").gameObject.AddComponent<UIButton>();
                m_btnMoney.OnBindEventClick(ClickBtn);
                break;
            case 4:         // 等级解锁
            case 5:
            case 7:
            case 8:
                m_lockParentObj = transform.Find("LockParent").gameObject;
                break;
        }
    }


    public void ShowData()
    {
        // Grading needed per grading-locked id: 4 needs 1, 5 needs 2, 7 needs 3 and 8 needs 4.
        // Other ids keep 0 and are skipped by the next switch.
        int level = 0;
        switch(id)
        {
            case 4:     // 等级解锁
                level = 1;
                break;  
            case 5:
                level = 2;
                break;
            case 7:
                level = 3;
                break;
            case 8:
                level = 4;
                break;
        }

        switch(id)
        {
            case 4:
            case 5:
            case 7:
            case 8:
                // Reaching the grading moves a locked entry from 0 to 1. An entry at 1 or 2 is
                // left alone, so a dance in use stays in use.
                if(PlayerData.Instance.pGrading >= level)
                {
                    if(PlayerData.Instance.GetDanceUnlock()[id] == 0)
                    {
                        PlayerData.Instance.SetDanceUnlock(id, 1);
                    }

                    m_lockParentObj.SetActive(false);
                }
                else
                {
                    // When grading falls below the requirement, the entry is locked again. If it
                    // was in use, entry 0 becomes the one in use and pDance goes back to 1,
                    // matching Use's id + 1 rule.
                    if(PlayerData.Instance.GetDanceUnlock()[id] == 1)   // 没按钮，显示解锁，改为未解锁
                    {
                        PlayerData.Instance.SetDanceUnlock(id, 0);
                    }
                    else if(PlayerData.Instance.GetDanceUnlock()[id] == 2)  // 使用着这个皮肤，改为未解锁，设置为默认舞蹈
                    {
                        PlayerData.Instance.pDance = 1;
                        PlayerData.Instance.SetDanceUnlock(0, 2);
                        PlayerData.Instance.SetDanceUnlock(id, 0);
                        PlayerData.Instance.Save();
                    }

                    m_lockParentObj.SetActive(true);
                }
                break;
        }
    }


    private void ClickBtn(GameObject _obj)
    {
        if(m_btnUse.gameObject == _obj)
        {
            Use();
        }

        // Price by id: 1 costs 500, 3 costs 800, 6 costs 3200 and 9 costs 4800. The player needs
        // at least the price. For example, 600 coins buys id 1 and leaves 100.
        if(m_btnMoney != null && m_btnMoney.gameObject == _obj)
        {
            int money = 0;
            switch(id)
            {
                case 1:
                    money = 500;
                    break;
                case 3:
                    money = 800;
                    break;
                case 6:
                    money = 3200;
                    break;
                case 9:
                    money = 4800;
                    break;
            }

            if(PlayerData.Instance.pMoney >= money)
            {
                PlayerData.Instance.pMoney -= money;
                PlayerData.Instance.SetDanceUnlock(id, 1);
                PlayerData.Instance.Save();

                SEHAudioManager.Instance.PlayAudio("PayCoin", false, true, AudioType.Sound);

                (UIManage.Instance.GetPanel("GetPanel") as GetPanel).ShowDance(id);
            }
            else
            {
                (UIManage.Instance.GetPanel("TipPanel") as TipPanel).SetTextShow("金币不足！");
            }
        }

        if(m_btnAdv != null && m_btnAdv.gameObject == _obj)
        {
            // When the platform reports an ad callback, only the ad is shown here. Otherwise the
            // entry unlocks and saves at once.
            if(SystemCaller.Instance.IsAdvCallBack() == 1)
            {
                SystemCaller.Instance.ShowAdvCallBack("1005");
            }
            else
            {
                PlayerData.Instance.SetDanceUnlock(id, 1);
                PlayerData.Instance.Save();

                (UIManage.Instance.GetPanel("GetPanel") as GetPanel).ShowDance(id);
            }
        }
    }
    /// <summary>
    /// Only an unlocked or in-use entry can be used. Every nonzero entry is first reset to 1, so
    /// afterwards exactly this entry holds 2.
    /// </summary>
    private void Use()
    {
        if(PlayerData.Instance.GetDanceUnlock()[id] !=  0)
        {
            for(int i = 0; i < PlayerData.Instance.GetDanceUnlock().Count; i++)
            {
                if(PlayerData.Instance.GetDanceUnlock()[i] != 0)
                {
                    PlayerData.Instance.SetDanceUnlock(i, 1);
                }
            }
            PlayerData.Instance.SetDanceUnlock(id, 2);
            // pDance stores id + 1. For example, id 4 saves 5, which the panels turn into the
            // trigger "Dance5".
            PlayerData.Instance.pDance = id + 1;
            PlayerData.Instance.Save();
        }
    }

    /// <summary>
    /// Lock visuals follow the saved state every frame, so unlocks from purchases, ads or ShowData
    /// appear without a separate refresh. Coin entries only ever hide their lock here.
    /// </summary>
    private void Update()
    {
        switch(id)
        {
            case 0:
                break;
            case 2:
                if(PlayerData.Instance.GetDanceUnlock()[id] == 0)
                {
                    m_lockParentObj.SetActive(true);
                    m_btnAdv.gameObject.SetActive(true);
                }
                else
                {
                    m_lockParentObj.SetActive(false);
                    m_btnAdv.gameObject.SetActive(false);
                }
                break;
            case 1:
            case 3:
            case 6:
            case 9:
                if(PlayerData.Instance.GetDanceUnlock()[id] != 0)
                {
                    m_btnMoney.gameObject.SetActive(false);
                    m_lockParentObj.SetActive(false);
                }
                break;
        }

        DanceBtnLogic();
    }

    private void DanceBtnLogic()
    {
        // State 0 leaves both the use image and the use button unchanged.
        switch (PlayerData.Instance.GetDanceUnlock()[id])
        {
            case 0:
                break;
            case 1:
                m_useImageObj.SetActive(false);
                m_btnUse.gameObject.SetActive(true);
                break;
            case 2:
                m_useImageObj.SetActive(true);
                m_btnUse.gameObject.SetActive(false);
                break;
        }
    }
}
