/*
 * Drives one shop slot whose behaviour depends on the id set on the component. Awake adds a
 * UIButton to the "Btn" child and fetches the child objects that id needs; clicks grant coins for
 * ids 0 and 1, or spend coins on a prop for ids 2 to 4. Each change goes through the PlayerData
 * singleton and is saved before GetPanel or TipPanel reports it. Update re-reads PlayerData every
 * frame to toggle the lock and refresh the count text.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

public class ShopPropItem : MonoBehaviour {

	/// <summary>
	/// Must be set on the prefab or in the scene, because Awake reads it; 0 is ad or free coins, 1
	/// is daily login coins, 2 to 4 are prop purchases, and other values make clicks and Update do
	/// nothing.
	/// </summary>
	public int id;
	UIButton m_btn;
    GameObject m_cdObj;
    Text m_cdTimeText;
    GameObject m_lockObj;
    Text m_textNum;

    private void Awake()
    {
        // Finding "Btn" and calling .gameObject throws if the child is missing; the added UIButton
        // routes its clicks to ClickBtn.
        m_btn = transform.Find("Btn").gameObject.AddComponent<UIButton>();
        m_btn.OnBindEventClick(ClickBtn);
        switch (id)
        {
            case 0:
            case 1:
                // Found for both ids 0 and 1, but Update toggles it only for id 1.
                m_lockObj = transform.Find("Lock").gameObject;
                break;
            case 2:
            case 3:
            case 4:
                m_textNum = transform.Find("TexNum").GetComponent<Text>();
                break;
        }
    }

    void ClickBtn(GameObject _obj)
    {
        switch (id)
        {
            case 0:
                // When IsAdvCallBack returns 1, the reward goes through ShowAdvCallBack and no
                // coins are added here; otherwise free coins are given, capped by pGetMoneyCount.
                if(SystemCaller.Instance.IsAdvCallBack() ==1)
                {
                    SystemCaller.Instance.ShowAdvCallBack("1002");
                    SystemCaller.Instance.OnEvent("免费金币-广告按钮点击", "AdCoin_AdsClick", "AdCoin_AdsClick");
                }
                else
                {
                    // Example: with pGetMoneyCount at 2, a click adds 800 coins and raises the
                    // count to 3; every later click shows the already-claimed tip.
                    if (PlayerData.Instance.pGetMoneyCount < 3)
                    {
                        PlayerData.Instance.pMoney += 800;
                        PlayerData.Instance.pGetMoneyCount++;
                        // Saving right after both fields change persists the coins and the counter
                        // together, before the sound and panel run.
                        PlayerData.Instance.Save();
                        SEHAudioManager.Instance.PlayAudio("PayCoin", false, true, AudioType.Sound);
                        ((GetPanel)UIManage.Instance.GetPanel("GetPanel")).ShowMoney(800);
                    }
                    else
                    {
                        ((TipPanel)UIManage.Instance.GetPanel("TipPanel")).SetTextShow("已领取过了，明天再来吧！");
                    }
                }
                break;
            case 1:
                // pLogin is 1 while the login reward is unclaimed; setting it to 0 makes a second
                // click do nothing and makes Update show the lock.
                if (PlayerData.Instance.pLogin == 1)
                {
                    PlayerData.Instance.pMoney += 200;
                    PlayerData.Instance.pLogin = 0;
                    PlayerData.Instance.Save();
                    ((GetPanel)UIManage.Instance.GetPanel("GetPanel")).ShowMoney(200);
                    SystemCaller.Instance.OnEvent("每日福利-按钮点击", "SignCoin_BtnClick", "SignCoin_BtnClick");
                }
                break;
            case 2:
                // The check is >=, so exactly 1000 coins buys: pMoney goes 1000 -> 0 and the
                // speed-up count rises by one. Ids 3 and 4 follow the same pattern at 2000 and
                // 1300, and ShowProp receives id minus 1.
                if (PlayerData.Instance.pMoney >= 1000)
                {
                    PlayerData.Instance.pMoney -= 1000;
                    PlayerData.Instance.pSpeedUpPropCount++;
                    PlayerData.Instance.Save();
                    SEHAudioManager.Instance.PlayAudio("PayCoin", false, true, AudioType.Sound);
                    ((GetPanel)UIManage.Instance.GetPanel("GetPanel")).ShowProp(1);
                }
                else
                {
                    ((TipPanel)UIManage.Instance.GetPanel("TipPanel")).SetTextShow("金币不足！");
                }
                break;
            case 3:
                {
                    if (PlayerData.Instance.pMoney >= 2000)
                    {
                        PlayerData.Instance.pMoney -= 2000;
                        PlayerData.Instance.pSuperPropCount++;
                        PlayerData.Instance.Save();
                        SEHAudioManager.Instance.PlayAudio("PayCoin", false, true, AudioType.Sound);
                        ((GetPanel)UIManage.Instance.GetPanel("GetPanel")).ShowProp(2);
                    }
                    else
                    {
                        ((TipPanel)UIManage.Instance.GetPanel("TipPanel")).SetTextShow("金币不足！");
                    }
                    break;
                }
                
            case 4:
                {
                    if (PlayerData.Instance.pMoney >= 1300)
                    {
                        PlayerData.Instance.pMoney -= 1300;
                        PlayerData.Instance.pShieldPropCount++;
                        PlayerData.Instance.Save();
                        SEHAudioManager.Instance.PlayAudio("PayCoin", false, true, AudioType.Sound);
                        ((GetPanel)UIManage.Instance.GetPanel("GetPanel")).ShowProp(3);
                    }
                    else
                    {
                        ((TipPanel)UIManage.Instance.GetPanel("TipPanel")).SetTextShow("金币不足！");
                    }
                    break;
                }
               
        }
    }

	// Update is called once per frame
	void Update () {
        // Stays 0 for ids outside 2 to 4, where the switch below never reads it.
        int tempNum = 0;
        if (id == 2)
        {
            tempNum = PlayerData.Instance.pSpeedUpPropCount;
        }else if (id == 3)
        {
            tempNum = PlayerData.Instance.pSuperPropCount;
        }else if (id == 4)
        {
            tempNum = PlayerData.Instance.pShieldPropCount;
        }

        switch (id)
        {
            case 1:
                // Runs every frame, so the lock follows pLogin as soon as a claim sets it to 0.
                if (PlayerData.Instance.pLogin == 0)
                {
                    m_lockObj.SetActive(true);
                }
                else
                {
                    m_lockObj.SetActive(false);
                }
                break;
            case 2:
            case 3:
            case 4:
                m_textNum.text = "数量：" + tempNum;
                break;
        }
    }

    /// <summary>
    /// Example traces: 7.9 gives k = 7 and "0:07"; 45 gives "0:45"; 125.6 gives minute 2 and second
    /// 5, so "2:05".
    /// </summary>
    protected string GetStringTime(float _time)
    {
        string str = string.Empty;
        int k = (int)_time;
        if(_time < 10)
        {
            str = "0:0" + k;
        }
        else if (_time < 60)
        {
            str = "0:" + k;
        }
        else
        {
            int minute = (int)(_time / 60);
            int second = (int)(_time % 60);
            string tempSecond = second.ToString();
            if (second < 10)
            {
                tempSecond = "0" + second;
            }
            str = minute + ":" + tempSecond;
        }


        return str;
    }
}
