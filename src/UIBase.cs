/*
 * Base for the panels UIManage creates. UIManage calls Init once after instantiating a panel; Show
 * then asks UIManage to re-parent the panel by its object name before activating it, and Hide just
 * deactivates it. The protected helpers convert world or screen points into the panel's local UI
 * space through UIManage's UI camera, test whether a screen point is over any UI, and format
 * seconds as minutes and seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIBase : MonoBehaviour
{
    protected bool m_bIsInit;

    //初始化
    public virtual void Init()
    {

    }

    //显示
    public virtual void Show ()
    {
        // ResetParent looks the panel up by gameObject.name, so the name must match the key
        // UIManage registered; a renamed panel throws KeyNotFoundException here.
        UIManage.Instance.ResetParent(gameObject.name);
        gameObject.SetActive(true);
    }

    //隐藏
    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    //将世界坐标转换为UGUI坐标
    protected Vector2 WorldToUIPos(Camera _camera,Vector3 _worldPos)
    {
        //场景世界坐标转屏幕坐标  
        Vector2 temp = _camera.WorldToScreenPoint(_worldPos);
        Vector2 tempPos = new Vector2();
        //屏幕坐标系转UGUI的anchoredPosition坐标系  
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), temp, UIManage.Instance.pCamera2D, out tempPos);
        return tempPos;
    }
    
    //将屏幕像素坐标转换为UGUI坐标
    protected Vector2 ScreenToUIPos(Vector3 _worldPos)
    {
         //屏幕坐标系转UGUI的anchoredPosition坐标系  
        Vector2 tempPos = new Vector2();
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), _worldPos, UIManage.Instance.pCamera2D, out tempPos);
        return tempPos;
    }

    //判定输入坐标位置是否点击在UI之中
    protected bool IsPointerOverUIObject(Vector3 _pos)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(_pos.x,_pos.y);
        List<RaycastResult> results = new List<RaycastResult>();
        // Casts through every raycaster on the current EventSystem; any hit counts, including
        // non-interactive graphics that are raycast targets.
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    /// <summary>
    /// Example traces: 59.5 gives "0:59"; 60 gives minute 1 and second 0, so "1:00".
    /// </summary>
    protected string GetStringTime(float _time)
    {
        string str = string.Empty;
        int k = (int)_time;
        if (_time < 10)
        {
            str = "0:0" + k;
        }
        else if (_time < 60)
        {
            str = "0:" + k;
        }
        else
        {
            int minute = (int)(_time / 60);
            int second = (int)(_time % 60);
            string tempSecond = second.ToString();
            if (second < 10)
            {
                tempSecond = "0" + second;
            }
            str = minute + ":" + tempSecond;
        }


        return str;
    }
}
