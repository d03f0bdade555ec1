/*
 * Reward popup that shows either a money gain or one item icon with its name on a shared BG1
 * frame. Init caches the child objects once, so it must run before any other call. Each ShowX
 * entry point first calls Show, which hides both the money block and the icon, and then turns on
 * only the part it needs. Item icons are loaded from Resources by a category prefix plus the id,
 * and names come from per-category tables indexed by that same id. Clicking BG1/Btn closes the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetPanel : UIBase {


    UIButton m_btn;

    private Text m_textMoney;

    private GameObject m_moneyObj;

    private GameObject m_bg1Obj;

    private RawImage m_iconImage;

    private Text m_textIconName;

    private RectTransform m_iconRT;


    /// <summary>
    /// Skin names indexed directly by skin id. ShowSkin reads index _id, so ids must lie in 0–12; a
    /// larger id throws IndexOutOfRangeException, and empty entries leave the name label blank.
    /// </summary>
    string[] m_strArySkinName = new string[]
    {
      string.Empty,
     "潜水镜",
        string.Empty,
        string.Empty,
        "小心心   ",
      "梦游",
        string.Empty,
        "牛仔裤",
        string.Empty,
        string.Empty,
        "狐狸",
        string.Empty,
        string.Empty
    };


    /// <summary>
    /// Boat names indexed by id, valid for 0–9, read by ShowBoat the same way the skin table is
    /// read.
    /// </summary>
    string[] m_strAryBoatName = new string[]
    {
     string.Empty,
     "粉红条纹",
     string.Empty,
     "清凉",
        string.Empty,
        "烈火鸟",
        "绿鹦鹉",
        string.Empty,
        "鲨鱼",
        string.Empty
    };

    /// <summary>
    /// Dance names indexed by id, valid for 0–9, read by ShowDance.
    /// </summary>
    string[] m_strAryDanceName = new string[]
    {
    string.Empty,
        "牛仔",
        "调和",
        "幻想曲",
        string.Empty,
        string.Empty,
        "自由",
        string.Empty,
        string.Empty,
        "古典"
    };



    public override void Init()
    {
        base.Init();

        m_btn = transform.Find("BG1/Btn").gameObject.AddComponent<UIButton>();
        m_btn.OnBindEventClick(ClickBtn);

        m_moneyObj = transform.Find("BG1/Money").gameObject;

        m_textMoney = m_moneyObj.transform.Find("Text").GetComponent<Text>();

        m_iconImage = transform.Find("BG1/Icon").GetComponent<RawImage>();

        m_textIconName = m_iconImage.transform.Find("Text").GetComponent<Text>();


        m_iconRT = m_iconImage.GetComponent<RectTransform>();

        m_bg1Obj = transform.Find("BG1").gameObject;

    }

    public override void Show()
    {
        base.Show();
        // Turning BG1 off and then on makes its children receive disable and enable again, even
        // when the panel was already visible.
        m_bg1Obj.SetActive(false);
        m_bg1Obj.SetActive(true);

        // Both optional blocks start hidden, so money or an icon from a previous call never shows
        // through.
        m_moneyObj.SetActive(false);


        m_iconImage.gameObject.SetActive(false);
    }

    public void ShowMoney(int _money)
    {
        Show();
        m_moneyObj.SetActive(true);
        m_textMoney.text = "+" + _money.ToString();
    }


    public void ShowSkin(int _id)
    {
        Show();
        m_iconImage.gameObject.SetActive(true);
        m_iconImage.texture = Resources.Load<Texture2D>("UIImage/ShopPanel/Skin" + _id);
        // SetNativeSize resets the icon to the texture's pixel size before it is scaled, so the
        // 1.3 factor never compounds across calls: a 100×80 texture always ends at 130×104.
        m_iconImage.SetNativeSize();

        m_iconRT.sizeDelta = m_iconRT.sizeDelta * 1.3f;
        m_textIconName.text = m_strArySkinName[_id];
    }

    public void ShowBoat(int _id)
    {
        Show();
        m_iconImage.gameObject.SetActive(true);
        m_iconImage.texture = Resources.Load<Texture2D>("UIImage/ShopPanel/Boat" + _id);
        m_iconImage.SetNativeSize();


        m_iconRT.sizeDelta = m_iconRT.sizeDelta * 1.3f;
        m_textIconName.text = m_strAryBoatName[_id];
    }


    public void ShowDance(int _id)
    {
        Show();
        m_iconImage.gameObject.SetActive(true);
        m_iconImage.texture = Resources.Load<Texture2D>("UIImage/ShopPanel/Dance" + _id);
        m_iconImage.SetNativeSize();


        m_iconRT.sizeDelta = m_iconRT.sizeDelta * 1.3f;
        m_textIconName.text = m_strAryDanceName[_id];
    }

    public void ShowProp(int _id)
    {
        Show();
        m_iconImage.gameObject.SetActive(true);
        m_iconImage.texture = Resources.Load<Texture2D>("UIImage/ShopPanel/Prop" + _id);
        m_iconImage.SetNativeSize();


        m_iconRT.sizeDelta = m_iconRT.sizeDelta * 1.3f;

        // Prop names are set here rather than taken from a table. For any id other than 1–3 the
        // label keeps whatever text the previous call left in it.
        switch(_id)
        {
            case (1):
                {
                    m_textIconName.text = "加速"; 
                }
                break;
            case (2):
                {
                     m_textIconName.text = "无敌伞";
                }
                break;
            case (3):
                {
                     m_textIconName.text = "护盾";
                }
                break;
        }
        
    }


    private void ClickBtn(GameObject _obj)
    {

        // The handler receives the clicked object, so it compares identity before closing.
        if (m_btn.gameObject == _obj)
        {
           
            Hide();
        }
    }


    public override void Hide()
    {

        base.Hide();

    }

    void Update()
    {


    }
}
