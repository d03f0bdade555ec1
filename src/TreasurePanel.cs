/*
 * Deals prop ids to the treasure slots each time the panel opens. Show refills a pool from
 * m_iAryPropID and gives each slot in m_lstItem a random entry drawn without replacement. It then
 * shows the return button and hides the ad button; the return button closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class TreasurePanel : UIBase {

    /// <summary>
    /// Assigned in the inspector; it must hold at most 9 items, the pool size, or a draw from the
    /// emptied pool throws.
    /// </summary>
    public List<TreasureItem> m_lstItem;

    /// <summary>
    /// Id 0 appears five times among nine entries, so the first draw yields 0 with chance 5/9.
    /// </summary>
    int[] m_iAryPropID = new int[] { 0, 0, 0, 0, 0, 1, 2, 3, 4 };
    UIButton m_btnReturn;
    UIButton m_btnAdv;
    List<int> m_lstRandPropID;

    public override void Init()
    {
        base.Init();
        m_btnReturn = transform.Find("BG1/BtnReturn").gameObject.AddComponent<UIButton>();
        m_btnReturn.OnBindEventClick(ClickBtn);
        m_btnAdv = transform.Find("BG1/BtnAdv").gameObject.AddComponent<UIButton>();
        m_btnAdv.OnBindEventClick(ClickBtn);

        m_lstRandPropID = new List<int>();
    }

    void ClickBtn(GameObject _obj)
    {
        if (m_btnReturn.gameObject == _obj)
        {
            Hide();
        }
        else if (m_btnAdv.gameObject == _obj)
        {

        }
    }

    public override void Show()
    {
        base.Show();
        // The pool is refilled on each Show, so earlier leftovers do not stay in it.
        m_lstRandPropID.Clear();
        for(int i = 0; i < m_iAryPropID.Length; i++)
        {
            m_lstRandPropID.Add(m_iAryPropID[i]);
        }

        for (int i = 0; i < m_lstItem.Count; i++)
        {
            // Random.Range with int arguments excludes the maximum, so index lies in [0, Count).
            int index = Random.Range(0, m_lstRandPropID.Count);
            m_lstItem[i].Init(m_lstRandPropID[index]);
            // Remove(value) drops the first equal entry rather than the one at index; equal ids
            // are interchangeable, so the draw is the same. Example: pool {0,0,1}, index 1 takes 0
            // and leaves {0,1}.
            m_lstRandPropID.Remove(m_lstRandPropID[index]);
        }

        m_btnReturn.gameObject.SetActive(true);
        m_btnAdv.gameObject.SetActive(false);
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void AdvCallBack()
    {

    }

	// Update is called once per frame
	void Update () {
		
	}
}
