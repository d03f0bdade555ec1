/*
 * Drives the shop and dance panels by clicking UI paths, then checks coins, item counts and unlock
 * lists in PlayerData and PlayerPrefs. Every test starts at the main menu, set up by the
 * constructor. Purchases go through AssertPrice, which sets the coins, clicks a buy button, reads
 * ownership through a lambda and closes the reward pop-up so later clicks reach the panel beneath.
 * Grading tests change pGrading before opening a panel, since the unlock lists are checked as they
 * stand once it opens.
 */
using UnityEngine;
using Xunit;

/// <summary>The shop, the dances and the reward pop-ups.</summary>
public class ShopTests : GameFixture
{
    /// <summary>
    /// Path prefixes that take an item index: PROP + "2/Btn" becomes
    /// "ShopPanel/BG1/PropParent/Prop2/Btn".
    /// </summary>
    const string PROP = "ShopPanel/BG1/PropParent/Prop", SKIN = "ShopPanel/BG1/SkinParent/Skin",
        BOAT = "ShopPanel/BG1/BoatParent/Boat", DANCE = "DancePanel/ItemParent/Dance";

    PlayerData Data => PlayerData.Instance;

    /// <summary>
    /// xUnit builds a new instance for each test, so each one starts from the main menu.
    /// </summary>
    public ShopTests() { ToMainMenu(); }

    /// <summary>
    /// The shop opens on the items tab, so a tab button such as "Btn2" must be clicked afterwards.
    /// </summary>
    void OpenShop(string tab)
    {
        Click("MainPanel/ShopBtn");
        Click("ShopPanel/BG1/" + tab);
    }

    /// <summary>With the price it buys and leaves 0; with one coin too few (checked once a kind) the tip shows and nothing changes.</summary>
    void AssertPrice(string buyBtn, int price, System.Func<int> state, bool tooFew)
    {
        // The item must not be owned yet: state() has to read 0 before the purchase and 1 after
        // it.
        if (tooFew)
        {
            Data.pMoney = price - 1;
            Click(buyBtn);
            Assert.Equal("金币不足！", TextOf("TipPanel/TextParent/Text"));
            Assert.Equal((price - 1, 0), (Data.pMoney, state()));
        }
        Data.pMoney = price;
        Click(buyBtn);
        Assert.Equal((0, 1), (Data.pMoney, state()));
        // Closing the pop-up is needed, or the next click on the shop would land on it.
        Click("GetPanel/BG1/Btn");
    }

    [Fact]
    public void TabsSwitchItemsSkinsAndBoatsAndReturnCloses()
    {
        Click("MainPanel/ShopBtn");
        // The tip is hidden on the items tab and shown on the skin tab; a tab's child "2" marks it
        // as selected.
        Assert.True(Active("ShopPanel/BG1/PropParent") && !Active("ShopPanel/BG1/Tip"));
        Click("ShopPanel/BG1/Btn2");
        Assert.True(Active("ShopPanel/BG1/SkinParent") && !Active("ShopPanel/BG1/PropParent") && Active("ShopPanel/BG1/Tip"));
        Assert.True(Active("ShopPanel/BG1/Btn2/2") && !Active("ShopPanel/BG1/Btn1/2"));
        Click("ShopPanel/BG1/Btn3");
        Assert.True(Active("ShopPanel/BG1/BoatParent") && !Active("ShopPanel/BG1/SkinParent"));
        Click("ShopPanel/BG1/Btn1");
        Assert.True(Active("ShopPanel/BG1/PropParent") && !Active("ShopPanel/BG1/BoatParent") && !Active("ShopPanel/BG1/Tip"));
        Click("ShopPanel/BtnReturn");
        Assert.False(Active("ShopPanel"));
    }

