using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates effects by name from Effect/ and destroys them after a while; Recycle clears those still
/// showing.
/// </summary>
public class EffectCreateMgr : SingletonNoMono<EffectCreateMgr> {
	//特效存在时间
	private const float LIFE_TIME = 2f;

	//还在显示的特效和它们的结束时间（先进先出，结束时间递增）
	private Queue<GameObject> m_queEffObj = new Queue<GameObject>();
	private Queue<float> m_queEndTime = new Queue<float>();

	public GameObject CreateEffObj(string _name, Vector3 _pos, Vector3 _euler) {
		while(m_queEndTime.Count > 0 && m_queEndTime.Peek() <= Time.time) {
			m_queEndTime.Dequeue();
			m_queEffObj.Dequeue();
		}
		Object _prefab = Resources.Load("Effect/" + _name);
		if(_prefab == null) {
			return null;
		}
		GameObject _obj = GameObject.Instantiate(_prefab) as GameObject;
		_obj.transform.position = _pos;
		_obj.transform.eulerAngles = _euler;
		GameObject.Destroy(_obj, LIFE_TIME);
		m_queEffObj.Enqueue(_obj);
		m_queEndTime.Enqueue(Time.time + LIFE_TIME);
		return _obj;
	}

	public void Recycle() {
		while(m_queEffObj.Count > 0) {
			GameObject _obj = m_queEffObj.Dequeue();
			if(_obj != null) {
				GameObject.Destroy(_obj);
			}
		}
		m_queEndTime.Clear();
	}
}
