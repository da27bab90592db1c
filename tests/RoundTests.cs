/*
 * Plays multiplayer rounds built by SceneTest.Round and checks the message exchange, letter entry,
 * hints, scoring, game-over payouts, the countdown and play-again. Messages are strings tagged by
 * their first character. Sent reads outgoing messages back, and Deliver injects the opponent's.
 * Player1 picks the word indices and sends them, and the other side plays the indices it receives.
 * Stake outcomes are checked in the database record and in PlayerPrefs.
 */
using System;
using System.Linq;
using System.Threading;
using Firebase.Database;
using UnityEngine;
using Xunit;

public class RoundTests : SceneTest
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BothDevicesPlayTheWordsThatPlayer1Picks(bool player1)
    {
        MultiPlayerController play = Round(player1);
        // As Player1, the single W message carries the chosen indices separated by commas.
        // Otherwise the words are the 3,1,4,0,2 that Round delivered.
        int[] words = player1 ? Sent().Single(message => message[0] == 'W').Substring(1).Split(',').Select(int.Parse).ToArray() : new[] { 3, 1, 4, 0, 2 };
        Assert.Equal(words, play.wordList);
        Assert.Equal(5, words.Distinct().Count());

        // A typed word scores 20, updates the label and progress, and is sent as P20. Its letters
        // stay in their slots until a one-second frame clears them.
        Scenes.Type(Scenes.Word(0));
        Assert.Equal("20", play.scorePan.text);
        Assert.Equal("20", play.ProggressStatuPlayer1.text);
        Assert.Contains("P20", Sent());
        Assert.Equal(Scenes.Word(0).Substring(0, 1).ToUpper(), play.latterPan[0].text);
        Engine.Frame(1f);
        Assert.Equal("", play.latterPan[0].text);
    }

    [Fact]
    public void TheOpponentsMessagesReachThePlayScreen()
    {
        MultiPlayerController play = Round(true);
        // The first two outgoing messages are the local name, tagged N, and the image address,
        // tagged I.
        Assert.Equal(new[] { "NAyşe", "Ihttps://avatars.example/me.png" }, Sent().Take(2));
        Deliver("NRival");
        Deliver("Ihttps://avatars.example/rival.png");
        Deliver("P20");
        Assert.Equal("Rival", play.PlayerName2.text);
        Assert.Equal("20", play.ProggressStatuPlayer2.text);
        // The progress bar holds the raw score, so 20 gives a value of 20.
        Assert.Equal(20f, play.ProggresBarPlayer2.value);
        Engine.Frame();
        Assert.NotNull(Scenes.PlayGui.secondPlayerImage.sprite);

        // A received G ends the game at 0 against 20, which is a loss of -100, and G must not be
        // echoed back.
        Deliver("G");
        Assert.True(play.gameOverPanel.activeSelf);
        Assert.Equal("-100", play.zollarValue.text);
        Assert.DoesNotContain("G", Sent());
    }

    [Fact]
    public void PopGivesTheLastLetterBack()
    {
        MultiPlayerController play = Round(true);
        // After two letters, popLatter empties slot 1 and keeps the first letter. Exactly one
        // letter box stays disabled.
        Scenes.Type(Scenes.Word(0).Substring(0, 2));
        play.popLatter();
        Assert.Equal(Scenes.Word(0).Substring(0, 1).ToUpper(), play.latterPan[0].text);
        Assert.Equal("", play.latterPan[1].text);
        Assert.Single(play.latterBox, box => !box.GetComponent<UnityEngine.UI.Button>().interactable);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AHintPlacesARightLetterAndSpendsIt(bool pushHint)
    {
        // Both hint methods are expected to behave the same.
        MultiPlayerController play = Round(true);
        if (pushHint)
        {
            play.PushHint();
        }
        else
        {
            play.pushHint();
        }
        // The filled slot is found by the IsCorrectByhint flag on its LatterPan parent, and it
        // must hold the word's letter at that index.
        int slot = Array.FindIndex(play.latterPan, pan => pan.transform.parent.GetComponent<LatterPan>().IsCorrectByhint);
        Assert.Equal(Scenes.Word(0)[slot].ToString().ToUpper(), play.latterPan[slot].text);
        // The hint count updates through the database. After 50 ms the label still reads x 3, the
        // next frame shows x 2, and the stored count is 2.
        Thread.Sleep(50);
        Assert.Equal("x 3", play.hint.text);
        Engine.Frame();
        Assert.Equal("x 2", play.hint.text);
        Assert.Equal(2L, Stored("users/me/Hint"));
    }

    [Fact]
    public void NoHintLeftDoesNothing()
    {
        // With zero hints, neither method fills a slot or changes the stored count.
        MultiPlayerController play = Round(true, hint: 0);
        play.PushHint();
        play.pushHint();
        Assert.All(play.latterPan, pan => Assert.Equal("", pan.text));
        Assert.Equal(0L, Stored("users/me/Hint"));
    }

    /// <summary>
    /// The stake is the default 100 and the balance starts at 300. A win stores 400 and shows +100.
    /// A loss stores 200, shows -100 and sets LostRound to 1. A tie stores 300 with an empty label
    /// and sends E. G is sent in every case.
    /// </summary>
    [Theory]
    [InlineData(true, 20, 0, "+100", 400L, 0)]
    [InlineData(true, 0, 20, "-100", 200L, 1)]
    [InlineData(true, 20, 20, "", 300L, 0)]
    [InlineData(false, 20, 0, "+100", 400L, 0)]
    [InlineData(false, 0, 20, "-100", 200L, 1)]
    [InlineData(false, 20, 20, "", 300L, 0)]
    public void GameOverPaysTheWinnerAndChargesTheLoser(bool player1, int mine, int theirs, string shown, long zollar, int lost)
    {
        MultiPlayerController play = Round(player1);
        play.SendUpdate(mine, 1);
        Deliver("P" + theirs);
        play.gameOver();
        Assert.True(play.gameOverPanel.activeSelf);
        Assert.Equal(shown, play.zollarValue.text);
        Assert.Equal(zollar, Stored("users/me/Zollar"));
        Assert.Equal(lost, PlayerPrefs.GetInt("LostRound"));
        Assert.Equal(mine == theirs, Sent().Contains("E"));
        Assert.Contains("G", Sent());
    }

    [Fact]
    public void ALoserWithFewerZollarThanTheStakeIsCharged()
    {
        // The balance is only 50 and the invitation is auto-accepted. The loss still takes the
        // full 100 stake and leaves -50.
        SignIn(zollar: 50);
        Scenes.Menu.newGame();
        Engine.Frame();
        room.Invite(Invitation(), true);
        // The hint label reading x 3 shows the record has loaded on the play screen.
        Assert.True(Scenes.RunUntil(() => Application.loadedLevelName == "MPPlayScreen" && Scenes.Play.hint.text == "x 3"));
        Deliver("P20");
        Scenes.Play.gameOver();
        Assert.Equal("-50", Scenes.Play.totalZollarValue.text);
        Assert.Equal(-50L, Stored("users/me/Zollar"));
    }

    [Fact]
    public void AFailedReadPlaysWithTheStoredRecord()
    {
        // With reads refused, the hint still drops from 3 to 2 and a win still pays 300 + 100 =
        // 400.
        MultiPlayerController play = Round(true, refuseReads: true);
        play.pushHint();
        Engine.Frame();
        Assert.Equal("x 2", play.hint.text);
        play.SendUpdate(20, 1);
        play.gameOver();
        // Reads are re-enabled so that Stored can check the result.
        FirebaseDatabase.DefaultInstance.RefuseReads = false;
        Assert.Equal(400L, Stored("users/me/Zollar"));
    }

    [Fact]
    public void TheCountdownEndsTheGame()
    {
        MultiPlayerController play = Round(true);
        play.SendUpdate(20, 1);
        // The countdown gets up to 45 one-second frames to end the game. At 20 against 0 this is a
        // win, which records WonRound 1 and sends G.
        Assert.True(Scenes.RunUntil(() => play.gameOverPanel.activeSelf, 1f, 45));
        Assert.Equal("+100", play.zollarValue.text);
        Assert.Equal(1, PlayerPrefs.GetInt("WonRound"));
        Assert.Contains("G", Sent());
    }

    [Fact]
    public void PlayAgainAfterAFiveWordGameStartsOnceBothAsked()
    {
        MultiPlayerController play = Round(true);
        // After each word, a second passes so the slots clear. Five words end the game with a
        // count of 5.
        for (int turn = 0; turn < 5; turn++)
        {
            Scenes.Type(Scenes.Word(turn));
            Engine.Frame(1f);
        }
        Assert.True(play.gameOverPanel.activeSelf);
        Assert.Equal("Total Compleate Word : 5", play.totalFinedWord.text);
        Scenes.RunUntil(() => false, 1f, 2);

        // Clearing the sent list lets R be checked alone. The panel stays up until the opponent's
        // R arrives. Scores then reset, and Player1's new W list follows R as the second message.
        room.Sent.Clear();
        play.playAgain();
        Assert.Equal(new[] { "R" }, Sent());
        Assert.True(play.gameOverPanel.activeSelf);
        Deliver("R");
        Assert.False(play.gameOverPanel.activeSelf);
        Assert.Equal("0", play.ProggressStatuPlayer1.text);
        Assert.Equal("W" + string.Join(",", play.wordList), Sent()[1]);

        Scenes.Type(Scenes.Word(0));
        Engine.Frame(1f);
        Assert.Equal("20", play.ProggressStatuPlayer1.text);
        // Waits up to three seconds for the restarted countdown to read 37.
        Assert.True(Scenes.RunUntil(() => play.timeSec.text == "37", 1f, 3));
        play.gameOver();
        Assert.Contains("G", Sent());
        // Two wins of 100 each, starting from 300, store 500.
        Assert.Equal(500L, Stored("users/me/Zollar"));
    }

    [Fact]
    public void TurnMainMenuLeavesTheMatch()
    {
        MultiPlayerController play = Round(true);
        // TurnMainMenu clears the manager at once, and MainMenu loads on the next frame.
        play.TurnMainMenu();
        Assert.Null(GameManagerRTMP.Instance);
        Engine.Frame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
