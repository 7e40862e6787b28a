using Android.Content;

using Com.PubNub.Api;

using Newtonsoft.Json;

using MIRITIA.Core;
using MIRITIA.Cloud;

namespace MIRITIA.Collaborative
{
    /// <summary>
    /// The timestamp is passed alongside the payload, so handlers receive the timestamp separately
    /// from the message content.
    /// </summary>
    public delegate void EventHandler_ReceiveMessage(Collaborative_TextMessage message, long timestamp);
    public delegate void EventHandler_ReceiveUserPosition(Collaborative_UserPos point, long timestamp);
    public delegate void EventHandler_ReceiveTopoPoint(Collaborative_TopoPoint point, long timestamp);

    /// <summary>
    /// Carries a failure description as text rather than an exception.
    /// </summary>
    public delegate void EventHandler_CommandError(string error);

    public delegate void EventHandler_Command();

    public interface ICollaborativeMessagingManager
    {
        /// <summary>
        /// Returns whether publishing through the given manager succeeded.
        /// </summary>
        bool Publish(CollaborativeManager manager);
    }
}
