/*
 * Prop-selection popup under BG1. Btn hides it and MainPanel, shows MatchingPanel and logs an
 * InGame event. BtnReturn only hides it, leaving the panel beneath visible.
 */
using UnityEngine;

public class SelectPropPanel : UIBase
{
    private UIButton m_btn;
    private UIButton m_btnReturn;
    public override void Init()
    {
        base.Init();
        m_btn = transform.Find("BG1/Btn").gameObject.AddComponent<UIButton>();
        m_btn.OnBindEventClick(ClickBtn);
        m_btnReturn = transform.Find("BG1/BtnReturn").gameObject.AddComponent<UIButton>();
        m_btnReturn.OnBindEventClick(ClickBtn);
    }

    private void ClickBtn(GameObject _obj)
    {
        if (m_btn.gameObject == _obj)
        {
            // 选择完地图和道具后进入匹配界面
            Hide();
            // MainPanel is hidden here because this popup sits over it, and matching replaces
            // both.
            UIManage.Instance.GetPanel("MainPanel").Hide();
            UIManage.Instance.GetPanel("MatchingPanel").Show();

            SystemCaller.Instance.OnEvent("进入游戏", "InGame", "InGame");
        }
        else if (m_btnReturn.gameObject == _obj)
        {
            // 返回
            Hide();
        }
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    void Update()
    {

    }
}
