/*
 * Loading screen that loads GameScene asynchronously and drives a progress bar counted in units
 * from 0 to 100. Show resets progress, adds 20, and starts two coroutines. The scene coroutine
 * adds 10 when the load finishes. The resource coroutine waits until the displayed progress
 * reaches 80 and then adds the final 20. Update moves the displayed value toward the target and,
 * at 100, hides this panel and shows MainPanel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LoadingPanel : UIBase
{
    AsyncOperation m_asyncOperation;

    private Image m_imageProgress;

    private float m_fFillAmount;

    private float m_fCurFillAmount;

    private GameObject m_zgObj;

    /// <summary>
    /// True from Init until CloseLoadUI is called. It decides whether Show reloads the list of UI
    /// panels or takes the scene-switch path.
    /// </summary>
    private bool m_bIsLoadUI;


    public override void Init()
    {
        base.Init();
        m_imageProgress = transform.Find("ImageProgress").GetComponent<Image>();

        m_zgObj = transform.Find("zg").gameObject;

        m_bIsLoadUI = true;
    }

    public override void Show()
    {
        base.Show();

        m_fCurFillAmount = 0;
        m_fFillAmount = 0;
        m_imageProgress.fillAmount = 0;
        AddFillAmount(20);

        StartCoroutine(ILoadLevel());
        StartCoroutine(ILoadRes());


        // 重新加载UI
        if (m_bIsLoadUI == true)
        {
            m_zgObj.SetActive(true);

            List<string> lstUIName = new List<string>
            {
                "MainPanel",
                "GamePanel",
                "RevivePanel",
                "EndPanel",
                "MatchingPanel",
                "SettingPanel",
                "GradingTipPanel",
                "ShopPanel",
                "TipPanel",
                "TreasurePanel",
                "DancePanel",
                "GradingPanel",
                "GetPanel",
                "SelectPropPanel",
                "ExitPanel",
                "AdvBGPanel"
            };


            StartCoroutine(UIManage.Instance.ILoadResPanel(lstUIName));
        }
        else // 切换场景
        {
            m_zgObj.SetActive(false);
            // On this path the targets add up to 20 + 50 + 10 = 80. That is the threshold ILoadRes
            // waits for before adding the last 20 to reach 100.
            AddFillAmount(50);
        }

    }

    // 加载场景UI资源
    IEnumerator ILoadRes()
    {

        while (true)
        {
            if (m_fCurFillAmount >= 80)
            {
                AddFillAmount(20);
                break;
            }

            yield return 0;
        }
    }

    // 加载场景
    IEnumerator ILoadLevel()
    {

        m_asyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("GameScene");

        while (true)
        {
            if (m_asyncOperation.isDone == true)
            {
                AddFillAmount(10);


                // 场景加载完毕后加载音频资源
                SEHAudioManager.Instance.AdvanceResLoad();
                break;
            }
            yield return 0;
        }

    }


    // 关闭重新加载UI
    public void CloseLoadUI()
    {
        m_bIsLoadUI = false;
    }

    // 设置加载完成值
    private void SetFillAmount(float _value)
    {
        m_fFillAmount = _value;
    }


    // 追加加载值
    public void AddFillAmount(float _value)
    {
        m_fFillAmount += _value;
    }

    public override void Hide()
    {

        base.Hide();
    }

    void Update()
    {

        if (m_fCurFillAmount < m_fFillAmount)
        {
            // Displayed progress rises one unit per frame, so the bar needs at least 100 frames to
            // fill even if loading finishes sooner.
            m_fCurFillAmount += 1;
        }


        // fillAmount takes values from 0 to 1, so the 0–100 counter is divided by 100.
        m_imageProgress.fillAmount = m_fCurFillAmount / 100;

        if (m_fCurFillAmount >= 100)
        {
            Hide();

            UIManage.Instance.GetPanel("MainPanel").Show();
        }
    }
}
