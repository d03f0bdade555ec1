using LitJson;
using UnityEngine;

/// <summary>
/// Reads the spawn points from Resources/Json/PlayerPos.json.
/// </summary>
public class LoadJson : SingletonNoMono<LoadJson>
{
    public PlayerPosParentData pPlayerPosParentData { get; private set; }

    //读取出生点
    public void LoadPlayerPos()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("Json/PlayerPos");
        pPlayerPosParentData = JsonMapper.ToObject<PlayerPosParentData>(textAsset.text);
    }
}
