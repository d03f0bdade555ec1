/*
 * Grading screen that pages through five tiers with left and right buttons and shows the player's
 * score. The clicks only change m_iMoveID. Update reads that value every frame, eases the icon
 * strip and the award strip toward the matching page, and shows or hides the obtained mark by
 * comparing the page with the player's current tier.
 */
using UnityEngine;
using UnityEngine.UI;

public class GradingPanel : UIBase {

    private UIButton m_btnReturn;

    private UIButton m_btnL;

    private UIButton m_btnR;

    private Text m_textScore;

    /// <summary>
    /// Current page index, kept within 0–4 by the button handlers, so pressing left on page 0 or
    /// right on page 4 has no effect.
    /// </summary>
    private int m_iMoveID;

    private RectTransform m_iconParentRT;


    private RectTransform m_awardParentRT;

    private GameObject m_imageGetObj;

    public override void Init()
    {
        base.Init();

        m_btnReturn = transform.Find("BtnReturn").gameObject.AddComponent<UIButton>();
        m_btnReturn.OnBindEventClick(ClickBtn);

        m_btnL = transform.Find("BG/BtnL").gameObject.AddComponent<UIButton>();
        m_btnL.OnBindEventClick(ClickBtn);

        m_btnR = transform.Find("BG/BtnR").gameObject.AddComponent<UIButton>();
        m_btnR.OnBindEventClick(ClickBtn);

        m_textScore = transform.Find("TextScore").GetComponent<Text>();


        m_imageGetObj = transform.Find("BG1/ImageGet").gameObject;




        m_iconParentRT = transform.Find("BG/IconParent").GetComponent<RectTransform>();
      
        m_awardParentRT = transform.Find("BG1/AwardParent").GetComponent<RectTransform>();

    }


    private void ClickBtn(GameObject _obj)
    {
        if (m_btnReturn.gameObject == _obj)
        {
            Hide();
        }
        else if (m_btnL.gameObject == _obj)
        {
            m_iMoveID--;
            if (m_iMoveID <= 0)
            {
                m_iMoveID = 0;
            }
        }
        else if (m_btnR.gameObject == _obj)
        {
            m_iMoveID++;

            if (m_iMoveID >= 4)
            {
                m_iMoveID = 4;
            }
        }

    }

    public override void Show()
    {
        base.Show();

        // 跟踪
        if (SystemCaller.Instance.IsAdvTableScreen() == 1)
        {
            SystemCaller.Instance.ShowAdvTableScreen("1003");
        }
    }

    public override void Hide()
    {

        base.Hide();
    }

    // Update is called once per frame
    void Update()
    {


        // The score text is rebuilt every frame, so changes to pGradingScore appear without
        // calling Show again.
        m_textScore.text = "我的积分 " + PlayerData.Instance.pGradingScore.ToString();


        // Each page is 900 units wide, so page 2 targets x = -1800. Lerping by deltaTime×5 closes
        // that fraction of the remaining gap each frame, which gives an easing slide instead of a
        // jump. The icon strip keeps y at 82.7 while the award strip keeps y at 0.
        m_iconParentRT.localPosition = Vector3.Lerp(m_iconParentRT.localPosition, new Vector3(m_iMoveID * -900, 82.7f, 0), Time.deltaTime * 5);

        m_awardParentRT.localPosition = Vector3.Lerp(m_awardParentRT.localPosition, new Vector3(m_iMoveID * -900, 0, 0), Time.deltaTime * 5);


        // 已达到的段位显示已获得标记
        if (PlayerData.Instance.pGrading >= m_iMoveID)
        {
            m_imageGetObj.SetActive(true);
        }
        else
        {
            m_imageGetObj.SetActive(false);
        }

    }
}
