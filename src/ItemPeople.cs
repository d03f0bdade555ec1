using UnityEngine;

/// <summary>
/// A passenger on the water. An idle one goes to the first boat that touches it; a Bomb one was
/// thrown off a boat and flies outward along its own rotation, landing after a short time, and can
/// be picked up again once it is down.
/// </summary>
public class ItemPeople : MonoBehaviour {
	public enum BehaviorStatus {
		Idle,
		Bomb
	}

	//飞出的时间、距离、高度
	private float m_fFlyTime = 0.6f;
	private float m_fFlyDistance = 8f;
	private float m_fFlyHeight = 3f;

	private BehaviorStatus m_status;
	private BoxCollider m_boxCollider;
	private Vector3 m_startPos;
	private Vector3 m_endPos;
	private float m_fBombTime;
	//被拾取的帧，同一帧不能再被拾取
	private int m_iTakeFrame = -1;

	public void SetBehaviorStatus(BehaviorStatus _status) {
		if(m_boxCollider == null) {
			m_boxCollider = GetComponent<BoxCollider>();
		}
		m_status = _status;
		m_fBombTime = 0;
		if(m_status == BehaviorStatus.Bomb) {
			m_startPos = transform.position;
			m_endPos = m_startPos + transform.rotation * new Vector3(0, 0, m_fFlyDistance);
			m_endPos.y = 0;
		} else {
			Vector3 _pos = transform.position;
			_pos.y = 0;
			transform.position = _pos;
		}
		// Turned on again when it lands, so a boat already there picks it up then.
		m_boxCollider.enabled = m_status == BehaviorStatus.Idle;
	}

	void Update() {
		if(m_status != BehaviorStatus.Bomb) {
			return;
		}
		m_fBombTime += Time.deltaTime;
		float _k = Mathf.Clamp01(m_fBombTime / m_fFlyTime);
		Vector3 _pos = Vector3.Lerp(m_startPos, m_endPos, _k);
		_pos.y += m_fFlyHeight * 4 * _k * (1 - _k);
		transform.position = _pos;
		if(_k >= 1) {
			SetBehaviorStatus(BehaviorStatus.Idle);
		}
	}

	//是否可以被拾取
	public bool IsIdle() {
		return m_status == BehaviorStatus.Idle && m_iTakeFrame != Time.frameCount && gameObject.activeSelf;
	}

	//被船拾取，回到 ItemCreateMgr
	public bool Take() {
		if(!IsIdle()) {
			return false;
		}
		m_iTakeFrame = Time.frameCount;
		ItemCreateMgr.Instance.RecycleItemPeople(this);
		return true;
	}
}
