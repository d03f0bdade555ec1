using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start-up reaches the main menu with every panel loaded.</summary>
public class StartupTest : GameFixture
{
    static readonly string[] PANELS = { "MainPanel", "GamePanel", "RevivePanel", "EndPanel", "MatchingPanel",
        "SettingPanel", "GradingTipPanel", "ShopPanel", "TipPanel", "TreasurePanel", "DancePanel", "GradingPanel",
        "GetPanel", "SelectPropPanel", "ExitPanel", "AdvBGPanel" };

    [Fact]
    public void StartsToMainMenu()
    {
        // The splash loads MainScene after 2 s; MainScene shows the loading panel.
        RunUntil(() => Active("LoadingPanel"), 300, "loading panel");
        Image bar = Find("LoadingPanel/ImageProgress").GetComponent<Image>();

        // The bar hides the loading panel when it reaches 100: by then every panel is registered.
        RunUntil(() => !Active("LoadingPanel"), 600, "loading done");
        Assert.Equal(1f, bar.fillAmount, 3);
        foreach (string name in PANELS)
        {
            UIBase panel = UIManage.Instance.GetPanel(name);
            Assert.True(panel != null, name + " not registered");
            Assert.Equal(name, panel.gameObject.name);
        }

        Frames(5);
        Assert.True(Active("MainPanel"));
        Assert.False(Active("LoadingPanel"));
        Assert.Equal(PlayerData.Instance.pName, TextOf("MainPanel/InputFieldBG/InputField"));
        Assert.Equal(PlayerData.Instance.pMoney.ToString(), TextOf("MainPanel/MoneyParent/Text"));

        Assert.Equal(13, Find("MainPanel/3D").transform.childCount);
        Assert.Equal(10, Find("MainPanel/3DBoat").transform.childCount);
        Assert.True(Active("MainPanel/PlayerUnlockParent/UseingImage"));
        Assert.True(Active("MainPanel/BoatUnlockParent/UseingImage"));

        Assert.Equal("Bgm_Main", GameHost.Music());
        Assert.Equal("0", Find("MainPanel/GradingImage").GetComponent<RawImage>().texture.name);  // the badge of the saved grade
        AssertNoExceptions();
    }
}
