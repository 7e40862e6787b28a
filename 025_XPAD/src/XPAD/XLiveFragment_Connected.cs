/*
 * Shows the collaboration details for a connected session and lets the user disconnect.
 * OnCreateView inflates the layout, sets panel captions from the activity's string table and fills
 * the fields from the activity's CollabManager. SaveUserDetails writes the edited name and code
 * back to that manager. ShowConnectingDialog runs a waiting task that unsubscribes. If the manager
 * then reports it is not connected, the activity returns an OK result and closes. A nested adapter
 * renders each user as one list row.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

using Android.App;
using MIRITIA.Dialogs;
using MIRITIA.Collaborative;
using MIRITIA.Components.UI;

namespace XPAD
  {
  public class XLiveFragment_Connected : Android.Support.V4.App.Fragment
    {
    public const short PAGE = dlgXLive.PAGE_CONNECTED;

    public View view;

    /// <summary>
    /// Hides the base Fragment.Activity so the fields below reach dlgXLive members directly; when the
    /// parameterless constructor is used, OnCreateView takes it from the hosting activity.
    /// </summary>
    internal new dlgXLive Activity;
    public XLiveFragment_Connected()
      {
      }

    public XLiveFragment_Connected(dlgXLive activity) : base()
      {
      Activity = activity;
      }

    PanelLabelInput InputServerName;
    PanelTextInput InputNomeGruppo;
    PanelTextInput InputName;
    PanelTextInput InputCode;
    PanelTextInput InputTerminals;

    public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                                                             Bundle savedInstanceState)
      {
      // With the parameterless constructor, Activity is unset here and is taken from the hosting
      // activity. If that host is not a dlgXLive, the cast gives null.
      if (Activity == null)
        Activity = base.Activity as dlgXLive;

      // Passing false means the container only supplies layout parameters; the fragment manager
      // attaches the returned view itself.
      view = inflater.Inflate(Resource.Layout.CollaborativeConnected, container, false);

      InputServerName = view.FindViewById<PanelLabelInput>(Resource.Id.k_cm_input_server);
      InputNomeGruppo = view.FindViewById<PanelTextInput>(Resource.Id.k_cm_input_group);
      InputName = view.FindViewById<PanelTextInput>(Resource.Id.k_cm_input_name);
      InputCode = view.FindViewById<PanelTextInput>(Resource.Id.k_cm_input_code);
      InputTerminals = view.FindViewById<PanelTextInput>(Resource.Id.k_cm_input_participants);

      InputServerName.Caption = Activity.Strings[216];
      InputNomeGruppo.Caption = Activity.Strings[217];
      InputName.Caption = Activity.Strings[218];
      InputCode.Caption = Activity.Strings[219];

      (InputNomeGruppo.EditComponent as TextView).Text = Activity.CollabManager.CurrentGroup;
      (InputName.EditComponent as TextView).Text = Activity.CollabManager.UserID;
      (InputCode.EditComponent as TextView).Text = Activity.CollabManager.UserCode;

      // The group is shown read-only. Only name and code stay editable, which are the two values
      // SaveUserDetails copies back.
      InputNomeGruppo.EditComponent.Enabled = false;

      InputTerminals.Caption = Activity.Strings[220];

      (InputTerminals.EditComponent as TextView).Text = Activity.Strings[221];

      // The participants panel shows a fixed string from the table and cannot be edited.
      InputTerminals.EditComponent.Enabled = false;

      return view;
      }


    /// <summary>
    /// Reads the panels found in OnCreateView, so it needs the view to have been created first.
    /// </summary>
    internal void SaveUserDetails()
      {
      Activity.CollabManager.UserID = (InputName.EditComponent as TextView).Text;
      Activity.CollabManager.UserCode = (InputCode.EditComponent as TextView).Text;
      }

    internal void ShowConnectingDialog()
      {
      var _progressDialog = new WaitingDialogTask(Activity, Activity.Strings[222], 
                                                           Activity.Strings[223],
                                                           MainUpdateProc, CompleteProc);

      // The single empty argument is not read by MainUpdateProc.
      _progressDialog.Execute(new Java.Lang.Object[] { "" });
      }

    /// <summary>
    /// This is the task's work step. It unsubscribes and reports success regardless of the outcome.
    /// </summary>
    private bool MainUpdateProc(WaitingDialogTaskUpdateMessage UpdateMessage, params Java.Lang.String[] param)
      {
      Activity.CollabManager.Unsubscribe();
      return true;
      }

    private void CompleteProc(bool result)
      {
      // The result is set and the activity finishes only when the task succeeded and the manager
      // no longer reports Connected. Otherwise the screen stays open.
      if (result)
        {
        if (!Activity.CollabManager.Connected)
          {
          Intent oResult = new Intent();
          oResult.PutExtra("Result", true);
          Activity.SetResult(Result.Ok, oResult);
          Activity.Finish();
          }
        }
      }

    /// <summary>
    /// Keeps the dlgXLive so rows can be inflated with its LayoutInflater. Each row shows only the
    /// user's UserID.
    /// </summary>
    private class UserRowAdapter : CollaborativeUserAdapter
      {
      dlgXLive oParent;

      public UserRowAdapter(dlgXLive oParent, List<CollaborativeUser> items) : base(items)
        {
        this.oParent = oParent;
        }

      public override View GetView(int position, View convertView, ViewGroup parent)
        {
        View view;
        CollaborativeUserAdapter.ViewHolder holder = null;

        // A new row is inflated and its holder cached in Tag. A recycled row reuses that holder
        // and skips the FindViewById lookups.
        if (convertView == null)
          {
          view = ((Android.App.Activity)oParent).LayoutInflater.Inflate(Resource.Layout.GenericListViewImageTextItem, null);
          holder = new CollaborativeUserAdapter.ViewHolder();
          holder.ico = view.FindViewById<ImageView>(Resource.Id.listView_image_Item);
          holder.lbUserName = view.FindViewById<TextView>(Resource.Id.listView_itemview_t_Name);
          view.Tag = holder;
          }
        else
          {
          view = convertView;
          holder = (ViewHolder)view.Tag;
          }

        // When the list or the item at this position is null, the label text is left as it already
        // was.
        if (Items != null)
          if (Items[position] != null)
            holder.lbUserName.Text = Items[position].UserID;

        return view;
        }
      }
    }
  }
