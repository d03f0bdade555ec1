/*
 * Cycles the fountains through a timed loop. Init picks one index at random. Open enables only
 * that fountain's collider and effect for 5 seconds. CD then disables all of them for 3 seconds
 * before going back to Init. Every state change resets the timer, and the loop pauses while there
 * is no local player. CDStatus ends an open phase early.
 */
using UnityEngine;

public class FountainMgr : MonoBehaviour {

	public enum Status {
		Init,
		Open,
		CD
	}

	public static FountainMgr pInstance = null;

	public BoxCollider[] m_fountainCols;
	public GameObject[] m_fountainEffs;

	private float m_fCDTime;
	private Status m_status;
	private int m_iRandFountainID;

	private void Awake() {
		pInstance = this;
	}

	// Use this for initialization
	void Start() {
		SetStatus(Status.Init);
	}
	
	// Update is called once per frame
	void Update() {
		if (PlayerCreateMgr.Instance.pPlayer == null) {
			return;
		}

		switch(m_status) {
		case Status.Init:
			//开始
			SetStatus(Status.Open);
			break;
		case Status.Open:
			//泉水喷出水
			m_fCDTime += Time.deltaTime;
			if(m_fCDTime >= 5) {
				SetStatus(Status.CD);
			}
			break;
		case Status.CD:
			m_fCDTime += Time.deltaTime;
			if(m_fCDTime >= 3) {
				SetStatus(Status.Init);
			}
			break;
		}
	}

	//CD状态
	public void CDStatus() {
		SetStatus(Status.CD);
	}

	private void SetStatus(Status _status) {
		m_status = _status;
		m_fCDTime = 0;
		switch(m_status) {
		case Status.Init:
			// Integer Random.Range excludes its upper bound and gives 0–2, so both arrays need at
			// least three entries and equal lengths.
			m_iRandFountainID = Random.Range(0, 3);
			break;
		case Status.Open:
			for(int i = 0; i < m_fountainCols.Length; i++) {
				m_fountainCols[i].enabled = false;
				m_fountainEffs[i].SetActive(false);
			}
			m_fountainCols[m_iRandFountainID].enabled = true;
			m_fountainEffs[m_iRandFountainID].SetActive(true);
			break;
		case Status.CD:
			for(int i = 0; i < m_fountainCols.Length; i++) {
				m_fountainCols[i].enabled = false;
				m_fountainEffs[i].SetActive(false);
			}
			break;
		}
	}

}
