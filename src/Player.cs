using UnityEngine;

/// <summary>
/// The local player's boat: steered by the joystick through GamePanel, sinks into RevivePanel and
/// comes back with Resurgence.
/// </summary>
public class Player : BoatPlayer {
	private static Player mInstance = null;
	public static Player Instance {
		get { return mInstance; }
	}

	//转向速度（度/秒）
	private float m_fTurnSpeed = 360f;
	//目标方向
	private Vector3 m_targetDir;

	void Awake() {
		mInstance = this;
	}

	void OnDestroy() {
		if(mInstance == this) {
			mInstance = null;
		}
	}

	//初始化玩家，开局道具只在这里生效一次
	public void InitPlayer(string _name, int _soleID, int _skinID) {
		InitBoat(_name, _soleID, _skinID, 5f);
		// Stopped until the joystick is first pressed.
		m_curVelocity = Vector3.zero;
		m_targetDir = transform.rotation * Vector3.forward;
		if(GlobalMgr.Instance.pIsSpeedUp) {
			OpenSpeedUp();
		}
		if(GlobalMgr.Instance.pIsSuper) {
			OpenSuper();
		}
		if(GlobalMgr.Instance.pIsShield) {
			OpenShield();
		}
		if(GlobalMgr.Instance.pIsAddPeople) {
			m_iPeopleCount += 5;
		}
	}

	void Update() {
		if(GlobalMgr.Instance.pPause || m_bDead) {
			return;
		}
		TurnTo(m_targetDir, m_fTurnSpeed);
		BoatLogic();
	}

	//按下摇杆：开船
	public void OnMoveStart() {
		if(m_bDead) {
			return;
		}
		// Once started the boat keeps going; the joystick only steers.
		if(m_curVelocity.z == 0) {
			m_curVelocity.z = m_fMoveSpeed;
		}
		m_animPeople.SetTrigger("Move");
	}

	//摇杆方向（x,0,z）
	public void LookAtDir(Vector3 _dir) {
		_dir.y = 0;
		if(m_bDead || _dir.sqrMagnitude < 0.01f) {
			return;
		}
		m_targetDir = _dir.normalized;
	}

	//松开摇杆：保持航向，转完最后的方向
	public void OnMoveEnd() {
		if(m_bDead) {
			return;
		}
		m_animPeople.SetTrigger("Idle");
	}

	//复活：浮起、开启碰撞、取消暂停
	public void Resurgence() {
		bool _bMoving = m_curVelocity.z != 0;
		Vector3 _pos = transform.position;
		_pos.y = 0;
		transform.position = _pos;
		// A new life: two passengers, no kills, no power-ups.
		Init();
		CloseSuper();
		m_fMoveSpeed = 10f;
		m_curVelocity = new Vector3(0, 0, _bMoving ? m_fMoveSpeed : 0);
		m_dir = Vector3.zero;
		m_controller.enabled = true;
		m_boxCollider.enabled = true;
		m_iCurLevel = 0;
		InitPeopleObj(0);
		m_animBoat.SetTrigger("Idle");
		GlobalMgr.Instance.pPause = false;
	}

	//沉船：暂停比赛，打开复活界面
	protected override void Dead() {
		base.Dead();
		GlobalMgr.Instance.pPause = true;
		UIManage.Instance.GetPanel("RevivePanel").Show();
	}

	protected override void PlayLevelAudio() {
		SEHAudioManager.Instance.PlayAudio("Game_LevelUp", false, true, AudioType.Sound);
	}

	protected override void PlayCrashAudio() {
		SEHAudioManager.Instance.PlayAudio("Game_Crash", false, true, AudioType.Sound);
	}
}