    [Fact]
    public void FreeCoinsPay800ThreeTimesADayThenTipHidesAfter3s()
    {
        Click("MainPanel/ShopBtn");
        // Each claim adds 800, so the shop's coin label reads 800, 1600 and 2400 in turn.
        for (int i = 1; i <= 3; i++)
        {
            Click(PROP + "0/Btn");
            Assert.Equal("+800", TextOf("GetPanel/BG1/Money/Text"));
            Assert.Equal((800 * i).ToString(), TextOf("ShopPanel/MoneyParent/Text"));
            Click("GetPanel/BG1/Btn");
            Assert.False(Active("GetPanel"));
        }
        // A fourth claim opens no pop-up, and the coins stay at 2400.
        Click(PROP + "0/Btn");
        Assert.False(Active("GetPanel"));
        Assert.Equal("已领取过了，明天再来吧！", TextOf("TipPanel/TextParent/Text"));
        Assert.Equal(2400, Data.pMoney);
        // The value RunUntil returns must fall between 170 and 180, within its limit of 400.
        Assert.InRange(RunUntil(() => !Active("TipPanel"), 400, "tip hidden"), 170, 180);

        // A new day gives the three claims back.
        PlayerPrefs.SetString("Day", "2000-01-01");
        PlayerPrefs.Save();
        Restart();
        ToMainMenu();
        Assert.Equal(0, Data.pGetMoneyCount);
    }

    [Fact]
    public void DailyBonusPays200OnceAndShowsItsLock()
    {
        Click("MainPanel/ShopBtn");
        Assert.False(Active(PROP + "1/Lock"));
        Click(PROP + "1/Btn");
        Assert.Equal("+200", TextOf("GetPanel/BG1/Money/Text"));
        // The lock appears as soon as the bonus is claimed, while the pop-up is still open.
        Assert.True(Active(PROP + "1/Lock"));
        Click("GetPanel/BG1/Btn");
        Click(PROP + "1/Btn");
        Assert.False(Active("GetPanel"));
        Assert.Equal((200, 0), (Data.pMoney, PlayerPrefs.GetInt("Login")));
    }

    [Fact]
    public void ItemsCost1000_2000_1300AndCountShows()
    {
        Click("MainPanel/ShopBtn");
        // Only the first item runs the one-coin-short check, so the shortage path is tested once
        // for each kind of goods.
        AssertPrice(PROP + "2/Btn", 1000, () => Data.pSpeedUpPropCount, true);
        AssertPrice(PROP + "3/Btn", 2000, () => Data.pSuperPropCount, false);
        AssertPrice(PROP + "4/Btn", 1300, () => Data.pShieldPropCount, false);
        // The pop-up's label keeps the last item bought after it closes.
        Assert.Equal("护盾", TextOf("GetPanel/BG1/Icon/Text"));
        Assert.Equal("数量：1", TextOf(PROP + "4/TexNum"));
        Assert.Equal(1, PlayerPrefs.GetInt("ShieldPropCount"));
    }

    [Fact]
    public void SkinsBuyAdUnlockAndUse()
    {
        OpenShop("Btn2");
        // Each row holds a skin index and its price.
        int[,] prices = { { 1, 800 }, { 5, 2000 }, { 7, 3000 }, { 10, 5000 } };
        for (int i = 0; i < 4; i++)
        {
            int id = prices[i, 0];
            // id is declared inside the loop, so each lambda reads its own skin.
            AssertPrice(SKIN + id + "/BtnBuy", prices[i, 1], () => Data.GetSkinUnlock()[id], i == 0);
        }
        // The ad button unlocks skin 4 without spending coins.
        Click(SKIN + "4/BtnAdv");
        Assert.Equal("小心心", TextOf("GetPanel/BG1/Icon/Text").Trim());
        Click("GetPanel/BG1/Btn");
        Assert.False(Active(SKIN + "4/BtnAdv"));
        Click(SKIN + "4/BtnUse");
        // Skins 1, 5, 7 and 10 read 1 once bought; skin 4, used last, reads 2; skin 0, the one
        // used before, drops to 1.
        Assert.Equal("1,1,0,0,2,1,0,1,0,0,1,0,0", string.Join(",", Data.GetSkinUnlock()));
        Assert.Equal(4, Data.pSkin);
        Assert.True(Active(SKIN + "4/Useing") && Active(SKIN + "0/BtnUse"));
    }

