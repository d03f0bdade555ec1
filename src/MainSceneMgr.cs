using UnityEngine;

/// <summary>
/// Start of MainScene: shows the loading panel, which loads the panels and GameScene.
/// </summary>
public class MainSceneMgr : MonoBehaviour
{
    void Start()
    {
        UIManage.Instance.GetLoadPanel().Show();
    }
}
