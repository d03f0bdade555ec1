/*
 * Runs a 300-second countdown for the add-crew bonus on an object that survives scene loads.
 * OpenAddPeople starts or restarts it, and Update counts down each frame. At zero, the timer goes
 * to -1 and the global flag is cleared. GetAddPeopleTime reports the remaining seconds, or -1 when
 * inactive.
 */
using UnityEngine;

public class RefreshUpdateData : MonoBehaviour {
    private static RefreshUpdateData mInstance = null;

    public static RefreshUpdateData Instance
    {
        get
        {
            return mInstance;
        }
    }

    private bool m_bIsAddPeople;
    private float m_fAddPeopleTime;
    void Awake()
    {
        mInstance = this;
        m_bIsAddPeople = false;
        m_fAddPeopleTime = -1;
    }

    void Start ()
    {
        DontDestroyOnLoad(gameObject);
        Update();
    }

    //开启添加时长
    public void OpenAddPeople()
    {
        m_bIsAddPeople = true;
        m_fAddPeopleTime = 300;
    }
    //获取时长
    public float GetAddPeopleTime()
    {
        if(m_fAddPeopleTime>=0)
        {
            return m_fAddPeopleTime;
        }
        return -1;
    }
    // Update is called once per frame
    void Update ()
    {
        if(m_bIsAddPeople==true)
        {
            m_fAddPeopleTime -= Time.deltaTime;
            if(m_fAddPeopleTime<=0)
            {
                m_fAddPeopleTime = -1;
                m_bIsAddPeople = false;
                GlobalMgr.Instance.pIsAddPeople = false;
            }
        }
	}
}
