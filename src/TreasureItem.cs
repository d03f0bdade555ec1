/*
 * Drives one treasure slot that starts closed and opens on its first click. Init, called by
 * TreasurePanel on each Show, records a prop id and resets the slot to locked with the icon
 * hidden. A click then reveals the icon and hides the lock once.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

public class TreasureItem : MonoBehaviour {

    UIButton m_btn;
    RawImage m_imageIcon;
    GameObject m_lockObj;
    bool m_bLock;
    int m_iPropID;

    private void Awake()
    {
        m_btn = gameObject.AddComponent<UIButton>();
        m_btn.OnBindEventClick(ClickBtn);
        m_imageIcon = transform.Find("Icon").GetComponent<RawImage>();
        m_lockObj = transform.Find("Lock").gameObject;
    }

    /// <summary>
    /// Uses the icon and lock found in Awake, so Awake must run before this.
    /// </summary>
    public void Init(int _propID)
    {
        m_bLock = false;
        m_imageIcon.gameObject.SetActive(false);
        m_lockObj.SetActive(true);
        m_iPropID = _propID;
    }

	void ClickBtn(GameObject _obj)
    {
        // m_bLock is true once the slot has been opened, so repeat clicks return early until Init
        // resets it.
        if (m_bLock == true)
            return;

        m_imageIcon.gameObject.SetActive(true);
        m_lockObj.SetActive(false);
        m_bLock = true;
    }

	// Update is called once per frame
	void Update () {
		
	}
}
