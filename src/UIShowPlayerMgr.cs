using UnityEngine;

/// <summary>
/// Builds the menu models: a root whose first child holds the Animator and the skin.
/// </summary>
public class UIShowPlayerMgr : SingletonNoMono<UIShowPlayerMgr>
{
    //创建展示人物
    public GameObject CreatePlayer(int _skinID)
    {
        GameObject playerObj = GameObject.Instantiate(Resources.Load("Model/ShowPlayer")) as GameObject;
        playerObj.transform.GetChild(0).GetComponent<PlayerChange>().ChangeSkin(_skinID);
        return playerObj;
    }
}
