/*
 * Drives the character screen through button clicks and checks the save string, item states, texts
 * and log lines that result. Each test writes PlayerItemStr with one digit per item, padded to 30
 * with '0', before the screen opens. As the first test shows, the screen reads its states from
 * that string: digits 0 to 3 give 未购买, 已购买, 已打开 and 已选中. Prices rise by 200 per item index.
 * Ad-unlocked items share the one LookAdsCount counter, and each unlocks at its own target.
 */
using System.Linq;
using DD;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The character screen and the VIP screen, opened from the main screen.</summary>
public class CharacterTests : GameTest
{
    static GamePref Pref { get { return GamePref.sInstance; } }

    /// <summary>
    /// An item's index is its PlayerType value, which is also its digit in PlayerItemStr: Cat is 1,
    /// Dog 2 and Owl 3 in the saves below.
    /// </summary>
    static DALTELIO_Item Item(PlayerType type) { return ChangePlayer.Instance.items[(int)type]; }

    static bool Loaded(string scene) { return SceneManager.GetSceneByName(scene).isLoaded; }

    void Open(string slots)
    {
        // The save is written before the click so that the screen built on the click sees it, and
        // the frame lets it finish setting up. With "0123", items 4 to 29 become '0', that is 未购买.
        Pref.PlayerItemStr = slots.PadRight(30, '0');
        Click("ChangePlayer");
        Frames(1);
    }

    [Fact]
    public void ChangePlayerOpensItemsFromTheSaveWithRisingPricesAndExitClosesIt()
    {
        Open("0123");
        Assert.True(Loaded("player"));
        Assert.Equal(30, ChangePlayer.Instance.items.Length);
        Assert.Equal(new[] { ItemState.未购买, ItemState.已购买, ItemState.已打开, ItemState.已选中, ItemState.未购买 },
            ChangePlayer.Instance.items.Take(5).Select(i => i.state));
        // At 200 per index, item 0 shows 0 and item 3 shows 600.
        Assert.Equal(new[] { "0", "200", "400", "600" }, ChangePlayer.Instance.items.Take(4).Select(i => i.text.text));
        Transform exit = ChangePlayer.Instance.exit;
        // The exit starts below getPositionAt(0.15, 0, true) and by 0.6 s has slid to within 0.01
        // of getPositionAt(0.15, 0.07, true).
        Assert.True(exit.localPosition.y < DDPositionAt.getPositionAt(0.15f, 0, true).y);
        Seconds(0.6f);
        Assert.True(Vector3.Distance(DDPositionAt.getPositionAt(0.15f, 0.07f, true), exit.localPosition) < 0.01f);

        Root.light.transform.rotation = Quaternion.Euler(30, 0, 0);
        Click("CharacterScreen/exit");
        Assert.Equal(Quaternion.Euler(120, 0, 0), Root.light.transform.rotation);
        Assert.False(Loaded("player"));
    }

    [Fact]
    public void EnoughFoodBuysALockedGiftAndTheFoodTextFollowsTooLittleChangesNothing()
    {
        // 300 food is too little for cube_bear, whose click changes nothing, but it pays for Cat
        // at index 1 (price 200), leaving 100. The save digit goes from 0 to 1 at once, while the
        // shown state changes only after 0.6 s.
        Pref.Food_Count = 300;
        Open("3");
        Click("cube_bear/Button");
        Click("Cat/Button");
        Assert.Equal(100, Pref.Food_Count);
        Assert.Equal("100", UI.text_food.text);
        Assert.Equal("31".PadRight(30, '0'), Pref.PlayerItemStr);
        Assert.Equal(ItemState.未购买, Item(PlayerType.Cat).state);
        Seconds(0.6f);
        Assert.Equal(ItemState.已购买, Item(PlayerType.Cat).state);
        Assert.Equal(ItemState.未购买, Item(PlayerType.cube_bear).state);
    }