    [Fact]
    public void RankSkinsAndBoatsFollowTheGradingWhenTheShopOpens()
    {
        // A grading of 2 unlocks skins 2, 3 and 6 and boats 2 and 4 when the shop opens.
        Data.pGrading = 2;
        OpenShop("Btn2");
        Assert.Equal("2,0,1,1,0,0,1,0,0,0,0,0,0", string.Join(",", Data.GetSkinUnlock()));
        Assert.True(!Active(SKIN + "3/Grading") && Active(SKIN + "8/Grading"));
        Click(SKIN + "3/BtnUse");
        Click("ShopPanel/BG1/Btn3");
        Assert.Equal("2,0,1,0,1,0,0,0,0,0", string.Join(",", Data.GetBoatUnlock()));
        Click(BOAT + "4/BtnUse");
        Assert.Equal((3, 4), (Data.pSkin, Data.pBoat));
        Click("ShopPanel/BtnReturn");

        // Lowering the grading to 1 locks skin 3 and boat 4 again; they were in use, so pSkin and
        // pBoat return to 0.
        Data.pGrading = 1;
        OpenShop("Btn2");
        Assert.Equal(new[] { 1, 0, 1, 0, 0 }, Data.GetSkinUnlock().GetRange(0, 5));
        Assert.Equal(0, Data.GetSkinUnlock()[6]);
        Assert.True(Active(SKIN + "3/Grading"));
        Assert.Equal(new[] { 1, 0, 1, 0, 0 }, Data.GetBoatUnlock().GetRange(0, 5));
        Assert.Equal((0, 0), (Data.pSkin, Data.pBoat));
    }

    [Fact]
    public void BoatsBuyAdUnlockAndUse()
    {
        OpenShop("Btn3");
        int[,] prices = { { 3, 1500 }, { 5, 3000 }, { 6, 4000 }, { 8, 5000 } };
        for (int i = 0; i < 4; i++)
        {
            int id = prices[i, 0];
            AssertPrice(BOAT + id + "/BtnBuy", prices[i, 1], () => Data.GetBoatUnlock()[id], i == 0);
        }
        // The last boat bought, index 8, is the one named in the pop-up.
        Assert.Equal("鲨鱼", TextOf("GetPanel/BG1/Icon/Text"));
        Click(BOAT + "1/BtnAdv");
        Click(BOAT + "1/BtnUse");
        Assert.Equal("1,2,0,1,0,1,1,0,1,0", string.Join(",", Data.GetBoatUnlock()));
        // Using boat 1 saves its index under the "Boat" key.
        Assert.Equal(1, PlayerPrefs.GetInt("Boat"));
    }

    [Fact]
    public void DancesBuyAdUnlockUseAndReturn()
    {
        Click("MainPanel/DanceBtn");
        Assert.True(Active("DancePanel") && !Active("MainPanel"));
        // Opening the dance panel switches the music.
        Assert.Equal("Bgm_Dance", GameHost.Music());
        int[,] prices = { { 1, 500 }, { 3, 800 }, { 6, 3200 }, { 9, 4800 } };
        for (int i = 0; i < 4; i++)
        {
            int id = prices[i, 0];
            AssertPrice(DANCE + id + "/BtnMoney", prices[i, 1], () => Data.GetDanceUnlock()[id], i == 0);
        }
        Assert.False(Active(DANCE + "9/LockParent"));
        Click(DANCE + "2/BtnAdv");
        Assert.Equal("调和", TextOf("GetPanel/BG1/Icon/Text"));
        // For dances pDance is the item index plus one: Dance2 gives 3, and the model receives the
        // trigger "Dance3".
        Click(DANCE + "2/Btn");
        Assert.Equal(3, Data.pDance);
        Assert.Equal("1,1,2,1,0,0,1,0,0,1", string.Join(",", Data.GetDanceUnlock()));
        Assert.Equal("Dance3", Find("DancePanel/3D").GetComponentInChildren<Animator>().LastTrigger);

        Click("DancePanel/BtnReturn");
        Assert.True(Active("MainPanel") && !Active("DancePanel"));
    }

    [Fact]
    public void RankDancesFollowTheGrading()
    {
        // A grading of 3 unlocks dances 4, 5 and 7 and leaves dance 8 locked.
        Data.pGrading = 3;
        Click("MainPanel/DanceBtn");
        Assert.Equal("2,0,0,0,1,1,0,1,0,0", string.Join(",", Data.GetDanceUnlock()));
        Assert.True(!Active(DANCE + "7/LockParent") && Active(DANCE + "8/LockParent"));
        Click(DANCE + "7/Btn");
        Assert.Equal(8, Data.pDance);
        Click("DancePanel/BtnReturn");

        // At grading 2 dance 7 is locked again, and the selected dance goes back to 1.
        Data.pGrading = 2;
        Click("MainPanel/DanceBtn");
        Assert.Equal((0, 1), (Data.GetDanceUnlock()[7], Data.GetDanceUnlock()[5]));
        Assert.True(Active(DANCE + "7/LockParent"));
        Assert.Equal(1, Data.pDance);
    }
}
