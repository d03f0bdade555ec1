/*
 * Holds one player's crew score, name and ID for ranking. SetPeopleCount stores the count plus the
 * earlier offset, and Compare puts higher scores first, so 12.3 sorts before 12.1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerPeopleRanking : IComparer<PlayerPeopleRanking> {
	//偏移值
	private float offsetValue;
	//人数
	public float pPeopleCount;
	//显示名称
	public string pName;
	//唯一标识ＩＤ
	public int pSoleID;

	//设置偏移值
	public void SetOffsetCount(float _value) {
		offsetValue = _value;
	}

	//设置人数
	public void SetPeopleCount(int _count) {
		pPeopleCount = _count + offsetValue;
	}

	/// <summary>
	/// 比较人数
	/// </summary>
	public int Compare(PlayerPeopleRanking p1, PlayerPeopleRanking p2) {
		return p2.pPeopleCount.CompareTo(p1.pPeopleCount);
	}

}
