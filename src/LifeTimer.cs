/*
 * Counts down, once a second, a minutes-and-seconds timer stored in PlayerPrefs, so the remaining
 * time carries over between sessions. Each time the timer reaches zero it adds one life, shows it
 * and writes it to the player's Life entry in the Firebase database. Start fixes the frame rate,
 * points the database at its URL, reads the current life count and launches the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase;
using Firebase.Unity.Editor;
using Firebase.Database;
using UnityEngine.UI;

public class LifeTimer : MonoBehaviour
{
    DatabaseReference reference;
    public Text timeforNextLevel;
    public Text life;
    protected int currentLife;
    void Start()
    {
		Application.targetFrameRate = 30;
		QualitySettings.vSyncCount = 0;
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://game-database.example/");
        reference = FirebaseDatabase.DefaultInstance.RootReference;
        currentLife = PlayerPrefs.GetInt("Life");
        StartCoroutine(lifeTimer());

    }

    protected IEnumerator lifeTimer()
    {
        int sec = PlayerPrefs.GetInt("Sec_");
        int min = PlayerPrefs.GetInt("Min_");
        if (timeforNextLevel != null)
        {
            timeforNextLevel.text = min + ":" + sec;
        }
        while (true)
        {
            yield return new WaitForSeconds(1);
            sec--;
            PlayerPrefs.SetInt("Sec_", sec);
            // When seconds run out while minutes remain, a minute is borrowed: 3:1 ticks straight
            // to 2:59, never showing 3:0.
            if (sec <= 0 && min != 0)
            {
                min--;
                PlayerPrefs.SetInt("Min_", min);
                sec = 59;
                PlayerPrefs.SetInt("Sec_", sec);
            }

            // At 0:0 the timer restarts at 14:59 and one life is added.
            if (min == 0 && sec <= 0)
            {
                min = 14;
                sec = 59;
                PlayerPrefs.SetInt("Min_", min);
                PlayerPrefs.SetInt("Sec_", sec);
                currentLife++;
                if (life != null)
                {
                    life.text = currentLife.ToString();
                }
                UpdateValue(Components_.userUniqueID, currentLife, "Life");
            }
            if (timeforNextLevel != null)
            {
                timeforNextLevel.text = min + ":" + sec;
            }
        }

    }

    void UpdateValue(string userId, int value, string valueName)
    {
		reference.Child("users").Child(userId).Child(valueName).SetValueAsync(value);
	}
}
