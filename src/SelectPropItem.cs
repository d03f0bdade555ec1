/*
 * One prop slot, picked by id, in the pre-game prop screen. Btn buys one with coins: it deducts
 * the price, raises the matching PlayerData count, saves, plays a coin sound and shows GetPanel,
 * or shows TipPanel when coins are short. BtnUse sets the matching GlobalMgr flag, lowers the
 * count, saves and logs an analytics event. Update reads those same flags and counts every frame
 * to redraw the quantity text and decide which of Btn, BtnUse and the in-use marker is visible, so
 * clicks need no explicit refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectPropItem : MonoBehaviour
{
    /// <summary>
    /// 0 is speed-up, 1 is super, 2 is shield; any other value leaves clicks with no effect and
    /// Update changing nothing.
    /// </summary>
    public int id;
    private UIButton m_btn;
    private UIButton m_btnUse;
    private GameObject m_useingObj;
    private Text m_textNum;
    void Start()
    {
        m_btn = transform.Find("Btn").gameObject.AddComponent<UIButton>();
        m_btn.OnBindEventClick(ClickBtn);
        m_useingObj = transform.Find("Useing").gameObject;
        m_btnUse = transform.Find("BtnUse").gameObject.AddComponent<UIButton>();
        m_btnUse.OnBindEventClick(ClickBtn);
        m_textNum = transform.Find("TexNum").GetComponent<Text>();
    }

    private void ClickBtn(GameObject _obj)
    {
        if (m_btn.gameObject == _obj)
        {
            // Prices and GetPanel indices: id 0 costs 1000 and shows prop 1, id 1 costs 2000 and
            // shows prop 2, id 2 costs 1300 and shows prop 3, so the index is always id + 1.
            switch (id)
            {
                case 0:
                    // For example, with 1500 coins buying id 0 leaves 500 and adds one speed-up
                    // prop; with 900 nothing changes and the not-enough-coins tip appears.
                    if (PlayerData.Instance.pMoney >= 1000)
                    {
                        PlayerData.Instance.pMoney -= 1000;
                        PlayerData.Instance.pSpeedUpPropCount++;
                        // Saving after both the deduction and the increment persists them
                        // together.
                        PlayerData.Instance.Save();
                        SEHAudioManager.Instance.PlayAudio("PayCoin", false, true, AudioType.Sound);
                        (UIManage.Instance.GetPanel("GetPanel") as GetPanel).ShowProp(1);
                    }
                    else
                    {
                        (UIManage.Instance.GetPanel("TipPanel") as TipPanel).SetTextShow("金币不足！");
                    }
                    break;
                case 1:
                    if (PlayerData.Instance.pMoney >= 2000)
                    {
                        PlayerData.Instance.pMoney -= 2000;
                        PlayerData.Instance.pSuperPropCount++;
                        PlayerData.Instance.Save();
                        SEHAudioManager.Instance.PlayAudio("PayCoin", false, true, AudioType.Sound);
                        (UIManage.Instance.GetPanel("GetPanel") as GetPanel).ShowProp(2);

                    }
                    else
                    {
                        (UIManage.Instance.GetPanel("TipPanel") as TipPanel).SetTextShow("金币不足！");
                    }
                    break;
                case 2:
                    if (PlayerData.Instance.pMoney >= 1300)
                    {
                        PlayerData.Instance.pMoney -= 1300;
                        PlayerData.Instance.pShieldPropCount++;
                        PlayerData.Instance.Save();
                        SEHAudioManager.Instance.PlayAudio("PayCoin", false, true, AudioType.Sound);
                        (UIManage.Instance.GetPanel("GetPanel") as GetPanel).ShowProp(3);

                    }
                    else
                    {
                        (UIManage.Instance.GetPanel("TipPanel") as TipPanel).SetTextShow("金币不足！");
                    }
                    break;
            }
        }
        else if (m_btnUse.gameObject == _obj)
        {
            // Update shows BtnUse only while the count is above zero and the flag is off, so this
            // branch is reached only when there is a prop to consume.
            switch (id)
            {
                case 0:
                    // Once the flag is set, the next Update hides both buttons and shows the
                    // in-use marker, so the same slot cannot be used again while the flag stays
                    // on.
                    GlobalMgr.Instance.pIsSpeedUp = true;
                    PlayerData.Instance.pSpeedUpPropCount--;
                    PlayerData.Instance.Save();

                    SystemCaller.Instance.OnEvent("加速道具使用次数", "useSpeedUp", "useSpeedUp");
                    break;
                case 1:
                    GlobalMgr.Instance.pIsSuper = true;
                    PlayerData.Instance.pSuperPropCount--;
                    PlayerData.Instance.Save();

                    SystemCaller.Instance.OnEvent("无敌伞使用次数", "uesSuper", "uesSuper");
                    break;
                case 2:
                    GlobalMgr.Instance.pIsShield = true;
                    PlayerData.Instance.pShieldPropCount--;
                    PlayerData.Instance.Save();

                    SystemCaller.Instance.OnEvent("护盾道具使用次数", "uesShield", "uesShield");
                    break;
            }
        }
    }

    /// <summary>
    /// Visibility per slot: flag set shows only the in-use marker; otherwise a count above zero
    /// shows only BtnUse, and a count of zero shows only Btn. For example, count 2 with the flag
    /// off shows BtnUse; after a use the count is 1 and only the marker shows.
    /// </summary>
    void Update()
    {
        switch (id)
        {
            case 0:
                // Rewritten every frame, so purchases and uses show up without a manual refresh.
                m_textNum.text = "数量：" + PlayerData.Instance.pSpeedUpPropCount;
                if (GlobalMgr.Instance.pIsSpeedUp)
                {
                    m_useingObj.SetActive(true);
                    m_btn.gameObject.SetActive(false);
                    m_btnUse.gameObject.SetActive(false);
                }
                else
                {
                    m_useingObj.SetActive(false);
                    if (PlayerData.Instance.pSpeedUpPropCount > 0)
                    {
                        m_btn.gameObject.SetActive(false);
                        m_btnUse.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_btn.gameObject.SetActive(true);
                        m_btnUse.gameObject.SetActive(false);
                    }
                }
                break;
            case 1:
                m_textNum.text = "数量：" + PlayerData.Instance.pSuperPropCount;
                if (GlobalMgr.Instance.pIsSuper)
                {
                    m_useingObj.SetActive(true);
                    m_btn.gameObject.SetActive(false);
                    m_btnUse.gameObject.SetActive(false);
                }
                else
                {
                    m_useingObj.SetActive(false);
                    if (PlayerData.Instance.pSuperPropCount > 0)
                    {
                        m_btn.gameObject.SetActive(false);
                        m_btnUse.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_btn.gameObject.SetActive(true);
                        m_btnUse.gameObject.SetActive(false);
                    }
                }
                break;
            case 2:
                m_textNum.text = "数量：" + PlayerData.Instance.pShieldPropCount;
                if (GlobalMgr.Instance.pIsShield)
                {
                    m_useingObj.SetActive(true);
                    m_btn.gameObject.SetActive(false);
                    m_btnUse.gameObject.SetActive(false);
                }
                else
                {
                    m_useingObj.SetActive(false);
                    if (PlayerData.Instance.pShieldPropCount > 0)
                    {
                        m_btn.gameObject.SetActive(false);
                        m_btnUse.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_btn.gameObject.SetActive(true);
                        m_btnUse.gameObject.SetActive(false);
                    }
                }
                break;
        }
    }


}
