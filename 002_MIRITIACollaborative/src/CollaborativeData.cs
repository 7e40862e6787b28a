using System.Collections.Generic;

using Android.Views;
using Android.Widget;

using Newtonsoft.Json;

namespace MIRITIA.Collaborative
{
    /// <summary>
    /// What a user keeps for the collaborative survey: the identity, the group with its password,
    /// the survey channel, what is sent and received, and the cloud server that shares files.
    /// </summary>
    public class CollaborativeSettings
    {
        public string UserID = "";
        public string UserCode = "";
        public string Group = "";
        public string Password = "";
        public string SurveyChannel = "";
        public string CloudServer = "";
        public bool Send_TopoPoint;
        public bool Receive_TopoPoint;
        public bool Send_UserPos;
        public bool Receive_UserPos;
        public bool Export_TopoPoint;
    }

    /// <summary>
    /// A user present on a channel, as HereNow reads it from the identity "name$code".
    /// </summary>
    public class CollaborativeUser : Java.Lang.Object
    {
        public string UserID;
        public string UserCode;

        public CollaborativeUser(string userID, string userCode)
        {
            UserID = userID;
            UserCode = userCode;
        }
    }

    /// <summary>
    /// Base of the messages sent on a channel. MsgID goes out as the number of its type, which is
    /// what ParseMessage looks for in the received text.
    /// </summary>
    public abstract class Collaborative_Message
    {
        public Collaborative_MessageType MsgID;
        public string UserID = "";
        public string UserCode = "";

        protected Collaborative_Message(Collaborative_MessageType type)
        {
            MsgID = type;
        }
    }

    /// <summary>
    /// A chat message, with the link and file name of its attachment when AttachType is not None.
    /// </summary>
    public class Collaborative_TextMessage : Collaborative_Message
    {
        public string Message = "";
        public string Link = "";
        public short AttachType;
        public string FileName = "";

        public Collaborative_TextMessage() : base(Collaborative_MessageType.Text) { }
    }

    /// <summary>
    /// A surveyed point. GPSData tells that Lat, Lon and Height hold its position, XYZData that X,
    /// Y and Z do.
    /// </summary>
    public class Collaborative_TopoPoint : Collaborative_Message
    {
        public string Name = "";
        public string Code = "";
        public string Descr = "";
        public double X;
        public double Y;
        public double Z;
        public double Lat;
        public double Lon;
        public double Height;
        public bool GPSData;
        public bool XYZData;

        public Collaborative_TopoPoint() : base(Collaborative_MessageType.TopoPoint) { }
    }

    /// <summary>
    /// A user's position; TimeToken is when it was taken, on the messaging service's time scale.
    /// </summary>
    public class Collaborative_UserPos : Collaborative_Message
    {
        public double Lat;
        public double Lon;
        public double Height;
        public long TimeToken;

        public Collaborative_UserPos() : base(Collaborative_MessageType.UserPosition) { }
    }

    /// <summary>
    /// A chat message read from the channel history, with its time token.
    /// </summary>
    public class Collaborative_HistoryMessage
    {
        public long timetoken;
        public Collaborative_TextMessage Message;
    }

    /// <summary>
    /// A surveyed point read from the channel history, with its time token.
    /// </summary>
    public class Collaborative_HistoryPoint
    {
        public long timetoken;
        public Collaborative_TopoPoint Message;
    }

    /// <summary>
    /// Lists the users of a channel; the screen that shows them builds the rows in GetView and
    /// keeps their views in a ViewHolder.
    /// </summary>
    public abstract class CollaborativeUserAdapter : BaseAdapter<CollaborativeUser>
    {
        public List<CollaborativeUser> Items;

        public class ViewHolder : Java.Lang.Object
        {
            public ImageView ico;
            public TextView lbUserName;
        }

        protected CollaborativeUserAdapter(List<CollaborativeUser> items)
        {
            Items = items;
        }

        public override CollaborativeUser this[int position]
        {
            get { return Items[position]; }
        }

        public override int Count
        {
            get { return Items == null ? 0 : Items.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }
    }
}
