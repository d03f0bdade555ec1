/*
 * Floating touch joystick. A touch that begins on a collider tagged RadialJoy moves the thumb to
 * the touch point and records that point as the centre. Later moves drag the thumb and turn its
 * offset from the centre into a direction on the XZ plane, exposed through pDir, and a release
 * clears it. Start, updates and end of movement are forwarded to the parent GamePanel. Start must
 * have cached the camera, RectTransform and GamePanel before the first touch arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickThumb : MonoBehaviour {

    public float m_fRadius = 100;

    
    
    private Vector3 m_center;

    private bool m_bIsPressed;

    
    private Image m_thumbSprite;

    private Color m_thumbColor = new Color(1.0f, 0.427451f, 0.05882353f, 1);



    private Camera m_uiCamera;
    private RectTransform m_myRT;
    private GamePanel m_gamePanel;

    private Vector3 m_dir = Vector3.zero;

    public Vector3 pDir
    {
        get
        {
            return m_dir;
        }
    }

    public int pClickGestureID
    {
        get;
        set;
    }

    private void Start()
    {

        m_uiCamera = UIManage.Instance.pCamera2D;
        m_myRT = GetComponent<RectTransform>();
        m_gamePanel = GetComponentInParent<GamePanel>();
    }

    public Color ThumbColor
    {
        get
        {
            return m_thumbColor;
        }
        set
        {
            m_thumbColor = value;
        }
    }

    /// <summary>
    /// Acts only while the component is enabled and active. A press always calls OnMoveStart, but
    /// OnMoveEnd fires only after a recorded press, so a release with no press ends no movement.
    /// </summary>
    public void OnPress(bool pressed)
    {
        if (enabled && this.gameObject.activeInHierarchy == true)
        {
            if (pressed)
            {
                m_gamePanel.OnMoveStart();
            }
            else if (m_bIsPressed)
            {
                m_gamePanel.OnMoveEnd();
            }
            m_bIsPressed = pressed;
            if (m_bIsPressed)
            {
                // Update moves the thumb to the touch point before calling OnPress(true), so the
                // centre captured here is the finger's first contact.
                m_center = m_myRT.anchoredPosition3D;
            }
            else
            {
                m_dir = Vector2.zero;

            }
        }
    }

    void Update()
    {

        // 检测触屏
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);

            if (touch.phase == TouchPhase.Began)
            {
                // 射线判断点击者是否是当前联动摇杆
                if (RayCheck(touch.position) == true)
                {
                    Vector2 touchPos;

                    RectTransformUtility.ScreenPointToLocalPointInRectangle(UIManage.Instance.pCanvasRT, touch.position, UIManage.Instance.pCanvas.worldCamera, out touchPos);
                    
                    m_myRT.anchoredPosition3D = touchPos;

                    OnPress(true);
                }
            }

           
            if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
            {
                OnPress(false);
            }

            if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                if (m_bIsPressed)
                {
                    

                    Vector2 touchPos;

                    RectTransformUtility.ScreenPointToLocalPointInRectangle(UIManage.Instance.pCanvasRT, touch.position, UIManage.Instance.pCanvas.worldCamera, out touchPos);

                    

                    m_myRT.anchoredPosition3D = touchPos;

                   
                    // The offset is in canvas units and is neither normalised nor limited by
                    // m_fRadius. A press at (200,100) dragged to (260,180) gives m_dir (60,0,80)
                    // and OnMove(60,80).
                    Vector3 offset = m_myRT.anchoredPosition3D - m_center;

                    Vector3 dirV3 = new Vector3(offset.x, 0.0f, offset.y);


                    m_dir = dirV3;
                    m_gamePanel.OnMove(new Vector2(m_dir.x, m_dir.z));
                }

            }

          

            // The loop breaks at the end of its first pass, so only touch index 0 is handled, and
            // this value is set to 0 whenever any touch exists.
            pClickGestureID = i;


          

            break;
        }
    }


    // 射线判断点击者是否是当前联动摇杆
    private bool RayCheck(Vector3 _pos)
    {
        Ray ray = m_uiCamera.ScreenPointToRay(_pos);

        RaycastHit hit;
        // Physics.Raycast tests 3D colliders only, so the joystick area needs a collider tagged
        // RadialJoy for a press to register.
        if (Physics.Raycast(ray, out hit,float.MaxValue))
        {
            if (hit.transform.tag == "RadialJoy") // 判断点击物体是否为联动摇杆
            {
                return true;
            }
        }

        return false;
    }


}
