/*
 * Dispatches reward and panel callbacks identified by string codes. Each case grants a reward or
 * drives a panel, and every unlock or coin grant is saved right away. The instance is set in
 * Start, not Awake, so Instance is null until this object's Start has run. The object survives
 * scene loads.
 */
using UnityEngine;

public class UICommunicator : MonoBehaviour {
    private static UICommunicator mInstance = null;
    public static UICommunicator Instance {
        get {
            return mInstance;
        }
    }

	// Use this for initialization
	void Start () {
        mInstance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void ADCallBack(string str)
    {
        // Unknown codes are ignored.
        switch(str)
        {
            case "1000":
                {
                    // Starts the 300 s add-crew countdown and sets the global flag that
                    // RefreshUpdateData clears when the countdown ends.
                    RefreshUpdateData.Instance.OpenAddPeople();
                    GlobalMgr.Instance.pIsAddPeople = true;
                }
                break; 
            case "1001":
                {
                    // The cast requires the panel registered under this name to be a RevivePanel;
                    // any other type throws.
                    RevivePanel rf = (RevivePanel)UIManage.Instance.GetPanel("RevivePanel");
                    rf.AdvCallBack();
                }
                break;
            case "1002":
                {
                    // Coin reward is limited to three claims, 800 coins each; the claim count is
                    // saved with the coins.
                    if (PlayerData.Instance.pGetMoneyCount < 3)
                    {
                        PlayerData.Instance.pMoney += 800;  
                        PlayerData.Instance.pGetMoneyCount++;
                        //存储
                        PlayerData.Instance.Save();
                        SEHAudioManager.Instance.PlayAudio("PayCoin", false, true, AudioType.Sound);
                        GetPanel gp = (GetPanel)UIManage.Instance.GetPanel("GetPanel");
                        gp.ShowMoney(800);

                    }
                    else
                    {
                        // Once three claims are used, only a tip is shown and nothing is saved.
                        TipPanel tp = (TipPanel)UIManage.Instance.GetPanel("TipPanel");
                        tp.SetTextShow("已领取过了，明天再来吧！");
                    }
                }
                break;
            case "1003":
                {
                    // Codes 1003–1005 each unlock one fixed item: skin 4, boat 1 or dance 2. Each
                    // saves at once, then shows the matching reward on the get panel.
                    PlayerData.Instance.SetSkinUnlock(4, 1);
                    //存储
                    PlayerData.Instance.Save();

                    GetPanel gp = (GetPanel)UIManage.Instance.GetPanel("GetPanel");
                    gp.ShowSkin(4);
                }
                break;
            case "1004":
                {
                    PlayerData.Instance.SetBoatUnlock(1, 1);
                    //存储
                    PlayerData.Instance.Save();

                    GetPanel gp = (GetPanel)UIManage.Instance.GetPanel("GetPanel");
                    gp.ShowBoat(1);
                }
                break;
            case "1005":
                {
                    PlayerData.Instance.SetDanceUnlock(2, 1);
                    //存储
                    PlayerData.Instance.Save();

                    GetPanel gp = (GetPanel)UIManage.Instance.GetPanel("GetPanel");
                    gp.ShowDance(2);
                }
                break;
            case "1006":
                {
                    // Like 1001, this code hands the result back to a panel, here the end panel.
                    EndPanel ep = (EndPanel)UIManage.Instance.GetPanel("EndPanel");
                    ep.AdvCallBack();
                 
                }
                break;
            case "1007":
                {
                    //显示广告背景面板
                    UIManage.Instance.GetPanel("AdvBGPanel").Show();

                }
                break;
            case "1008":
                {
                    //隐藏广告背景面板
                    UIManage.Instance.GetPanel("AdvBGPanel").Hide();
                }
                break;
            default:
                break;
        }
    }
}
