/*
 * Builds each match's boats and tracks them. CreateBoats needs InitRandAiName to have filled
 * enough names, and it needs the spawn data loaded by LoadJson. It places the player at spawn 0
 * and the AI boats at spawns 1 to n, each on a PlayerBoat prefab with a boat model attached. It
 * also registers a passenger ranking and a kill ranking for each boat. GetRank and ResetAiPos read
 * that live state during play. Recycle destroys the boats and clears the lists, but it keeps the
 * chosen AI names and the loaded skin materials.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the boats of a match (the player's and the AI ones) and their boat and crew models, and
/// holds the live boats and the passenger ranking until GameSceneMgr recycles them.
/// </summary>
public class PlayerCreateMgr : SingletonNoMono<PlayerCreateMgr> {
	//皮肤数、船数
	private int m_iSkinCount = 13;
	/// <summary>
	/// Used as an exclusive upper bound in Random.Range, so AI boats get model IDs 0 to 9. Skins
	/// likewise get 0 to 12.
	/// </summary>
	private int m_iBoatCount = 10;
	//AI离玩家的最小距离
	private float m_fAiSafeDistance = 25f;

	//AI名字库
	private static readonly string[] m_aryAiName = new string[] {
		"小鱼儿", "浪里白条", "杰克船长", "海豚", "阿飞", "大白鲨", "老水手", "浪花", "小海龟", "飞鱼",
		"螃蟹将军", "海星", "老渔夫", "章鱼哥", "冲浪王", "小水獭", "海鸥", "珊瑚", "风帆", "鲸鱼"
	};

	private List<Material> m_lstSkinMaterial;
	private Player m_player;
	private List<AIPlayer> m_lstAIPlayer = new List<AIPlayer>();
	private List<PlayerPeopleRanking> m_lstPeopleRanking = new List<PlayerPeopleRanking>();
	private PlayerPeopleRanking m_playerRanking;
	private List<string> m_lstSureAiName = new List<string>();

	//皮肤材质（只加载一次）
	public List<Material> pLstSkinMaterial {
		// The materials load on first access and are then reused for the rest of the run.
		get {
			if(m_lstSkinMaterial == null) {
				m_lstSkinMaterial = new List<Material>();
				for(int i = 0; i < m_iSkinCount; i++) {
					m_lstSkinMaterial.Add(Resources.Load<Material>("Material/Skin" + i));
				}
			}
			return m_lstSkinMaterial;
		}
	}
	public Player pPlayer { get { return m_player; } }
	public List<AIPlayer> pLstAIPlayer { get { return m_lstAIPlayer; } }
	public List<PlayerPeopleRanking> pLstPeopleRanking { get { return m_lstPeopleRanking; } }
	public List<string> pLstSureAiName { get { return m_lstSureAiName; } }

	//创建船模型
	public GameObject CreateBoat(int _id) {
		return GameObject.Instantiate(Resources.Load("Model/Boat" + _id)) as GameObject;
	}

	//创建船上的人物
	public GameObject CreatePeople(Transform _parent, int _model) {
		GameObject _obj = GameObject.Instantiate(Resources.Load("Model/People" + _model)) as GameObject;
		_obj.transform.SetParent(_parent);
		_obj.transform.localPosition = Vector3.zero;
		_obj.transform.localEulerAngles = Vector3.zero;
		_obj.transform.localScale = Vector3.one;
		return _obj;
	}

	//随机不重复的AI名字
	public void InitRandAiName(int _count) {
		List<string> _lstName = new List<string>(m_aryAiName);
		// The player's name is removed only from the first pass. Once the pool refills from the
		// full array, that name can appear again.
		_lstName.Remove(PlayerData.Instance.pName);
		m_lstSureAiName.Clear();
		for(int i = 0; i < _count; i++) {
			// More AIs than names starts the pool again.
			if(_lstName.Count == 0) {
				_lstName.AddRange(m_aryAiName);
			}
			int _index = Random.Range(0, _lstName.Count);
			m_lstSureAiName.Add(_lstName[_index]);
			_lstName.RemoveAt(_index);
		}
	}

	//创建玩家和AI的船：玩家在出生点0，AI依次在后面的出生点
	public void CreateBoats(int _aiCount) {
		Vector3 _pos, _euler;
		GetSpawnPos(0, out _pos, out _euler);
		// The player always gets sole ID 0 and spawn 0. AI number i gets sole ID i and spawn i, so
		// the spawn data needs _aiCount + 1 entries.
		m_player = CreatePlayerBoat(PlayerData.Instance.pBoat, _pos, _euler).AddComponent<Player>();
		m_player.gameObject.name = "Player";
		m_player.InitPlayer(PlayerData.Instance.pName, 0, PlayerData.Instance.pSkin);
		m_playerRanking = AddRanking(m_player);
		for(int i = 0; i < _aiCount; i++) {
			GetSpawnPos(i + 1, out _pos, out _euler);
			AIPlayer _ai = CreatePlayerBoat(Random.Range(0, m_iBoatCount), _pos, _euler).AddComponent<AIPlayer>();
			_ai.gameObject.name = "AIPlayer" + (i + 1);
			// m_lstSureAiName must already hold at least _aiCount names, or this index fails.
			_ai.InitAI(m_lstSureAiName[i], i + 1, Random.Range(0, m_iSkinCount));
			AddRanking(_ai);
			m_lstAIPlayer.Add(_ai);
		}
	}

	//比赛用的船：PlayerBoat 的 Boat 下挂船模型
	private GameObject CreatePlayerBoat(int _boatID, Vector3 _pos, Vector3 _euler) {
		GameObject _obj = GameObject.Instantiate(Resources.Load("Model/PlayerBoat")) as GameObject;
		_obj.transform.position = _pos;
		_obj.transform.eulerAngles = _euler;
		Transform _boat = CreateBoat(_boatID).transform;
		_boat.SetParent(_obj.transform.Find("Boat"));
		_boat.localPosition = Vector3.zero;
		_boat.localEulerAngles = Vector3.zero;
		_boat.localScale = Vector3.one;
		return _obj;
	}

	//注册排行榜，偏移值小于1且各不相同，人数相同时不并列（玩家优先）
	private PlayerPeopleRanking AddRanking(PlayerBase _playerBase) {
		// A smaller sole ID gives a larger offset: the player's 0 gives 0.20, and AI 3 gives 0.17.
		// Sole IDs 0 to 20 give distinct values from 0.20 down to 0.
		float _offset = (20 - _playerBase.GetSoleID()) * 0.01f;
		PlayerPeopleRanking _ranking = _playerBase.InitPeopleRanking(_offset);
		_ranking.SetPeopleCount(_playerBase.GetPeopleCount());
		m_lstPeopleRanking.Add(_ranking);
		_playerBase.InitKillRanking(_offset).SetKillCount(0);
		return _ranking;
	}

	//玩家按人数的名次 1..n
	public int GetRank() {
		int _rank = 1;
		for(int i = 0; i < m_lstPeopleRanking.Count; i++) {
			// Only strictly larger counts push the player down. Ties share the better rank, and
			// the player's own entry never counts. Counts of 5 for the player against 7, 5 and 3
			// give rank 2.
			if(m_lstPeopleRanking[i].pPeopleCount > m_playerRanking.pPeopleCount) {
				_rank++;
			}
		}
		return _rank;
	}

	//复活时把AI移到离玩家远的出生点
	public void ResetAiPos() {
		if(m_player == null) {
			return;
		}
		Vector3 _playerPos = m_player.transform.position;
		_playerPos.y = 0;
		// Spawn points, farthest from the player first.
		List<Vector3> _lstSpawn = GetPosData().GetPos();
		List<Vector3> _lstPos = new List<Vector3>();
		Vector3 _pos, _euler;
		for(int i = 0; i < _lstSpawn.Count; i++) {
			_pos = _lstSpawn[i];
			int _at = 0;
			// This is an insertion sort by distance, largest first. With >=, a point at equal
			// distance goes after the ones already placed, so spawn order decides ties.
			while(_at < _lstPos.Count && (_lstPos[_at] - _playerPos).sqrMagnitude >= (_pos - _playerPos).sqrMagnitude) {
				_at++;
			}
			_lstPos.Insert(_at, _pos);
		}
		int _index = 0;
		for(int i = 0; i < m_lstAIPlayer.Count; i++) {
			// A dead AI is skipped and does not use up a spawn point.
			if(m_lstAIPlayer[i].IsDead()) {
				continue;
			}
			// When more AIs are alive than there are spawn points, the list wraps around and
			// points are reused.
			_pos = _lstPos[_index % _lstPos.Count];
			_index++;
			// A point still close to the player is mirrored to the other side of the arena.
			if((_pos - _playerPos).magnitude < m_fAiSafeDistance) {
				// Negating x and z reflects the point through the arena centre.
				_pos = new Vector3(-_pos.x, _pos.y, -_pos.z);
			}
			// The yaw points the boat at the arena centre. A point at (40, 0, 0) gives atan2(-40,
			// 0) = -90 degrees, which faces -x.
			_euler = new Vector3(0, Mathf.Atan2(-_pos.x, -_pos.z) * Mathf.Rad2Deg, 0);
			m_lstAIPlayer[i].ResetPos(_pos, _euler);
		}
	}

	//出生点数据
	private PlayerPosData GetPosData() {
		List<PlayerPosData> _lstData = LoadJson.Instance.pPlayerPosParentData.lstPlayerPosData;
		for(int i = 0; i < _lstData.Count; i++) {
			// The first entry named "GameScene" wins. Without one, null is returned.
			if(_lstData[i].levelName == "GameScene") {
				return _lstData[i];
			}
		}
		return null;
	}

	//第 _index 个出生点
	private void GetSpawnPos(int _index, out Vector3 _pos, out Vector3 _euler) {
		PlayerPosData _data = GetPosData();
		_pos = _data.GetPos()[_index];
		_euler = _data.GetAngle()[_index];
	}

	//回收所有船
	public void Recycle() {
		if(m_player != null) {
			// Destroy takes effect at the end of the frame, but the references are cleared right
			// away, so pPlayer reads null at once.
			GameObject.Destroy(m_player.gameObject);
		}
		for(int i = 0; i < m_lstAIPlayer.Count; i++) {
			if(m_lstAIPlayer[i] != null) {
				GameObject.Destroy(m_lstAIPlayer[i].gameObject);
			}
		}
		m_player = null;
		m_playerRanking = null;
		m_lstAIPlayer.Clear();
		m_lstPeopleRanking.Clear();
	}
}
