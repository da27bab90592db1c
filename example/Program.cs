// The start: does Unity's part for one player on a Turkish device, plays the opponent through
// the Play Games stand-in, and prints what the screens show.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Firebase.Database;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // string.ToUpper without a culture follows the current culture, so under tr-TR Scenes.Type
        // turns the letter i into İ when it looks for a matching letter box.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
        // Application.LoadLevel only records the level; at the end of a frame Engine hands it to
        // Scenes.Load, which builds that scene.
        Engine.SceneLoader = Scenes.Load;
        RealTimeClient room = PlayGamesPlatform.Instance.RealTime;

        // A returning player with enough Zollar for the cheapest room.
        PlayGamesPlatform.SetAccount("g1001", "Ayşe", "https://avatars.example/ayse.png");
        // The player's record is in place before any scene is built, so it is there when the menu
        // reads it.
        DatabaseReference record = FirebaseDatabase.DefaultInstance.GetReference("users/g1001");
        record.Child("Name").SetValueAsync("Ayşe");
        record.Child("Zollar").SetValueAsync(300);
        record.Child("Hint").SetValueAsync(3);
        record.Child("Life").SetValueAsync(5);

        Application.LoadLevel("MainMenu");
        // This frame only builds MainMenu at its end; the menu's Start methods run in the
        // following frames, inside RunUntil.
        Engine.Frame();
        Scenes.RunUntil(() => Scenes.Menu.profileZollar.text == "300");
        Console.WriteLine("Menu: " + Scenes.MenuGui.usertext.text + ", " + Scenes.Menu.profileZollar.text + " Zollar, " + Scenes.Menu.life.text + " lives, next life in " + Scenes.Timer.timeforNextLevel.text);

        Scenes.Menu.newGame();
        // Lobby is set only when Scenes builds SinglePlayer, so this waits for that level to load.
        Scenes.RunUntil(() => Scenes.Lobby != null);
        Scenes.Lobby.OnQuickMatch();
        Console.WriteLine("Quick match: " + Scenes.Lobby.Waiting.text);
        Scenes.RunUntil(() => false, frames: 2);
        room.OpponentJoins(new Participant("g2002", "Mehmet", new Player("https://avatars.example/mehmet.png")));
        Scenes.RunUntil(() => Scenes.Play != null && Scenes.Play.hint.text != "");
        // Tag N and the name: GameManagerRTMP shows Mehmet as PlayerName2, or keeps the message
        // until the play screen calls posPlayerName.
        room.Deliver(Encoding.UTF8.GetBytes("NMehmet"));
        Console.WriteLine("Play screen: " + Scenes.Play.PlayerName1.text + " against " + Scenes.Play.PlayerName2.text + ", hints " + Scenes.Play.hint.text + ", letters " + string.Join(" ", Scenes.Play.latterBox.Where(box => box.activeSelf).Select(box => box.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text)));

        for (int turn = 0; turn < 2; turn++)
        {
            string word = Scenes.Word(turn);
            Scenes.Type(word);
            Engine.Frame(1f);
            Console.WriteLine("Solved \"" + word + "\": score " + Scenes.Play.scorePan.text);
        }
        // Tag P: GameManagerRTMP adds 20 to the opponent's progress text and bar.
        room.Deliver(Encoding.UTF8.GetBytes("P20"));
        Console.WriteLine("Progress: " + Scenes.Play.ProggressStatuPlayer1.text + " to the opponent's " + Scenes.Play.ProggressStatuPlayer2.text);

        Scenes.RunUntil(() => Scenes.Play.gameOverPanel.activeSelf, 1f, 60);
        Console.WriteLine("Game over: " + Scenes.Play.totalFinedWord.text + ", " + Scenes.Play.zollarValue.text + " Zollar, now " + Scenes.Play.totalZollarValue.text + "; rounds won " + PlayerPrefs.GetInt("WonRound"));
        Console.WriteLine("Sent to the opponent: " + string.Join(" | ", room.Sent.Select(Encoding.UTF8.GetString)));
    }
}
