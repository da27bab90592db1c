/*
 * Accepts the stored invitation id through GameManagerRTMP, only while saved Life exceeds zero.
 */
using UnityEngine;

public class AcceptInvitationOnlist : MonoBehaviour
{
    public string InvitationId;


    public void acceptInvitation()
    {
        if(PlayerPrefs.GetInt("Life") > 0)
        {
            GameManagerRTMP.AcceptInvitation(InvitationId);
        }
    }

}
