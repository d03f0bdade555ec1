using UnityEngine;

/// <summary>
/// Rules shared by Player and AIPlayer that need only public boat state: who wins a crash,
/// counting a kill, turning smoothly and keeping a boat on the water inside the arena.
/// </summary>
public static class BoatRule {
	public enum CrashResult {
		None,
		Win,	//对方吃亏，自己只被弹开
		Draw,	//同等级：双方掉人
		Lose	//自己沉船（护盾可抵挡一次）
	}

	//场地半径
	public const float ARENA_RANGE = 100f;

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

	//击沉对方：击杀数+1
	public static void AddKill(PlayerBase _killer) {
		if(_killer is Player) {
			((Player)_killer).AddKill();
		} else if(_killer is AIPlayer) {
			((AIPlayer)_killer).AddKill();
		}
	}

	//按角速度（度/秒）转向水平方向 _dir
	public static void TurnTo(Transform _trans, Vector3 _dir, float _speed) {
		_dir.y = 0;
		if(_dir.sqrMagnitude < 0.0001f) {
			return;
		}
		float _yaw = Mathf.Atan2(_dir.x, _dir.z) * Mathf.Rad2Deg;
		_yaw = Mathf.MoveTowardsAngle(_trans.eulerAngles.y, _yaw, _speed * Time.deltaTime);
		_trans.eulerAngles = new Vector3(0, _yaw, 0);
	}

	//不在空中时贴着水面，不沉到水下，不离开场地
	public static void KeepOnWater(Transform _trans, bool _bJump) {
		Vector3 _pos = _trans.position;
		if(!_bJump || _pos.y < 0) {
			_pos.y = 0;
		}
		Vector3 _flat = new Vector3(_pos.x, 0, _pos.z);
		if(_flat.magnitude > ARENA_RANGE) {
			_flat = _flat.normalized * ARENA_RANGE;
			_pos.x = _flat.x;
			_pos.z = _flat.z;
		}
		_trans.position = _pos;
	}
}
