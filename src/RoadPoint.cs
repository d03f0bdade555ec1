/*
 * Picks one of two neighbouring points at random.
 */
using UnityEngine;

public class RoadPoint : MonoBehaviour {
    //左边的点坐标
    public GameObject m_leftPoint;
    //右边的点坐标
    public GameObject m_rightPoint;

    /// <summary>
    /// 得到其中一个方向点
    /// </summary>
    public Vector3 GetDir()
    {
        Vector3 dir = Vector3.zero;
        // Range(0,3) gives 0, 1 or 2. 0 prefers the left point and 1 the right, each falling back
        // to the other if null. 2, or both points null, returns Vector3.zero, so callers get zero
        // about one call in three.
        int rand = Random.Range(0, 3);
        if(rand==0)
        {
            if(m_leftPoint!=null)
            {
                return m_leftPoint.transform.position;
            }
            else if(m_rightPoint!=null)
            {
                return m_rightPoint.transform.position;
            }
        }
        else if(rand==1)
        {
            if(m_rightPoint != null)
            {
                return m_rightPoint.transform.position;
            }
            else if(m_leftPoint != null)
            {
                return m_leftPoint.transform.position;
            }
        }
        return dir;
    }

    void Start ()
    {
        
	}

    void Update ()
    {
	
	}
}
