using System.Collections;
using Android.OS;
using Android.Views;
using Android.Widget;

using MIRITIA.Collaborative;

namespace XPAD
  {
  /// <summary>
  /// The chat page of dlgXLive: the message history of the session's message channel. dlgXLive
  /// adds each incoming message to list_messages and refreshes customAdapter and listChat.
  /// </summary>
  public class XLiveFragment_Chat : Android.Support.V4.App.Fragment
    {
    public const short PAGE = dlgXLive.PAGE_CHAT;

    public View view;
    internal new dlgXLive Activity;
    internal ArrayList list_messages = new ArrayList();
    internal ChatAdapter customAdapter;
    internal ListView listChat;

    public XLiveFragment_Chat()
      {
      }

    public XLiveFragment_Chat(dlgXLive activity) : base()
      {
      Activity = activity;
      }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
      {
      view = inflater.Inflate(Resource.Layout.dlgXLive_Chat, container, false);
      listChat = view.FindViewById<ListView>(Resource.Id.lwChat);

      // The page opens on the channel's history, newest message last.
      if (Activity.CollabManager.Connected)
        list_messages = Activity.CollabManager.History(Activity.CollabManager.MessageChannel, CollaborativeHistoryType.Message);
      customAdapter = new ChatAdapter(this);
      listChat.Adapter = customAdapter;
      listChat.SetSelection(list_messages.Count - 1);
      return view;
      }

    internal class ChatAdapter : BaseAdapter
      {
      XLiveFragment_Chat oParent;

      public ChatAdapter(XLiveFragment_Chat oParent)
        {
        this.oParent = oParent;
        }

      public override int Count { get { return oParent.list_messages.Count; } }

      public override Java.Lang.Object GetItem(int position) { return null; }

      public override long GetItemId(int position) { return position; }

      /// <summary>
      /// Each row shows the sender and the text of one history message.
      /// </summary>
      public override View GetView(int position, View convertView, ViewGroup parent)
        {
        View row = convertView ?? oParent.Activity.LayoutInflater.Inflate(Resource.Layout.dlgXLive_ChatRowSX, null);
        Collaborative_TextMessage message = ((Collaborative_HistoryMessage)oParent.list_messages[position]).Message;
        row.FindViewById<TextView>(Resource.Id.lbChatName).Text = message.UserID + ": " + message.Message;
        return row;
        }
      }
    }
  }
