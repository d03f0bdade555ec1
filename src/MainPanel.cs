/*
 * Drives the main menu. Every button click goes through one handler that opens other panels, and
 * the player can browse 13 character models and 10 boat models laid out in a row under two
 * containers. Browsing only changes m_iSkinID and m_iBoatID. Update eases each container toward
 * the selected index, toggles the arrow buttons at the ends of each range, and redraws the unlock
 * controls from PlayerData whenever an index differs from its last-drawn value. Setting a
 * last-drawn value to -1 forces that redraw on the next frame. Init must run before Show, because
 * Show and RefreshSelect index into the model lists that Init fills.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : UIBase
{
    private Transform m_3dParent;
    /// <summary>
    /// One Animator per character model, taken from the model's first child; the list index equals
    /// the skin ID.
    /// </summary>
    private List<Animator> m_lstPlayer3dAnim;
    /// <summary>
    /// Every skinned mesh renderer of each character model, so a whole model can be dimmed or
    /// restored at once.
    /// </summary>
    private List<SkinnedMeshRenderer[]> m_lstPlayer3dMR;
    /// <summary>
    /// One renderer per boat model; the list index equals the boat ID.
    /// </summary>
    private List<SkinnedMeshRenderer> m_lstBoat3dMR;

    private UIButton m_startBtn;
    private UIButton m_settingBtn;
    private UIButton m_advBtn;
    private UIButton m_shopBtn;
    private UIButton m_llBtn;
    private UIButton m_rrBtn;
    private UIButton m_danceBtn;
    private UIButton m_rBoatBtn;
    private UIButton m_lBoatBtn;
    private UIButton m_gradingBtn;

    private float m_fDanceTime;
    private Text m_advTimeText;
    private GameObject m_advCDObj;

    //人物换装
    private UIButton m_playerUesBtn;
    private UIButton m_playerBuyBtn;
    /// <summary>
    /// Currently viewed character index, kept between 0 and 12; Show replaces this initial value
    /// with the saved skin.
    /// </summary>
    private int m_iSkinID = 1;
    private GameObject m_useingPlayerImageObj;
    private GameObject m_playerGradingUnLock1;
    private GameObject m_playerGradingUnLock2;
    private GameObject m_playerGradingUnLock3;
    private GameObject m_playerGradingUnLock4;

    //船换装
    private UIButton m_boatUesBtn;
    private UIButton m_boatBuyBtn;
    /// <summary>
    /// Currently viewed boat index, kept between 0 and 9.
    /// </summary>
    private int m_iBoatID;
    private GameObject m_useingBoatImageObj;
    private GameObject m_boatGradingUnLock1;
    private GameObject m_boatGradingUnLock2;
    private GameObject m_boatGradingUnLock3;
    private GameObject m_boatGradingUnLock4;

    //文字
    private Text m_moneyText;
    private InputField m_inputName;
    private RawImage m_gradingImage;

    /// <summary>
    /// Index last drawn by Update. -1 never equals a valid index, so it makes the next frame redraw
    /// the unlock controls.
    /// </summary>
    private int m_iLastSkinID;
    private int m_iLastBoatID;
    private Transform m_3dTrans;
    private Transform m_3dBoatTrans;

    /// <summary>
    /// Looks up children by fixed paths and attaches a UIButton to each clickable one. If a path is
    /// missing, Find returns null and the chained call throws.
    /// </summary>
    public override void Init()
    {
        base.Init();

        m_startBtn = transform.Find("StartBtn").gameObject.AddComponent<UIButton>();
        m_settingBtn = transform.Find("SettingBtn").gameObject.AddComponent<UIButton>();
        m_advBtn = transform.Find("AdvBtn").gameObject.AddComponent<UIButton>();
        m_shopBtn = transform.Find("ShopBtn").gameObject.AddComponent<UIButton>();

        m_llBtn = transform.Find("LLBtn").gameObject.AddComponent<UIButton>();
        m_rrBtn = transform.Find("RRBtn").gameObject.AddComponent<UIButton>();
        m_danceBtn = transform.Find("DanceBtn").gameObject.AddComponent<UIButton>();
        m_rBoatBtn = transform.Find("RBoatBtn").gameObject.AddComponent<UIButton>();
        m_lBoatBtn = transform.Find("LBoatBtn").gameObject.AddComponent<UIButton>();
        // GradingImage is both a button here and the RawImage fetched below, so the rank picture
        // itself can be clicked.
        m_gradingBtn = transform.Find("GradingImage").gameObject.AddComponent<UIButton>();

        // All buttons share ClickBtn, which tells them apart by comparing GameObjects.
        m_startBtn.OnBindEventClick(ClickBtn);
        m_settingBtn.OnBindEventClick(ClickBtn);
        m_advBtn.OnBindEventClick(ClickBtn);
        m_shopBtn.OnBindEventClick(ClickBtn);
        m_llBtn.OnBindEventClick(ClickBtn);
        m_rrBtn.OnBindEventClick(ClickBtn);
        m_danceBtn.OnBindEventClick(ClickBtn);
        m_rBoatBtn.OnBindEventClick(ClickBtn);
        m_lBoatBtn.OnBindEventClick(ClickBtn);
        m_gradingBtn.OnBindEventClick(ClickBtn);

        m_advTimeText = m_advBtn.transform.Find("Time").GetComponent<Text>();
        // The child named "0" is toggled together with the timer text in Update.
        m_advCDObj = m_advBtn.transform.Find("0").gameObject;

        m_playerUesBtn = transform.Find("PlayerUnlockParent/UesBtn").gameObject.AddComponent<UIButton>();
        m_playerUesBtn.OnBindEventClick(ClickBtn);
        m_playerBuyBtn = transform.Find("PlayerUnlockParent/BuyBtn").gameObject.AddComponent<UIButton>();
        m_playerBuyBtn.OnBindEventClick(ClickBtn);
        m_useingPlayerImageObj = transform.Find("PlayerUnlockParent/UseingImage").gameObject;
        m_playerGradingUnLock1 = transform.Find("PlayerUnlockParent/GradingUnLock1").gameObject;
        m_playerGradingUnLock2 = transform.Find("PlayerUnlockParent/GradingUnLock2").gameObject;
        m_playerGradingUnLock3 = transform.Find("PlayerUnlockParent/GradingUnLock3").gameObject;
        m_playerGradingUnLock4 = transform.Find("PlayerUnlockParent/GradingUnLock4").gameObject;

        m_boatUesBtn = transform.Find("BoatUnlockParent/UesBtn").gameObject.AddComponent<UIButton>();
        m_boatUesBtn.OnBindEventClick(ClickBtn);
        m_boatBuyBtn = transform.Find("BoatUnlockParent/BuyBtn").gameObject.AddComponent<UIButton>();
        m_boatBuyBtn.OnBindEventClick(ClickBtn);
        m_useingBoatImageObj = transform.Find("BoatUnlockParent/UseingImage").gameObject;
        m_boatGradingUnLock1 = transform.Find("BoatUnlockParent/GradingUnLock1").gameObject;
        m_boatGradingUnLock2 = transform.Find("BoatUnlockParent/GradingUnLock2").gameObject;
        m_boatGradingUnLock3 = transform.Find("BoatUnlockParent/GradingUnLock3").gameObject;
        m_boatGradingUnLock4 = transform.Find("BoatUnlockParent/GradingUnLock4").gameObject;

        m_moneyText = transform.Find("MoneyParent/Text").GetComponent<Text>();
        m_inputName = transform.Find("InputFieldBG/InputField").GetComponent<InputField>();
        m_gradingImage = transform.Find("GradingImage").GetComponent<RawImage>();

        //3D
        m_3dTrans = transform.Find("3D");

        m_lstPlayer3dAnim = new List<Animator>();
        m_lstPlayer3dMR = new List<SkinnedMeshRenderer[]>();
        // Spawns the 13 character models once. Model i sits at local x = i * 3, so changing the
        // selection only moves the parent container in Update.
        for (int i = 0; i < 13; i++)
        {
            GameObject pPlayerObj = UIShowPlayerMgr.Instance.CreatePlayer(i);
            pPlayerObj.transform.SetParent(m_3dTrans);
            pPlayerObj.transform.localPosition = new Vector3(i * 3, 0, 0);
            pPlayerObj.transform.localScale = Vector3.one;
            m_lstPlayer3dAnim.Add(pPlayerObj.transform.GetChild(0).GetComponent<Animator>());
            m_lstPlayer3dMR.Add(pPlayerObj.transform.GetComponentsInChildren<SkinnedMeshRenderer>());
        }

        //船
        m_3dBoatTrans = transform.Find("3DBoat");
        m_lstBoat3dMR = new List<SkinnedMeshRenderer>();
        for (int i = 0; i < 10; i++)
        {
            GameObject pBoatObj = PlayerCreateMgr.Instance.CreateBoat(i);
            // The boat's second child is put on layer 15. Boats are spaced 14 units apart and all
            // get the same tilt.
            pBoatObj.transform.GetChild(1).gameObject.layer = 15;
            pBoatObj.transform.SetParent(m_3dBoatTrans);
            pBoatObj.transform.localPosition = new Vector3(i * 14, 0, 0);
            pBoatObj.transform.localEulerAngles = new Vector3(-22.9f, 40.9f, -18.7f);
            pBoatObj.transform.localScale = Vector3.one;
            // Only the first skinned renderer of each boat is kept, so dimming affects that mesh
            // alone.
            m_lstBoat3dMR.Add(pBoatObj.transform.GetComponentInChildren<SkinnedMeshRenderer>());
        }
    }
    /// <summary>
    /// Reloads the saved name and selection and picks the rank picture from the grading value. For
    /// grading 2 the path is UIImage/MainPanel/2. It then restarts the main background music.
    /// </summary>
    public override void Show()
    {
        base.Show();

        m_inputName.text = PlayerData.Instance.pName;
        RefreshSelect();

        m_fDanceTime = 0;

        m_gradingImage.texture = Resources.Load<Texture2D>("UIImage/MainPanel/" + PlayerData.Instance.pGrading);
        m_gradingImage.SetNativeSize();


        SEHAudioManager.Instance.StopBackground();
        SEHAudioManager.Instance.PlayAudio("Bgm_Main", true, true, AudioType.BgMusic);

        // The table-screen ad call runs only when IsAdvTableScreen returns 1.
        if (SystemCaller.Instance.IsAdvTableScreen() == 1)
        {
            SystemCaller.Instance.ShowAdvTableScreen("1000");
        }
    }
    /// <summary>
    /// Resets both viewed indices to the saved skin and boat and marks both as undrawn so Update
    /// rebuilds the unlock controls. It then starts the saved dance on the saved character, which
    /// needs the Animator list filled by Init.
    /// </summary>
    public void RefreshSelect()
    {
        m_iSkinID = PlayerData.Instance.pSkin;
        m_iBoatID = PlayerData.Instance.pBoat;

        m_iLastSkinID = -1;
        m_iLastBoatID = -1;

        m_lstPlayer3dAnim[m_iSkinID].SetTrigger("Dance" + PlayerData.Instance.pDance);
    }
    public override void Hide()
    {
        base.Hide();
    }
    /// <summary>
    /// Single click handler for every button. The first GameObject match wins, and a click from any
    /// other object does nothing.
    /// </summary>
    private void ClickBtn(GameObject _obj)
    {
        if (m_startBtn.gameObject == _obj)
        {
            //开始游戏
            UIManage.Instance.GetPanel("SelectPropPanel").Show();
        }
        else if (m_settingBtn.gameObject == _obj)
        {
            //设置
            UIManage.Instance.GetPanel("SettingPanel").Show();
        }
        else if (m_advBtn.gameObject == _obj)
        {
            //+5人
            if (GlobalMgr.Instance.pIsAddPeople == true)
            {
                // Once the bonus flag is set, the click is ignored before any event is logged.
                return;
            }

            // When the ad callback check returns 1, the ad is shown and the flag is left unset
            // here. Otherwise the bonus opens directly and the flag makes later clicks return
            // early.
            if (SystemCaller.Instance.IsAdvCallBack() == 1)
            {
                SystemCaller.Instance.ShowAdvCallBack("1000");
            }
            else
            {
                RefreshUpdateData.Instance.OpenAddPeople();
                GlobalMgr.Instance.pIsAddPeople = true;
            }
            // Logged after either branch above, but never after the early return.
            SystemCaller.Instance.OnEvent("开局+5人-广告按钮点击", "5buff_AdsClick", "5buff_AdsClick");

        }
        else if (m_shopBtn.gameObject == _obj)
        {
            //商店
            UIManage.Instance.GetPanel("ShopPanel").Show();
        }
        else if (m_danceBtn.gameObject == _obj)
        {
            //挑战舞技
            Hide();
            // Only the dance button hides this panel before opening another; the other panel
            // buttons open over it.
            UIManage.Instance.GetPanel("DancePanel").Show();
        }
        else if (m_gradingBtn.gameObject == _obj)
        {
            //段位
            UIManage.Instance.GetPanel("GradingPanel").Show();
        }

        //人物解锁
        else if (m_llBtn.gameObject == _obj)
        {
            // The model being left returns to Idle before the index moves.
            m_lstPlayer3dAnim[m_iSkinID].SetTrigger("Idle");

            // Clamps at 0, which matches Update hiding this arrow at index 0. From 1, one press
            // gives 0, and a further press keeps 0.
            m_iSkinID--;
            if (m_iSkinID <= 0)
            {
                m_iSkinID = 0;
            }

            // The newly viewed character dances only if its unlock value is 2; any other value
            // idles it.
            if (PlayerData.Instance.GetSkinUnlock()[m_iSkinID] == 2)
            {
                m_lstPlayer3dAnim[m_iSkinID].SetTrigger("Dance" + PlayerData.Instance.pDance);
            }
            else
            {
                m_lstPlayer3dAnim[m_iSkinID].SetTrigger("Idle");
            }
        }
        else if (m_rrBtn.gameObject == _obj)
        {
            m_lstPlayer3dAnim[m_iSkinID].SetTrigger("Idle");

            m_iSkinID++;
            // Clamps at 12, the last of the 13 models, so from 12 the index stays 12.
            if (m_iSkinID >= 12)
            {
                m_iSkinID = 12;
            }

            if (PlayerData.Instance.GetSkinUnlock()[m_iSkinID] == 2)
            {
                m_lstPlayer3dAnim[m_iSkinID].SetTrigger("Dance" + PlayerData.Instance.pDance);
            }
            else
            {
                m_lstPlayer3dAnim[m_iSkinID].SetTrigger("Idle");
            }
        }
        //船解锁
        else if (m_rBoatBtn.gameObject == _obj)
        {
            // Boats get no animation change: only the index moves, clamped to 9, and Update
            // redraws the boat controls.
            m_iBoatID++;
            if (m_iBoatID >= 9)
            {
                m_iBoatID = 9;
            }
        }
        else if (m_lBoatBtn.gameObject == _obj)
        {
            // Clamped at 0, the first boat.
            m_iBoatID--;
            if (m_iBoatID <= 0)
            {
                m_iBoatID = 0;
            }
        }
        //解锁
        else if (m_playerUesBtn.gameObject == _obj)
        {
            // Demotes every non-zero skin entry to 1 and leaves 0 entries untouched. The viewed
            // skin is then set to 2 and saved together with pSkin.
            for (int i = 0; i < PlayerData.Instance.GetSkinUnlock().Count; i++)
            {
                if (PlayerData.Instance.GetSkinUnlock()[i] != 0)
                {
                    PlayerData.Instance.SetSkinUnlock(i, 1);
                }
            }
            PlayerData.Instance.SetSkinUnlock(m_iSkinID, 2);
            PlayerData.Instance.pSkin = m_iSkinID;
            PlayerData.Instance.Save();
            // Forces Update to redraw so the controls reflect the viewed skin's new value.
            m_iLastSkinID = -1;

            m_lstPlayer3dAnim[m_iSkinID].SetTrigger("Dance" + PlayerData.Instance.pDance);
        }
        //船
        else if (m_boatUesBtn.gameObject == _obj)
        {
            // Same demotion as for skins, applied to the boat list, before the viewed boat is set
            // to 2 and saved with pBoat.
            for (int i = 0; i < PlayerData.Instance.GetBoatUnlock().Count; i++)
            {
                if (PlayerData.Instance.GetBoatUnlock()[i] != 0)
                {
                    PlayerData.Instance.SetBoatUnlock(i, 1);
                }
            }
            PlayerData.Instance.SetBoatUnlock(m_iBoatID, 2);
            PlayerData.Instance.pBoat = m_iBoatID;
            PlayerData.Instance.Save();
            // Forces the boat controls to redraw on the next frame.
            m_iLastBoatID = -1;
        }
        //跳转
        else if (m_playerBuyBtn.gameObject == _obj)
        {
            //打开商店,显示人物Panel
            ((ShopPanel)UIManage.Instance.GetPanel("ShopPanel")).ShowSkinUI();
        }
        else if (m_boatBuyBtn.gameObject == _obj)
        {
            //打开商店,显示船Panel
            ((ShopPanel)UIManage.Instance.GetPanel("ShopPanel")).ShowBoatUI();
        }
    }
    /// <summary>
    /// Runs every frame. It keeps the name field and money text current, eases both model rows
    /// toward their selection, and redraws the unlock controls only when a selection changes.
    /// </summary>
    void Update()
    {
        // Names are cut to 5 characters, so "Skipper" becomes "Skipp". The result is written back
        // to both the field and PlayerData each frame; this method never calls Save.
        string pName = m_inputName.text;
        if (pName.Length > 5)
        {
            pName = pName.Remove(5);
            m_inputName.text = pName;
        }

        PlayerData.Instance.pName = pName;

        m_moneyText.text = PlayerData.Instance.pMoney.ToString();


        // Each frame covers deltaTime * 5 of the remaining distance, an ease-out. For skin 2 the
        // container heads to x = -1560; for boat 3 it heads to x = -2100.
        m_3dTrans.localPosition = Vector3.Lerp(m_3dTrans.localPosition, new Vector3(m_iSkinID * -780, 26, 155), Time.deltaTime * 5);
        m_3dBoatTrans.localPosition = Vector3.Lerp(m_3dBoatTrans.localPosition, new Vector3(m_iBoatID * -700, -361, 238), Time.deltaTime * 5);

        // Arrows hide at the ends of each range, matching the clamps in ClickBtn.
        if (m_iSkinID <= 0)
        {
            m_llBtn.gameObject.SetActive(false);
        }
        else
        {
            m_llBtn.gameObject.SetActive(true);
        }
        if (m_iSkinID >= 12)
        {
            m_rrBtn.gameObject.SetActive(false);
        }
        else
        {
            m_rrBtn.gameObject.SetActive(true);
        }

        if (m_iBoatID <= 0)
        {
            m_lBoatBtn.gameObject.SetActive(false);
        }
        else
        {
            m_lBoatBtn.gameObject.SetActive(true);
        }
        if (m_iBoatID >= 9)
        {
            m_rBoatBtn.gameObject.SetActive(false);
        }
        else
        {
            m_rBoatBtn.gameObject.SetActive(true);
        }

        // Redraws only when the index has changed or was reset to -1.
        if (m_iLastSkinID != m_iSkinID)
        {
            List<int> pSkinUnlock = PlayerData.Instance.GetSkinUnlock();
            // Value 0 sets _Contrast to 1 and shows either a grading marker or the buy button.
            // Value 1 shows the Use button, and value 2 shows the in-use marker; both set
            // _Contrast back to 0. Any other value leaves the previous controls as they were.
            switch (pSkinUnlock[m_iSkinID])
            {
                case 0:
                    // Clears every character control first, so only the one enabled below stays
                    // visible.
                    HidePlayerBtn();
                    for (int i = 0; i < m_lstPlayer3dMR[m_iSkinID].Length; i++)
                    {
                        // Reading .material gives each renderer its own material instance in
                        // Unity, so this change stays on the viewed model.
                        m_lstPlayer3dMR[m_iSkinID][i].material.SetFloat("_Contrast", 1);
                    }
                    // Which locked skins show a grading marker and which show the buy button is
                    // fixed by index. Skin 0 matches no case, so it shows nothing.
                    switch (m_iSkinID)
                    {
                        case 2: m_playerGradingUnLock1.SetActive(true); break;
                        case 3: m_playerGradingUnLock2.SetActive(true); break;
                        case 6: m_playerGradingUnLock2.SetActive(true); break;
                        case 8: m_playerGradingUnLock3.SetActive(true); break;
                        case 9: m_playerGradingUnLock4.SetActive(true); break;
                        case 11: m_playerGradingUnLock3.SetActive(true); break;
                        case 12: m_playerGradingUnLock4.SetActive(true); break;
                        case 1:
                        case 4:
                        case 5:
                        case 7:
                        case 10:
                            m_playerBuyBtn.gameObject.SetActive(true);
                            break;
                    }
                    break;
                case 1:
                    HidePlayerBtn();
                    for (int i = 0; i < m_lstPlayer3dMR[m_iSkinID].Length; i++)
                    {
                        m_lstPlayer3dMR[m_iSkinID][i].material.SetFloat("_Contrast", 0);
                    }
                    m_playerUesBtn.gameObject.SetActive(true);
                    break;
                case 2:
                    HidePlayerBtn();
                    for (int i = 0; i < m_lstPlayer3dMR[m_iSkinID].Length; i++)
                    {
                        m_lstPlayer3dMR[m_iSkinID][i].material.SetFloat("_Contrast", 0);
                    }
                    m_useingPlayerImageObj.SetActive(true);
                    break;
            }

            // Records the drawn index so later frames skip the redraw until the selection changes.
            m_iLastSkinID = m_iSkinID;
        }

        if (m_iLastBoatID != m_iBoatID)
        {
            List<int> pBoatUnlock = PlayerData.Instance.GetBoatUnlock();
            switch (pBoatUnlock[m_iBoatID])
            {
                case 0:
                    HideBoatBtn();
                    m_lstBoat3dMR[m_iBoatID].material.SetFloat("_Contrast", 1);
                    // Boat indices map to markers or the buy button in the same way; boat 0
                    // matches no case.
                    switch (m_iBoatID)
                    {
                        case 2: m_boatGradingUnLock1.SetActive(true); break;
                        case 4: m_boatGradingUnLock3.SetActive(true); break;
                        case 7: m_boatGradingUnLock2.SetActive(true); break;
                        case 9: m_boatGradingUnLock4.SetActive(true); break;
                        case 1:
                        case 3:
                        case 5:
                        case 6:
                        case 8:
                            m_boatBuyBtn.gameObject.SetActive(true);
                            break;
                    }
                    break;
                case 1:
                    HideBoatBtn();
                    m_lstBoat3dMR[m_iBoatID].material.SetFloat("_Contrast", 0);
                    m_boatUesBtn.gameObject.SetActive(true);
                    break;
                case 2:
                    HideBoatBtn();
                    m_lstBoat3dMR[m_iBoatID].material.SetFloat("_Contrast", 0);
                    m_useingBoatImageObj.SetActive(true);
                    break;
            }

            m_iLastBoatID = m_iBoatID;
        }

        // A positive remaining time shows the overlay and the text formatted by GetStringTime;
        // zero or less hides both.
        float fTime = RefreshUpdateData.Instance.GetAddPeopleTime();
        if (fTime > 0)
        {
            m_advCDObj.SetActive(true);
            m_advTimeText.gameObject.SetActive(true);
            m_advTimeText.text = GetStringTime(fTime);
        }
        else
        {
            m_advCDObj.SetActive(false);
            m_advTimeText.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Turns off every character unlock control. The switch in Update then enables at most one of
    /// them.
    /// </summary>
    private void HidePlayerBtn()
    {
        m_playerBuyBtn.gameObject.SetActive(false);
        m_playerGradingUnLock1.SetActive(false);
        m_playerGradingUnLock2.SetActive(false);
        m_playerGradingUnLock3.SetActive(false);
        m_playerGradingUnLock4.SetActive(false);
        m_playerUesBtn.gameObject.SetActive(false);
        m_useingPlayerImageObj.SetActive(false);
    }
    /// <summary>
    /// Boat counterpart of HidePlayerBtn, turning off every boat unlock control.
    /// </summary>
    private void HideBoatBtn()
    {
        m_boatBuyBtn.gameObject.SetActive(false);
        m_boatGradingUnLock1.SetActive(false);
        m_boatGradingUnLock2.SetActive(false);
        m_boatGradingUnLock3.SetActive(false);
        m_boatGradingUnLock4.SetActive(false);
        m_boatUesBtn.gameObject.SetActive(false);
        m_useingBoatImageObj.SetActive(false);
    }
    /// <summary>
    /// Casts a ray from the mouse position through the given camera. Returns true only when the
    /// nearest hit object's name equals _name; a miss gives false.
    /// </summary>
    private bool RayCheckHit(Camera _camera, string _name)
    {
        Ray pRay = _camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit pHit;
        if (Physics.Raycast(pRay, out pHit, float.MaxValue))
        {
            if (pHit.transform.name == _name)
            {
                return true;
            }
        }

        return false;
    }
}
