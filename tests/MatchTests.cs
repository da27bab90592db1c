/*
 * Exercises the multiplayer lobby through quick matches, invitations, an opponent leaving and
 * signing out. It relies on SceneTest for the shared room, the sign-in and the scene loading.
 * Engine.Frame runs between steps so that queued scene loads and callbacks take effect. Each test
 * then checks the status text, the loaded level or the GameManagerRTMP singleton.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : SceneTest
{
    /// <summary>
    /// The two refusals are 50 zollar with 5 lives, which is short on money against the room price
    /// that SceneTest resets to 100, and 300 zollar with no life. In both cases no match manager
    /// may be created.
    /// </summary>
    [Theory]
    [InlineData(50, 5, "Need More Zollars")]
    [InlineData(300, 0, "Need More Life")]
    public void QuickMatchIsRefused(int zollar, int life, string shown)
    {
        SignIn(zollar: zollar, life: life);
        Scenes.Menu.newGame();
        Engine.Frame();
        Scenes.Lobby.OnQuickMatch();
        Assert.Equal(shown, Scenes.Lobby.Waiting.text);
        Assert.Null(GameManagerRTMP.Instance);
    }

    [Fact]
    public void QuickMatchLoadsThePlayScreenOnceTheOpponentJoins()
    {
        SignIn();
        Scenes.Menu.newGame();
        Engine.Frame();
        Scenes.Lobby.OnQuickMatch();
        // This frame lets the quick-match request settle, and the lobby stays in SinglePlayer
        // until an opponent joins.
        Engine.Frame();
        Assert.Equal("Waiting for opponents...", Scenes.Lobby.statusText.GetComponent<Text>().text);
        Assert.Equal("SinglePlayer", Application.loadedLevelName);
        // The id "zz" sorts after this device's id, so this side becomes Player1, as Round
        // describes.
        room.OpponentJoins(new Participant("zz", "Rival", new Player("https://avatars.example/rival.png")));
        Engine.Frame();
        Assert.Equal("MPPlayScreen", Application.loadedLevelName);
        Assert.True(GameManagerRTMP.Instance.Player1);
    }

    [Fact]
    public void InboxWithoutInvitationFailsTheSetup()
    {
        // There is no sign-in and no pending invitation, so the inbox path has to end in the
        // failure status and show it.
        Load("SinglePlayer");
        Scenes.Lobby.OnInboxClicked();
        Engine.Frame();
        Assert.Equal("Game setup failed", Scenes.Lobby.statusText.GetComponent<Text>().text);
        Assert.True(Scenes.Lobby.statusText.activeSelf);
    }

    [Theory]
    [InlineData(5, true)]
    [InlineData(0, false)]
    public void AnInvitationIsAcceptedFromTheListWithALife(int life, bool joined)
    {
        // The invitation is queued before sign-in and is not auto-accepted, so it appears as the
        // first menu list entry. Accepting it needs at least one life.
        room.Invite(Invitation(), false);
        SignIn(life: life);
        Scenes.MenuGui.listGo.transform.GetChild(0).GetComponent<AcceptInvitationOnlist>().acceptInvitation();
        // When no manager was created, the null-conditional comparison is false, which matches the
        // zero-life row.
        Assert.Equal(joined, GameManagerRTMP.Instance?.State == GameManagerRTMP.PlayerState.Playing);
    }

    [Fact]
    public void AnAutoAcceptedInvitationIsJoinedOnce()
    {
        Load("SinglePlayer");
        Engine.Frame();
        // With auto-accept on, the invitation is joined without the list. The pending invitation
        // must be cleared afterward so it is not joined a second time.
        room.Invite(Invitation(), true);
        Engine.Frame();
        Assert.Equal(GameManagerRTMP.PlayerState.Playing, GameManagerRTMP.Instance.State);
        Assert.Null(InvitationManager.Instance.Invitation);
        Assert.Equal("MPPlayScreen", Application.loadedLevelName);
    }

    [Fact]
    public void TheOpponentLeavingAbortsTheMatch()
    {
        Load("SinglePlayer");
        Scenes.Lobby.OnInvite();
        room.OpponentJoins(new Participant("zz", "Rival", new Player("")));
        room.OpponentLeaves();
        Engine.Frame();
        Assert.Equal("Player Aborted.", Scenes.Lobby.statusText.GetComponent<Text>().text);
    }

    [Fact]
    public void SigningOutLeavesTheRoomAndBackGoesToTheMenu()
    {
        SignIn();
        Load("SinglePlayer");
        Scenes.Lobby.OnInvite();
        // The manager is kept before sign-out so its Finished state can be checked after Instance
        // is cleared.
        GameManagerRTMP match = GameManagerRTMP.Instance;
        Scenes.Lobby.OnSignoutClicked();
        Assert.Null(GameManagerRTMP.Instance);
        Assert.Equal(GameManagerRTMP.PlayerState.Finished, match.State);
        Assert.Equal("", PlayGamesPlatform.Instance.GetUserId());

        // Even after sign-out, Escape from the lobby must reach MainMenu on the next frame.
        Scenes.Lobby.OnInvite();
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
