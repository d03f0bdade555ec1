/*
 * Holds the UI as a lazily created plain-class singleton. The constructor instantiates the
 * UICamera and EventSystem prefabs from Resources and keeps them across scene loads; panels are
 * parented under the camera's first child canvas and kept in a dictionary keyed by name.
 * GetLoadPanel creates the loading panel synchronously, and it must exist before ILoadResPanel, a
 * coroutine that loads the other panels asynchronously and feeds 50 percent of progress into that
 * loading panel. GetPanel looks panels up, ResetParent re-attaches them for UIBase.Show, and
 * ClearUI destroys all of them.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIManage
{
    private Camera m_camera2D;
    private Canvas m_canvas;
    /// <summary>
    /// Prefix relative to a Resources folder, so panel "TipPanel" loads from "UI/TipPanel".
    /// </summary>
    private string m_strPath = @"UI/";
    /// <summary>
    /// Each key is also the panel's gameObject.name, which UIBase.Show relies on to find the panel
    /// again.
    /// </summary>
    private Dictionary<string, UIBase> m_dicUIBase;
    private RectTransform m_canvasRT;

    //单例
    private static UIManage mInstance = null;
    public static UIManage Instance
    {
        get
        {
            // The first access runs the constructor, so it instantiates the camera and EventSystem
            // prefabs at that moment.
            if(mInstance == null)
            {
                mInstance = new UIManage();
            }

            return mInstance;
        }
    }

    public Camera pCamera2D
    {
        get
        {
            return m_camera2D;
        }
    }

    public Canvas pCanvas
    {
        get
        {
            return m_canvas;
        }
    }

    public RectTransform pCanvasRT
    {
        get
        {
            return m_canvasRT;
        }
    }

    public UIManage()
    {
        //加载UICamera
        GameObject camera2D = GameObject.Instantiate(Resources.Load("UI/UICamera")) as GameObject;
        camera2D.name = "UICamera";
        camera2D.transform.position = new Vector3(0, 100, 0);
        m_camera2D = camera2D.GetComponent<Camera>();
        GameObject.DontDestroyOnLoad(m_camera2D.gameObject);

        m_dicUIBase = new Dictionary<string, UIBase>();
        // The camera prefab must have the Canvas as its first child; ResetParent also relies on
        // that child.
        m_canvas = m_camera2D.transform.GetChild(0).GetComponent<Canvas>();
        m_canvasRT = m_canvas.GetComponent<RectTransform>();

        //加载EventSystem
        GameObject eventSystem = GameObject.Instantiate(Resources.Load("UI/EventSystem")) as GameObject;
        GameObject.DontDestroyOnLoad(eventSystem);
    }

    public IEnumerator ILoadResPanel(List<string> _lstUIName)
    {
        // With an empty list this adds the full 50 at once; the float division below then gives
        // infinity without throwing, and the loop ends at once because 0 of 0 requests counts as
        // finished.
        if(_lstUIName.Count ==0)
        {
            ((LoadingPanel)GetPanel("LoadingPanel")).AddFillAmount(50);
        }

        int iFinsihCount = 0;
        // Example: four panels give 12.5 each, adding up to 50 once all are placed.
        float fFillAmount = 50f / _lstUIName.Count;
        List<ResourceRequest> lstResourceRequest = new List<ResourceRequest>();
        for(int i = 0;i< _lstUIName.Count; i++)
        {
            // All requests start before any waiting, so the loads run together.
            lstResourceRequest.Add(Resources.LoadAsync(m_strPath + _lstUIName[i]));
        }

        //等待加载完成
        while (true)
        {
            // Reset each pass because every request is counted again each frame until all report
            // done.
            iFinsihCount = 0;
            foreach (ResourceRequest request in lstResourceRequest)
            {
                if (request.isDone)
                {
                    iFinsihCount++;
                }
            }
            
            if(iFinsihCount >= lstResourceRequest.Count)
            {
                for(int i = 0; i < lstResourceRequest.Count; i++)
                {
                    // Panels are created in list order only after every load is done; a name with
                    // no prefab under Resources/UI leaves asset null and Instantiate fails.
                    GameObject gameObj = GameObject.Instantiate(lstResourceRequest[i].asset) as GameObject;
                    gameObj.name = _lstUIName[i];
                    gameObj.transform.SetParent(m_canvas.transform);
                    RectTransform rt = gameObj.GetComponent<RectTransform>();
                    rt.anchoredPosition3D = Vector3.zero;
                    // With stretch anchors in the prefab, a zero sizeDelta makes the panel fill
                    // the canvas.
                    rt.sizeDelta = new Vector2(0, 0);
                    gameObj.transform.localScale = Vector3.one;
                    UIBase uib = gameObj.GetComponent<UIBase>();
                    uib.Init();
                    // Init runs first, then the panel starts hidden until its Show is called.
                    gameObj.SetActive(false);
                    // Dictionary.Add throws on a name already registered, such as LoadingPanel or
                    // a list loaded twice.
                    m_dicUIBase.Add(_lstUIName[i], uib);
                    // Yielding here spreads the instantiation over frames, one panel per frame,
                    // with progress added after each.
                    yield return 0;
                    ((LoadingPanel)GetPanel("LoadingPanel")).AddFillAmount(fFillAmount);
                }
                yield break;
            }
            else
            {
                yield return 0;
            }
        }
    }

    //获取UIBase;
    public UIBase GetPanel(string _uiName)
    {
        if (m_dicUIBase.ContainsKey(_uiName))
        {
            return m_dicUIBase[_uiName];
        }
        else
        {
            return null;
        }
    }

    //获取加载界面
    public UIBase GetLoadPanel(string _uiName = "LoadingPanel")
    {
        // Loads synchronously only on the first call for a name; later calls return the cached
        // panel.
        if (!m_dicUIBase.ContainsKey(_uiName))
        {
            Object tempPrefab = Resources.Load(m_strPath + _uiName);
            if (tempPrefab == null)
                return null;

			// If the cached camera has been destroyed, it is found again by the name the
			// constructor gave it.
			if (m_camera2D == null) {
				m_camera2D = GameObject.Find ("UICamera").GetComponent<Camera> ();
			}
			GameObject gameObj = GameObject.Instantiate(tempPrefab) as GameObject;
			gameObj.name = _uiName;
			gameObj.transform.SetParent (m_canvas.transform);
			RectTransform rt = gameObj.GetComponent<RectTransform> ();
			rt.anchoredPosition3D = Vector3.zero;
			rt.sizeDelta = new Vector2 (0, 0);
			gameObj.transform.localScale = Vector3.one;
			UIBase uib = gameObj.GetComponent<UIBase> ();
			uib.Init ();
			// Unlike ILoadResPanel, this leaves the panel in the prefab's active state instead of
			// hiding it.
			m_dicUIBase.Add (_uiName, uib);


            return uib;
        }
        else
        {
            return m_dicUIBase[_uiName];
        }
    }

    public T Get<T>(string _uiName)
    {
        return default(T);
    }

    public void ResetParent(string _uiName)
    {
        // Detaching and re-attaching makes the panel the last child, so UGUI draws it above its
        // siblings; an unregistered name throws KeyNotFoundException.
        m_dicUIBase[_uiName].transform.SetParent(null);
        m_dicUIBase[_uiName].transform.SetParent(m_camera2D.transform.GetChild(0));
        RectTransform rt = m_dicUIBase[_uiName].GetComponent<RectTransform>();
        rt.anchoredPosition3D = Vector3.zero;
        rt.sizeDelta = new Vector2(0, 0);
    }

    public void ClearUI()
    {
        foreach (UIBase _uibase in m_dicUIBase.Values)
        {
            // Destroy takes effect at the end of the frame, but clearing the dictionary right away
            // lets the same names be loaded again.
            GameObject.Destroy(_uibase.gameObject);
        }
        m_dicUIBase.Clear();
    }

}
