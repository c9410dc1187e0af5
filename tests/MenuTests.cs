/*
 * Clicks through the main screen's menu and checks the button layout, the saved music choice, the
 * log lines of the share and store calls, and the reset-level panel. Menu and Spots list the six
 * buttons and their open positions in the same order. Each open or close is given 0.35 s to
 * finish.
 */
using System.Linq;
using DD;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main screen's menu: settings, music, share, social pages, ads, reset level.</summary>
public class MenuTests : GameTest
{
    static Button[] Menu { get { return new[] { UI.music, UI.app, UI.facebook, UI.share, UI.twitter, UI.reset_level }; } }
    static Transform[] Spots { get { return new[] { UI.p1, UI.p2, UI.p3, UI.p4, UI.p5, UI.p6 }; } }

    void Level(int level)
    {
        GamePref.sInstance.CurrentLevel = level;
        Restart();
    }

    void OpenMenu()
    {
        Click("Setting");
        Seconds(0.35f);
    }

    [Fact]
    public void SettingsOpensTheSixButtonsAndASecondClickClosesThem()
    {
        OpenMenu();
        for (int i = 0; i < 6; i++)
        {
            Assert.True(Menu[i].gameObject.activeSelf);
            // When the menu is open, button i sits at spot i at full scale. When it is closed,
            // each button is hidden at the origin with zero scale.
            Assert.Equal(Spots[i].localPosition, Menu[i].transform.localPosition);
            Assert.Equal(Vector3.one, Menu[i].transform.localScale);
        }
        Click("Setting");
        Seconds(0.35f);
        foreach (Button b in Menu)
        {
            Assert.False(b.gameObject.activeSelf);
            Assert.Equal(Vector3.zero, b.transform.localPosition);
            Assert.Equal(Vector3.zero, b.transform.localScale);
        }
    }

    [Fact]
    public void MusicTurnsOffAndOnAgainPlayingTheTrackAndTheChoiceIsKept()
    {
        OpenMenu();
        // The first click turns music off and shows ban_music, and the second turns it back on and
        // plays the 背景音 track. The third turns it off again, and that choice still holds after
        // Restart.
        Click("music");
        Assert.False(DDPool.GetMusicEnabled());
        Assert.True(UI.ban_music.activeSelf);
        Click("music");
        Assert.True(DDPool.GetMusicEnabled());
        Assert.False(UI.ban_music.activeSelf);
        Assert.Contains("[DDPool] music 背景音", log);
        Click("music");
        Restart();
        Assert.False(DDPool.GetMusicEnabled());
        Assert.True(UI.ban_music.activeSelf);
    }

    [Fact]
    public void ShareSendsTheSavedLevelAndTheOtherButtonsOpenTheirPages()
    {
        // The share text uses the saved level, 3 here.
        Level(3);
        OpenMenu();
        foreach (string name in new[] { "share", "facebook", "twitter", "app", "Star" })
            Click(name);
        Assert.Contains("[DDShare] I reached level 3.", log);
        Assert.Contains("[DDFacebook] open page", log);
        Assert.Contains("[DDTwiter] open page", log);
        Assert.Contains("[DDMoreApps] open", log);
        Assert.Contains("[DDReview] review", log);
    }

    [Fact]
    public void RemoveAdsUnpaidLogsTheErrorAndAdsStay()
    {
        // Unpaid, the purchase of item01 logs an Error line and ads stay on.
        Click("Ban_Ads");
        Assert.Contains("[DDIap] buy item01", log);
        Assert.Contains(log, line => line.StartsWith("Error:"));
        Assert.DoesNotContain("[DDAd] ads removed", log);
    }

    [Fact]
    public void RemoveAdsPaidRecordsIt()
    {
        DDIap.sInstance.SetPaidForTest(true);
        Click("Ban_Ads");
        Assert.Contains("[DDAd] ads removed", log);
        Assert.True(DDAd.sInstance.noAds);
        Assert.DoesNotContain(log, line => line.StartsWith("Error:"));
    }

