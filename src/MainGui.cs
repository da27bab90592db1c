/*
 * Shows the player's own profile picture, an opponent's picture and a scrolling list of pending
 * Play Games real-time invitations. Each picture is downloaded by a WWW coroutine and turned into
 * a sprite covering the whole texture. Invitation rows are copies of the itemGo template under
 * listGo: child 1 holds the inviter's name, child 0 the avatar, and an AcceptInvitationOnlist
 * component holds the invitation id. Start builds the first list in single-player mode, and
 * LoadInvitationList adds rows only for invitations past the count already shown. In multiplayer
 * mode, Update watches GameManagerRTMP for the opponent's image URL and loads it once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;

public class MainGui : MonoBehaviour
{
    public Image MyprofilImage,secondPlayerImage,EndGameprofil;
    public Text usertext,profileMail;
    private string url;
    public static MainGui MG;
    public bool SingePlayer;
    public GameObject itemGo, listGo;
    public ScrollRect scroll;
    public string mStatusText = "Ready.";
    public string urlPlayer1;

    /// <summary>
    /// Taken from GameManagerRTMP.Instance when the component is created; Update reads its ImageUrl
    /// every frame.
    /// </summary>
    private GameManagerRTMP mng = GameManagerRTMP.Instance;
    /// <summary>
    /// Latch that keeps the opponent's picture from being requested more than once.
    /// </summary>
    bool ImageSetup = false; 
    void Update()
    {
        if (SingePlayer!=true && mng.ImageUrl != string.Empty && ImageSetup != true)
        {
            // Drops the first character of ImageUrl before using the rest as the URL.
            string newURLImage = mng.ImageUrl.Remove(0, 1);
            StartCoroutine(SecondPlayersetImage(newURLImage));
            // Set in the same frame the coroutine starts, so the next Update does not start a
            // second download.
            ImageSetup = true;
        }
    }
    /// <summary>
    /// Number of invitation rows that Start and LoadInvitationList have added so far; only the
    /// invitations past it get a new row.
    /// </summary>
    protected int inviteOnlist = 0;
	/// <summary>
	/// In single-player mode it fills the invitation list, sets MG and loads the player's own
	/// picture; otherwise it only loads that picture.
	/// </summary>
	void Start()
	{
        if (SingePlayer == true)
        {
            usertext.text = Social.localUser.userName;
            // The callback runs once results arrive, so rows and the inviteOnlist count appear
            // after Start has returned.
            PlayGamesPlatform.Instance.RealTime.GetAllInvitations((Invitation[] invites) => {
                Debug.Log("Got " + invites.Length + " invites");
                foreach (Invitation invitation in invites)
                {
                    GameObject g = Instantiate(itemGo, listGo.transform);
                    inviteOnlist++;
                    g.transform.localScale = new Vector3(1, 1, 1);
                    g.transform.GetChild(1).GetComponent<Text>().text = invitation.Inviter.DisplayName;
                    var url = invitation.Inviter.Player.AvatarURL;
                    StartCoroutine(MysetImage(url, g.transform.GetChild(0).GetComponent<Image>()));
                    g.GetComponent<AcceptInvitationOnlist>().InvitationId = invitation.InvitationId;
                }
            });
            MG = this;
            url = PlayGamesPlatform.Instance.GetUserImageUrl();
            StartCoroutine(MysetImage(url, MyprofilImage));
            // A normalized vertical position of 1 is the top of a ScrollRect.
            scroll.verticalNormalizedPosition = 1f;
        }
        else
        {
            url = PlayGamesPlatform.Instance.GetUserImageUrl();
            StartCoroutine(MysetImage(url, MyprofilImage));
        }
    }
    /// <summary>
    /// Rows are matched to invitations by position, not id. With 2 rows shown and 4 invitations
    /// returned, indexes 2 and 3 each pass the check, and inviteOnlist goes from 2 to 4.
    /// </summary>
    public void LoadInvitationList()
    {   
        PlayGamesPlatform.Instance.RealTime.GetAllInvitations((Invitation[] invites) => {
            Debug.Log("Got " + invites.Length + " invites");
            foreach (Invitation invitation in invites)
            {
                // Text is appended for every returned invitation on every call, not only the new
                // ones.
                profileMail.text += " " + invitation.InvitationId + " (" + invitation.InvitationType + ")" +
                " from " + invitation.Inviter + "\n" + invitation.Inviter.Player.AvatarURL +
                invitation.Inviter.DisplayName;

                if (System.Array.IndexOf(invites, invitation) >= inviteOnlist)
                {
                    GameObject g = Instantiate(itemGo, listGo.transform);
                    inviteOnlist++;
                    g.transform.localScale = new Vector3(1, 1, 1);
                    g.transform.GetChild(1).GetComponent<Text>().text = invitation.Inviter.DisplayName;

                    var url = invitation.Inviter.Player.AvatarURL;
                    StartCoroutine(MysetImage(url,g.transform.GetChild(0).GetComponent<Image>()));
                    g.GetComponent<AcceptInvitationOnlist>().InvitationId = invitation.InvitationId;
                }
            }
        });
    }
    /// <summary>
    /// On Android, returns SystemClock.elapsedRealtime, the milliseconds since boot; on any other
    /// platform, 0.
    /// </summary>
    public static long ElapsedTime()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass sSystemClock = new AndroidJavaClass("android.os.SystemClock");

            return sSystemClock.CallStatic<long>("elapsedRealtime");
        }
        else
        {
            return 0;
        }
    }

    public void LoadRequestList()
    {
        
    }
    public IEnumerator SecondPlayersetImage(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        secondPlayerImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
    }
    public IEnumerator MysetImage( string url, Image MyprofilImage)
    {
        WWW www = new WWW(url);
        yield return www;
        // The rect spans the full texture, and the pivot (0,0) is the sprite's bottom-left corner.
        Sprite sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
        MyprofilImage.sprite = sprite;
        // EndGameprofil gets the player's own picture, not an invitation avatar.
        if (MyprofilImage == this.MyprofilImage)
        {
            EndGameprofil.sprite = sprite;
        }
    }
    /// <summary>
    /// Loads urlPlayer1 into the player's image, then chains onlinesetImage2, so the two downloads
    /// run one after the other.
    /// </summary>
    public IEnumerator onlinesetImage()
    {
        WWW www = new WWW(urlPlayer1);
        yield return www;

        MyprofilImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
        StartCoroutine(onlinesetImage2());
    }
    public IEnumerator onlinesetImage2()
    {
        WWW www = new WWW(urlPlayer2);
        yield return www;

        secondPlayerImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
    }
    /// <summary>
    /// Static, so it is shared by every MainGui instance, unlike urlPlayer1.
    /// </summary>
    public static string urlPlayer2;
}
