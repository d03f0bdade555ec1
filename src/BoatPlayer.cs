using UnityEngine;

/// <summary>
/// What the player's boat and the AI boats share: the per-frame boat logic, crashes (super, shield
/// and level decide who sinks), fountains and picking up passengers.
/// </summary>
public class BoatPlayer : PlayerBase {
	public enum CrashResult {
		None,
		Win,	//对方吃亏，自己只被弹开
		Draw,	//同等级：双方掉人
		Lose	//自己沉船（护盾可抵挡一次）
	}

	//场地半径
	private float m_fArenaRange = 100f;

	//初始化船
	protected void InitBoat(string _name, int _soleID, int _skinID, float _dirLerpTime) {
		SetPlayerName(_name);
		SetSoleID(_soleID);
		m_iSkinID = _skinID;
		Init();
		SetDirLerpTime(_dirLerpTime);
		m_iCurLevel = 0;
		InitPeopleObj(0);
	}

	//每帧的船逻辑
	protected void BoatLogic() {
		MoveLogic();
		JumpAndGroundLogic();
		KeepOnWater();
		MoveCreareTrail();
		MoveCreareSmokeTrail();
		PropTimeLogic();
		RefreshLevelLogic();
		RefreshRankingData();
		UpdateNamePoint();
	}

	public void AddKill() {
		m_iKillCount++;
	}

	/// <summary>
	/// Each boat asks for its own side. Only super and level are compared, which do not change while
	/// the two sides are handled in the same frame (passengers drop one frame later).
	/// </summary>
	public static CrashResult GetCrashResult(PlayerBase _me, PlayerBase _other) {
		if(_me.IsDead() || _me.IsFlySky() || _other.IsFlySky()) {
			return CrashResult.None;
		}
		if(_me.IsSuper()) {
			return CrashResult.Win;
		}
		if(_other.IsSuper()) {
			return CrashResult.Lose;
		}
		int _myLevel = _me.GetLevel();
		int _otherLevel = _other.GetLevel();
		if(_myLevel > _otherLevel) {
			return CrashResult.Win;
		}
		if(_myLevel < _otherLevel) {
			return CrashResult.Lose;
		}
		return CrashResult.Draw;
	}

	//按角速度（度/秒）转向水平方向 _dir
	protected void TurnTo(Vector3 _dir, float _speed) {
		_dir.y = 0;
		if(_dir.sqrMagnitude < 0.0001f) {
			return;
		}
		float _yaw = Mathf.Atan2(_dir.x, _dir.z) * Mathf.Rad2Deg;
		_yaw = Mathf.MoveTowardsAngle(transform.eulerAngles.y, _yaw, _speed * Time.deltaTime);
		transform.eulerAngles = new Vector3(0, _yaw, 0);
	}

	//不在空中时贴着水面，不沉到水下，不离开场地
	private void KeepOnWater() {
		Vector3 _pos = transform.position;
		if(!m_bJump || _pos.y < 0) {
			_pos.y = 0;
		}
		Vector3 _flat = new Vector3(_pos.x, 0, _pos.z);
		if(_flat.magnitude > m_fArenaRange) {
			_flat = _flat.normalized * m_fArenaRange;
			_pos.x = _flat.x;
			_pos.z = _flat.z;
		}
		transform.position = _pos;
	}

	protected virtual void OnTriggerEnter(Collider _other) {
		if(m_bDead) {
			return;
		}
		// Another boat reaches us through its CharacterController (once per crash).
		if(_other is CharacterController) {
			PlayerBase _otherBoat = _other.GetComponent<PlayerBase>();
			if(_otherBoat != null) {
				OnCrash(_otherBoat);
			}
		} else if(_other.tag == "Fountain") {
			FlySky(_other);
		} else {
			ItemPeople _itemPeople = _other.GetComponent<ItemPeople>();
			if(_itemPeople != null && _itemPeople.Take()) {
				m_iPeopleCount++;
			}
		}
	}

	//撞船
	private void OnCrash(PlayerBase _other) {
		CrashResult _result = GetCrashResult(this, _other);
		if(_result == CrashResult.None) {
			return;
		}
		Vector3 _otherPos = _other.transform.position;
		ShowCrashEff((transform.position + _otherPos) * 0.5f);
		PlayCrashAudio();
		switch(_result) {
		case CrashResult.Win:
			SetCollisionDir(_otherPos, 0.3f);
			break;
		case CrashResult.Draw:
			SetCollisionDir(_otherPos, 0.5f);
			StartCoroutine(DelayDropPeople());
			break;
		case CrashResult.Lose:
			if(m_bShield) {
				CloseShield();
				SetCollisionDir(_otherPos, 0.6f);
			} else {
				((BoatPlayer)_other).AddKill();
				Dead();
			}
			break;
		}
	}

	//播放撞船声音
	protected virtual void PlayCrashAudio() {

	}

	//泉水：飞上天
	private void FlySky(Collider _fountain) {
		if(!_fountain.enabled || m_bJump) {
			return;
		}
		m_bFlySky = true;
		m_bJump = true;
		m_curVelocity.y = 20f;
		FountainMgr.pInstance.CDStatus();
	}
}
