/*
 * Shop panel with three tab buttons that switch between the prop, skin and boat item groups, plus
 * a return button. Init finds the children, selects the prop tab and initializes the skin and boat
 * item lists. Show refreshes every item, calls ShowAdvTableScreen when IsAdvTableScreen returns 1,
 * and sends an event. ShowSkinUI and ShowBoatUI open the panel straight on the second or third
 * tab. Hide refreshes the main panel's selection, and Update copies the player's money into the
 * text each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class ShopPanel : UIBase
{
	private UIButton m_btnReturn;
	private Text m_textMoney;

	//道具父物体
	private GameObject m_propParentObj;
	//皮肤父物体
	private GameObject m_skinParentObj;
	//船父物体
	private GameObject m_boatParentObj;

	/// <summary>
	/// These public lists are filled from outside this class. Init calls Init on each entry, and
	/// Show calls ShowData on each.
	/// </summary>
	public List<ShopSkinItem> m_lstSkinItem;
	public List<ShopBoatItem> m_lstBoatItem;

	private UIButton m_btn1;
	private UIButton m_btn2;
	private UIButton m_btn3;

	private GameObject m_tipRollObj;

	#region UI基础接口
	public override void Init()
	{
		//事件
		base.Init();
		m_btnReturn = transform.Find("BtnReturn").gameObject.AddComponent<UIButton>();
		m_btnReturn.OnBindEventClick(ClickBtn);

		m_btn1 = transform.Find("BG1/Btn1").gameObject.AddComponent<UIButton>();
		m_btn1.OnBindEventClick(ClickBtn);
		// isScale is turned off on the three tab buttons only; the return button keeps its
		// default.
		m_btn1.isScale = false;

		m_btn2 = transform.Find("BG1/Btn2").gameObject.AddComponent<UIButton>();
		m_btn2.OnBindEventClick(ClickBtn);
		m_btn2.isScale = false;

		m_btn3 = transform.Find("BG1/Btn3").gameObject.AddComponent<UIButton>();
		m_btn3.OnBindEventClick(ClickBtn);
		m_btn3.isScale = false;

		m_textMoney = transform.Find("MoneyParent/Text").GetComponent<Text>();

		//处理UI
		ChangeBtn(m_btn1.transform, true);
		ChangeBtn(m_btn2.transform, false);
		ChangeBtn(m_btn3.transform, false);

		//处理父物体
		m_propParentObj = transform.Find("BG1/PropParent").gameObject;
		m_propParentObj.SetActive(true);
		m_skinParentObj = transform.Find("BG1/SkinParent").gameObject;
		m_skinParentObj.SetActive(false);
		m_boatParentObj = transform.Find("BG1/BoatParent").gameObject;
		m_boatParentObj.SetActive(false);
		
		// The Tip object is hidden on the prop tab and shown on the skin and boat tabs.
		m_tipRollObj = transform.Find("BG1/Tip").gameObject;
		m_tipRollObj.SetActive(false);

		//皮肤
		for (int i = 0; i < m_lstSkinItem.Count; i++)
		{
			m_lstSkinItem[i].Init();
		}

		//船
		for (int i = 0; i < m_lstBoatItem.Count; i++)
		{
			m_lstBoatItem[i].Init();
		}

	}

	public override void Show()
	{
		base.Show();

		for (int i = 0; i < m_lstSkinItem.Count; i++)
		{
			m_lstSkinItem[i].ShowData();
		}

		for (int i = 0; i < m_lstBoatItem.Count; i++)
		{
			m_lstBoatItem[i].ShowData();
		}
		if(SystemCaller.Instance.IsAdvTableScreen() == 1)
			SystemCaller.Instance.ShowAdvTableScreen ("1002");
		SystemCaller.Instance.OnEvent ( "商城-按钮点击" , "Shop_BtnClick" , "Shop_BtnClick");
	}

	public void ShowSkinUI()
	{
		// Show runs first, so item data is refreshed before the skin tab is selected.
		Show();

		//处理UI
		ChangeBtn(m_btn1.transform, false);
		ChangeBtn(m_btn2.transform, true);
		ChangeBtn(m_btn3.transform, false);

		//处理父物体
		m_propParentObj.SetActive(false);
		m_skinParentObj.SetActive(true);
		m_boatParentObj.SetActive(false);
		
		m_tipRollObj.SetActive(true);
	}

	public void ShowBoatUI()
	{
		Show();

		ChangeBtn(m_btn1.transform, false);
		ChangeBtn(m_btn2.transform, false);
		ChangeBtn(m_btn3.transform, true);


		m_propParentObj.SetActive(false);
		m_skinParentObj.SetActive(false);
		m_boatParentObj.SetActive(true);
		
		m_tipRollObj.SetActive(true);
	}

	public override void Hide()
	{
		// After hiding, the panel registered as MainPanel is fetched by name, cast to MainPanel
		// and told to refresh its selection.
		base.Hide();
		((MainPanel)UIManage.Instance.GetPanel("MainPanel")).RefreshSelect();
	}

	#region 按钮事件
	private void ClickBtn(GameObject _obj)
	{
		if (m_btnReturn.gameObject == _obj)
		{
			Hide();
		}
		else if (m_btn1.gameObject == _obj)
		{
			ChangeBtn(m_btn1.transform, true);
			ChangeBtn(m_btn2.transform, false);
			ChangeBtn(m_btn3.transform, false);

			m_propParentObj.SetActive(true);
			m_skinParentObj.SetActive(false);
			m_boatParentObj.SetActive(false);

			m_tipRollObj.SetActive(false);
		}
		else if (m_btn2.gameObject == _obj)
		{
			ChangeBtn(m_btn1.transform, false);
			ChangeBtn(m_btn2.transform, true);
			ChangeBtn(m_btn3.transform, false);

			m_propParentObj.SetActive(false);
			m_skinParentObj.SetActive(true);
			m_boatParentObj.SetActive(false);

			m_tipRollObj.SetActive(true);
		}
		else if (m_btn3.gameObject == _obj)
		{
			ChangeBtn(m_btn1.transform, false);
			ChangeBtn(m_btn2.transform, false);
			ChangeBtn(m_btn3.transform, true);

			m_propParentObj.SetActive(false);
			m_skinParentObj.SetActive(false);
			m_boatParentObj.SetActive(true);

			m_tipRollObj.SetActive(true);
		}
	}

	/// <summary>
	/// Each tab has children named 1 and 2. Child 1 is shown when the tab is not selected, and
	/// child 2 when it is; for example, ChangeBtn(t, true) hides 1 and shows 2.
	/// </summary>
	private void ChangeBtn(Transform _btnTran, bool _open)
	{
		_btnTran.Find("1").gameObject.SetActive(!_open);
		_btnTran.Find("2").gameObject.SetActive(_open);
	}
	#endregion
	#endregion

	#region UI内部逻辑//
	private void Update()
	{
		// The money text is rewritten every frame, so it follows pMoney without needing a change
		// notification.
		m_textMoney.text = PlayerData.Instance.pMoney.ToString();
	}
	#endregion
}
