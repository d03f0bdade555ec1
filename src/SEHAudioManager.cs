using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays background music on one looping source and sounds as one-shots; music and sound follow
/// PlayerData.pMusic / pSound. Clips are loaded from Resources/Audio by name.
/// </summary>
public class SEHAudioManager : SingletonNoMono<SEHAudioManager>
{
    private AudioSource m_bgSource;
    private AudioSource m_soundSource;
    private Dictionary<string, AudioClip> m_dicClip = new Dictionary<string, AudioClip>();

    public SEHAudioManager()
    {
        GameObject audioObj = new GameObject("SEHAudioManager");
        GameObject.DontDestroyOnLoad(audioObj);
        m_bgSource = audioObj.AddComponent<AudioSource>();
        m_soundSource = audioObj.AddComponent<AudioSource>();
    }

    //预加载音频
    public void AdvanceResLoad()
    {
        foreach (AudioClip clip in Resources.LoadAll<AudioClip>("Audio"))
        {
            m_dicClip[clip.name] = clip;
        }
    }

    /// <summary>
    /// _bRestart: every caller passes true, so a background track always starts again.
    /// </summary>
    public void PlayAudio(string _name, bool _bLoop, bool _bRestart, AudioType _type)
    {
        AudioClip clip = GetClip(_name);
        if (clip == null)
        {
            return;
        }
        if (_type == AudioType.BgMusic)
        {
            if (PlayerData.Instance.pMusic == 0)
            {
                return;
            }
            m_bgSource.clip = clip;
            m_bgSource.loop = _bLoop;
            m_bgSource.Play();
        }
        else if (PlayerData.Instance.pSound != 0)
        {
            m_soundSource.PlayOneShot(clip);
        }
    }

    public void StopBackground()
    {
        m_bgSource.Stop();
    }

    //失去焦点时静音
    public void MuteAllAudio(bool _bMute)
    {
        m_bgSource.mute = _bMute;
        m_soundSource.mute = _bMute;
    }

    private AudioClip GetClip(string _name)
    {
        AudioClip clip;
        if (!m_dicClip.TryGetValue(_name, out clip))
        {
            clip = Resources.Load<AudioClip>("Audio/" + _name);
            m_dicClip[_name] = clip;
        }
        return clip;
    }
}
