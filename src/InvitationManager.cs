using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

/// <summary>
/// Holds the invitation that Play Games hands to its invitation delegate, which this class
/// registers when it is first used.
/// </summary>
public class InvitationManager
{
    private static InvitationManager sInstance = new InvitationManager();

    public static InvitationManager Instance
    {
        get { return sInstance; }
    }

    public Invitation Invitation { get; private set; }

    public bool ShouldAutoAccept { get; private set; }

    private InvitationManager()
    {
        PlayGamesPlatform.Instance.RegisterInvitationDelegate(OnInvitationReceived);
    }

    private void OnInvitationReceived(Invitation invitation, bool shouldAutoAccept)
    {
        Invitation = invitation;
        ShouldAutoAccept = shouldAutoAccept;
    }

    public void Clear()
    {
        Invitation = null;
        ShouldAutoAccept = false;
    }
}
