using UnityEngine;

/// <summary>
/// Creates effects by name from Effect/ and destroys them after a while.
/// </summary>
public class EffectCreateMgr : SingletonNoMono<EffectCreateMgr> {
	public GameObject CreateEffObj(string _name, Vector3 _pos, Vector3 _euler) {
		GameObject _effObj = GameObject.Instantiate(Resources.Load("Effect/" + _name)) as GameObject;
		_effObj.transform.position = _pos;
		_effObj.transform.eulerAngles = _euler;
		//特效存在2秒
		GameObject.Destroy(_effObj, 2f);
		return _effObj;
	}
}
