/*
 * Drives the multiplayer lobby screen. Each frame it counts down the status banner, auto-accepts a
 * pending invitation when InvitationManager allows it, and reacts to GameManagerRTMP's state by
 * showing status text or loading the play scene. Button handlers start a quick match, open the
 * invite or inbox screens, sign out, or return to the main menu. The processed flag blocks
 * repeated quick-match or inbox requests until the manager reports setup failure, abort, finish or
 * play.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

public class CreateGame : MonoBehaviour
{

    /// <summary>
    /// Seconds an error message stays visible; info messages use the shorter timeout below.
    /// </summary>
    private const float ERROR_STATUS_TIMEOUT = 10.0f;
    private const float INFO_STATUS_TIMEOUT = 2.0f;
    private float mStatusCountdown;
    public GameObject statusText;
    public Text Waiting;
    /// <summary>
    /// Last message shown; ShowStatus ignores repeats, so the countdown is not restarted every
    /// frame.
    /// </summary>
    private string mStatusMsg;
    private bool processed = false;
    void Update()
    {

        HandleStatusUpdate();
        UpdateInvitation();

        // The status countdown and invitation check above still run when no game manager exists.
        if (GameManagerRTMP.Instance == null)
        {
            return;
        }

        switch (GameManagerRTMP.Instance.State)
        {
            case GameManagerRTMP.PlayerState.SettingUp:
                    if(statusText != null)
                    {
                    // Clearing the last message makes ShowStatus re-apply it each frame while
                    // setting up, restarting its countdown so the banner stays active.
                    mStatusMsg = null;
                    ShowStatus("Waiting for opponents...", false);
                    }
                break;

            case GameManagerRTMP.PlayerState.SetupFailed:
                ShowStatus("Game setup failed", true);
                Waiting.text = string.Empty;
                processed = false;
                break;

            case GameManagerRTMP.PlayerState.Aborted:
                ShowStatus("Player Aborted.", true);
                processed = false;
                break;


            case GameManagerRTMP.PlayerState.Finished:
                processed = false;
                break;


            case GameManagerRTMP.PlayerState.Playing:
                Application.LoadLevel("MPPlayScreen");
                processed = false;
                break;

            default:
                break;
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackBtn();
        }
    }
    private void HandleStatusUpdate()
    {
        if (statusText.activeSelf)
        {
            mStatusCountdown -= Time.deltaTime;
            if (mStatusCountdown <= 0.0f)
            {
                statusText.SetActive(false);
            }
        }
    }

    public void UpdateInvitation()
    {
        if (InvitationManager.Instance == null)
        {
            return;
        }

        Invitation inv = InvitationManager.Instance.Invitation;

        // Clearing first stops the same invitation from being accepted again on the next frame.
        if (inv != null && InvitationManager.Instance.ShouldAutoAccept)
        {
            InvitationManager.Instance.Clear();
            GameManagerRTMP.AcceptInvitation(inv.InvitationId);
        }
    }


    private void ShowStatus(string msg, bool error)
    {
        if (msg != mStatusMsg)
        {


            mStatusMsg = msg;
            statusText.SetActive(true);

            statusText.GetComponentInChildren<Text>().text = msg;

            // Errors make the text fully opaque for 10 seconds; info messages set alpha to zero,
            // so they stay invisible for their 2 seconds.
            if (error)
            {
                Color temp = statusText.GetComponent<Text>().color;
                temp.a = 1.0f;
                statusText.GetComponent<Text>().color = temp;

                mStatusCountdown = ERROR_STATUS_TIMEOUT;
            }
            else
            {
                Color temp = statusText.GetComponent<Text>().color;
                temp.a = 0.0f;
                statusText.GetComponent<Text>().color = temp;


                mStatusCountdown = INFO_STATUS_TIMEOUT;
            }
        }
    }


    public void OnSignoutClicked()
    {
        if (GameManagerRTMP.Instance != null)
        {
            GameManagerRTMP.Instance.CleanUp();
        }

        Debug.Log("Signing out...");
        if (PlayGamesPlatform.Instance != null)
        {
            PlayGamesPlatform.Instance.SignOut();
        }
        else
        {
            Debug.Log("PG Instance is null!");
        }
    }

    public void OnInvite()
    {
        GameManagerRTMP.CreateWithInvitationScreen();
    }


    public void OnInboxClicked()
    {
        // Ignored while a request is pending; Update resets the flag once the manager's state
        // moves on.
        if (processed) { return; };
        processed = true;
        GameManagerRTMP.AcceptFromInbox();
    }



    public void OnQuickMatch()
    {
        // Checks run in order: enough Zollars for the room, then at least one Life, then no
        // pending request; a failed check writes its reason to Waiting.
        if (PlayerPrefs.GetInt("Zollar") >= NewGameMenuController.RoomZollarAmount)
        {
            if (PlayerPrefs.GetInt("Life") > 0)
            {
                if (processed) { return; };
                processed = true;
                GameManagerRTMP.CreateQuickGame();
                Waiting.text = "Waiting for opponents...";
            }
            else
                Waiting.text = "Need More Life";
        }
        else
            Waiting.text = "Need More Zollars";

    }

    public void BackBtn()
    {
        Application.LoadLevel("MainMenu");
    }
}
