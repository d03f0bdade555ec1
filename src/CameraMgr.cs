using UnityEngine;

/// <summary>
/// The game camera: follows the player's boat from behind and above with a fixed heading (the
/// joystick's up is world +z); the dead camera pulls back and stays over the boat.
/// </summary>
public class CameraMgr : MonoBehaviour {
	private static CameraMgr mInstance = null;
	public static CameraMgr Instance {
		get { return mInstance; }
	}

	//跟随偏移
	private static readonly Vector3 m_offset = new Vector3(0, 30, -20);
	//死亡镜头拉远倍数
	private float m_fDeadScale = 1.5f;
	//跟随速度
	private float m_fFollowSpeed = 5f;

	private Camera m_camera;
	//正在跟随的玩家
	private Player m_followPlayer;
	//开启死亡镜头时的玩家（换了玩家就恢复跟随）
	private Player m_deadPlayer;

	public Camera pCamera {
		get { return m_camera; }
	}

	void Awake() {
		mInstance = this;
		m_camera = GetComponent<Camera>();
	}

	void LateUpdate() {
		Player _player = PlayerCreateMgr.Instance.pPlayer;
		if(_player == null) {
			return;
		}
		Vector3 _pos = _player.transform.position;
		_pos.y = 0;
		Vector3 _target = _pos + (_player == m_deadPlayer ? m_offset * m_fDeadScale : m_offset);
		if(_player != m_followPlayer) {
			// A new match: jump straight behind the new boat.
			m_followPlayer = _player;
			transform.position = _target;
		} else {
			transform.position = Vector3.Lerp(transform.position, _target, Time.deltaTime * m_fFollowSpeed);
		}
		transform.eulerAngles = new Vector3(Mathf.Atan2(m_offset.y, -m_offset.z) * Mathf.Rad2Deg, 0, 0);
	}

	//死亡镜头（可重复调用）
	public void OpenDeadCamera() {
		m_deadPlayer = PlayerCreateMgr.Instance.pPlayer;
	}
}
