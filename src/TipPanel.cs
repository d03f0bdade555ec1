/*
 * Shows a one-line message panel for three seconds. SetTextShow sets the text, re-enables the text
 * object and calls Show, which zeroes the timer. Update adds frame time and hides the panel at 3
 * s; Update stops while the panel is inactive, so the count restarts only through Show.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TipPanel : UIBase {

    Text m_text;
    float m_fTime;

    public override void Init()
    {
        base.Init();
        m_text = transform.Find("TextParent/Text").GetComponent<Text>();
    }

    public override void Show()
    {
        base.Show();
        //设置文字时间3秒倒计时，时间到了就关闭。
        m_fTime = 0;
    }

    public void SetTextShow(string _text)
    {
        m_text.text = _text;
        // Turning the object off and on again re-runs OnEnable on the text object's components,
        // even when a tip is already showing.
        m_text.gameObject.SetActive(false);
        m_text.gameObject.SetActive(true);
        Show();
    }

   


    public override void Hide()
    {
        base.Hide();
    }

    // Update is called once per frame
    void Update () {
        m_fTime += Time.deltaTime;
        // With m_fTime zeroed in Show, a new SetTextShow during a visible tip extends it to a full
        // 3 s again.
        if(m_fTime >= 3)
        {
            Hide();
        }
	}
}
