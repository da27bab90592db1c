/*
 * Drives the main menu. On first launch it seeds default PlayerPrefs values, then sets the sound
 * and notification button sprites from stored settings. Start connects to the Firebase Realtime
 * Database and calls GetData, which loads the record under users/<userUniqueID> or registers a new
 * one. The loaded values are shown on the profile labels and mirrored into PlayerPrefs. The
 * remaining methods switch which info panel is visible, toggle the two settings and load other
 * scenes by name.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Unity.Editor;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames;
using System;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;

public class MainMenuController : MonoBehaviour
{
    /// <summary>
    /// Root database reference set in Start; writeNewUser and UpdateValue depend on Start having
    /// run.
    /// </summary>
    private DatabaseReference reference;
    string name_ = string.Empty;
    public Text life;
    int Zollar_, life_, hint_;
    public GameObject ProfilePanel, SettingPanel, HowtoPlayPanel, ZynoAboutPanel;
    public Text profileZollar,profileWon,profileLost;
    public Image profileImage;
    protected int currentLife;
    public Sprite[] buttonSprites;
    public Button soundBtn, notificationBtn;
    void Start()
    {
        // GetInt returns 0 for a missing key, so 0 marks the first launch; it turns sound on and
        // stores Min_ 15 and Sec_ 59.
        if (PlayerPrefs.GetInt("FirstStart") == 0)
        {
            PlayerPrefs.SetInt("FirstStart", 1);
            PlayerPrefs.SetInt("SoundSwitch", 1);
            PlayerPrefs.SetInt("Min_", 15);
            PlayerPrefs.SetInt("Sec_", 59);
        }
        checkButtons();
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://YOUR-PROJECT-ID.firebaseio.com/");
        // The editor database URL is set just before this, so the root reference is created after
        // it.
        reference = FirebaseDatabase.DefaultInstance.RootReference;
        // GetData completes asynchronously, so the Zollar and life labels are filled in later than
        // the won and lost labels below.
        GetData();
        // Won and lost counts come only from local PlayerPrefs and show 0 if never stored.
        profileWon.text = PlayerPrefs.GetInt("WonRound").ToString();
        profileLost.text = PlayerPrefs.GetInt("LostRound").ToString();

    }

    void Update()
    {
        
    }
    /// <summary>
    /// Delegates to the Components_ component on the same GameObject.
    /// </summary>
    public void DisConnect()
    {
        GetComponent<Components_>().disConnect();
    }

    /// <summary>
    /// Issues four independent SetValueAsync writes, one per child, and waits for none of them.
    /// </summary>
    private void writeNewUser(string userId, string name, int zollar, int hint, int life)
    {
        reference.Child("users").Child(userId).Child("Name").SetValueAsync(name);
        reference.Child("users").Child(userId).Child("Zollar").SetValueAsync(zollar);
        reference.Child("users").Child(userId).Child("Hint").SetValueAsync(hint);
        reference.Child("users").Child(userId).Child("Life").SetValueAsync(life);
    }
    /// <summary>
    /// ContinueWithOnMainThread runs the callback on Unity's main thread, where the labels and
    /// PlayerPrefs are updated.
    /// </summary>
    public void GetData()
    {
        string userId = Components_.userUniqueID;
        FirebaseDatabase.DefaultInstance
         .GetReference("users")
        .Child(userId).GetValueAsync().ContinueWithOnMainThread(task =>
        {
            // On failure only hint_ is restored, from PlayerPrefs; the labels and the other
            // counters keep their earlier values.
            if (task.IsFaulted)
            {
                MonoBehaviour.print("eror");
                hint_ = PlayerPrefs.GetInt("Hint");
            }
            else if (task.IsCompleted)
            {

                DataSnapshot snapshot = task.Result;

                        // A missing record means a new player, who gets 3 Zollar, 3 hints and 5
                        // lives; those registered values are shown and stored below.
                        if (!snapshot.Exists)
                        {
                            MonoBehaviour.print("Register");
                            currentLife = life_ = 5;
                            Zollar_ = hint_ = 3;
                            name_ = Components_.displayName;
                            writeNewUser(userId, name_, Zollar_, hint_, life_);
                        }
                        else
                        {
                            // Convert.ToInt32 turns a missing child's null Value into 0, and
                            // Convert.ToString turns it into an empty string.
                            currentLife = life_ = Convert.ToInt32(snapshot.Child("Life").Value);
                            Zollar_ = Convert.ToInt32(snapshot.Child("Zollar").Value);
                            hint_ = Convert.ToInt32(snapshot.Child("Hint").Value);
                            name_ = Convert.ToString(snapshot.Child("Name").Value);
                        }
                        profileZollar.text = Zollar_.ToString();
                        life.text = life_.ToString();
                        // Stored locally so the faulted branch and newGame can fall back on these
                        // values.
                        PlayerPrefs.SetInt("Hint", hint_);
                        PlayerPrefs.SetInt("Zollar", Zollar_);
                        PlayerPrefs.SetInt("Life", life_);
                    }
                });
    }

            public void Store()
            {
                // Loads the scene named Store.
                Application.LoadLevel("Store");
            }

    /// <summary>
    /// Hides all four panels; each panel method calls this first, so at most one stays visible.
    /// </summary>
    public void Back()
    {
        ProfilePanel.SetActive(false);
        SettingPanel.SetActive(false);
        HowtoPlayPanel.SetActive(false);
        ZynoAboutPanel.SetActive(false);
    }
    public void Profile()
    {
        Back();
        ProfilePanel.SetActive(true);
    }
    public void setting()
    {
        Back();
        SettingPanel.SetActive(true);

    }
    public void HowtoPlay()
    {
        Back();
        HowtoPlayPanel.SetActive(true);
    }
    public void aboutzyno()
    {
        Back();
        ZynoAboutPanel.SetActive(true);
    }
    public void newGame()
    {
        // hint_ holds the value from the last GetData, the stored one if that failed, or 0 if it
        // has not completed.
        PlayerPrefs.SetInt("Hint", hint_);
        Application.LoadLevel("SinglePlayer");

    }
    /// <summary>
    /// Flips SoundSwitch between 0 and 1, with sprite 0 meaning on and 1 off; any other stored
    /// value is left as it is.
    /// </summary>
    public void soundController()
    {
        if(PlayerPrefs.GetInt("SoundSwitch") == 0)
        {
            PlayerPrefs.SetInt("SoundSwitch", 1);
            soundBtn.GetComponent<Image>().sprite = buttonSprites[0];
        }
        else if(PlayerPrefs.GetInt("SoundSwitch") == 1)
        {
            PlayerPrefs.SetInt("SoundSwitch", 0);
            soundBtn.GetComponent<Image>().sprite = buttonSprites[1];
        }
    }
    /// <summary>
    /// Notification is not seeded on first launch, so it reads 0, and the first press sets it to 1.
    /// </summary>
    public void notification()
    {
        if (PlayerPrefs.GetInt("Notification") == 0)
        {
            PlayerPrefs.SetInt("Notification", 1);
            notificationBtn.GetComponent<Image>().sprite = buttonSprites[0];
        }
        else if (PlayerPrefs.GetInt("Notification") == 1)
        {
            PlayerPrefs.SetInt("Notification", 0);
            notificationBtn.GetComponent<Image>().sprite = buttonSprites[1];
        }
    }
    /// <summary>
    /// Uses the same sprite mapping as the toggles: 1 shows sprite 0 and 0 shows sprite 1.
    /// </summary>
    public void checkButtons()
    {
        if (PlayerPrefs.GetInt("SoundSwitch") == 0)
        {
            soundBtn.GetComponent<Image>().sprite = buttonSprites[1];
        }
        else if (PlayerPrefs.GetInt("SoundSwitch") == 1)
        {
            soundBtn.GetComponent<Image>().sprite = buttonSprites[0];
        }

        if (PlayerPrefs.GetInt("Notification") == 0)
        {
            notificationBtn.GetComponent<Image>().sprite = buttonSprites[1];
        }
        else if (PlayerPrefs.GetInt("Notification") == 1)
        {
            notificationBtn.GetComponent<Image>().sprite = buttonSprites[0];
        }
    }
    /// <summary>
    /// Writes a single named field of the user's record.
    /// </summary>
    private void UpdateValue(string userId, int value,string valueName)
    {
        reference.Child("users").Child(userId).Child(valueName).SetValueAsync(value);
    }
}
