using UnityEngine;

/// <summary>
/// Asks before quitting; shown by the back key when the native side does not quit itself.
/// </summary>
public class ExitPanel : UIBase
{
    private UIButton m_btnQuit;
    private UIButton m_btnCancel;

    public override void Init()
    {
        base.Init();
        m_btnQuit = transform.Find("BG1/BtnQuit").gameObject.AddComponent<UIButton>();
        m_btnQuit.OnBindEventClick(ClickBtn);
        m_btnCancel = transform.Find("BG1/BtnCancel").gameObject.AddComponent<UIButton>();
        m_btnCancel.OnBindEventClick(ClickBtn);
    }

    private void ClickBtn(GameObject _obj)
    {
        if (m_btnQuit.gameObject == _obj)
        {
            SystemCaller.Instance.QuitGame();
            Application.Quit();
        }
        else if (m_btnCancel.gameObject == _obj)
        {
            Hide();
        }
    }
}
