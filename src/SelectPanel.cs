/*
 * Level-select screen whose only wired control, BtnReturn, hides this panel and shows MainPanel.
 */
using UnityEngine;

public class SelectPanel : UIBase
{
    private UIButton m_btnReturn;
    public override void Init()
    {
        base.Init();
        m_btnReturn = transform.Find("BtnReturn").gameObject.AddComponent<UIButton>();
        m_btnReturn.OnBindEventClick(ClickBtn);
    }

    private void ClickBtn(GameObject _obj)
    {
        if (m_btnReturn.gameObject == _obj)
        {
            // 返回
            Hide();
            UIManage.Instance.GetPanel("MainPanel").Show();
        }
    }

    void Update()
    {

    }
}
