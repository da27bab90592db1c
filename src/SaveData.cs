/*
 * Sets up Firebase database access and creates a user record under users/<id> with starting Name,
 * Zollar, Hint and Life values; it also has helpers that read or update fields of that record.
 */
using UnityEngine;
using Firebase;
using Firebase.Database;
using Firebase.Unity.Editor;
using Firebase.Auth;
public class SaveData : MonoBehaviour
{
    public static SaveData savedata;
    DatabaseReference reference;
    public static string userUniqueID;
    public static string userName;

    FirebaseAuth auth;
    void Start()
    {

        // Holds the running instance for static access.
        savedata = this;
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://YOUR_PROJECT_ID.firebaseio.com/");
        reference = FirebaseDatabase.DefaultInstance.RootReference;
        auth = FirebaseAuth.DefaultInstance;

    }

    /// <summary>
    /// Sets the database URL and rebuilds the reference before writing, so it works even if called
    /// before Start; new users start with 15 zollars, 5 hints and 3 lives.
    /// </summary>
    public void sendData_(string Id, string name)
    {
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://YOUR_PROJECT_ID.firebaseio.com/");
        reference = FirebaseDatabase.DefaultInstance.RootReference;
        print("sendData");
        writeNewUser(Id, name, 15, 5, 3);

    }
    /// <summary>
    /// Each field is a separate write, so the four values are not stored as one update.
    /// </summary>
    private void writeNewUser(string userId, string name, int zollar, int hint, int life)
    {
        reference
            .Child("users")
            .Child(userId)
            .Child("Name").SetValueAsync(name);
        reference
            .Child("users")
            .Child(userId)
            .Child("Zollar").SetValueAsync(zollar);
        reference
        .Child("users")
        .Child(userId)
        .Child("Hint").SetValueAsync(hint);
        reference
            .Child("users")
            .Child(userId)
            .Child("Life").SetValueAsync(life);
    }

    /// <summary>
    /// Reads the user record and only logs its four fields; it uses ContinueWith, so the callback
    /// need not run on the main thread.
    /// </summary>
    private void Search_(string userId)
    {

               print("Start");
        FirebaseDatabase.DefaultInstance
                .GetReference("users").Child(userId)
                .GetValueAsync().ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        print("eror");

                    }
                    else if (task.IsCompleted)
                    {
                        DataSnapshot snapshot = task.Result;
                        print("Correct");


                        print(snapshot.Child("Name").Value);
                        print(snapshot.Child("Life").Value);
                        print(snapshot.Child("Hint").Value);
                        print(snapshot.Child("Zollar").Value);

                    }
                });
    }
  

    /// <summary>
    /// Unlike MultiPlayerController.UpdateValue, this writes only to Firebase and keeps no
    /// PlayerPrefs copy.
    /// </summary>
    private void UpdateValue(string userId, int value,string valueName)
    {
        reference
            .Child("users")
            .Child(userId)
            .Child(valueName).SetValueAsync(value);

    }

    private void UpdateData(string UserId, int zollar)
    {

    }

    public class ZData
    {
        public double body;
        public string uid;
    }

}
