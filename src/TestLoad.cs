/*
 * Startup component: loads saved data, sets 120 fps, keeps the screen awake, preloads audio and
 * player positions, and shows the main panel. Escape quits at once when the Java side answers 1,
 * else it opens the exit panel. Losing focus mutes audio and saves, and quitting saves too.
 */
using UnityEngine;


public class TestLoad : MonoBehaviour {



	// Use this for initialization
	void Start () {
        PlayerData.Instance.Load();
        Application.targetFrameRate = 120;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        SEHAudioManager.Instance.AdvanceResLoad();
        LoadJson.Instance.LoadPlayerPos();

        UIManage.Instance.GetPanel("MainPanel").Show();

        SEHAudioManager.Instance.StopBackground();
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Off Android the query returns 0, so the exit panel is shown.
            if (SystemCaller.Instance.QuitGameCtr() == 1)
            {
                SystemCaller.Instance.QuitGame();
            }
            else
            {
                UIManage.Instance.GetPanel("ExitPanel").Show();
            }
        }
    }

    void OnApplicationFocus(bool focusStatus)
    {
        SEHAudioManager.Instance.MuteAllAudio(!focusStatus);
        if(!focusStatus)
        {
            PlayerData.Instance.Save();
        }
    }

    void OnApplicationQuit()
    {
        PlayerData.Instance.Save();
    }
}
