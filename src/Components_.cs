/*
 * Signs in through Google Play Games when the object starts. On success it copies the player's id
 * and name into SaveData and its own static fields, asks the attached MainMenuController for data
 * and enables the attached MainGui. A failed sign-in is only logged, and disConnect signs out.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Components_ : MonoBehaviour
{
    public static string displayName;

    public static string userUniqueID = string.Empty;

    void Start()
    {
        Login();
    }


    public void Login()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) =>
        {

            if (success == true)
            {
                Debug.Log("You've successfully logged in");
                // Until this callback succeeds, userUniqueID keeps its initial value.
                SaveData.userUniqueID = GooglePlayGames.PlayGamesPlatform.Instance.GetUserId();
                SaveData.userName = Social.localUser.userName;
                userUniqueID = GooglePlayGames.PlayGamesPlatform.Instance.GetUserId();
                displayName = GooglePlayGames.PlayGamesPlatform.Instance.GetUserDisplayName();

                GetComponent<MainMenuController>().GetData();
                GetComponent<MainGui>().enabled = true;
            }
            else
            {
                Debug.Log("Login failed for some reason");
            }
        });
    }

    public void disConnect()
    {
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
    }
}
