/*
 * Shows a marker below the local player only while that player is flying. The marker is placed at
 * the player's x and z. When no player exists, nothing changes.
 */
using UnityEngine;

public class FlySkyAimat : MonoBehaviour
{
    private GameObject model;
	// Use this for initialization
	void Start ()
    {
        model = transform.Find("Model").gameObject;
	}

    // Update is called once per frame
    void Update ()
    {
        if(PlayerCreateMgr.Instance.pPlayer!=null)
        {
            if(PlayerCreateMgr.Instance.pPlayer.IsFlySky())
            {
                model.SetActive(true);
                Vector3 pos = PlayerCreateMgr.Instance.pPlayer.transform.position;
                // Y is pinned to 0, so the marker stays on the ground plane whatever the player's
                // height.
                this.transform.position = new Vector3(pos.x, 0, pos.z);
            }
            else
            {
                model.SetActive(false);
            }
        }
    }
}
