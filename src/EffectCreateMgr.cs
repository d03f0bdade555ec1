using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates effects by name from Effect/ and destroys them after a while; Recycle clears those still
/// showing.
/// </summary>
public class EffectCreateMgr : SingletonNoMono<EffectCreateMgr> {
	//特效存在时间
	private const float LIFE_TIME = 2f;

	//还在显示的特效
	private List<GameObject> m_lstEffObj = new List<GameObject>();

	public GameObject CreateEffObj(string _name, Vector3 _pos, Vector3 _euler) {
		m_lstEffObj.RemoveAll(_obj => _obj == null);
		GameObject _effObj = GameObject.Instantiate(Resources.Load("Effect/" + _name)) as GameObject;
		_effObj.transform.position = _pos;
		_effObj.transform.eulerAngles = _euler;
		GameObject.Destroy(_effObj, LIFE_TIME);
		m_lstEffObj.Add(_effObj);
		return _effObj;
	}

	public void Recycle() {
		for(int i = 0; i < m_lstEffObj.Count; i++) {
			if(m_lstEffObj[i] != null) {
				GameObject.Destroy(m_lstEffObj[i]);
			}
		}
		m_lstEffObj.Clear();
	}
}
