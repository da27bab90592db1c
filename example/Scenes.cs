// Unity's part: builds the objects of the scenes MainMenu, SinglePlayer and MPPlayScreen with
// their fields wired as the scenes would, runs frames, and taps letter boxes as a player would.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each field is replaced only when its scene is built again; after a level change the old
    /// objects stay here, but Engine has ended their behaviours, so they get no more Start or
    /// Update.
    /// </summary>
    public static MainMenuController Menu;
    public static MainGui MenuGui;
    public static LifeTimer Timer;
    public static CreateGame Lobby;
    public static NewGameMenuController Rooms;
    public static MultiPlayerController Play;
    public static MainGui PlayGui;

    /// <summary>
    /// A level name other than these three builds nothing.
    /// </summary>
    public static void Load(string level)
    {
        if (level == "MainMenu")
        {
            MainMenu();
        }
        else if (level == "SinglePlayer")
        {
            SinglePlayer();
        }
        else if (level == "MPPlayScreen")
        {
            MPPlayScreen();
        }
    }

    /// <summary>
    /// Runs frames until done holds; false when it does not hold within the frames.
    /// </summary>
    public static bool RunUntil(Func<bool> done, float deltaTime = 1f / 30, int frames = 300)
    {
        // done is checked before each frame, so a condition that already holds runs no frame;
        // frames caps the count.
        for (int frame = 0; frame < frames && !done(); frame++)
        {
            Engine.Frame(deltaTime);
        }
        return done();
    }

    /// <summary>
    /// The word of the round at this turn, from the word list that the play screen loads.
    /// </summary>
    public static string Word(int turn)
    {
        // Reads the file that Resources.Load("TR") would give and splits it into lines; wordList
        // holds line indexes, so a wordList[turn] of 5 picks the sixth line, and TrimEnd drops the
        // carriage return of a CRLF file.
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "TR.txt")).Split('\n')[Play.wordList[turn]].TrimEnd('\r');
    }

    /// <summary>
    /// Taps, for each letter, a letter box that shows it in upper case and is still free.
    /// </summary>
    public static void Type(string letters)
    {
        foreach (char letter in letters)
        {
            // A box matches when active, its button interactable and its child 0 text equal to the
            // letter upper-cased in the current culture; FindIndex takes the first match, so a
            // repeated letter reaches another box only once the tapped one stops matching.
            Play.pushLatter(Array.FindIndex(Play.latterBox, box => box.activeSelf && box.GetComponent<Button>().interactable && box.transform.GetChild(0).GetComponent<Text>().text == letter.ToString().ToUpper()));
        }
    }

    static void MainMenu()
    {
        // All four menu behaviours share one object, so GetComponent from any of them finds the
        // others.
        GameObject menu = new GameObject();
        menu.AddComponent<Components_>();
        Menu = menu.AddComponent<MainMenuController>();
        MenuGui = menu.AddComponent<MainGui>();
        // Disabled, so Engine never calls its Start or Update, while its fields are still wired
        // below.
        MenuGui.enabled = false;
        Timer = menu.AddComponent<LifeTimer>();

        // The menu and the timer write to one shared Text.
        Menu.life = Timer.life = Add<Text>();
        Menu.ProfilePanel = new GameObject();
        Menu.SettingPanel = new GameObject();
        Menu.HowtoPlayPanel = new GameObject();
        Menu.ZynoAboutPanel = new GameObject();
        // Called at once, outside any frame, after the four panels above are set.
        Menu.Back();
        Menu.profileZollar = Add<Text>();
        Menu.profileWon = Add<Text>();
        Menu.profileLost = Add<Text>();
        Menu.profileImage = Add<Image>();
        Menu.buttonSprites = new[] { Blank(), Blank() };
        Menu.soundBtn = Add<Button>();
        // The Image sits on the button's own object, where GetComponent<Image> from the button
        // finds it.
        Menu.soundBtn.gameObject.AddComponent<Image>();
        Menu.notificationBtn = Add<Button>();
        Menu.notificationBtn.gameObject.AddComponent<Image>();

        MenuGui.SingePlayer = true;
        MenuGui.usertext = Add<Text>();
        MenuGui.profileMail = Add<Text>();
        MenuGui.MyprofilImage = Add<Image>();
        MenuGui.EndGameprofil = Add<Image>();
        MenuGui.itemGo = InvitationItem();
        MenuGui.listGo = new GameObject();
        MenuGui.scroll = Add<ScrollRect>();

        Timer.timeforNextLevel = Add<Text>();
    }

    /// <summary>
    /// A row of the invitations list: the avatar as child 0, the name as child 1.
    /// </summary>
    public static GameObject InvitationItem()
    {
        GameObject item = new GameObject();
        item.AddComponent<AcceptInvitationOnlist>();
        // Children are appended in order, so the Image becomes child 0 and the Text child 1.
        Add<Image>(item);
        Add<Text>(item);
        return item;
    }

    static void SinglePlayer()
    {
        GameObject lobby = new GameObject();
        Lobby = lobby.AddComponent<CreateGame>();
        Rooms = lobby.AddComponent<NewGameMenuController>();

        Lobby.statusText = Add<Text>().gameObject;
        Lobby.statusText.SetActive(false);
        Lobby.Waiting = Add<Text>();
        Rooms.characterSprite = new[] { Blank(), Blank(), Blank(), Blank(), Blank() };
        Rooms.characterImage = Add<Image>();
        Rooms.challengePrice = Add<Text>();
    }

    static void MPPlayScreen()
    {
        GameObject screen = new GameObject();
        Play = screen.AddComponent<MultiPlayerController>();
        PlayGui = screen.AddComponent<MainGui>();

        Play.latterBox = new GameObject[10];
        Play.latterPan = new Text[10];
        for (int i = 0; i < 10; i++)
        {
            // Each letter box is a Button object whose Text child 0 holds its letter, as Type and
            // Program read it.
            Play.latterBox[i] = Add<Button>().gameObject;
            Add<Text>(Play.latterBox[i]);
            // Each slot holds a LatterPan with its Text as child 0 and an Image as child 1;
            // latterPan[i] is that Text.
            GameObject slot = Add<LatterPan>().gameObject;
            Play.latterPan[i] = Add<Text>(slot);
            Add<Image>(slot);
        }
        // Progress labels start at "0" because GameManagerRTMP.AddProgress parses the text as an
        // int and adds to it; an empty text would throw FormatException.
        Play.ProggressStatuPlayer1 = Label("0");
        Play.ProggressStatuPlayer2 = Label("0");
        Play.ProggresBarPlayer1 = Add<Slider>();
        Play.ProggresBarPlayer2 = Add<Slider>();
        Play.PlayerName1 = Add<Text>();
        Play.PlayerName2 = Add<Text>();
        Play.PlayerImage1 = Add<Image>();
        Play.PlayerImage2 = Add<Image>();
        Play.scorePan = Label("0");
        // Left empty so Program can wait until the play screen fills it.
        Play.hint = Add<Text>();
        Play.timeSec = Label("40");
        Play.gameOverPanel = new GameObject();
        Play.gameOverPanel.SetActive(false);
        Play.totalFinedWord = Add<Text>();
        Play.wasteTime = Add<Text>();
        Play.zollarValue = Add<Text>();
        Play.totalZollarValue = Add<Text>();

        PlayGui.MyprofilImage = Add<Image>();
        PlayGui.secondPlayerImage = Add<Image>();
        PlayGui.EndGameprofil = Add<Image>();
    }

    static T Add<T>(GameObject parent = null) where T : Component, new()
    {
        GameObject gameObject = new GameObject();
        gameObject.transform.parent = parent?.transform;
        return gameObject.AddComponent<T>();
    }

    static Text Label(string text)
    {
        Text label = Add<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Missing art: a blank placeholder.
    /// </summary>
    static Sprite Blank()
    {
        return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0, 0));
    }
}
