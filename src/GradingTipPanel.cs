/*
 * Timed banner announcing a tier change. Show resets the timer and hides both variants.
 * ShowUpGrading or ShowDownGrading then displays one variant with the tier image and logs a
 * tracking event. Update hides the panel once 3.5 seconds have accumulated.
 */
using UnityEngine;
using UnityEngine.UI;

public class GradingTipPanel : UIBase
{

    private float m_fTime;


    private GameObject m_upObj;

    private GameObject m_downObj;

    private RawImage m_upImage;

    private RawImage m_downImage;

    public override void Init()
    {
        base.Init();

        m_upObj = transform.Find("Up").gameObject;
        m_downObj = transform.Find("Down").gameObject;
        m_upImage = m_upObj.transform.Find("RawImage").GetComponent<RawImage>();
        m_downImage = m_downObj.transform.Find("RawImage").GetComponent<RawImage>();
    }


    public override void Show()
    {
        base.Show();

        // Zeroing the timer here gives each new banner the full 3.5 seconds; a second call would
        // otherwise start at the old value and close at once.
        m_fTime = 0;

        m_upObj.SetActive(false);
        m_downObj.SetActive(false);
    }

    // 显示升段数
    public void ShowUpGrading()
    {
        Show();
        // The image path uses the current pGrading in PlayerData, so the new tier must already be
        // stored when this is called.
        m_upImage.texture = Resources.Load<Texture2D>("UIImage/Grading/" + PlayerData.Instance.pGrading);
        m_upObj.SetActive(true);

        // 跟踪
        SystemCaller.Instance.OnEvent("段位升级次数", "UpGrading", "UpGrading");

    }


    // 显示降段数
    public void ShowDownGrading()
    {
        Show();
        m_downImage.texture = Resources.Load<Texture2D>("UIImage/Grading/" + PlayerData.Instance.pGrading);
        m_downObj.SetActive(true);

        // 跟踪
        SystemCaller.Instance.OnEvent("段位降级次数", "DownGrading", "DownGrading");
    }
    public override void Hide()
    {
        base.Hide();

    }

    void Update()
    {
        m_fTime += Time.deltaTime;

        if (m_fTime >= 3.5f) { Hide(); }
    }
}
