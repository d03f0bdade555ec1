/*
 * Keeps a pool of passenger objects. CreateItemPeople takes a pooled object or loads a new prefab
 * instance and tracks it as live, up to a cap. InitWaterPeople sets how many passengers should
 * float and scatters them. RecycleItemPeople, reached when a boat takes a passenger, parks it in
 * the pool and spawns a replacement while the live count is below that target. Recycle destroys
 * live and pooled objects alike and zeroes the target, so nothing refills until the next
 * InitWaterPeople.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Passengers on the water: scatters them at the start, keeps the water stocked as they are picked
/// up, and reuses the picked ones.
/// </summary>
public class ItemCreateMgr : SingletonNoMono<ItemCreateMgr> {
	//同时存在的最大数量
	private int m_iMaxCount = 150;
	//水面范围半径
	private float m_fWaterRange = 75f;

	private List<ItemPeople> m_lstItemPeople = new List<ItemPeople>();
	private List<ItemPeople> m_lstPool = new List<ItemPeople>();
	//水面保持的数量
	private int m_iWaterCount;

	//创建人物，超出上限返回 null
	public ItemPeople CreateItemPeople(Vector3 _pos, Vector3 _euler) {
		// At the cap, no object is taken from the pool and null is returned. InitWaterPeople and
		// the refill ignore that result.
		if(m_lstItemPeople.Count >= m_iMaxCount) {
			return null;
		}
		ItemPeople _itemPeople = null;
		if(m_lstPool.Count > 0) {
			_itemPeople = m_lstPool[0];
			m_lstPool.RemoveAt(0);
		}
		if(_itemPeople == null) {
			GameObject _obj = GameObject.Instantiate(Resources.Load("Model/ItemPeople")) as GameObject;
			_itemPeople = _obj.GetComponent<ItemPeople>();
		}
		_itemPeople.transform.position = _pos;
		_itemPeople.transform.eulerAngles = _euler;
		_itemPeople.gameObject.SetActive(true);
		_itemPeople.SetBehaviorStatus(ItemPeople.BehaviorStatus.Idle);
		m_lstItemPeople.Add(_itemPeople);
		return _itemPeople;
	}

	//开局在水面上放人
	public void InitWaterPeople(int _count) {
		m_iWaterCount = _count;
		for(int i = 0; i < _count; i++) {
			CreateItemPeople(RandWaterPos(), new Vector3(0, Random.Range(0f, 360f), 0));
		}
	}

	//被拾取的人回收，并在别处补充一个
	public void RecycleItemPeople(ItemPeople _itemPeople) {
		// A passenger that is not live, such as one already recycled, is ignored, so it never
		// reaches the pool twice.
		if(!m_lstItemPeople.Remove(_itemPeople)) {
			return;
		}
		_itemPeople.gameObject.SetActive(false);
		m_lstPool.Add(_itemPeople);
		// Refill only keeps the count up to the start target. Passengers added elsewhere beyond
		// that target are not replaced.
		if(m_lstItemPeople.Count < m_iWaterCount) {
			CreateItemPeople(RandWaterPos(), new Vector3(0, Random.Range(0f, 360f), 0));
		}
	}

	private Vector3 RandWaterPos() {
		float _angle = Random.Range(0f, Mathf.PI * 2);
		// Taking the square root spreads points evenly over the disc's area instead of crowding
		// the centre. For example, a draw of 0.25 gives a radius of 37.5.
		float _radius = m_fWaterRange * Mathf.Sqrt(Random.Range(0f, 1f));
		return new Vector3(Mathf.Sin(_angle) * _radius, 0, Mathf.Cos(_angle) * _radius);
	}

	//比赛结束全部销毁
	public void Recycle() {
		for(int i = 0; i < m_lstItemPeople.Count; i++) {
			if(m_lstItemPeople[i] != null) {
				GameObject.Destroy(m_lstItemPeople[i].gameObject);
			}
		}
		for(int i = 0; i < m_lstPool.Count; i++) {
			if(m_lstPool[i] != null) {
				GameObject.Destroy(m_lstPool[i].gameObject);
			}
		}
		m_lstItemPeople.Clear();
		m_lstPool.Clear();
		// With the target at zero, a late RecycleItemPeople call cannot spawn a replacement.
		m_iWaterCount = 0;
	}
}