    [Fact]
    public void ResetClosesTheMenuPopsThePanelAndConfirmGoesBackToLevelOneOnANewMap()
    {
        Level(4);
        MonoPiece old = Root.list_list[0][0];
        OpenMenu();
        // From level 4, reset closes the menu and after 0.5 s shows the panel at full scale with
        // alpha 0.8. Confirm sets level 1, destroys the old pieces, builds a two-part map with the
        // runner half a unit above its first piece, and hides the panel.
        Click("reset_level");
        Seconds(0.5f);
        Assert.False(UI.app.gameObject.activeSelf);
        Assert.Equal(Vector3.one, UI.resetPanel.transform.localScale);
        Assert.Equal(Vector3.one, UI.resetPanel.root.localScale);
        Assert.Equal(0.8f, UI.resetPanel.image.color.a, 3);

        Click("confirm");
        Frames(1);
        Assert.Equal(1, GamePref.sInstance.CurrentLevel);
        Assert.Equal(new[] { "1", "2" }, new[] { UI.cur_level.text, UI.next_level.text });
        Assert.False(old);
        Assert.Equal(2, Root.cur_new_map.Length);
        Assert.Equal(Root.cur_map[0].pos + Vector3.up * 0.5f, Runner.transform.position);
        Assert.True(Runner.finger);
        Assert.Equal(Vector3.zero, UI.resetPanel.transform.localScale);
    }

    [Fact]
    public void ResetFromTheEndScreenStartsLevelOneAsAtAFreshStart()
    {
        Level(2);
        Tap();
        Assert.True(Until(() => Root.Cur_State == GameState.End, 20));
        // After waiting 2 s on the end screen, confirm returns to StartGame with score 0, and a
        // tap starts the Rolling run.
        Seconds(2);
        OpenMenu();
        Click("reset_level");
        Seconds(0.5f);
        Click("confirm");
        Frames(1);
        Assert.Equal(GameState.StartGame, Root.Cur_State);
        Assert.True(UI.UI_Start.All(go => go.activeSelf));
        Assert.DoesNotContain(UI.UI_End, go => go.activeSelf);
        Assert.Equal(new[] { "1", "0" }, new[] { UI.cur_level.text, UI.text_score.text });

        Tap();
        Assert.Equal(GameState.Game, Root.Cur_State);
        Assert.True(Runner.ator.GetCurrentAnimatorStateInfo(0).IsName("Rolling"));
        Assert.True(Until(() => Runner.run, 3));
    }

    [Fact]
    public void ResetCancelClosesThePanelAndKeepsTheLevel()
    {
        Level(4);
        OpenMenu();
        Click("reset_level");
        Seconds(0.5f);
        // Cancel only closes the panel, and level 4 stays saved and shown.
        Click("cancel");
        Assert.Equal(Vector3.zero, UI.resetPanel.transform.localScale);
        Assert.Equal(4, GamePref.sInstance.CurrentLevel);
        Assert.Equal("4", UI.cur_level.text);
    }

    [Fact]
    public void WithThePlayerSceneLoadedOnlyResetActs()
    {
        OpenMenu();
        Click("ChangePlayer");
        Seconds(0.5f);
        // While the player scene is loaded, none of these clicks adds a log line, the Setting
        // click does not close the menu, and music stays on. Only reset_level still opens its
        // panel, at once.
        int n = log.Count;
        foreach (string name in new[] { "Setting", "music", "share", "facebook", "twitter", "app", "Star", "Ban_Ads" })
            Click(name);
        Seconds(0.35f);
        Assert.Empty(log.Skip(n));
        Assert.True(UI.app.gameObject.activeSelf);
        Assert.True(DDPool.GetMusicEnabled());
        Click("reset_level");
        Assert.Equal(Vector3.one, UI.resetPanel.transform.localScale);
    }
}
