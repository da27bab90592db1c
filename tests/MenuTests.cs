/*
 * Covers the main menu: sign-in, the PlayerPrefs defaults on first and later launches, the sound
 * and notification toggles and panels, reading and writing player records in the Firebase
 * database, the life timer, the room price bounds and the invitation list. Each test seeds the
 * database or PlayerPrefs before loading a scene. It then uses RunUntil or Engine.Frame so that
 * asynchronous results reach the scene before the assertions.
 */
using System.Threading;
using Firebase.Database;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void SignInStoresTheIdsAndOpensTheMenu()
    {
        PlayGamesPlatform.SetAccount("me", "Ayşe", "https://avatars.example/me.png");
        Load("MainMenu");
        // Sign-in completes asynchronously, so frames are polled until the name label is filled.
        // The id is then stored both in Components_ and in SaveData.
        Assert.True(Scenes.RunUntil(() => Scenes.MenuGui.usertext.text == "Ayşe"));
        Assert.Equal("me", Components_.userUniqueID);
        Assert.Equal("me", SaveData.userUniqueID);
        Assert.Equal("Ayşe", Components_.displayName);
    }

    [Fact]
    public void RefusedSignInLeavesTheMenuClosed()
    {
        Load("MainMenu");
        // No account is set, so sign-in is refused. Five frames pass under a condition that is
        // never met, and the menu must stay disabled with empty ids.
        Scenes.RunUntil(() => false, frames: 5);
        Assert.False(Scenes.MenuGui.enabled);
        Assert.Equal("", Scenes.MenuGui.usertext.text);
        Assert.Equal("", Components_.userUniqueID);
    }

    [Fact]
    public void FirstLaunchWritesTheDefaults()
    {
        // With no FirstStart key, the first frame writes the defaults: sound 1 and a timer of
        // 15:59. The sound button shows sprite 0 and the notification button shows sprite 1.
        Load("MainMenu");
        Engine.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("SoundSwitch"));
        Assert.Equal(15, PlayerPrefs.GetInt("Min_"));
        Assert.Equal(59, PlayerPrefs.GetInt("Sec_"));
        Assert.Same(Scenes.Menu.buttonSprites[0], Scenes.Menu.soundBtn.GetComponent<Image>().sprite);
        Assert.Same(Scenes.Menu.buttonSprites[1], Scenes.Menu.notificationBtn.GetComponent<Image>().sprite);
    }

    [Fact]
    public void LaterLaunchKeepsTheSettings()
    {
        // Setting FirstStart skips the defaults, so unset keys read as 0. Notification 1 puts
        // sprite 0 on the notification button, the reverse of a first launch.
        PlayerPrefs.SetInt("FirstStart", 1);
        PlayerPrefs.SetInt("Notification", 1);
        Load("MainMenu");
        Engine.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("SoundSwitch"));
        Assert.Equal(0, PlayerPrefs.GetInt("Min_"));
        Assert.Same(Scenes.Menu.buttonSprites[1], Scenes.Menu.soundBtn.GetComponent<Image>().sprite);
        Assert.Same(Scenes.Menu.buttonSprites[0], Scenes.Menu.notificationBtn.GetComponent<Image>().sprite);
    }

    [Fact]
    public void TogglesFlipTheSettingsAndPanelsShowOneAtATime()
    {
        Load("MainMenu");
        Engine.Frame();
        MainMenuController menu = Scenes.Menu;
        // Each toggle flips its stored flag and its sprite. Sound goes from 1 to 0 and shows
        // sprite 1; notification goes from 0 to 1 and shows sprite 0.
        menu.soundController();
        Assert.Equal(0, PlayerPrefs.GetInt("SoundSwitch"));
        Assert.Same(menu.buttonSprites[1], menu.soundBtn.GetComponent<Image>().sprite);
        menu.notification();
        Assert.Equal(1, PlayerPrefs.GetInt("Notification"));
        Assert.Same(menu.buttonSprites[0], menu.notificationBtn.GetComponent<Image>().sprite);

        menu.setting();
        Assert.True(menu.SettingPanel.activeSelf);
        // Opening Profile hides Settings, so only one panel is active at a time, and Back closes
        // the profile.
        menu.Profile();
        Assert.True(menu.ProfilePanel.activeSelf);
        Assert.False(menu.SettingPanel.activeSelf);
        menu.Back();
        Assert.False(menu.ProfilePanel.activeSelf);
    }

    [Fact]
    public void AnExistingPlayersRecordIsLoaded()
    {
        // The won count comes from PlayerPrefs. Zollar, hint and life come from the database
        // record and are copied into PlayerPrefs.
        PlayerPrefs.SetInt("WonRound", 2);
        SignIn(zollar: 250, hint: 2, life: 4);
        Assert.Equal("250", Scenes.Menu.profileZollar.text);
        Assert.Equal("2", Scenes.Menu.profileWon.text);
        Assert.Equal(2, PlayerPrefs.GetInt("Hint"));
        Assert.Equal(250, PlayerPrefs.GetInt("Zollar"));
        Assert.Equal(4, PlayerPrefs.GetInt("Life"));

        // GetData's read finishes off the main thread. After 50 ms the label still reads 250, and
        // only the next frame applies the new 260.
        FirebaseDatabase.DefaultInstance.GetReference("users/me/Zollar").SetValueAsync(260);
        Scenes.Menu.GetData();
        Thread.Sleep(50);
        Assert.Equal("250", Scenes.Menu.profileZollar.text);
        Engine.Frame();
        Assert.Equal("260", Scenes.Menu.profileZollar.text);
    }

    [Fact]
    public void SendDataWritesARecord()
    {
        // SaveData sets its static savedata during its first frame. sendData_ then writes a record
        // with the name, 15 zollar, 5 hints and 3 lives.
        new GameObject().AddComponent<SaveData>();
        Engine.Frame();
        SaveData.savedata.sendData_("u7", "Can");
        Assert.Equal("Can", Stored("users/u7/Name"));
        Assert.Equal(15L, Stored("users/u7/Zollar"));
        Assert.Equal(5L, Stored("users/u7/Hint"));
        Assert.Equal(3L, Stored("users/u7/Life"));
    }

    [Fact]
    public void LifeTimerAddsALifeAtZero()
    {
        // The timer starts at 0:02 with 4 lives. Up to three one-second frames let it reach zero,
        // raise the stored life to 5 and restart at 14:59 with Min_ set to 14.
        PlayerPrefs.SetInt("FirstStart", 1);
        PlayerPrefs.SetInt("Min_", 0);
        PlayerPrefs.SetInt("Sec_", 2);
        PlayerPrefs.SetInt("Life", 4);
        SignIn(life: 4);
        Assert.True(Scenes.RunUntil(() => 5L.Equals(Stored("users/me/Life")), 1f, 3));
        Assert.Equal("14:59", Scenes.Timer.timeforNextLevel.text);
        Assert.Equal(14, PlayerPrefs.GetInt("Min_"));
    }

    [Fact]
    public void RoomPriceStaysWithinItsBounds()
    {
        Load("SinglePlayer");
        NewGameMenuController rooms = Scenes.Rooms;
        // The price moves in steps of 100 and is clamped to the range 100 to 500. Lowering it from
        // 100 stays at 100, six raises stop at 500 (which is also saved as zollarAmount), and one
        // lowering gives 400.
        rooms.ChangeCharacter(false);
        Assert.Equal("100 Zollar", rooms.challengePrice.text);
        for (int i = 0; i < 6; i++)
        {
            rooms.ChangeCharacter(true);
        }
        Assert.Equal("500 Zollar", rooms.challengePrice.text);
        Assert.Equal(500, NewGameMenuController.RoomZollarAmount);
        Assert.Equal(500, PlayerPrefs.GetInt("zollarAmount"));
        rooms.ChangeCharacter(false);
        Assert.Equal(400, NewGameMenuController.RoomZollarAmount);
    }

    [Fact]
    public void TheMenuListsTheInvitations()
    {
        room.Invite(Invitation(), false);
        SignIn();
        Transform list = Scenes.MenuGui.listGo.transform;
        Assert.Equal(1, list.childCount);
        Assert.Equal("Zeynep", list.GetChild(0).GetChild(1).GetComponent<Text>().text);
        Assert.Equal("inv1", list.GetChild(0).GetComponent<AcceptInvitationOnlist>().InvitationId);

        // Reloading the list must not duplicate inv1. A new invitation is appended at index 1, and
        // the first id is expected to appear in profileMail.
        Scenes.MenuGui.LoadInvitationList();
        Assert.Equal(1, list.childCount);
        room.Invite(new Invitation("inv2", new Participant("p8", "Deniz", new Player(""))), false);
        Scenes.MenuGui.LoadInvitationList();
        Assert.Equal(2, list.childCount);
        Assert.Equal("inv2", list.GetChild(1).GetComponent<AcceptInvitationOnlist>().InvitationId);
        Assert.Contains("inv1", Scenes.MenuGui.profileMail.text);
    }

    [Fact]
    public void ListviewDataAddsOneItemAtTheTop()
    {
        // A bare ListviewData adds one item to listGo on its first frame and scrolls to the top,
        // where the normalized position is 1.
        GameObject view = new GameObject();
        ListviewData list = view.AddComponent<ListviewData>();
        list.itemGo = new GameObject();
        list.listGo = new GameObject();
        list.scroll = view.AddComponent<ScrollRect>();
        Engine.Frame();
        Assert.Equal(1, list.listGo.transform.childCount);
        Assert.Equal(1f, list.scroll.verticalNormalizedPosition);
    }

    [Fact]
    public void NewPlayerGetsFiveLivesAndThreeZollar()
    {
        // An id with no stored record takes the new-player path. It writes 5 lives, 3 zollar and 3
        // hints to PlayerPrefs, and the life count is also written to the database.
        Components_.userUniqueID = "new";
        Load("MainMenu");
        Assert.True(Scenes.RunUntil(() => Scenes.Menu.life.text != ""));
        Assert.Equal("5", Scenes.Menu.life.text);
        Assert.Equal("3", Scenes.Menu.profileZollar.text);
        Assert.Equal(5, PlayerPrefs.GetInt("Life"));
        Assert.Equal(3, PlayerPrefs.GetInt("Zollar"));
        Assert.Equal(3, PlayerPrefs.GetInt("Hint"));
        Assert.Equal(5L, Stored("users/new/Life"));
    }
}
