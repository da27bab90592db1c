/*
 * Runs one side of a two-player timed word game. Start loads a word list from a Resources text
 * file, reads the player's hints, zollars and lives from Firebase, spends one life and starts a
 * once-per-second countdown. getRandomWord deals each word as shuffled letter buttons (latterBox)
 * and empty answer slots (latterPan). pushLatter and popLatter move letters between buttons and
 * slots, the hint methods lock correct letters into place, and checkAnswer runs once every visible
 * slot is filled. A correct word reports progress through GameManagerRTMP and deals the next word,
 * until five are solved or the timer reaches zero; gameOver then compares both players' progress
 * labels and settles the room stake in Firebase and PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Firebase;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Unity.Editor;
using System.Collections.Generic;

public class MultiPlayerController : MonoBehaviour 
{
    /// <summary>
    /// Root of the Firebase database; UpdateValue writes under users/&lt;id&gt; from it.
    /// </summary>
    DatabaseReference reference;

    public GameObject[] latterBox;
    public Text[] latterPan;
    private string Words;
    private string[] lines;
    /// <summary>
    /// Number of answer slots currently holding a letter; pushLatter, popLatter and the hint
    /// methods keep it in step, and checkAnswer runs when it equals CorrectWord.Length - 1.
    /// </summary>
    private int lineSize;
    /// <summary>
    /// Words solved this round; the fifth one ends the game in answerCorrect.
    /// </summary>
    protected int completedWords = 0;
    /// <summary>
    /// Number of slots and buttons the hint loops walk, and the cap on lineSize in pushLatter.
    /// </summary>
    private int maximumLimit = 10;
    /// <summary>
    /// totalHint, zollars and life_ hold the values last read by GetData, from Firebase or from
    /// PlayerPrefs when the read fails; gameOver and GameOverLoser compute the new zollar total
    /// from zollars.
    /// </summary>
    private int totalHint = 0;
    private int zollars=0;
    private int life_;

    /// <summary>
    /// Raised by one for every hint used; nothing else here reads it.
    /// </summary>
    private int minimumLimit=0;
    /// <summary>
    /// Upper-cased line of the current word; its last character is never dealt or checked, so a
    /// line of n characters gives n - 1 letters.
    /// </summary>
    private string CorrectWord;
    public Text ProggressStatuPlayer1;
    public Text ProggressStatuPlayer2;

    public Slider ProggresBarPlayer1;
    public Slider ProggresBarPlayer2;

    public Text PlayerName1;
    public Text PlayerName2;

    public Image PlayerImage1;
    public Image PlayerImage2;
    public Text scorePan;
    public Text hint;

    public Text timeSec;
    int westTime=40;

    public GameObject gameOverPanel;
    public Text totalFinedWord;
    public Text wasteTime;
    public Text zollarValue;
    public Text totalZollarValue;

    /// <summary>
    /// Stays true until gameOver has told GameManagerRTMP the game ended, so that notice goes out
    /// once per round; Restart sets it back.
    /// </summary>
    [HideInInspector]
    public bool gameStatu=true;
    /// <summary>
    /// Taken from GameManagerRTMP.Instance when the component is created, before Start runs, so
    /// that instance has to exist by then.
    /// </summary>
    private GameManagerRTMP mng = GameManagerRTMP.Instance;

    /// <summary>
    /// Source indices already dealt while shuffling in getRandomWord.
    /// </summary>
    private List<int> randomline = new List<int>();

    /// <summary>
    /// Stake won or lost per round; Start overwrites it with the amount picked in
    /// NewGameMenuController.
    /// </summary>
    protected int RoomZollarAmount = 100;


    /// <summary>
    /// Keeps the timeCounter loop running; gameOver, EquelRound and GameOverLoser clear it, Restart
    /// sets it again.
    /// </summary>
    private bool timer = true;

    [HideInInspector]
    public bool player1RestartRequest=false;

    [HideInInspector]
    public bool player2RestartRequest=false;
    /// <summary>
    /// Set in Start to the running instance, for static access.
    /// </summary>
    public static MultiPlayerController mpc;
    /// <summary>
    /// Slot positions already revealed by a hint for the current word, so each hint picks a new
    /// one.
    /// </summary>
    private List<int> hintpoplist = new List<int>();
    /// <summary>
    /// Indices into lines for the words of a round, read in order through wordTurn; Start sizes it
    /// for five words, matching the five-word finish in answerCorrect.
    /// </summary>
    [HideInInspector]public int[] wordList;
    public int totalwordOnList;

	void Start () 
    {
        // The stake chosen on the menu screen is read once per scene load.
        RoomZollarAmount = NewGameMenuController.RoomZollarAmount;

        mpc = this;
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://YOUR_PROJECT_ID.firebaseio.com/");
        reference = FirebaseDatabase.DefaultInstance.RootReference;
        Words = "/Resources/TR.txt";
        TextAsset file = Resources.Load("TR") as TextAsset;
        // Each line of the text asset is one word; splitting on '\n' leaves any '\r' at the end of
        // a line in place.
        lines = file.text.Split('\n');
        totalwordOnList = lines.Length - 1;
        wordList = new int[5];

        mng.posPlayerName();
        // GetData is asynchronous, so totalHint and zollars stay zero until its callback runs.
        GetData();

        // Entering a match costs one life: a stored 3 becomes 2 and is written to Firebase and
        // PlayerPrefs through UpdateLife.
        int life = PlayerPrefs.GetInt("Life");
        life--;
        UpdateLife(life);
        StartCoroutine(timeCounter());
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	

	void Update () 
    {
        // Escape leaves the match; the network manager is cleaned up before the scene changes.
        if (Input.GetKey(KeyCode.Escape))
        {
            mng.CleanUp();
            Application.LoadLevel("SinglePlayer");
        }
	}

    /// <summary>
    /// Places the letter of button boxIndex into the first empty slot and disables that button,
    /// with at most ten letters placed; the slot search stops before the last slot. Once lineSize
    /// reaches the letter count, checkAnswer runs: for a 6-character line, the fifth push.
    /// </summary>
    public void pushLatter(int boxIndex)
    {
        if (lineSize < maximumLimit)
        {
            for (int i = 0; i < latterPan.Length - 1; i++)
            {
                if (latterPan[i].text == string.Empty)
                {
                    latterPan[i].text = latterBox[boxIndex].transform.GetChild(0).GetComponent<Text>().text;
                    latterBox[boxIndex].GetComponent<Button>().interactable = false;
                    // A letter placed by the player is never treated as a hint, so popLatter can
                    // take it back.
                    latterPan[i].transform.parent.GetComponent<LatterPan>().IsCorrectByhint = false;
                    lineSize++;
                    break;
                }
            }
        }

        if (lineSize == CorrectWord.Length-1)
        {
            checkAnswer();
        }
    }

    /// <summary>
    /// Clears the highest filled slot that no hint has locked, then re-enables the first disabled
    /// button showing the same letter; with duplicate letters any matching disabled button will do,
    /// since they carry the same text.
    /// </summary>
    public void popLatter()
    {
        string text = string.Empty;
        if (lineSize > 0)
        {
            // Starting at slot 9 means the most recently placed letter is taken back first.
            for (int i = 9; i >= 0; i--)
            {

                if (!latterPan[i].transform.parent.GetComponent<LatterPan>().IsCorrectByhint)
                {
                    if (latterPan[i].text != string.Empty)
                    {
                        text = latterPan[i].text;
                        latterPan[i].text = string.Empty;
                        lineSize--;
                        print("first");
                        break;
                    }
                }
            }
            for (int i = 0; i < latterBox.Length; i++)
            {
                if (latterBox[i].transform.GetChild(0).GetComponent<Text>().text == text)
                {
                    if (!latterBox[i].GetComponent<Button>().interactable)
                    {
                        latterBox[i].GetComponent<Button>().interactable = true;
                        print("second");
                        break;

                    }
                }
            }
        }
    }

    /// <summary>
    /// Forwards progress points and the solved-word count to GameManagerRTMP for the other player.
    /// </summary>
    public void SendUpdate(int ProgressValue, int CompleateWord)
    {
        mng.SendNumberPacthage(ProgressValue, CompleateWord);
    }

    /// <summary>
    /// Deals the next word from wordList and resets the board for it: slots and buttons are
    /// cleared, the word's letters are shuffled onto the first Length - 1 buttons, unused slots are
    /// hidden and the timer text goes back to 40.
    /// </summary>
    public void getRandomWord()
    {        
        string selectWord = lines[wordList[wordTurn]];
        wordTurn++;
        CorrectWord = selectWord.ToUpper();
        // Slots 4 to 9 are shown again because the previous word may have hidden them.
        for (int i = 4; i <= 9; i++)
        {
            latterPan[i].transform.parent.gameObject.SetActive(true);
        }
        // Indexes latterPan with latterBox.Length, so there must be at least as many slots as
        // buttons.
        for (int i = 0; i < latterBox.Length; i++)
        {
            latterBox[i].SetActive(false);
            latterBox[i].GetComponent<Button>().interactable = true;
            latterPan[i].text = string.Empty;
            latterPan[i].transform.parent.GetChild(1).GetComponent<Image>().color = Color.white;
        }
        lineSize = 0;
        randomline.Clear();
        hintpoplist.Clear();
        int k = 0;
        // Draws random indices in [0, Length - 1) until each has been taken once, so the buttons
        // hold a permutation of the letters; for a 5-character line, indices 0 to 3 fill buttons 0
        // to 3 in random order.
        while (randomline.Count != selectWord.Length - 1)
        {
            int randomchars = Random.Range(0, selectWord.Length - 1);

            if (!randomline.Contains(randomchars))
            {
                // Lowercase i and dotless ı are mapped by hand to İ and I, so the dotted and
                // dotless forms stay distinct whatever culture ToUpper uses.
                if (selectWord[randomchars].ToString() == "i")
                {
                    latterBox[k].transform.GetChild(0).GetComponent<Text>().text = "İ";
                }
                else if (selectWord[randomchars].ToString() == "ı")
                {
                    latterBox[k].transform.GetChild(0).GetComponent<Text>().text = "I";
                }
                else
                {
                    latterBox[k].transform.GetChild(0).GetComponent<Text>().text = selectWord[randomchars].ToString().ToUpper();
                }
                latterBox[k].SetActive(true);
                k++;
                randomline.Add(randomchars);                
            }
        }
        // Hides every slot from index Length - 1 up to 9, leaving as many visible slots as
        // letters; a 6-character line keeps slots 0 to 4.
        for (int i = 9; i >= CorrectWord.Length-1; i --)
        {
            latterPan[i].transform.parent.gameObject.SetActive(false);
        }
        timeSec.text = "40";
    }


    /// <summary>
    /// Position in wordList of the next word; Restart sets it back to 0.
    /// </summary>
    int wordTurn=0;

  /// <summary>
  /// Lowers the timer text by one each second while timer is true, with the first decrement before
  /// the first wait. At 0 or below it calls gameOver and, if player 1's progress label is higher
  /// than player 2's, adds one to WonRound in PlayerPrefs. Because getRandomWord resets the text to
  /// 40, each word gets its own 40 seconds.
  /// </summary>
  IEnumerator timeCounter()
    {
        while (timer)
        {
            timeSec.text = (int.Parse(timeSec.text) - 1).ToString();
            yield return new WaitForSeconds(1f);
            if (int.Parse(timeSec.text) <= 0)
            {
                
                gameOver();                
                if (int.Parse(ProggressStatuPlayer1.text) > int.Parse(ProggressStatuPlayer2.text))
                {
                    int WonRound = PlayerPrefs.GetInt("WonRound");
                    WonRound++;
                    PlayerPrefs.SetInt("WonRound", WonRound);
                }
                break;
            }
        }
    }

   /// <summary>
   /// Ends the round by comparing the progress labels from the local side given by mng.Player1. A
   /// higher local score adds the stake to zollars: with a stake of 100 and 300 stored, it writes
   /// 400. A lower score goes to GameOverLoser, and a tie shows the panel without changing zollars
   /// and tells GameManagerRTMP. Both labels must hold integer text for int.Parse.
   /// </summary>
   public void gameOver()
    {
        StopCoroutine("timeCounter");
        timer = false;
        if (mng.Player1)
        {
            if (int.Parse(ProggressStatuPlayer1.text) > int.Parse(ProggressStatuPlayer2.text))
            {
                zollarValue.text = "+" + RoomZollarAmount.ToString();
                UpdateZollar(RoomZollarAmount + zollars);
                totalZollarValue.text = (RoomZollarAmount + zollars).ToString();
            }
            else if(int.Parse(ProggressStatuPlayer1.text) < int.Parse(ProggressStatuPlayer2.text))
            {
                GameOverLoser();
            }
            else
            {
                EquelRound();
                mng.EquelRound();
            }
        }
        else
        {
            if (int.Parse(ProggressStatuPlayer2.text) < int.Parse(ProggressStatuPlayer1.text))
            {
                zollarValue.text = "+" + RoomZollarAmount.ToString();
                UpdateZollar(RoomZollarAmount + zollars);
                totalZollarValue.text = (RoomZollarAmount + zollars).ToString();
            }
            else if (int.Parse(ProggressStatuPlayer2.text) > int.Parse(ProggressStatuPlayer1.text))
            {
                GameOverLoser();
            }
            else
            {
                EquelRound();
                mng.EquelRound();
            }
        }

        // Both the countdown and the fifth correct word can reach this point, and gameStatu lets
        // only the first one notify GameManagerRTMP.
        if (gameStatu)
        {
            mng.gameOver(0);
            gameStatu = false;
        }
        totalFinedWord.text = "Total Compleate Word : " + completedWords;
        wasteTime.text = "Wasteing Time : 2:34";
        gameOverPanel.SetActive(true);
        
    }

   public void EquelRound()
   {
       timer = false;
       gameOverPanel.SetActive(true);
   }

    /// <summary>
    /// Subtracts the stake from zollars, shows the loss on the game-over panel and adds one to
    /// LostRound in PlayerPrefs; with 300 zollars and a stake of 100 it writes and shows 200.
    /// </summary>
    public void GameOverLoser()
    {
        StopCoroutine("timeCounter");
        timer = false;
        zollarValue.text = "-" + RoomZollarAmount.ToString();
        int NewZollar = zollars - RoomZollarAmount;
        UpdateZollar(NewZollar);
        totalZollarValue.text = NewZollar.ToString();
        totalFinedWord.text = "Total Compleate Word : " + completedWords;
        wasteTime.text = "Wasteing Time : 2:34";
        gameOverPanel.SetActive(true);
        
        int LostRound = PlayerPrefs.GetInt("LostRound");
        LostRound++;
        PlayerPrefs.SetInt("LostRound", LostRound);
    }

    /// <summary>
    /// Resets the round state and deals again from the start of wordList. timer must be true before
    /// StartCoroutine or the countdown loop exits at once; the coroutine's first decrement acts on
    /// the old timer text, which getRandomWord then replaces with 40.
    /// </summary>
    public void Restart()
    {
        wordTurn = 0;
        completedWords = 0;
        timer = true;
        gameStatu = true;
        GetData();
        StartCoroutine(timeCounter());
        getRandomWord();
        gameOverPanel.SetActive(false);
        player1RestartRequest=false;
        player2RestartRequest=false; 
    }

    /// <summary>
    /// Spends one hint to lock the correct letter into a random slot not yet revealed. It clears
    /// the first unlocked slot already holding that letter and re-enables buttons for whatever
    /// letter sat in the chosen slot. It then writes the correct letter, disables one button
    /// carrying it, marks the slot locked and green, and saves the new hint count. lineSize is then
    /// recounted over the visible slots, since letters may have been removed, and a full board is
    /// checked; with no hints left only that recount and check run.
    /// </summary>
    public void PushHint()
    {
        string text = string.Empty;
        int position;
        int total = 0;
        if (totalHint > 0)
        {
            totalHint--;
            while (true)
            {
                // Keeps drawing until the position is not in hintpoplist.
                position = Random.Range(0, CorrectWord.Length - 1);
                if (!hintpoplist.Contains(position))
                {
                    hintpoplist.Add(position);
                    break;

                }
            }
            string textonpan = latterPan[position].text;
            print(textonpan);
            // total counts the buttons among the first ten that carry the hint letter; it bounds
            // the re-enabling loop below.
            for (int i = 0; i < maximumLimit; i++)
            {
                if (latterBox[i].transform.GetChild(0).GetComponent<Text>().text == CorrectWord[position].ToString())
                {
                    total++;
                }
            }
            for (int i = 0; i < maximumLimit; i++)
            {
                if (latterPan[i].text == CorrectWord[position].ToString())
                {
                    if (!latterPan[i].transform.parent.GetComponent<LatterPan>().IsCorrectByhint)
                    {
                        latterPan[i].text = string.Empty;
                        break;
                    }
                }
            }
            if (textonpan != string.Empty)
            {
                print("TeST");
                latterPan[position].text = string.Empty;
                latterPan[position].text = textonpan;

                // Each re-enabled button lowers total, and the loop stops once it reaches zero.
                for (int i = 0; i < maximumLimit; i++)
                {
                    if (latterBox[i].transform.GetChild(0).GetComponent<Text>().text == textonpan)
                    {
                        if (!latterBox[i].GetComponent<Button>().interactable)
                        {
                            latterBox[i].GetComponent<Button>().interactable = true;
                            total--;
                            if (total == 0)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // Uses the same İ/I mapping as getRandomWord, so the slot text equals the button text
            // it is matched against.
            if (CorrectWord[position].ToString().ToLower() == "i")
            {
                latterPan[position].text = "İ";
                text = "İ";
            }
            else if (CorrectWord[position].ToString() == "ı")
            {
                latterPan[position].text = "I";
                text = "I";

            }
            else
            {
                latterPan[position].text = CorrectWord[position].ToString();
                text = CorrectWord[position].ToString();

            }
            print(total);
            for (int i = 0; i < latterBox.Length; i++)
            {
                if (latterBox[i].transform.GetChild(0).GetComponent<Text>().text == text)
                {

                    if (latterBox[i].GetComponent<Button>().interactable)
                    {
                        if (total == 2)
                        {
                            latterBox[i].GetComponent<Button>().interactable = false;
                            break;
                        }
                        latterBox[i].GetComponent<Button>().interactable = false;
                        break;
                    }
                }
            }
            latterPan[position].transform.parent.GetComponent<LatterPan>().IsCorrectByhint = true;
            latterPan[position].transform.parent.GetChild(1).GetComponent<Image>().color = Color.green;
            // UpdateValue also saves the count to PlayerPrefs; GetData then reloads the counts and
            // refreshes the hint label.
            minimumLimit++;
            UpdateValue(Components_.userUniqueID, totalHint, "Hint");
            GetData();
        }
        lineSize = 0;
        for (int i = 0; i < CorrectWord.Length - 1; i++)
        {
            if (latterPan[i].text != string.Empty)
            {
                lineSize++;
            }
        }
        Debug.Log(lineSize +" "+ (CorrectWord.Length - 1).ToString());
        if (lineSize == CorrectWord.Length - 1)
        {
            checkAnswer();
        }
    }

    /// <summary>
    /// Hint variant that adjusts lineSize step by step instead of recounting. If the chosen slot
    /// held a letter, the first disabled button with that letter is re-enabled and lineSize
    /// lowered. The correct letter is then written and locked, one matching enabled button is
    /// disabled and lineSize raised.
    /// </summary>
    public void pushHint()
    {
        int position;
        string text = string.Empty;
        if (totalHint > 0)
        {
            totalHint--;
            while (true)
            {
                 position = Random.Range(0, CorrectWord.Length - 1);
                if (!hintpoplist.Contains(position))
                {
                    hintpoplist.Add(position);
                    break;

                }
            }
            for (int i = 0; i < latterBox.Length; i++)
            {
                if (latterPan[position].text == latterBox[i].transform.GetChild(0).GetComponent<Text>().text)
                {
                    if (!latterBox[i].GetComponent<Button>().interactable)
                    {
                        lineSize--;
                        latterBox[i].GetComponent<Button>().interactable = true;
                        break;

                    }
                }
            }

            if (CorrectWord[position].ToString().ToLower() =="i")
            {
                latterPan[position].text = "İ";
                text = "İ";
            }
            else if (CorrectWord[position].ToString() == "ı")
            {
                latterPan[position].text = "I";
                text = "I";

            }
            else
            {
                latterPan[position].text = CorrectWord[position].ToString();
                text = CorrectWord[position].ToString();

            }
            latterPan[position].transform.parent.GetComponent<LatterPan>().IsCorrectByhint = true;
            latterPan[position].transform.parent.GetChild(1).GetComponent<Image>().color = Color.green;

            for (int i = 0; i < latterBox.Length; i++)
            {
                if (latterBox[i].transform.GetChild(0).GetComponent<Text>().text == text)
                {

                    if (latterBox[i].GetComponent<Button>().interactable)
                    {
                        latterBox[i].GetComponent<Button>().interactable = false;
                        break;
                    }
                }
            }
            lineSize++;
            minimumLimit++;
            UpdateValue(Components_.userUniqueID, totalHint, "Hint");
            GetData();
        }
        Debug.Log(lineSize + " " + (CorrectWord.Length - 1).ToString());
        if (lineSize == CorrectWord.Length - 1)
        {
            checkAnswer();
        }
    }

    private void checkAnswer()
    {
 
        int total = 0;
        for (int i = 0; i < lineSize; i++)
        {

                if (latterPan[i].text == "İ")
                {
                    if (CorrectWord[i].ToString().ToLower() == "i")
                    {
                        total++;
                    }
                }
                else if (latterPan[i].text == "I")
                {
                    if (CorrectWord[i].ToString().ToLower() == "ı")
                    {
                        total++;
                    }
                }
                else
                {
                    if (latterPan[i].text.ToLower() == CorrectWord[i].ToString().ToLower())
                    {
                        total++;
                    }
                }
            
        }

        if (total == CorrectWord.Length-1)
        {
            StartCoroutine(answerCorrect());
        }
    }

    /// <summary>
    /// Reports 20 progress and one word to the other player and adds 20 to the score label, then
    /// waits a second before counting the word. The fifth solved word ends the game through
    /// gameOver even with time left; otherwise the next word is dealt.
    /// </summary>
    IEnumerator answerCorrect()
    {
        SendUpdate(20, 1);
        print("Correct Answer !");
        scorePan.text = (int.Parse(scorePan.text) + 20).ToString();
        yield return new WaitForSeconds(1f);
        completedWords++;
        if (completedWords == 5)
        {
              gameOver();
        }
        else
         getRandomWord();
        
    }

    /// <summary>
    /// UpdateZollar and UpdateLife store the new absolute value, not a difference.
    /// </summary>
    private void UpdateZollar(int value)
    {
        UpdateValue(Components_.userUniqueID, value, "Zollar");
    }

    private void UpdateLife(int value)
    {
        UpdateValue(Components_.userUniqueID, value, "Life");
    }

    /// <summary>
    /// Reads users/&lt;userUniqueID&gt; from Firebase and caches Hint, Zollar and Life, continuing
    /// on the main thread so the hint label can be set. On failure the values come from
    /// PlayerPrefs, which UpdateValue updates on every write. A missing child converts to 0.
    /// </summary>
    public void GetData()
    {
        FirebaseDatabase.DefaultInstance
 .GetReference("users").Child(Components_.userUniqueID)
 .GetValueAsync().ContinueWithOnMainThread(task =>
 {
     if (task.IsFaulted)
     {
         print("eror");
         totalHint = PlayerPrefs.GetInt("Hint");
         zollars = PlayerPrefs.GetInt("Zollar");
         life_ = PlayerPrefs.GetInt("Life");
         hint.text = "x " + totalHint.ToString();
     }
     else if (task.IsCompleted)
     {
         DataSnapshot snapshot = task.Result;
         totalHint = System.Convert.ToInt32(snapshot.Child("Hint").Value);
         zollars = System.Convert.ToInt32(snapshot.Child("Zollar").Value);
         life_ = System.Convert.ToInt32(snapshot.Child("Life").Value);
         hint.text = "x " + totalHint.ToString();
     }
 });
    }

    /// <summary>
    /// Writes one integer field under users/&lt;userId&gt; without waiting for the result, and
    /// copies it to PlayerPrefs under the same key so GetData's fallback sees it.
    /// </summary>
    private void UpdateValue(string userId, int value, string valueName)
    {
        reference
            .Child("users")
            .Child(userId)
            .Child(valueName).SetValueAsync(value);
        PlayerPrefs.SetInt(valueName, value);
    }

    /// <summary>
    /// Cleans up the network manager before loading the main menu, as the Escape handler does.
    /// </summary>
    public void TurnMainMenu()
    {
        mng.CleanUp();
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Only asks GameManagerRTMP to restart; the board itself is reset by Restart.
    /// </summary>
    public void playAgain()
    {
        mng.restartGame();
    }

 }
