/*
 * Drives one skin slot in a shop screen, using a per-skin unlock list in PlayerData as shared
 * state: 0 means locked, 1 unlocked, and 2 the skin currently in use. Init must run first to find
 * the child objects and bind buttons, and the id decides which extra control the slot gets. Update
 * then shows or hides the buy, ad, use and in-use objects every frame from that list. ShowData
 * keeps grading-gated skins in step with the player's grading, while clicks buy, unlock through an
 * ad, or equip a skin.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopSkinItem : MonoBehaviour {

	//ID
	public int id = 0;

    //使用按钮
    private UIButton m_btnUse;
    //购买按钮
    private UIButton m_btnBuy;
    //广告观看按钮
    private UIButton m_btnAdv;
    //使用中状态
    private GameObject m_useingObj;
    //评级高状态
    private GameObject m_gradingObj;



	/// <summary>
	/// Must run before Update, ShowData or any click, since those dereference what is found here;
	/// ids outside the listed groups get only the use button and in-use marker.
	/// </summary>
	public void Init () 
	{
        m_btnUse = transform.Find("BtnUse").gameObject.AddComponent<UIButton>();
        m_btnUse.OnBindEventClick(ClickBtn);

        m_useingObj = transform.Find("Useing").gameObject;

        //解锁
        if (id == 1 || id == 5 || id == 7 || id == 10)
        {
            m_btnBuy = transform.Find("BtnBuy").gameObject.AddComponent<UIButton>();
            m_btnBuy.OnBindEventClick(ClickBtn);
        }
        else if (id == 2 || id == 3 || id == 6 || id == 8 || id == 9 || id == 11 || id == 12)
        {
            m_gradingObj = transform.Find("Grading").gameObject;
        }
        else if (id == 4)
        {
            m_btnAdv = transform.Find("BtnAdv").gameObject.AddComponent<UIButton>();
            m_btnAdv.OnBindEventClick(ClickBtn);
        }
	}

    public void ShowData()
    {
        // Each grading-gated id maps to a required grading, e.g. id 8 needs pGrading of at least
        // 3; other ids keep 0 and skip the block below.
        int newGrading = 0;
        if (id == 2)
        {
            newGrading = 1;
        }
        else if (id == 3 || id == 6)
        {
            newGrading = 2;
        }
        else if (id == 8 || id == 11)
        {
            newGrading = 3;
        }
        else if (id == 9 || id == 12)
        {
            newGrading = 4;
        }

        if(id == 2 || id == 3 || id == 6 || id == 8 || id == 9 || id == 11 || id == 12)
        {
            // Reaching the grading unlocks a locked skin (0 to 1); falling below relocks it, and
            // if it was in use (2) pSkin falls back to 0 before saving. A relock from 1 is not
            // saved here.
            if (PlayerData.Instance.pGrading >= newGrading)
            {
                if (PlayerData.Instance.GetSkinUnlock()[id] == 0)
                {
                    PlayerData.Instance.SetSkinUnlock(id, 1);
                }
                m_gradingObj.SetActive(false);
                
            }
            else
            {
                if (PlayerData.Instance.GetSkinUnlock()[id] == 1)
                {
                    PlayerData.Instance.SetSkinUnlock(id, 0);
                }
                else if (PlayerData.Instance.GetSkinUnlock()[id] == 2)
                {
                    PlayerData.Instance.pSkin = 0;
                    PlayerData.Instance.SetSkinUnlock(id, 0);
                    PlayerData.Instance.Save();
                }
                m_gradingObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// One handler serves every button, telling them apart by comparing the sender with each
    /// button's GameObject; buy and ad buttons exist only for some ids, hence the null checks.
    /// </summary>
    private void ClickBtn(GameObject _obj)
    {

        if (m_btnBuy != null && m_btnBuy.gameObject == _obj) //购买
        {
            // Price comes from the id, e.g. id 5 costs 2000: with 2500 coins pMoney becomes 500,
            // the skin is set to 1 and saved.
            int needMoney = 0;
            if (id == 1)
            {
                needMoney = 800;
            }
            else if (id == 5)
            {
                needMoney = 2000;
            }
            else if (id == 7)
            {
                needMoney = 3000;
            }
            else if (id == 10)
            {
                needMoney = 5000;
            }

            if (PlayerData.Instance.pMoney >= needMoney)
            {
                PlayerData.Instance.pMoney -= needMoney;
                PlayerData.Instance.SetSkinUnlock(id, 1);
                PlayerData.Instance.Save();
                //播放金币音效
                SEHAudioManager.Instance.PlayAudio("PayCoin", false, true, AudioType.Sound);

                (UIManage.Instance.GetPanel("GetPanel") as GetPanel).ShowSkin(id);
            }
            else
            {
                (UIManage.Instance.GetPanel("TipPanel") as TipPanel).SetTextShow("金币不足！");
            }
        }

        if (m_btnAdv != null && m_btnAdv.gameObject == _obj) //广告观看
        {
            // When IsAdvCallBack returns 1 the unlock is left to ShowAdvCallBack and nothing
            // changes here; otherwise the skin is unlocked at once. The event below is logged in
            // both cases.
            if (SystemCaller.Instance.IsAdvCallBack() == 1)
            {
                SystemCaller.Instance.ShowAdvCallBack("1003");
            }
            else
            {
                PlayerData.Instance.SetSkinUnlock(id, 1);
                PlayerData.Instance.Save();

                (UIManage.Instance.GetPanel("GetPanel") as GetPanel).ShowSkin(id);
            }

            SystemCaller.Instance.OnEvent("皮肤广告-“解锁”按钮点击", "Skin_AdsClick", "Skin_AdsClick");
        }

        //使用
        if (m_btnUse.gameObject == _obj) {
            Use();
        }
    }

    private void Use()
    {
        // Equipping needs a nonzero entry; every nonzero skin, including the one previously in
        // use, drops to 1 so that only this id ends at 2.
        if (PlayerData.Instance.GetSkinUnlock()[id] != 0)
        {
            for (int i = 0; i < PlayerData.Instance.GetSkinUnlock().Count; i++)
            {
                if (PlayerData.Instance.GetSkinUnlock()[i] != 0)//已解锁
                {
                    PlayerData.Instance.SetSkinUnlock(i, 1);
                }
            }

            PlayerData.Instance.SetSkinUnlock(id, 2);
            PlayerData.Instance.pSkin = id;
            PlayerData.Instance.Save();
        }
    }

    /// <summary>
    /// Runs every frame and relies on Init having set m_btnBuy for ids 1, 5, 7, 10 and m_btnAdv for
    /// id 4.
    /// </summary>
    void Update()
    {
        if (id == 1 || id == 5 || id == 7 || id == 10) {
            if (PlayerData.Instance.GetSkinUnlock()[id] == 0)
            {
                m_btnBuy.gameObject.SetActive(true);
            }
            else {
                m_btnBuy.gameObject.SetActive(false);
            }
        }
        if (id == 4) {
            if (PlayerData.Instance.GetSkinUnlock()[id] == 0) {
                m_btnAdv.gameObject.SetActive(true);
            } else {
                m_btnAdv.gameObject.SetActive(false);
            }
        }
        
        UpdateBtnLogic();
    }


    private void UpdateBtnLogic() 
    {
        
        switch (PlayerData.Instance.GetSkinUnlock()[id]) 
        {
            // A locked skin leaves the use button and in-use marker as they were.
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
