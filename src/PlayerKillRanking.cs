/*
 * Holds one player's kill score for ranking. SetKillCount stores the count plus a fixed offset,
 * and Compare puts higher scores first, so sorting with it gives a descending list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerKillRanking : IComparer<PlayerKillRanking> {
	//偏移值
	private float offsetValue;
	//杀敌数
	public float pKillCount;
	//显示名称
	public string pName;

	//设置偏移值
	public void SetOffsetCount(float _value) {
		offsetValue = _value;
	}

	//设置杀敌数
	public void SetKillCount(int _count) {
		pKillCount = _count + offsetValue;
	}

	/// <summary>
	/// 比较杀敌数
	/// </summary>
	public int Compare(PlayerKillRanking p1, PlayerKillRanking p2) {
		return p2.pKillCount.CompareTo(p1.pKillCount);
	}

}
