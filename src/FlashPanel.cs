/*
 * Accumulates frame time and, once two seconds have passed, loads MainScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FlashPanel : MonoBehaviour
{
    private float m_fTime;

	private void Start()
    {
	    
	}
	
	private void Update()
    {
        m_fTime += Time.deltaTime;
        if(m_fTime >= 2)
        {
            SceneManager.LoadScene("MainScene");
        }
	}
}
