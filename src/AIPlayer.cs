using UnityEngine;

/// <summary>
/// An AI boat: always moves forward and turns smoothly toward a target, which is the next road
/// point, or the centre when it strays past the arena edge; it picks up whatever passengers it passes.
/// </summary>
public class AIPlayer : BoatPlayer {
	//转向速度（度/秒）
	private float m_fTurnSpeed = 150f;
	//超出这个距离就掉头回中心
	private float m_fMaxRange = 80f;

	private Vector3 m_targetPos;
	private bool m_bHasTarget;
	private bool m_bBack;

	//初始化AI
	public void InitAI(string _name, int _soleID, int _skinID) {
		InitBoat(_name, _soleID, _skinID, 4f);
		m_animPeople.SetTrigger("Move");
		// Spread out at the start instead of all meeting in the middle.
		SetTarget(new Vector3(Random.Range(-60f, 60f), 0, Random.Range(-60f, 60f)));
	}

	//重新放置（玩家复活时远离玩家）
	public void ResetPos(Vector3 _pos, Vector3 _euler) {
		transform.position = _pos;
		transform.eulerAngles = _euler;
		m_dir = Vector3.zero;
		m_bHasTarget = false;
		m_bBack = false;
	}

	void Update() {
		if(GlobalMgr.Instance.pPause || m_bDead) {
			return;
		}
		Think();
		if(m_bHasTarget) {
			TurnTo(m_targetPos - transform.position, m_fTurnSpeed);
		}
		// Always forward, at the current speed.
		m_curVelocity.z = m_fMoveSpeed;
		BoatLogic();
	}

	//选择目标
	private void Think() {
		Vector3 _pos = transform.position;
		_pos.y = 0;
		//超出场地：回中心
		if(_pos.magnitude > m_fMaxRange) {
			if(!m_bBack) {
				m_bBack = true;
				SetTarget(new Vector3(Random.Range(-20f, 20f), 0, Random.Range(-20f, 20f)));
			}
			return;
		}
		m_bBack = false;
		//到达目标后保持航向
		if(m_bHasTarget && (m_targetPos - _pos).magnitude < 3f) {
			m_bHasTarget = false;
		}
	}

	private void SetTarget(Vector3 _pos) {
		_pos.y = 0;
		m_targetPos = _pos;
		m_bHasTarget = true;
	}

	//路点：换一个方向（零 = 保持航向）
	protected override void OnTriggerEnter(Collider _other) {
		base.OnTriggerEnter(_other);
		RoadPoint _roadPoint = _other.GetComponent<RoadPoint>();
		if(_roadPoint != null && !m_bDead && !m_bBack) {
			Vector3 _dir = _roadPoint.GetDir();
			if(_dir != Vector3.zero) {
				SetTarget(_dir);
			}
		}
	}
}
