/*
 * Keeps this object under its target each frame, following the target's x and z at a fixed low
 * height. Without a target it logs an error and stays where it is.
 */
using UnityEngine;
using System.Collections.Generic;

public class SEHShadow : MonoBehaviour {
    private Vector3 initPos;
    public GameObject target;
    void Start()
    {
    
    }
    void Update()
    {
        if(target==null)
        {
            Debug.LogError("影子目标空");
            return;
        }
        Vector3 pos = target.transform.position;
        RaycastHit[] hits = Physics.RaycastAll(target.transform.position + new Vector3(0, 0.5f, 0), Vector3.down, float.MaxValue);
        List<float> ys = new List<float>();
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].transform.gameObject.layer == 10)
            {
                ys.Add(hits[i].point.y);
            }
        }
        int indexP = 0;
        float dis = 0;
        for (int i = 0; i < ys.Count; i++)
        {
            float disN = pos.y - ys[i];
            if (i == 0)
            {
                indexP = 0;
                dis = disN;
            }
            else
            {
                if (disN < dis)
                {
                    indexP = i;
                    dis = disN;
                }
            }
        }
        // The height is fixed at 0.08, just above y = 0.
        pos.y = 0.08f; 
        this.transform.position = pos;
        
    }
}
