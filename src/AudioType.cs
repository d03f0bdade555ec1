/// <summary>
/// Kinds of audio passed to SEHAudioManager.PlayAudio; the shown callers always pass Sound.
/// </summary>
public enum AudioType
{
    BgMusic = 0,
    Sound = 1,
}
