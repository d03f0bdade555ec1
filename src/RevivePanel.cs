/*
 * Offers a timed revive after the player loses. Show restarts the countdown, dresses the preview
 * model in the saved skin and rebuilds the saved boat under it. Update ticks the countdown, spins
 * the model and, when time runs out, hides this panel, shows EndPanel and clears the pause flag.
 * The revive button either hands off to a platform ad or calls AdvCallBack at once; AdvCallBack
 * hides this panel, restores the player on GamePanel, revives the player and resets AI positions.
 */
using UnityEngine;
using UnityEngine.UI;

public class RevivePanel : UIBase
{
    private UIButton m_reviveBtn; // 复活按钮
    private UIButton m_closeBtn; // 关闭按钮
    private Text m_textTime; // 剩余时间文本
    private float m_fTime; // 剩余时间
    private Transform m_3dModel;
    private PlayerChange m_playerChange;
    private GameObject m_boatObj;
    public override void Init()
    {
        base.Init();
        m_reviveBtn = transform.Find("ReviveBtn").gameObject.AddComponent<UIButton>();
        m_closeBtn = transform.Find("CloseBtn").gameObject.AddComponent<UIButton>();
        m_reviveBtn.OnBindEventClick(ClickBtn);
        m_closeBtn.OnBindEventClick(ClickBtn);
        m_textTime = transform.Find("TextTime").GetComponent<Text>();
        m_3dModel = transform.Find("3D/Model");
        m_playerChange = m_3dModel.transform.Find("PlayerLevel1").GetComponent<PlayerChange>();
    }

    public override void Show()
    {
        base.Show();
        // The display truncates, so 11 shows only until the first frame's delta is subtracted,
        // then 10 counting down to 0.
        m_fTime = 11;
        m_playerChange.ChangeSkin(PlayerData.Instance.pSkin);
        // Without destroying the boat from an earlier showing, each Show would add another boat
        // under the model.
        if (m_boatObj != null)
        {
            GameObject.Destroy(m_boatObj);
        }
        m_boatObj = PlayerCreateMgr.Instance.CreateBoat(PlayerData.Instance.pBoat);
        m_boatObj.transform.SetParent(m_3dModel);
        m_boatObj.transform.localEulerAngles = new Vector3(0, 270, 0);
        m_boatObj.transform.localPosition = new Vector3(0, -3.12f, 0);
        // Only direct children get the layer; the boat root and deeper descendants keep theirs.
        for (int i = 0; i < m_boatObj.transform.childCount; i++)
        {
            m_boatObj.transform.GetChild(i).gameObject.layer = 15;
        }
    }
    public override void Hide()
    {
        base.Hide();
    }
    private void ClickBtn(GameObject _obj)
    {
        // 复活
        if (m_reviveBtn.gameObject == _obj)
        {
            // When this returns 1, revival waits for AdvCallBack to be invoked after the ad;
            // otherwise it happens immediately.
            if (SystemCaller.Instance.IsAdvCallBack() == 1)
                // 调用Android广告
                SystemCaller.Instance.ShowAdvCallBack("1001");
            else
                AdvCallBack();

        }
        // 关闭
        else if (m_closeBtn.gameObject == _obj)
        {
            // Giving up takes the same route as the countdown ending, plus an analytics event.
            Hide();
            UIManage.Instance.GetPanel("EndPanel").Show();
            GlobalMgr.Instance.pPause = false;

            SystemCaller.Instance.OnEvent("死亡复活-“放弃”按钮点击", "Revive_CloseClick", "Revive_CloseClick");
        }
    }

    // 输掉看广告后回调并复活
    public void AdvCallBack()
    {
        // Names are restored on GamePanel before it is shown, then the player is revived and AI
        // positions reset.
        Hide();
        (UIManage.Instance.GetPanel("GamePanel") as GamePanel).ResurgencePlayerNameItem(PlayerCreateMgr.Instance.pPlayer);
        UIManage.Instance.GetPanel("GamePanel").Show();
        PlayerCreateMgr.Instance.pPlayer.Resurgence();
        PlayerCreateMgr.Instance.ResetAiPos();

        SystemCaller.Instance.OnEvent("死亡复活-广告按钮点击", "Revive_AdsClick", "Revive_AdsClick");
    }

    void Update()
    {
        // The text is written before subtracting, so each frame shows the time left at frame
        // start.
        m_textTime.text = ((int)m_fTime).ToString();
        m_fTime -= Time.deltaTime;
        m_3dModel.Rotate(Vector3.up * 80 * Time.deltaTime);
        if (m_fTime <= 0)
        {
            m_fTime = 0;
            // 倒计时结束不复活
            Hide();
            UIManage.Instance.GetPanel("EndPanel").Show();
            GlobalMgr.Instance.pPause = false;
        }
    }
}
