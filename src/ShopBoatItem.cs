/*
 * One boat slot in the shop, keyed by id. Per-boat states come from PlayerData.GetBoatUnlock: 0
 * locked, 1 unlocked, 2 in use, with pBoat holding the boat in use. Init wires only the controls
 * of the boat's group: id 1 unlocks by ad, ids 2/4/7/9 unlock by grading, ids 3/5/6/8 are bought
 * with coins. Init must run before Update, because Update reads the group's buttons. ShowData
 * brings grading-gated states in line with pGrading, Update keeps buy/ad buttons and the
 * Use/in-use pair in step with the state, and Use makes this boat the one in use.
 */
using UnityEngine;

public class ShopBoatItem : MonoBehaviour
{
    public int id;
    private UIButton m_btnUse;
    private UIButton m_btnBuy;
    private UIButton m_btnAdv;
    private GameObject m_useingObj;
    private GameObject m_gradingObj;

    public void Init()
    {
        m_btnUse = transform.Find("BtnUse").gameObject.AddComponent<UIButton>();
        m_btnUse.OnBindEventClick(ClickBtn);
        m_useingObj = transform.Find("Useing").gameObject;

        // Controls outside the boat's group stay null; ClickBtn null-checks them, and Update
        // switches on the same id groups so it touches only existing ones.
        switch(id)
        {
            case 1:
                m_btnAdv = transform.Find("BtnAdv").gameObject.AddComponent<UIButton>();
                m_btnAdv.OnBindEventClick(ClickBtn);
                break;
            case 2:
            case 4:
            case 7:
            case 9:
                m_gradingObj = transform.Find("Grading").gameObject;
                break;
            case 3:
            case 5:
            case 6:
            case 8:
                m_btnBuy = transform.Find("BtnBuy").gameObject.AddComponent<UIButton>();
                m_btnBuy.OnBindEventClick(ClickBtn);
                break;
        }

    }

    public void ShowData()
    {
        // Required grading per gated boat: id 2 needs 1, id 4 needs 2, id 7 needs 3, id 9 needs 4.
        int level = 0;
        if (id == 2)
        {
            level = 1;
        }
        else if (id == 4)
        {
            level = 2;
        }
        else if (id == 7)
        {
            level = 3;
        }
        else if (id == 9)
        {
            level = 4;
        }
        switch (id)
        {
            case 2:
            case 4:
            case 7:
            case 9:
                
                // For example, id 7 with pGrading 3 goes from state 0 to 1 and its Grading cover
                // hides. With pGrading 2, state 1 drops to 0, while state 2 also resets pBoat to 0
                // and saves, so the selected boat is no longer one the player lacks the grading
                // for.
                if (PlayerData.Instance.pGrading >= level)
                {
                    if (PlayerData.Instance.GetBoatUnlock()[id] == 0)
                    {
                        PlayerData.Instance.SetBoatUnlock(id, 1);
                    }
                    m_gradingObj.SetActive(false);
                }
                else
                {
                    if (PlayerData.Instance.GetBoatUnlock()[id] == 1)
                    {
                        PlayerData.Instance.SetBoatUnlock(id, 0);

                    }
                    else if (PlayerData.Instance.GetBoatUnlock()[id] == 2)
                    {
                        PlayerData.Instance.pBoat = 0;
                        PlayerData.Instance.SetBoatUnlock(id, 0);
                        PlayerData.Instance.Save();
                    }
                    m_gradingObj.SetActive(true);
                }
                break;
        }
       
    }

    private void ClickBtn(GameObject _obj)
    {
        if (m_btnBuy != null && m_btnBuy.gameObject == _obj)
        {
            // 金币购买
            int expenditure = 0;
            // Coin prices: id 3 costs 1500, id 5 costs 3000, id 6 costs 4000, id 8 costs 5000.
            switch (id)
            {
                // 金币购买
                case 3:
                    expenditure = 1500;
                    break;
                case 5:
                    expenditure = 3000;
                    break;
                case 6:
                    expenditure = 4000;
                    break;
                case 8:
                    expenditure = 5000;
                    break;
            }
            if (PlayerData.Instance.pMoney >= expenditure)
            {
                PlayerData.Instance.pMoney -= expenditure;
                PlayerData.Instance.SetBoatUnlock(id, 1);
                PlayerData.Instance.Save();
                SEHAudioManager.Instance.PlayAudio("PayCoin", false, true, AudioType.Sound);
                (UIManage.Instance.GetPanel("GetPanel") as GetPanel).ShowBoat(id);
            }
            else
            {
                (UIManage.Instance.GetPanel("TipPanel") as TipPanel).SetTextShow("金币不足！");
            }
            
        }
        // Separate ifs rather than else-if: each branch matches only its own button, so at most
        // one acts per click.
        if (m_btnAdv != null && m_btnAdv.gameObject == _obj)
        {
            // 广告解锁
            if (SystemCaller.Instance.IsAdvCallBack() == 1)
                // 调用Android广告
                SystemCaller.Instance.ShowAdvCallBack("1004");
            else
            {
                // Without the platform ad path the boat unlocks immediately. With it, this code
                // only shows ad 1004 and does not unlock. The event below is logged in both cases.
                PlayerData.Instance.SetBoatUnlock(id, 1);
                PlayerData.Instance.Save();
                (UIManage.Instance.GetPanel("GetPanel") as GetPanel).ShowBoat(id);
            }

            SystemCaller.Instance.OnEvent("船广告-“解锁”按钮点击", "Boat_AdsClick", "Boat_AdsClick");
        }
        if (m_btnUse.gameObject == _obj)
        {
            Use();
        }
    }

    private void Use()
    {
        // Locked boats (state 0) cannot be selected. The loop drops every other non-zero state to
        // 1 before this id gets 2, so after the call this is the only boat in state 2.
        if (PlayerData.Instance.GetBoatUnlock()[id] != 0)
        {
            for (int i = 0; i < PlayerData.Instance.GetBoatUnlock().Count; i++)
            {
                if (PlayerData.Instance.GetBoatUnlock()[i] != 0)
                {
                    PlayerData.Instance.SetBoatUnlock(i, 1);
                }
            }
            PlayerData.Instance.SetBoatUnlock(id, 2);
            PlayerData.Instance.pBoat = id;
            PlayerData.Instance.Save();
        }
    }

    void Update()
    {
        // Buy and ad buttons are visible only while the boat is still locked.
        switch (id)
        {
            // 金币购买和选中的按钮控制
            case 3:
            case 5:
            case 6:
            case 8:
                if (PlayerData.Instance.GetBoatUnlock()[id] == 0)
                {
                    m_btnBuy.gameObject.SetActive(true);
                }
                else
                {
                    m_btnBuy.gameObject.SetActive(false);
                }
                break;
            // 广告解锁按钮控制
            case 1:
                if (PlayerData.Instance.GetBoatUnlock()[id] == 0)
                {
                    m_btnAdv.gameObject.SetActive(true);
                }
                else
                {
                    m_btnAdv.gameObject.SetActive(false);
                }
                break;
        }
        UpdateBtnLogic();
    }

    private void UpdateBtnLogic()
    {
        // In state 0 neither the Use button nor the in-use marker is changed here.
        switch (PlayerData.Instance.GetBoatUnlock()[id])
        {
            case 0:
                break;
            case 1:
                m_useingObj.SetActive(false);
                m_btnUse.gameObject.SetActive(true);
                break;
            case 2:
                m_useingObj.SetActive(true);
                m_btnUse.gameObject.SetActive(false);
                break;
        }
    }
}
