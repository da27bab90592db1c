// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi,
// GooglePlayGames.BasicApi.Multiplayer): sign-in and the real-time multiplayer service, with only
// the members that src/ calls. Nothing is contacted. The host sets the account and plays the other
// device: it lets an opponent join, delivers the opponent's messages, makes the opponent leave and
// hands out invitations; what the game sends is kept in RealTime.Sent.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        string id, displayName, imageUrl;
        bool signedIn;
        internal InvitationReceivedDelegate invitationDelegate;

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public RealTimeClient RealTime { get; } = new RealTimeClient();

        public ILocalUser localUser
        {
            get { return this; }
        }

        public string userName
        {
            get { return signedIn ? displayName : string.Empty; }
        }

        /// <summary>
        /// Makes Play Games the active social platform.
        /// </summary>
        public static void Activate()
        {
            Social.Active = Instance;
        }

        /// <summary>
        /// Host side: the account on this device, signed out; a null id for none.
        /// </summary>
        public static void SetAccount(string id, string displayName, string imageUrl)
        {
            Instance.id = id;
            Instance.displayName = displayName;
            Instance.imageUrl = imageUrl;
            Instance.signedIn = false;
        }

        /// <summary>
        /// Answers on the next frame: true when the host has set an account.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            Engine.NextFrame(() =>
            {
                signedIn = id != null;
                callback(signedIn);
            });
        }

        public void SignOut()
        {
            signedIn = false;
        }

        public string GetUserId()
        {
            return signedIn ? id : string.Empty;
        }

        public string GetUserDisplayName()
        {
            return userName;
        }

        public string GetUserImageUrl()
        {
            return signedIn ? imageUrl : null;
        }

        public void RegisterInvitationDelegate(InvitationReceivedDelegate invitationDelegate)
        {
            this.invitationDelegate = invitationDelegate;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public interface RealTimeMultiplayerListener
    {
        void OnRoomConnected(bool success);

        void OnLeftRoom();

        void OnParticipantLeft(Participant participant);

        void OnPeersDisconnected(string[] participantIds);

        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public class Player
    {
        public Player(string avatarUrl)
        {
            AvatarURL = avatarUrl;
        }

        public string AvatarURL { get; }
    }

    public class Participant
    {
        public Participant(string participantId, string displayName, Player player)
        {
            ParticipantId = participantId;
            DisplayName = displayName;
            Player = player;
        }

        public string ParticipantId { get; }
        public string DisplayName { get; }
        public Player Player { get; }

        public override string ToString()
        {
            return DisplayName + " (" + ParticipantId + ")";
        }
    }

    public class Invitation
    {
        public enum InvType
        {
            RealTime
        }

        public Invitation(string invitationId, Participant inviter)
        {
            InvitationId = invitationId;
            Inviter = inviter;
        }

        public string InvitationId { get; }
        public Participant Inviter { get; }

        public InvType InvitationType
        {
            get { return InvType.RealTime; }
        }
    }

    /// <summary>
    /// An inbox of invitations and one room with one opponent. This device's participant id is
    /// its account id.
    /// </summary>
    public class RealTimeClient
    {
        readonly List<Invitation> inbox = new List<Invitation>();
        RealTimeMultiplayerListener listener;
        Participant opponent;

        /// <summary>
        /// What the game has sent to the room.
        /// </summary>
        public readonly List<byte[]> Sent = new List<byte[]>();

        public void GetAllInvitations(Action<Invitation[]> callback)
        {
            callback(inbox.ToArray());
        }

        /// <summary>
        /// The room waits for the host to let an opponent join.
        /// </summary>
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            this.listener = listener;
            opponent = null;
        }

        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            CreateQuickGame(minOpponents, maxOpponents, variant, listener);
        }

        /// <summary>
        /// Joins the first pending invitation.
        /// </summary>
        public void AcceptFromInbox(RealTimeMultiplayerListener listener)
        {
            Join(inbox.FirstOrDefault(), listener);
        }

        public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener)
        {
            Join(inbox.Find(invitation => invitation.InvitationId == invitationId), listener);
        }

        void Join(Invitation invitation, RealTimeMultiplayerListener listener)
        {
            if (invitation == null)
            {
                listener.OnRoomConnected(false);
                return;
            }
            inbox.Remove(invitation);
            this.listener = listener;
            OpponentJoins(invitation.Inviter);
        }

        public void SendMessageToAll(bool reliable, byte[] data)
        {
            Sent.Add(data);
        }

        public void LeaveRoom()
        {
            RealTimeMultiplayerListener left = listener;
            listener = null;
            opponent = null;
            left?.OnLeftRoom();
        }

        public Participant GetSelf()
        {
            PlayGamesPlatform platform = PlayGamesPlatform.Instance;
            return new Participant(platform.GetUserId(), platform.GetUserDisplayName(), new Player(platform.GetUserImageUrl()));
        }

        /// <summary>
        /// This device and the opponent, sorted by participant id.
        /// </summary>
        public List<Participant> GetConnectedParticipants()
        {
            return new[] { GetSelf(), opponent }.Where(participant => participant != null).OrderBy(participant => participant.ParticipantId, StringComparer.Ordinal).ToList();
        }

        /// <summary>
        /// Host side: an invitation reaches the inbox and the invitation delegate.
        /// </summary>
        public void Invite(Invitation invitation, bool shouldAutoAccept)
        {
            inbox.Add(invitation);
            PlayGamesPlatform.Instance.invitationDelegate?.Invoke(invitation, shouldAutoAccept);
        }

        /// <summary>
        /// Host side: the opponent joins the waiting room, which connects.
        /// </summary>
        public void OpponentJoins(Participant participant)
        {
            opponent = participant;
            listener.OnRoomConnected(true);
        }

        /// <summary>
        /// Host side: a message from the opponent.
        /// </summary>
        public void Deliver(byte[] data)
        {
            listener.OnRealTimeMessageReceived(true, opponent.ParticipantId, data);
        }

        /// <summary>
        /// Host side: the opponent disconnects and leaves the room.
        /// </summary>
        public void OpponentLeaves()
        {
            Participant left = opponent;
            opponent = null;
            listener.OnPeersDisconnected(new[] { left.ParticipantId });
            listener.OnParticipantLeft(left);
        }

        /// <summary>
        /// Host side: an empty inbox, no room and nothing sent.
        /// </summary>
        public void Reset()
        {
            inbox.Clear();
            listener = null;
            opponent = null;
            Sent.Clear();
        }
    }
}
