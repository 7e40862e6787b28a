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
      if (Activity == null)
        Activity = base.Activity as dlgXLive;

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

    string cameraFile;

    /// <summary>
    /// Takes a picture for the chat: the camera writes it to a file of the app's folder, which
    /// AddChatImage then sends when the camera gives no file name of its own.
    /// </summary>
    internal void ShowCamera()
      {
      cameraFile = System.IO.Path.Combine(MainActivity.AppDataFolder, "XLive_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg");
      Android.Content.Intent intent = new Android.Content.Intent(Android.Provider.MediaStore.ActionImageCapture);
      intent.PutExtra(Android.Provider.MediaStore.ExtraOutput, Android.Net.Uri.FromFile(new Java.IO.File(cameraFile)));
      Activity.StartActivityForResult(intent, (int)dlgXLive.XLiveActivityResult.Camera);
      }

    /// <summary>Chooses the files to send with the app's file dialog.</summary>
    internal void ShowAttachs()
      {
      Android.Content.Intent intent = new Android.Content.Intent(Activity, typeof(MIRITIA.FileDialogs.OpenFileActivity));
      intent.PutExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE, MainActivity.AppDataFolder);
      Activity.StartActivityForResult(intent, (int)dlgXLive.XLiveActivityResult.Attachs);
      }

    internal void AddChatImage(string file)
      {
      SendFile(string.IsNullOrEmpty(file) ? cameraFile : file);
      }

    /// <summary>
    /// Sends the chosen file, the other local files (separated by ';') and a network link as
    /// chat messages with their attachments.
    /// </summary>
    internal void AddChatAttachs(string firstFile, string lanFiles, string networkAttach)
      {
      SendFile(firstFile);
      foreach (string file in (lanFiles ?? "").Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
        SendFile(file);
      if (!string.IsNullOrEmpty(networkAttach))
        Activity.CollabManager.SendMessage(Activity.CollabManager.MessageChannel, networkAttach, Collaborative_MessageAttachType.xliveURL, networkAttach, "");
      }

    /// <summary>Writes the chat's messages, one a line (sender: text), to the chosen file.</summary>
    internal void AddChatSave(string path)
      {
      if (string.IsNullOrEmpty(path))
        return;
      var lines = new System.Collections.Generic.List<string>();
      foreach (Collaborative_HistoryMessage item in list_messages)
        lines.Add(item.Message.UserID + ": " + item.Message.Message);
      System.IO.File.WriteAllLines(path, lines);
      }

    void SendFile(string file)
      {
      if (string.IsNullOrEmpty(file) || !System.IO.File.Exists(file))
        return;
      string name = System.IO.Path.GetFileName(file);
      Activity.CollabManager.ShareFileToCloud(Activity, name, MIRITIA.Cloud.CloudService.GetCloudServerType(Activity.CollabManager.Settings.CloudServer),
        file, name, Collaborative_MessageAttachType.GenericFile);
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
