/*
 * Shows the dance selection screen. Init wires the return button, the money text and the
 * inspector-assigned dance items. Show rebuilds a 3D preview of the current skin under the "3D"
 * node and refreshes every item. Update mirrors the saved money and fires the dance animation
 * whenever the saved dance number changes. Init must run before Show and Update, which use the
 * fields it fills.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class DancePanel : UIBase
{
    private UIButton m_btnReturn;

    private Transform m_3dTrans;

    private Text m_textMoney;

    private GameObject m_playeroObj;
    private Animator m_anim;

    private int m_iCurDanceID;

    /// <summary>
    /// Assigned in the inspector. Init and Show walk it in list order.
    /// </summary>
    public List<DancePanelItem> m_lstDanceItem;

    public override void Init()
    {
        base.Init();
        
        m_btnReturn = transform.Find("BtnReturn").gameObject.AddComponent<UIButton>();
        m_btnReturn.OnBindEventClick(ClickBtn);

        m_textMoney = transform.Find("MoneyParent/Text").GetComponent<Text>();

        m_3dTrans = transform.Find("3D");

        for (int i = 0; i < m_lstDanceItem.Count; i++)
        {
            m_lstDanceItem[i].Init();
        }
    }

    private void ClickBtn(GameObject _obj)
    {
        if (m_btnReturn.gameObject == _obj)
        {
            Hide();
            UIManage.Instance.GetPanel("MainPanel").Show();
        }
    }

    public override void Show()
    {
        base.Show();

        // Destroying the previous preview first leaves only one model after repeated Show calls.
        if (m_playeroObj != null)
        {
            Destroy(m_playeroObj);
        }

        m_playeroObj = UIShowPlayerMgr.Instance.CreatePlayer(PlayerData.Instance.pSkin);
        m_playeroObj.transform.SetParent(m_3dTrans);
        m_playeroObj.transform.localScale = Vector3.one;
        m_playeroObj.transform.localPosition = Vector3.zero;
        m_anim = m_playeroObj.transform.GetChild(0).GetComponent<Animator>();
        
        // -1 matches no saved dance, so the first Update after Show always fires the trigger.
        m_iCurDanceID = -1;
        for (int i = 0; i < m_lstDanceItem.Count; i++)
        {
            m_lstDanceItem[i].ShowData();
        }

        SEHAudioManager.Instance.StopBackground();
        SEHAudioManager.Instance.PlayAudio("Bgm_Dance", true, true, AudioType.BgMusic);

        if (SystemCaller.Instance.IsAdvTableScreen() == 1)
        {
            SystemCaller.Instance.ShowAdvTableScreen("1001");
        }
    }

    public override void Hide()
    {
        base.Hide();
    }

    private void Update()
    {
        m_textMoney.text = PlayerData.Instance.pMoney.ToString();

        int ID = PlayerData.Instance.pDance;
        if (m_iCurDanceID != ID)
        {
            m_iCurDanceID = ID;
            // The trigger name is "Dance" plus the saved number, so pDance 3 fires "Dance3".
            // DancePanelItem.Use stores id + 1 in pDance.
            m_anim.SetTrigger("Dance" + m_iCurDanceID);
        }
    }
}
