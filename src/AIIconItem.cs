/*
 * Keeps an icon for one player pinned to the game panel. Each frame it maps the player's world
 * position through the scene camera into the panel's local space and hides the indicator object
 * while that position lies inside a fixed box. It then clamps the icon to the box edge and
 * deactivates itself once the player is dead. GamePanel sets both public references right after
 * cloning, and Start reads both.
 */
using UnityEngine;
using UnityEngine.UI;

public class AIIconItem : MonoBehaviour
{
    public GameObject m_showObj;
    public RectTransform m_dirRT;
    public RawImage m_iconImage;

    public PlayerBase m_playerBase;
    public GamePanel m_gamePanel;

    private RectTransform m_gamePanelRT;
    private RectTransform m_rectTrans;

    private void Start()
    {
        // Cached so that WorldToUIPos can convert into the panel's local space every frame.
        m_gamePanelRT = m_gamePanel.GetComponent<RectTransform>();
        m_rectTrans = GetComponent<RectTransform>();

        // The texture is picked by appending the skin ID to a resource path. For example, skin 3
        // loads "UIImage/GamePanel/aiIcon3".
        m_iconImage.texture = Resources.Load<Texture2D>("UIImage/GamePanel/aiIcon" + m_playerBase.GetSkinID());
    }

    private void Update()
    {
        if (m_playerBase == null)
        {
            return;
        }

        Vector2 pos = WorldToUIPos(CameraMgr.Instance.pCamera, m_playerBase.transform.position);

        // 是否在屏幕内
        if(pos.x >= -420 && pos.x <= 420 && 
            pos.y >= -770 && pos.y <= 770)
        {
            m_showObj.SetActive(false);
        }
        else
        {
            m_showObj.SetActive(true);
        }


        // Clamping keeps the icon on the box edge nearest the player. For example, (600, 100)
        // becomes (420, 100).
        if (pos.x > 420)
        {
            pos.x = 420;
        }
        if (pos.x < -420)
        {
            pos.x = -420;
        }
        if (pos.y > 770)
        {
            pos.y = 770;
        }
        if (pos.y < -770)
        {
            pos.y = -770;
        }

        m_rectTrans.anchoredPosition3D = new Vector3(pos.x, pos.y, 0);

        // 角色死亡隐藏自己
        if(m_playerBase.IsDead())
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Projects the world position to screen pixels with the scene camera. It then converts those
    /// pixels to panel-local coordinates, passing the UI camera as the one rendering the panel.
    /// </summary>
    private Vector2 WorldToUIPos(Camera _camera, Vector3 _worldPos)
    {
        Vector2 viewpos = _camera.WorldToScreenPoint(_worldPos);
        Vector2 uipos;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_gamePanelRT,
            viewpos, UIManage.Instance.pCamera2D,out uipos);
        return uipos;
    }
}
