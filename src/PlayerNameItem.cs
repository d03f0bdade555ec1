using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Name tag that follows a player on screen, showing name, level and team size, and hides itself
/// once the player is dead.
/// </summary>
public class PlayerNameItem : MonoBehaviour
{
    public Text m_nameText;

    public Text m_levelText;

    public Text m_peopleText;

    public GameObject m_firstImageObj;

    public PlayerBase m_playerBase = null;

    public GamePanel m_gamePanel = null;

    private RectTransform m_gamePanelRT = null;

    private RectTransform m_rectTrans = null;


	// Use this for initialization
    void Start()
    {

        m_gamePanelRT = m_gamePanel.GetComponent<RectTransform>();

        m_rectTrans = GetComponent<RectTransform>();

       
        ActiveFirst(false);



        // The name is set once in Start, so a later rename is not shown. m_playerBase must be
        // assigned before Start, even though Update checks for null.
        m_nameText.text =  m_playerBase.GetPlayerName();


	}
	
	// Update is called once per frame
	void Update () {

        if (m_playerBase == null) { return; }

        m_peopleText.text = "队员 " + m_playerBase.GetPeopleCount();

        m_levelText.text = "Lv" + m_playerBase.GetLevel();


        // 世界坐标转为ui坐标
        // The player is projected by the game camera, then converted into the game panel's space
        // through the UI camera. Using one camera for both steps would misplace the tag.
        Vector2 pos = WorldToUIPos(CameraMgr.Instance.pCamera, m_playerBase.GetNamePoint());

        m_rectTrans.anchoredPosition3D = new Vector3(pos.x,pos.y,0.0f);


        // Once deactivated, Update stops, so the tag does not come back by itself if the player
        // revives.
        if (m_playerBase.IsDead() == true) { this.gameObject.SetActive(false); }

	}


    // 返回玩家唯一编号
    public int GetPlayerSoleID()
    {
        return m_playerBase.GetSoleID();
    }

    // 显示/隐藏排名第一图片
    public void ActiveFirst(bool _active)
    {
        m_firstImageObj.SetActive(_active);
    }

    // 世界坐标转为ui坐标
    private Vector2 WorldToUIPos( Camera _camera, Vector3 _worldPos)
    {
        // 世界坐标转屏幕坐标
        Vector2 tempPos = _camera.WorldToScreenPoint(_worldPos);
        
        
        // 屏幕坐标转为ui坐标
        Vector2 pos = new Vector2();
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_gamePanelRT, tempPos, UIManage.Instance.pCamera2D, out pos);

        return pos;
    }
}
