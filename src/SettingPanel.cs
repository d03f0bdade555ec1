/*
 * Settings panel that binds the return, music and sound buttons to one click handler. Each toggle
 * shows its state through two child icons named k and g. Init reads the saved PlayerData flags to
 * choose which icon is visible. Click returns by hiding the panel, or flips the music state,
 * starts or stops the background track, and saves the change.
 */
using UnityEngine;

public class SettingPanel : UIBase
{
	private UIButton m_returnBtn;

	private UIButton m_musicBtn;

	private UIButton m_soundBtn;

	//音乐图标
	private GameObject m_musicK;

	private GameObject m_musicG;

	//音效图标
	private GameObject m_soundK;

	private GameObject m_soundG;

	#region UI基础接口
	public override void Init()
	{
		base.Init();

		m_returnBtn = transform.Find("BG1/ReturnBtn").gameObject.AddComponent<UIButton>();

		m_musicBtn = transform.Find("BG1/MusicBtn").gameObject.AddComponent<UIButton>();

		m_soundBtn = transform.Find("BG1/SoundBtn").gameObject.AddComponent<UIButton>();

		m_returnBtn.OnBindEventClick(Click);

		m_musicBtn.OnBindEventClick(Click);

		m_soundBtn.OnBindEventClick(Click);

		m_musicK = m_musicBtn.transform.Find("k").gameObject;
		m_musicG = m_musicBtn.transform.Find("g").gameObject;

		m_soundK = m_soundBtn.transform.Find("k").gameObject;
		m_soundG = m_soundBtn.transform.Find("g").gameObject;

		// A flag of 0 means off, so g is shown and k hidden; any other value shows k and hides g.
		if (PlayerData.Instance.pMusic == 0)
		{
			m_musicK.SetActive(false);
			m_musicG.SetActive(true);
		}
		else
		{
			m_musicK.SetActive(true);
			m_musicG.SetActive(false);
		}

		if (PlayerData.Instance.pSound == 0)
		{
			m_soundK.SetActive(false);
			m_soundG.SetActive(true);
		}
		else
		{
			m_soundK.SetActive(true);
			m_soundG.SetActive(false);
		}

	}

	public override void Show()
	{
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();
	}

	private void Click(GameObject _obj)
	{
		if (m_returnBtn.gameObject == _obj)
		{
			Hide();
		}
		else if (m_musicBtn.gameObject == _obj)
		{
			if (PlayerData.Instance.pMusic == 0)
			{
				m_musicK.SetActive(true);
				m_musicG.SetActive(false);
				//开启背景音乐
				PlayerData.Instance.pMusic = 1;
				// Turning music on also sets the sound flag to 1, and turning it off clears it to
				// 0, so both flags always change together here.
				PlayerData.Instance.pSound = 1;
				SEHAudioManager.Instance.PlayAudio("Bgm_Main",true, true,AudioType.BgMusic);
			}
			else
			{
				m_musicK.SetActive(false);
				m_musicG.SetActive(true);
				//关闭背景音乐
				SEHAudioManager.Instance.StopBackground();
				PlayerData.Instance.pMusic = 0;
				PlayerData.Instance.pSound = 0;
			}
			// Save runs after either branch so the new flags persist.
			PlayerData.Instance.Save();
		}
	}
	#endregion

	private void Update()
	{

	}
}
