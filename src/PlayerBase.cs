/*
 * Shared boat-and-crew logic for players. Subclasses call Init, then drive the protected per-frame
 * steps: movement, jumping and landing, trails, power-up timers, level changes and ranking
 * updates. Crew size in m_iPeopleCount sets the level through GetLevel, and RefreshLevelLogic
 * swaps the crew model when that level changes. Collisions push the boat through m_dir, which
 * MoveLogic adds to the velocity-driven motion and then eases toward zero. Lost crew are spawned
 * as scattered items by DieCreatePeople, and the ranking objects must be created before
 * RefreshRankingData runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerBase : MonoBehaviour {
	
	/// <summary>
	/// Collision displacement in world space, applied per frame by MoveLogic and decayed there.
	/// </summary>
	protected Vector3 m_dir;
	/// <summary>
	/// Local-space velocity that MoveLogic rotates by the boat's rotation: z is forward speed, and
	/// y is vertical speed changed by JumpAndGroundLogic.
	/// </summary>
	protected Vector3 m_curVelocity = Vector3.zero;
	protected CharacterController m_controller;
	protected BoxCollider m_boxCollider;
	protected Animator m_animBoat;
	protected Animator m_animPeople;
	private Transform m_namePoint;

	//移动速度
	protected float m_fMoveSpeed = 10f;
	/// <summary>
	/// Decay rate for m_dir: each frame m_dir moves deltaTime times this fraction of the way to
	/// zero.
	/// </summary>
	private float m_fDirLerpTime = 5f;
	//拖尾创建时间
	private float m_fCreareTrailTime = 5f;
	/// <summary>
	/// Both trail timers start at 5, above the 0.09 s threshold, so the first trail spawns on the
	/// first qualifying frame.
	/// </summary>
	private float m_fCreareSmokeTrailTime = 5f;

	//玩家昵称
	protected string m_strName;
	//玩家唯一标识ID
	protected int m_iSoleID;
	//皮肤ID
	protected int m_iSkinID;
	//人数ID表
	protected PlayerPeopleRanking m_playerPeopleRanking;
	//杀敌数ID表
	protected PlayerKillRanking m_playerKillRanking;
	//跳
	protected bool m_bFall, m_bJump;
	//加速
	protected bool m_bSpeedUp;
	//护盾
	protected bool m_bShield;
	//风暴
	protected bool m_bSuper;
	//加速计时器
	private float m_fSpeedUpTime;
	//风暴计时器
	private float m_fSuperTime;
	//等级
	protected int m_iLevel,m_iCurLevel;
	//人数
	protected int m_iPeopleCount = 2;
	//杀敌数
	protected int m_iKillCount;

	//人物对象
	protected GameObject m_peopleObj;
	//撞击特效
	protected GameObject m_crashEffObj;
	//升级特效
	protected GameObject m_levelUpEffObj;
	//风暴特效
	protected GameObject m_superEffObj;
	//护盾特效
	protected GameObject m_shieldEffObj;

	/// <summary>
	/// Cleared by JumpAndGroundLogic on landing, after it chooses the splash effect.
	/// </summary>
	protected bool m_bFlySky;
	protected bool m_bDead;

	//初始化
	protected virtual void Init() {
		// Each child looked up below must exist under this transform, or the following calls
		// throw.
		m_boxCollider = GetComponent<BoxCollider>();
		m_controller = GetComponent<CharacterController>();
		//船动画
		m_animBoat = transform.Find("Boat").GetComponent<Animator>();
		//撞击特效
		m_crashEffObj = transform.Find("ES_crash1").gameObject;
		// Effects start hidden; later code turns them off and on again to restart them.
		m_crashEffObj.SetActive(false);
		//昵称挂点
		m_namePoint = transform.Find("NamePoint");
		//升级特效
		m_levelUpEffObj = transform.Find("ES_level_up").gameObject;
		m_levelUpEffObj.SetActive(false);
		//风暴特效
		m_superEffObj = transform.Find("ES_protect_cylinder").gameObject;
		m_superEffObj.SetActive(false);
		//护盾特效
		m_shieldEffObj = transform.Find("ES_goldsphere_ship").gameObject;
		m_shieldEffObj.SetActive(false);

		// Each player starts with a crew of two, which GetLevel puts at level 0.
		m_iPeopleCount = 2;
		m_iKillCount = 0;

		// Starting with m_bFall true lets JumpAndGroundLogic zero the vertical speed on the first
		// grounded frame.
		m_bJump = false;m_bFall = true;
		m_bSpeedUp = false;m_bShield = false;
		m_bDead = false;
		m_bFlySky = false;
	}
	//初始化杀敌数排行榜
	public PlayerKillRanking InitKillRanking(float _offsetValue) {
		// The offset is added to every count later passed to SetKillCount. The name is copied now,
		// so a later SetPlayerName does not reach this object.
		m_playerKillRanking = new PlayerKillRanking();
		m_playerKillRanking.SetOffsetCount(_offsetValue);
		m_playerKillRanking.pName = m_strName;
		return m_playerKillRanking;
	}
	//初始化人数排行榜
	public PlayerPeopleRanking InitPeopleRanking(float _offsetValue) {
		// Same as InitKillRanking, but it also copies the ID. RefreshRankingData needs both
		// objects to exist.
		m_playerPeopleRanking = new PlayerPeopleRanking();
		m_playerPeopleRanking.SetOffsetCount(_offsetValue);
		m_playerPeopleRanking.pName = m_strName;
		m_playerPeopleRanking.pSoleID = m_iSoleID;
		return m_playerPeopleRanking;
	}

	//设置碰撞移动方向
	protected void SetCollisionDir(Vector3 _otherPos, float _force = 0.5f) {
		// Pushes away from the other object in the horizontal plane. For example, an offset of
		// (3,5,4) becomes (3,0,4), normalized to (0.6,0,0.8), times -0.5, giving (-0.3,0,-0.4) per
		// frame until MoveLogic decays it.
		Vector3 _otherPosTmp = _otherPos - transform.position;
		_otherPosTmp.y = 0;
		m_dir = -_otherPosTmp.normalized * _force;
		if(m_animBoat != null) {
			m_animBoat.SetTrigger("Die1");
		}
	}

	//逻辑０：显示撞击特效
	protected void ShowCrashEff(Vector3 _pos) {
		// Deactivating first restarts the effect even when it is still playing from an earlier
		// hit.
		m_crashEffObj.SetActive(false);
		m_crashEffObj.SetActive(true);
		m_crashEffObj.transform.position = _pos;
	}

	//逻辑１：死亡执行
	protected virtual void Dead() {
		//取消碰撞
		m_controller.enabled = false;
		m_boxCollider.enabled = false;
		m_bDead = true;
		// After this trigger, the crew model is destroyed and the whole crew count is spawned as
		// items, at most 15 of them.
		m_animBoat.SetTrigger("Die2");
		//创建翻转船
		EffectCreateMgr.Instance.CreateEffObj("ES_capsize", this.transform.position, this.transform.eulerAngles);
		//销毁人类
		Destroy(m_peopleObj);
		//创建人类物品
		DieCreatePeople(m_iPeopleCount);
	}

	//逻辑２：移动控制
	protected void MoveLogic() {
		//速度
		m_controller.Move(this.transform.rotation * m_curVelocity * Time.deltaTime + m_dir);
		// m_dir is added without deltaTime, so it is a per-frame step. At 60 fps with rate 5, the
		// Lerp keeps about 92% of it each frame.
		m_dir = Vector3.Lerp(m_dir, Vector3.zero, Time.deltaTime * m_fDirLerpTime);
	}
	//设置收敛到０的时间
	protected void SetDirLerpTime(float _time) {
		// Higher values make the collision push fade faster.
		m_fDirLerpTime = _time;
	}
	//射线检测是否有碰到地面
	protected bool RayCheckGround() {
		//射线检测地面
		Ray _ray = new Ray(this.transform.position + new Vector3(0, 0.2f, 0), Vector3.down);
		// Casts 0.8 down from 0.2 above the pivot, so Ground-layer geometry within 0.6 below the
		// pivot counts. The loop returns true on the first hit and false when there are none.
		RaycastHit[] hits = Physics.RaycastAll(_ray, 0.8f, LayerMask.GetMask("Ground"));
		//是否碰到地面
		foreach(RaycastHit temp in hits) {
			return true;
		}
		return false;
	}
	//刷新昵称挂点
	protected void UpdateNamePoint() {
		// Level 0 keeps the label lower at 5.5; every other level uses 7.
		switch(m_iCurLevel) {
		case 0://第一阶段
			m_namePoint.localPosition = new Vector3(0, 5.5f, 0);
			break;
		default://其它阶段
			m_namePoint.localPosition = new Vector3(0, 7, 0);
			break;
		}
	}

	//逻辑３：跳跃和着地
	protected void JumpAndGroundLogic() {
		//是否检测到地面
		bool _bGround = RayCheckGround();
		// While jumping, falling follows the sign of vertical speed. When not jumping, m_bFall
		// keeps its value, which Init sets to true.
		if(m_bJump) {
			if(m_curVelocity.y < 0) {
				m_bFall = true;
			} else {
				m_bFall = false;
			}
		}
		// Landing is handled only when the boat is grounded and falling. Vertical speed resets to
		// 0, and a jump in progress ends with the water-level effect and sound if it came from
		// flying, else the crash effect. Off the ground, vertical speed drops by 0.5 per call.
		if(_bGround) {
			if(m_bFall == true) {
				//设置Y轴为０
				m_curVelocity.y = 0;
				if(m_bJump == true) {
					m_bJump = false;
					//创建着地特效
					Vector3 _posEff = this.transform.position;
					// The landing effect sits at y = 0 under the boat.
					_posEff.y = 0;
					if(m_bFlySky) {
						SEHAudioManager.Instance.PlayAudio("Game_Land", false, true, AudioType.Sound);
						EffectCreateMgr.Instance.CreateEffObj("ES_hit_water_level", _posEff, this.transform.eulerAngles);
						m_bFlySky = false;
					} else {
						EffectCreateMgr.Instance.CreateEffObj("ES_crash2", _posEff, this.transform.eulerAngles);
					}
				}
			}
		} else {
			//空中下落
			m_curVelocity.y -= 0.5f;
		}
	}

	//逻辑４：移动中生成痕迹
	protected void MoveCreareTrail() {
		// Trails spawn only while moving forward and not jumping, at most one per 0.09 s, 2 units
		// behind the boat. The timer pauses rather than resets in other states.
		if(m_curVelocity.z > 0 && !m_bJump) {
			m_fCreareTrailTime += Time.deltaTime;
			if(m_fCreareTrailTime >= 0.09f) {
				//创建拖尾
				EffectCreateMgr.Instance.CreateEffObj("ES_water_trail", this.transform.position + this.transform.rotation * new Vector3(0, 0, -2), this.transform.eulerAngles);
				m_fCreareTrailTime = 0;
			}
		}
	}
	//烟雾痕迹
	protected void MoveCreareSmokeTrail() {
		// Same timing as the water trail, but it also needs speed-up active and spawns at the
		// boat's own position.
		if(m_curVelocity.z > 0 && !m_bJump && m_bSpeedUp == true) {
			m_fCreareSmokeTrailTime += Time.deltaTime;
			if(m_fCreareSmokeTrailTime >= 0.09f) {
				//创建拖尾
				EffectCreateMgr.Instance.CreateEffObj("ES_smoke_trail", this.transform.position, this.transform.eulerAngles);
				m_fCreareSmokeTrailTime = 0;
			}
		}
	}
	#region 等级变化逻辑
	//等级初始化
	protected void InitPeopleObj(int _level) {
		// Maps level to crew model: levels 0–3 use models 0–3, and 4–6 reuse model 3 with the
		// Change trigger. Any other level leaves m_peopleObj as it was. No previous model is
		// destroyed here.
		bool _bChange = false;
		switch(_level) {
		case 0:
			m_peopleObj = PlayerCreateMgr.Instance.CreatePeople(this.transform, 0);
			break;
		case 1:
			m_peopleObj = PlayerCreateMgr.Instance.CreatePeople(this.transform, 1);
			break;
		case 2:
			m_peopleObj = PlayerCreateMgr.Instance.CreatePeople(this.transform, 2);
			break;
		case 3:
			m_peopleObj = PlayerCreateMgr.Instance.CreatePeople(this.transform, 3);
			break;
		case 4:
		case 5:
		case 6:
			m_peopleObj = PlayerCreateMgr.Instance.CreatePeople(this.transform, 3);
			_bChange = true;
			break;
		}
		// The skin is applied here, whereas ChangePeopleObj leaves that to its caller.
		m_animPeople = m_peopleObj.GetComponent<Animator>();
		PlayerChange _playerChange = m_peopleObj.GetComponent<PlayerChange>();
		_playerChange.ChangeSkin(m_iSkinID);
		if(_bChange) {
			m_animPeople.SetTrigger("Change");
		}
	}
	//修改等级
	protected void ChangePeopleObj(int _level) {
		// Uses a different mapping from InitPeopleObj. Level 0 gives model 0 with no trigger; 1
		// gives model 0, 2 gives 1, 3 gives 2 and 4 gives 3, each with the Change trigger. Level 5
		// and above keep the current model and only refetch its Animator.
		bool _bChange = false;
		switch(_level) {
		case 0:
			if(m_peopleObj != null) {
				Destroy(m_peopleObj);
			}
			m_peopleObj = PlayerCreateMgr.Instance.CreatePeople(this.transform, 0);
			break;
		case 1:
			if(m_peopleObj != null) {
				Destroy(m_peopleObj);
			}
			m_peopleObj = PlayerCreateMgr.Instance.CreatePeople(this.transform, 0);
			_bChange = true;
			break;
		case 2:
			if(m_peopleObj != null) {
				Destroy(m_peopleObj);
			}
			m_peopleObj = PlayerCreateMgr.Instance.CreatePeople(this.transform, 1);
			_bChange = true;
			break;
		case 3:
			if(m_peopleObj != null) {
				Destroy(m_peopleObj);
			}
			m_peopleObj = PlayerCreateMgr.Instance.CreatePeople(this.transform, 2);
			_bChange = true;
			break;
		case 4:
			if(m_peopleObj != null) {
				Destroy(m_peopleObj);
			}
			m_peopleObj = PlayerCreateMgr.Instance.CreatePeople(this.transform, 3);
			_bChange = true;
			break;
		default:
			break;
		}
		m_animPeople = m_peopleObj.GetComponent<Animator>();
		if(_bChange) {
			m_animPeople.SetTrigger("Change");
		}
	}

	//等级刷新
	protected void RefreshLevelLogic() {
		// GetLevel recomputes from crew count on each call. Only a rise plays the level-up effect
		// and sound, but any change rebuilds the model and reapplies the skin. For example, crew
		// going from 24 to 25 moves level 1 to 2 and swaps to model 1.
		if(m_iCurLevel != GetLevel()) {
			//如果等级增加
			if(m_iCurLevel < GetLevel()) {
				//播放特效
				m_levelUpEffObj.SetActive(false);
				m_levelUpEffObj.SetActive(true);
				//播放声音
				PlayLevelAudio();
			}
			m_iCurLevel = GetLevel();
			ChangePeopleObj(m_iCurLevel);
			//刷新等级
			PlayerChange _playerChange = m_peopleObj.GetComponent<PlayerChange>();
			_playerChange.ChangeSkin(m_iSkinID);
		}
	}

	//播放等级变化声音
	protected virtual void PlayLevelAudio() {

	}
	#endregion

	//刷新排行榜数据
	protected void RefreshRankingData() {
		// Both ranking objects must already exist from InitPeopleRanking and InitKillRanking.
		m_playerPeopleRanking.SetPeopleCount(m_iPeopleCount);
		m_playerKillRanking.SetKillCount(m_iKillCount);
	}

	//道具时间
	protected void PropTimeLogic() {
		//加速
		if(m_bSpeedUp) {
			// Speed-up lasts 20 s, then speed returns to 10. Forward speed is rewritten only when
			// nonzero, so a stopped boat stays stopped.
			m_fSpeedUpTime += Time.deltaTime;
			if(m_fSpeedUpTime >= 20.0f) {
				m_fSpeedUpTime = 0;
				m_bSpeedUp = false;
				m_fMoveSpeed = 10;
				if(m_curVelocity.z != 0) {
					m_curVelocity.z = m_fMoveSpeed;
				}
			}
		}
		//风暴
		if(m_bSuper) {
			// Super lasts 6 s and hides its effect when it ends.
			m_fSuperTime += Time.deltaTime;
			if(m_fSuperTime >= 6.0f) {
				m_fSuperTime = 0;
				m_bSuper = false;
				//关闭风暴特效
				m_superEffObj.SetActive(false);
			}
		}
	}

	//开启护盾
	protected void OpenShield() {
		// The shield has no timer in PropTimeLogic; it stays on until CloseShield.
		m_bShield = true;
		//护盾特效开启
		m_shieldEffObj.SetActive(true);
	}
	//关闭护盾
	protected void CloseShield() {
		m_bShield = false;
		//护盾特效关闭
		m_shieldEffObj.SetActive(false);
	}

	//开启加速
	protected void OpenSpeedUp() {
		// Restarts the 20 s timer even if speed-up is already on, and raises speed to 17. As in
		// PropTimeLogic, z changes only when nonzero.
		m_bSpeedUp = true;
		m_fSpeedUpTime = 0;
		m_fMoveSpeed = 17;
		if(m_curVelocity.z != 0) {
			m_curVelocity.z = m_fMoveSpeed;
		}
	}

	//开启风暴
	protected void OpenSuper() {
		// Calling this while super is active restarts the 6 s timer.
		m_bSuper = true;
		m_fSuperTime = 0;
		//风暴特效开启
		m_superEffObj.SetActive(true);
	}
	//关闭风暴
	protected void CloseSuper() {
		m_bSuper = false;
		m_superEffObj.SetActive(false);
	}

	/// <summary>
	/// 判断是否有风暴
	/// </summary>
	public bool IsSuper() {
		return m_bSuper;
	}

	//判断是否有护盾
	public bool IsShield() {
		return m_bShield;
	}
	//获取等级
	public int GetLevel() {
		// Crew thresholds: below 10 is level 0, 10–24 is 1, 25–44 is 2, 45–69 is 3, 70–99 is 4,
		// 100–134 is 5 and 135 or more is 6. The result is also stored in m_iLevel.
		if(m_iPeopleCount < 10) {
			m_iLevel = 0;
		} else if(m_iPeopleCount >= 10 && m_iPeopleCount < 25) {
			m_iLevel = 1;
		} else if(m_iPeopleCount >= 25 && m_iPeopleCount < 45) {
			m_iLevel = 2;
		} else if(m_iPeopleCount >= 45 && m_iPeopleCount < 70) {
			m_iLevel = 3;
		} else if(m_iPeopleCount >= 70 && m_iPeopleCount < 100) {
			m_iLevel = 4;
		} else if(m_iPeopleCount >= 100 && m_iPeopleCount < 135) {
			m_iLevel = 5;
		} else {
			m_iLevel = 6;
		}
		return m_iLevel;
	}

	//获取当前人数
	public int GetPeopleCount() {
		return m_iPeopleCount;
	}

	//返回名称挂点
	public Vector3 GetNamePoint() {
		return m_namePoint.position;
	}

	//返回杀敌数量
	public int GetKillCount() {
		return m_iKillCount;
	}

	//返回唯一标识ＩＤ
	public int GetSoleID() {
		return m_iSoleID;
	}

	/// <summary>
	/// 获取皮肤的ＩＤ
	/// </summary>
	public int GetSkinID() {
		return m_iSkinID;
	}

	//碰撞掉落人
	protected void ColDropPeople() {
		//计算公式
		int _level = GetLevel();
		// Drops 2·level²+1 crew. For example, level 3 loses 19 crew, but only 15 items spawn
		// because of the cap in DieCreatePeople. The count never falls below 1.
		int _dropNum = 2 * _level * _level + 1;
		DieCreatePeople(_dropNum);
		m_iPeopleCount -= _dropNum;
		if(m_iPeopleCount <= 1) {
			m_iPeopleCount = 1;
		}
	}

	//延迟下帧掉落人数
	protected IEnumerator DelayDropPeople() {
		// Waits one frame, so the drop happens on the next frame.
		yield return 0;
		ColDropPeople();
	}

	/// <summary>
	/// 设置显示名称
	/// </summary>
	public void SetPlayerName(string _name) {
		// Call this before the ranking objects are created, since they copy the name only once.
		m_strName = _name;
	}

	/// <summary>
	/// 设置唯一标识ＩＤ
	/// </summary>
	public void SetSoleID(int _id) {
		// Call this before InitPeopleRanking, which copies the ID only once.
		m_iSoleID = _id;
	}

	/// <summary>
	/// 返回玩家昵称
	/// </summary>
	public string GetPlayerName() {
		return m_strName;
	}

	/// <summary>
	/// 判断是否飞上天空
	/// </summary>
	public bool IsFlySky() {
		return m_bFlySky;
	}
	/// <summary>
	/// 判断是否死亡
	/// </summary>
	public bool IsDead() {
		return m_bDead;
	}

	//掉落的东西
	protected void DieCreatePeople(int _num = 10) {
		//着地创建人数
		float _iMaxNum = _num;
		// Zero spawns nothing. Otherwise at most 15 items are spaced evenly around a circle from a
		// random start angle, 2 units above the boat. For example, 4 items starting at 30° get
		// yaws of 30°, 120°, 210° and 300°.
		if(_iMaxNum == 0) {
			return;
		}
		//附加最大值
		if(_iMaxNum >= 15) {
			_iMaxNum = 15;
		}
		//偏移值
		float _offsetValue = Random.Range(0f, 360f);
		//每个掉落人物的间隔角度
		float _spaceValue = 360f / _iMaxNum;
		for(int i = 0; i < _iMaxNum; i++) {
			//创建掉落人物
			ItemPeople _itemPeople = ItemCreateMgr.Instance.CreateItemPeople(this.transform.position + new Vector3(0, 2, 0), new Vector3(0, i * _spaceValue + _offsetValue, 0));
			if(_itemPeople != null) {
				_itemPeople.SetBehaviorStatus(ItemPeople.BehaviorStatus.Bomb);
			}
		}
	}
	
}
