/*
 * Attaches a UIButton to the child Btn on Start and routes its clicks to ClickBtn, which does
 * nothing.
 */
using UnityEngine;

public class SelectItem : MonoBehaviour
{
    public int m_iLevelID; // 关卡ID
    public SelectPanel m_selectPanel;
    private UIButton m_btn;
    void Start()
    {
        m_btn = transform.Find("Btn").gameObject.AddComponent<UIButton>();
        m_btn.OnBindEventClick(ClickBtn);
    }

    private void ClickBtn(GameObject _obj)
    {
    }

    void Update()
    {

    }
}