    [Fact]
    public void BoughtGiftOpensAfterAnAdAndShowsTheAnimal()
    {
        // Clicking the bought Cat plays a rewarded ad and saves digit 2 at once. The state reaches
        // 已打开 within 2 s, with the gift swapped for the animal.
        Open("31");
        Click("Cat/Button");
        Assert.Contains("[DDAd] rewarded ad watched", log);
        Assert.Equal("32".PadRight(30, '0'), Pref.PlayerItemStr);
        DALTELIO_Item cat = Item(PlayerType.Cat);
        Assert.True(Until(() => cat.state == ItemState.已打开, 2));
        Assert.Contains("[DDPool] sound 打开礼盒", log);
        Assert.True(cat.animal.activeSelf);
        Assert.False(cat.gift.activeSelf);
    }

    [Fact]
    public void SelectingAfterACheckpointReplacesTheRunnerOnThatStartAtItsSpeed()
    {
        // The run passes one checkpoint and then ends. The new Cat runner is put half a unit above
        // the first piece of cur_new_map[1] at the stored checkpoint speed, and the old runner is
        // gone one frame later.
        StartRun();
        Assert.True(Autopilot(() => Root.count_存盘点 == 1, 60));
        Assert.True(Until(() => Root.Cur_State == GameState.End, 30));
        DALTELIO_Player old = Runner;
        Open("32");
        Click("Cat/Button");
        // Selecting Cat turns the old selection, item 0, from 3 to 2.
        Assert.Equal("23".PadRight(30, '0'), Pref.PlayerItemStr);
        Assert.Equal(ItemState.已打开, Item(PlayerType._0).state);
        Assert.Equal(PlayerType.Cat, Runner.type);
        Assert.Equal(Root.cur_new_map[1].arr[0].pos + Vector3.up * 0.5f, Runner.transform.position);
        Assert.Equal(Root.speed_通过存盘点的速度, Runner.Speed);
        Assert.Same(Runner, Root.gameshadow.player);
        Frames(1);
        Assert.False(old);
    }

    [Fact]
    public void RunnerSelectedOnTheStartScreenRunsWithTheCameraOnIt()
    {
        Open("32");
        Click("Cat/Button");
        Click("CharacterScreen/exit");
        StartRun();
        Seconds(0.5f);
        Assert.Equal(Runner.transform.position + DALTELIO_Camera.Instance.offset, DALTELIO_Camera.Instance.transform.position);
    }

