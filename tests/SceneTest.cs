using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Firebase.Database;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using Xunit;

// The tests share the stand-ins' static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a Turkish device with no scene, no stored data, no account and no room.
/// </summary>
public abstract class SceneTest
{
    protected readonly RealTimeClient room = PlayGamesPlatform.Instance.RealTime;

    protected SceneTest()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
        GameManagerRTMP.Instance?.CleanUp();
        Engine.Reset();
        Engine.SceneLoader = Scenes.Load;
        PlayerPrefs.DeleteAll();
        FirebaseDatabase.DefaultInstance.RefuseReads = false;
        FirebaseDatabase.DefaultInstance.RootReference.SetValueAsync(null);
        room.Reset();
        InvitationManager.Instance.Clear();
        PlayGamesPlatform.SetAccount(null, null, null);
        Components_.userUniqueID = string.Empty;
        NewGameMenuController.RoomZollarAmount = 100;
    }

    protected static void Load(string level)
    {
        Application.LoadLevel(level);
        Engine.Frame();
    }

    protected static object Stored(string path)
    {
        return FirebaseDatabase.DefaultInstance.GetReference(path).GetValueAsync().Result.Value;
    }

    protected List<string> Sent()
    {
        return room.Sent.Select(Encoding.UTF8.GetString).ToList();
    }

    protected void Deliver(string message)
    {
        room.Deliver(Encoding.UTF8.GetBytes(message));
    }

    protected static Invitation Invitation()
    {
        return new Invitation("inv1", new Participant("p9", "Zeynep", new Player("https://avatars.example/zeynep.png")));
    }

    /// <summary>
    /// A returning player "me" signs in and the menu shows the record.
    /// </summary>
    protected static void SignIn(int zollar = 300, int hint = 3, int life = 5)
    {
        DatabaseReference record = FirebaseDatabase.DefaultInstance.GetReference("users/me");
        record.Child("Name").SetValueAsync("Ayşe");
        record.Child("Zollar").SetValueAsync(zollar);
        record.Child("Hint").SetValueAsync(hint);
        record.Child("Life").SetValueAsync(life);
        PlayGamesPlatform.SetAccount("me", "Ayşe", "https://avatars.example/me.png");
        Load("MainMenu");
        Assert.True(Scenes.RunUntil(() => Scenes.MenuGui.usertext.text == "Ayşe" && Scenes.Menu.life.text == life.ToString()));
    }

    /// <summary>
    /// A quick match from the lobby against an opponent whose participant id sorts after this
    /// device's for Player1, before it otherwise; the play screen is started with its words. With
    /// refuseReads, the database refuses the play screen's reads.
    /// </summary>
    protected MultiPlayerController Round(bool player1, int hint = 3, bool refuseReads = false)
    {
        SignIn(hint: hint);
        Scenes.Menu.newGame();
        Engine.Frame();
        Scenes.Lobby.OnQuickMatch();
        FirebaseDatabase.DefaultInstance.RefuseReads = refuseReads;
        room.OpponentJoins(new Participant(player1 ? "zz" : "aa", "Rival", new Player("https://avatars.example/rival.png")));
        Engine.Frame();
        if (!player1)
        {
            Deliver("W3,1,4,0,2");
        }
        Assert.True(Scenes.RunUntil(() => Application.loadedLevelName == "MPPlayScreen" && Scenes.Play.hint.text == "x " + hint));
        return Scenes.Play;
    }
}
