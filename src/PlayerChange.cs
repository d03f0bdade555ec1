/*
 * Gives every listed renderer the shared skin material at index _id, which must be a valid index
 * in that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerChange : MonoBehaviour {

	public List<SkinnedMeshRenderer> m_lstMeshRenderer;

	//更换皮肤
	public void ChangeSkin(int _id) {
		for(int i = 0; i < m_lstMeshRenderer.Count; i++) {
			m_lstMeshRenderer[i].material = PlayerCreateMgr.Instance.pLstSkinMaterial[_id];
		}
	}
}