    [Fact]
    public void EachAdCountsForAllAndUnlocksTheDogAtFifteen()
    {
        // From 13 the Owl ad makes the shared count 14, which both Dog and Owl show, while
        // ads_text1 shows Dog's target of 15. The Dog ad reaches 15 and unlocks Dog (digit 2,
        // Success animation), but Owl stays locked.
        Pref.LookAdsCount = 13;
        Open("3");
        Click("Owl/Btn_ads");
        Assert.Equal(new[] { "14", "15", "14" }, new[] { Item(PlayerType.Dog).ads_text.text, Item(PlayerType.Dog).ads_text1.text, Item(PlayerType.Owl).ads_text.text });
        Assert.Equal(ItemState.未购买, Item(PlayerType.Dog).state);
        Click("Dog/Btn_ads");
        Assert.Equal(2, log.Count(l => l == "[DDAd] rewarded ad watched"));
        Assert.Equal(15, Pref.LookAdsCount);
        Assert.Equal("302".PadRight(30, '0'), Pref.PlayerItemStr);
        Assert.Equal(ItemState.已打开, Item(PlayerType.Dog).state);
        Assert.True(Item(PlayerType.Dog).animal.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Success"));
        Assert.Equal(ItemState.未购买, Item(PlayerType.Owl).state);
    }

    [Fact]
    public void VipScreenBuysOnlyWhenPaidAndShowsTheFlags()
    {
        Open("3");
        Click("Dog/Btn_vip");
        Assert.True(Loaded("vip"));
        Assert.True(Root.Is_Load_Vip);
        Assert.Equal(AnimatorUpdateMode.UnscaledTime, GameObject.Find("VipAnimal/Animal").GetComponent<Animator>().updateMode);
        Click("week");
        Click("month");
        Click("year");
        Assert.Contains("[DDIap] buy item04", log);
        Assert.False(Pref.WeekSubscription || Pref.MonthSubscription || Pref.YearSubscription);
        Assert.False(Item(PlayerType.Dog).flag.gameObject.activeSelf);
        // DDIap is paid only around the month click and is reset in finally, so a click that
        // throws still leaves purchases unpaid for the rest of the test.
        try
        {
            DDIap.sInstance.SetPaidForTest(true);
            Click("month");
        }
        finally
        {
            DDIap.sInstance.SetPaidForTest(false);
        }
        Assert.True(Pref.MonthSubscription);
        Assert.True(Item(PlayerType.Chicken).flag.gameObject.activeSelf);
        Assert.Equal(ItemState.已打开, Item(PlayerType.Chicken).state);
        Click("VipScreen/exit");
        Assert.False(Loaded("vip"));
        Assert.True(Loaded("player"));
        Assert.False(Root.Is_Load_Vip);
    }

    [Fact]
    public void StatesFoodAndAdCountSurviveARestart()
    {
        // The 1400 spent of 2000 matches the penguin at index 7 at 200 per index, which leaves
        // 600. One ad makes the shared count 1. All three values are read back after Restart.
        Pref.Food_Count = 2000;
        Open("32");
        Click("Cat/Button");
        Click("penguin/Button");
        Click("Dog/Btn_ads");
        Restart();
        Assert.Equal(PlayerType.Cat, Runner.type);
        Assert.Equal("600", UI.text_food.text);
        Click("ChangePlayer");
        Frames(1);
        Assert.Equal(ItemState.已选中, Item(PlayerType.Cat).state);
        Assert.Equal(ItemState.已购买, Item(PlayerType.penguin).state);
        Assert.Equal("1", Item(PlayerType.Dog).ads_text.text);
    }

    [Fact]
    public void SelectionKeepsOneThreeInTheSave()
    {
        // Every 3 in the save (here items 0 and 6) turns to 2 when Cat is selected. Clicking the
        // selected Cat again changes nothing, and then Owl takes the 3.
        Open("3202003");
        Click("Cat/Button");
        Assert.Equal("2302002".PadRight(30, '0'), Pref.PlayerItemStr);
        Click("Cat/Button");
        Click("Owl/Button");
        Assert.Equal("2203002".PadRight(30, '0'), Pref.PlayerItemStr);
        Assert.Single(ChangePlayer.Instance.items, i => i.state == ItemState.已选中);
    }

    [Fact]
    public void AdCountersStopAtTheTargetAndUnlockOnlyAtIt()
    {
        // At 33, Dog already shows its target of 15. Rat's ads take the count to 34, then 35,
        // where Owl unlocks and its digit becomes 2, then 36, which only Rat shows because each
        // counter stops at its own target.
        Pref.LookAdsCount = 33;
        Open("203");
        Assert.Equal("15", Item(PlayerType.Dog).ads_text.text);
        Click("Rat/Btn_ads");
        Assert.Equal(ItemState.未购买, Item(PlayerType.Owl).state);
        Click("Rat/Btn_ads");
        Assert.Equal(ItemState.已打开, Item(PlayerType.Owl).state);
        Click("Rat/Btn_ads");
        Assert.Equal(new[] { "15", "35", "36" }, new[] { PlayerType.Dog, PlayerType.Owl, PlayerType.Rat }.Select(t => Item(t).ads_text.text));
        Assert.Equal("2032".PadRight(30, '0'), Pref.PlayerItemStr);
    }
}
