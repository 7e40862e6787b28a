/*
 * Defines the events and base behaviour of a collaborative survey session over a messaging
 * service. User, code, group and password live in one CollaborativeSettings object, and the group
 * name doubles as the chat channel. A derived manager overrides the virtual service calls and
 * reports what arrives by calling the protected Do methods, which raise the matching events.
 * Connection state is not stored separately but read from the Channels list, so subscribing code
 * must keep that list current. Until overridden, every service call does nothing, returns false or
 * returns an empty list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;

using Newtonsoft.Json;

using MIRITIA.Core;
using MIRITIA.Cloud;

namespace MIRITIA.Collaborative
{
    /// <summary>
    /// Each handler receives the decoded payload together with the timestamp the derived manager
    /// passed to the matching Do method.
    /// </summary>
    public delegate void EventHandler_ReceiveMessage(Collaborative_TextMessage message, long timestamp);
    public delegate void EventHandler_ReceiveUserPosition(Collaborative_UserPos point, long timestamp);
    public delegate void EventHandler_ReceiveTopoPoint(Collaborative_TopoPoint point, long timestamp);

    public delegate void EventHandler_CommandError(string error);

    /// <summary>
    /// Used for connection state changes, which carry no data.
    /// </summary>
    public delegate void EventHandler_Command();

    public interface ICollaborativeMessagingManager
    {
        bool Publish(CollaborativeManager manager);
    }

    /// <summary>
    /// The collaborative survey over a messaging service: the user, the group and its channels,
    /// the events raised for what arrives. This base has no service behind it: sending gives false,
    /// reading gives an empty list; a manager for a service (PubNubManager) overrides the calls.
    /// </summary>
    public abstract class CollaborativeManager
    {
        /// <summary>
        /// Starts with a fresh settings object so the property accessors below have something to
        /// read before Settings is assigned.
        /// </summary>
        protected CollaborativeSettings m_Settings = new CollaborativeSettings();
        // Set when a chat message from another user arrived and has not been read yet.
        protected bool m_bMessageToRead = false;

        /// <summary>
        /// These events can only be invoked inside this class, which is why derived managers raise
        /// them through the protected Do methods.
        /// </summary>
        public event EventHandler_ReceiveMessage OnReceiveMessage;
        public event EventHandler_ReceiveUserPosition OnReceiveUserPosition;
        public event EventHandler_ReceiveTopoPoint OnReceiveTopoPoint;
        public event EventHandler_CommandError OnCommandError;
        public event EventHandler_Command OnConnected;
        public event EventHandler_Command OnDisconnected;
        public event EventHandler_Command OnLostConnection;
        public event EventHandler_Command OnReconnect;

        /// <summary>
        /// The channels subscribed to now; the manager is connected while it holds any.
        /// </summary>
        public List<string> Channels { get; } = new List<string>();

        /// <summary>
        /// Compared by ExistsNewMessage against each history message's timetoken.
        /// </summary>
        public long LastDownloadMessageTimeToken { get; set; }
        public long LastDownloadPointMessageTimeToken { get; set; }

        /// <summary>
        /// Whether the message channel's history holds a message newer than the last one
        /// downloaded (LastDownloadMessageTimeToken), which the survey screens flag on their bar.
        /// </summary>
        public bool ExistsNewMessage
        {
            get
            {
                // History is called on every read of this property, so with a real service each
                // check is a new query; the base History returns an empty list, giving false.
                foreach (object item in History(MessageChannel, CollaborativeHistoryType.Message))
                {
                    // Items of other types are skipped, and an equal timetoken does not count as
                    // new: with LastDownloadMessageTimeToken 100, items at 90 and 100 give false,
                    // while one at 120 gives true.
                    if (item is Collaborative_HistoryMessage message && message.timetoken > LastDownloadMessageTimeToken)
                        return true;
                }
                return false;
            }
        }

        public CollaborativeSettings Settings
        {
            get { return m_Settings; }
            // Replacing the whole object changes what UserID, UserCode, CurrentGroup, Password and
            // both channel names return.
            set { m_Settings = value; }
        }

        /// <summary>
        /// Virtual so a derived manager can act when the user ID changes; the value itself still
        /// lives in the settings.
        /// </summary>
        public virtual string UserID
        {
            get { return m_Settings.UserID; }
            set { m_Settings.UserID = value; }
        }

        public string UserCode
        {
            get { return m_Settings.UserCode; }
            set { m_Settings.UserCode = value; }
        }

        public string CurrentGroup
        {
            get { return m_Settings.Group; }
            set { m_Settings.Group = value; }
        }

        public string Password
        {
            get { return m_Settings.Password; }
            set { m_Settings.Password = value; }
        }

        /// <summary>
        /// The group's chat channel is named after the group, which is why the group name must
        /// pass IsValidName.
        /// </summary>
        public string MessageChannel
        {
            get { return m_Settings.Group; }
        }

        public string SurveyChannel
        {
            get { return m_Settings.SurveyChannel; }
        }

        /// <summary>
        /// True as soon as any channel is in the list, even if it is not the message channel;
        /// IsChannelConnected checks a specific one.
        /// </summary>
        public bool Connected
        {
            get { return Channels.Count > 0; }
        }

        public bool IsChannelConnected(string channel)
        {
            return Channels.Contains(channel);
        }

        public virtual void Initialization() { }
        public virtual void Initialization(string user_name, string user_code) { }
        public virtual void Dispose() { }
        public virtual bool Subscribe(string channel) { return false; }
        public virtual void Unsubscribe() { }
        public virtual void Unsubscribe(string channel) { }
        public virtual bool Publish(string channel, string message) { return false; }
        public virtual bool SendMessage(string channel, string message) { return false; }
        public virtual bool SendMessage(string channel, string message, Collaborative_MessageAttachType attachtype, string link, string attachFileName) { return false; }
        public virtual bool ShareFileToCloud(Android.App.Activity activity, string message, CloudServerType cloudType, string localFileName, string remoteFileName, Collaborative_MessageAttachType attachtype = Collaborative_MessageAttachType.None) { return false; }
        public virtual void SendUserPosition(string channel, Collaborative_UserPos userpos) { }
        /// <summary>
        /// The default only demands a non-empty name; a null name throws on reading Length.
        /// </summary>
        public virtual bool IsValidName(string channel) { return channel.Length > 0; }
        public virtual bool AddChannelToGroup(string group, string channel) { return false; }
        public virtual void RemoveChannelToGroup(string group, string channel) { }
        public virtual List<string> GetChannelsForChannelGroup(string group) { return new List<string>(); }
        public virtual bool ChannelGroupExists(string group) { return false; }
        /// <summary>
        /// The untyped list can hold mixed item types, so callers test each item's type as
        /// ExistsNewMessage does.
        /// </summary>
        public virtual ArrayList History(string channel, CollaborativeHistoryType type) { return new ArrayList(); }
        public virtual List<CollaborativeUser> HereNow(string channel) { return new List<CollaborativeUser>(); }

        /// <summary>
        /// Reads the value as seconds since the Unix epoch and converts to the device's local time;
        /// for example, 86400 gives the moment one day after the epoch, shown in local time.
        /// </summary>
        public virtual DateTime UnixTimeStampToDateTime(long unixTimeStamp)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unixTimeStamp).LocalDateTime;
        }

        public virtual long DateTimeToUnixTimeStamp(DateTime date)
        {
            // The DateTimeOffset constructor uses the date's Kind: a UTC date gets a zero offset,
            // while a local or unspecified one gets the local offset before conversion to seconds.
            return new DateTimeOffset(date).ToUnixTimeSeconds();
        }

        protected void DoReceiveMessage(Collaborative_TextMessage message, long timestamp)
        {
            // The null check skips raising the event when no handler is attached.
            if (OnReceiveMessage != null) OnReceiveMessage(message, timestamp);
        }

        protected void DoReceiveTopoPoint(Collaborative_TopoPoint point, long timestamp)
        {
            if (OnReceiveTopoPoint != null) OnReceiveTopoPoint(point, timestamp);
        }

        protected void DoReceiveUserPosition(Collaborative_UserPos point, long timestamp)
        {
            if (OnReceiveUserPosition != null) OnReceiveUserPosition(point, timestamp);
        }

        protected void DoCommandError(string error)
        {
            if (OnCommandError != null) OnCommandError(error);
        }

        protected void DoConnected()
        {
            if (OnConnected != null) OnConnected();
        }

        protected void DoDisconnected()
        {
            if (OnDisconnected != null) OnDisconnected();
        }

        protected void DoLostConnection()
        {
            if (OnLostConnection != null) OnLostConnection();
        }

        protected void DoReconnect()
        {
            if (OnReconnect != null) OnReconnect();
        }

        /// <summary>
        /// Reads the service's reply to a channel group change; true when it reports no error.
        /// </summary>
        protected bool DoAddChannelToGroupMsgCallback(string result)
        {
            // A reply that deserializes to null, such as the literal text null, counts as failure,
            // as does one whose error flag is set.
            PubNubMessageCallback reply = JsonConvert.DeserializeObject<PubNubMessageCallback>(result);
            return reply != null && !reply.error;
        }
    }
}
