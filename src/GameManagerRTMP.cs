using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

/// <summary>
/// One real-time match with one opponent over Play Games, and the messages that the two play
/// screens exchange. Each message is a tag character followed by its text.
/// </summary>
public class GameManagerRTMP : RealTimeMultiplayerListener
{
    public enum PlayerState { SettingUp, SetupFailed, Aborted, Finished, Playing }

    private const uint Opponents = 1;
    private const uint GameVariant = 0;
    private const char NameTag = 'N', ImageTag = 'I', WordsTag = 'W', ProgressTag = 'P', GameOverTag = 'G', EqualTag = 'E', RestartTag = 'R';

    /// <summary>
    /// Null until a match is asked for, and again after CleanUp.
    /// </summary>
    public static GameManagerRTMP Instance { get; private set; }

    public PlayerState State { get; private set; } = PlayerState.SettingUp;

    /// <summary>
    /// True on the device whose participant id sorts first, so that both devices agree on it.
    /// </summary>
    public bool Player1 { get; private set; }

    /// <summary>
    /// The opponent's image message as received, its tag first.
    /// </summary>
    public string ImageUrl { get; private set; } = string.Empty;

    private MultiPlayerController mpc;

    /// <summary>
    /// Messages that came before this device's play screen started.
    /// </summary>
    private List<byte[]> mEarlyMessages = new List<byte[]>();

    public static void CreateQuickGame()
    {
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(Opponents, Opponents, GameVariant, Instance = new GameManagerRTMP());
    }

    public static void CreateWithInvitationScreen()
    {
        PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(Opponents, Opponents, GameVariant, Instance = new GameManagerRTMP());
    }

    public static void AcceptFromInbox()
    {
        PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(Instance = new GameManagerRTMP());
    }

    public static void AcceptInvitation(string invitationId)
    {
        PlayGamesPlatform.Instance.RealTime.AcceptInvitation(invitationId, Instance = new GameManagerRTMP());
    }

    public void CleanUp()
    {
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        Instance = null;
    }

    public void OnRoomConnected(bool success)
    {
        if (success)
        {
            Player1 = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants()[0].ParticipantId == PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;
            State = PlayerState.Playing;
        }
        else
        {
            State = PlayerState.SetupFailed;
        }
    }

    public void OnLeftRoom()
    {
        State = PlayerState.Finished;
    }

    public void OnParticipantLeft(Participant participant)
    {
        State = PlayerState.Aborted;
    }

    public void OnPeersDisconnected(string[] participantIds)
    {
        State = PlayerState.Aborted;
    }

    /// <summary>
    /// Called by the play screen once it has loaded its words: shows and sends this player, and
    /// starts the round once the words are known.
    /// </summary>
    public void posPlayerName()
    {
        mpc = MultiPlayerController.mpc;
        mpc.PlayerName1.text = PlayGamesPlatform.Instance.GetUserDisplayName();
        Send(NameTag + mpc.PlayerName1.text);
        Send(ImageTag + PlayGamesPlatform.Instance.GetUserImageUrl());
        if (Player1)
        {
            SendWords();
        }
        foreach (byte[] data in mEarlyMessages)
        {
            OnRealTimeMessageReceived(true, null, data);
        }
    }

    public void SendNumberPacthage(int progress, int words)
    {
        AddProgress(mpc.ProggressStatuPlayer1, mpc.ProggresBarPlayer1, progress);
        Send(ProgressTag + progress.ToString());
    }

    public void gameOver(int n)
    {
        Send(GameOverTag.ToString());
    }

    public void EquelRound()
    {
        Send(EqualTag.ToString());
    }

    public void restartGame()
    {
        mpc.player1RestartRequest = true;
        Send(RestartTag.ToString());
        TryRestart();
    }

    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        if (mpc == null)
        {
            mEarlyMessages.Add(data);
            return;
        }
        string message = Encoding.UTF8.GetString(data);
        string body = message.Substring(1);
        switch (message[0])
        {
            case NameTag:
                mpc.PlayerName2.text = body;
                break;
            case ImageTag:
                ImageUrl = message;
                break;
            case WordsTag:
                PlayWords(System.Array.ConvertAll(body.Split(','), int.Parse));
                break;
            case ProgressTag:
                AddProgress(mpc.ProggressStatuPlayer2, mpc.ProggresBarPlayer2, int.Parse(body));
                break;
            case GameOverTag:
                mpc.gameStatu = false;
                mpc.gameOver();
                break;
            case EqualTag:
                mpc.EquelRound();
                break;
            case RestartTag:
                mpc.player2RestartRequest = true;
                TryRestart();
                break;
        }
    }

    /// <summary>
    /// Once both players asked to play again, the progress starts from 0 and Player1 sends the
    /// new words, on which both devices restart.
    /// </summary>
    private void TryRestart()
    {
        if (mpc.player1RestartRequest && mpc.player2RestartRequest)
        {
            mpc.ProggressStatuPlayer1.text = mpc.ProggressStatuPlayer2.text = "0";
            mpc.ProggresBarPlayer1.value = mpc.ProggresBarPlayer2.value = 0;
            if (Player1)
            {
                SendWords();
            }
        }
    }

    /// <summary>
    /// Picks different words of the list for the round and sends them.
    /// </summary>
    private void SendWords()
    {
        List<int> words = new List<int>();
        while (words.Count < mpc.wordList.Length)
        {
            int word = Random.Range(0, mpc.totalwordOnList);
            if (!words.Contains(word))
            {
                words.Add(word);
            }
        }
        Send(WordsTag + string.Join(",", words));
        PlayWords(words.ToArray());
    }

    private void PlayWords(int[] words)
    {
        mpc.wordList = words;
        if (mpc.player1RestartRequest && mpc.player2RestartRequest)
        {
            mpc.Restart();
        }
        else
        {
            mpc.getRandomWord();
        }
    }

    private static void AddProgress(Text status, Slider bar, int progress)
    {
        status.text = (int.Parse(status.text) + progress).ToString();
        bar.value += progress;
    }

    private void Send(string message)
    {
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, Encoding.UTF8.GetBytes(message));
    }
}
