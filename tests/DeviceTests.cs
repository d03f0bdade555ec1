/*
 * Sends device-side callback codes, the back key and focus changes through the host's command
 * runner, then checks the screen text, PlayerData and PlayerPrefs. Every test starts at the main
 * menu that EndFixture sets up with a fixed random seed. Restart followed by ToMainMenu shows
 * which values survive a fresh start.
 */
using UnityEngine;
using Xunit;

/// <summary>Messages from the device side, the back key, saving and focus.</summary>
public class DeviceTests : EndFixture
{
    void Send(string code) { Run("send UICommunicator ADCallBack " + code); }

    /// <summary>
    /// Parses the entry at index id of a comma-separated PlayerPrefs string. A missing key gives
    /// "", so int.Parse throws for index 0 and indexing past the end throws for any other id.
    /// </summary>
    static int Saved(string key, int id) { return int.Parse(PlayerPrefs.GetString(key).Split(',')[id]); }

    [Fact]
    public void RewardCodesInTheMenu()
    {
        // 999 is a code with no effect: the whole screen text must be identical one frame later.
        string menu = Screen();
        Send("999");
        Frames(1);
        Assert.Equal(menu, Screen());

        Send("1000");
        Frames(1);
        Assert.True(GlobalMgr.Instance.pIsAddPeople);
        Assert.Equal("5:00", TextOf("MainPanel/AdvBtn/Time"));

        // The 1002 reward pays 800 for each of three calls and is written to PlayerPrefs at once,
        // since no frame passes before the check. The fourth call leaves the total at 2400 and
        // shows the tip panel instead.
        for (int i = 1; i <= 3; i++)
        {
            Send("1002");
            Assert.Equal(800 * i, D.pMoney);
            Assert.Equal(800 * i, PlayerPrefs.GetInt("Money"));
            Assert.True(Active("GetPanel/BG1/Money"));
            Assert.Equal("+800", TextOf("GetPanel/BG1/Money/Text"));
        }
        Send("1002");
        Assert.Equal(2400, D.pMoney);
        Assert.True(Active("TipPanel"));
        Assert.Equal("已领取过了，明天再来吧！", TextOf("TipPanel/TextParent/Text"));

        // Codes 1003, 1004 and 1005 unlock skin 4, boat 1 and dance 2. Each shows up in the
        // matching saved list, and the reward panel shows the icon line instead of the money line.
        string[] keys = { "SkinUnlock", "BoatUnlock", "DanceUnlock" }, names = { "小心心   ", "粉红条纹", "调和" };
        int[] ids = { 4, 1, 2 };
        for (int i = 0; i < 3; i++)
        {
            Send((1003 + i).ToString());
            Assert.Equal(1, (i == 0 ? D.GetSkinUnlock() : i == 1 ? D.GetBoatUnlock() : D.GetDanceUnlock())[ids[i]]);
            Assert.Equal(1, Saved(keys[i], ids[i]));
            Assert.True(Active("GetPanel/BG1/Icon") && !Active("GetPanel/BG1/Money"));
            Assert.Equal(names[i], TextOf("GetPanel/BG1/Icon/Text"));
        }

        Send("1007");
        Assert.True(Active("AdvBGPanel"));
        Send("1008");
        Assert.False(Active("AdvBGPanel"));
    }

    [Fact]
    public void ReviveAndTripleRewardCodesInAMatch()
    {
        StartMatch();
        Sink();
        // 1001 revives straight from the revive screen: not dead, not paused, back on the game
        // panel.
        Send("1001");
        Assert.False(P.IsDead() || Active("RevivePanel") || GlobalMgr.Instance.pPause);
        Assert.True(Active("GamePanel"));

        Sink();
        // Closing the revive panel leads to the end screen, where 1006 pays the tripled placing
        // reward and returns to the menu.
        Click("RevivePanel/CloseBtn");
        Send("1006");
        Assert.Equal(480, D.pMoney); // placing 2: 160 * 3
        Assert.Equal(480, PlayerPrefs.GetInt("Money"));
        Assert.True(Active("MainPanel") && !Active("EndPanel"));
    }

    [Fact]
    public void BackKeyAsksAndQuitSaves()
    {
        Run("key Escape");
        Assert.True(Active("ExitPanel"));
        Click("ExitPanel/BG1/BtnCancel");
        Assert.False(Active("ExitPanel") || EngineHost.QuitRequested);

        // The typed name gets one frame to settle and must then survive Quit and a restart.
        Run("type MainPanel/InputFieldBG/InputField Ann");
        Frames(1);
        Run("key Escape");
        Click("ExitPanel/BG1/BtnQuit");
        Assert.True(EngineHost.QuitRequested);
        Restart();
        ToMainMenu();
        Assert.Equal("Ann", TextOf("MainPanel/InputFieldBG/InputField"));
    }

    [Fact]
    public void FocusMutesAndSavesForTheNextStart()
    {
        // The reward, the unlock, the play counts and the name are all set before the focus
        // round-trip, and all are checked again after the restart.
        Send("1002");
        Send("1003");
        D.pPlayGame = 7;
        D.pPlayGameWin = 3;
        Run("type MainPanel/InputFieldBG/InputField Bob");
        Frames(1);

        AudioSource[] audio = GameObject.Find("SEHAudioManager").GetComponents<AudioSource>();
        Run("focus false");
        Assert.All(audio, a => Assert.True(a.mute));
        Run("focus true");
        Assert.All(audio, a => Assert.False(a.mute));

        Restart();
        ToMainMenu();
        Assert.Equal("Bob", TextOf("MainPanel/InputFieldBG/InputField"));
        Assert.Equal("800", TextOf("MainPanel/MoneyParent/Text"));
        Assert.Equal(1, D.GetSkinUnlock()[4]);
        Assert.Equal(7, D.pPlayGame);
        Assert.Equal(3, D.pPlayGameWin);
        // One 1002 reward was collected above, so the count reads 1.
        Assert.Equal(1, D.pGetMoneyCount);
    }
}
