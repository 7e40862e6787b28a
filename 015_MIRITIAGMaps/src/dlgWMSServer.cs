/*
 * OnCreate sets the title and captions from OsmMapViewer.strList and, when the edit flag is set,
 * fills the six fields from the intent's extras. The bottom bar's Back button ends the activity
 * with Canceled. OK runs CheckData and, only on success, returns the field texts under the RESULT
 * keys with Ok. Otherwise a warning is shown and the dialog stays open.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;

using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;

using TorveNo;

namespace MIRITIA.GMaps
{
    /*
     * Dialog that adds a WMS server or edits one: its name, address, user, password, layer and
     * projection. The map choice (dlgSelectMap) reads the result back; it hands the six values on
     * as name, address, user, password, layer and projection, in that order.
     */
    [Activity(Label = "")]
    public class dlgWMSServer : BaseActivity, IOnBarListener
    {
      // Values Passed In (an edit): the edit flag, then the server's values
      public const String PARAM_EDIT = "NameVar";
      public const String PARAM_NAME = "Name";
      public const String PARAM_URL = "Url";
      public const String PARAM_USER = "NameVar1";
      public const String PARAM_PASSWORD = "NameVar2";
      public const String PARAM_LAYER = "NameVar3";
      public const String PARAM_CRS = "NameVar4";

      // Values Passed Out, in the order dlgSelectMap hands them on
      public const String RESULT_NAME = "WMS_NAME";
      public const String RESULT_URL = "WMS_URL";
      public const String RESULT_USER = "WMS_PATH";
      public const String RESULT_PASSWORD = "WMS_IMGFORMAT";
      public const String RESULT_LAYER = "WMS_VERSION";
      public const String RESULT_CRS = "WMS_FORMAT";

      // Bottom Bar Buttons
      private const short BTN_BACK = 0;
      private const short BTN_OK = 1;

      private PanelLabelInput lbWMS;
      private PanelTextInput edtName;
      private PanelTextInput edtURL;
      private PanelTextInput edtUser;
      private PanelTextInput edtPassword;
      private PanelTextInput edtLayer;
      private PanelTextInput edtProjection;

      protected override void OnCreate(Bundle bundle)
      {
        base.OnCreate(bundle);

        // This is called before any strList entry is read for the title and captions below.
        OsmMapViewer.SetStrings();

        SetContentView(Resource.Layout.dlgWMSServer);

        // Without the flag the dialog opens as a new server with empty fields.
        bool bEdit = Intent.GetBooleanExtra(PARAM_EDIT, false);
        AppBar.Title = OsmMapViewer.strList[(int)(bEdit ? eString.WMSServer_Edit : eString.WMSServer_New)];

        // Buttons are added Back then OK, so their positions match BTN_BACK (0) and BTN_OK (1) in
        // OnBarItemClicked; changing this order would swap what the two buttons do.
        BottomBar.AddButton(BottomBarButton.Back);
        BottomBar.AddButton(BottomBarButton.OK);
        BottomBar.RegisterBarListener(this);

        lbWMS = FindViewById<PanelLabelInput>(Resource.Id.lbWMS);
        edtName = FindViewById<PanelTextInput>(Resource.Id.edtName);
        edtURL = FindViewById<PanelTextInput>(Resource.Id.edtURL);
        edtUser = FindViewById<PanelTextInput>(Resource.Id.edtUser);
        edtPassword = FindViewById<PanelTextInput>(Resource.Id.edtPassword);
        edtLayer = FindViewById<PanelTextInput>(Resource.Id.edtLayer);
        edtProjection = FindViewById<PanelTextInput>(Resource.Id.cbProjection);

        lbWMS.Caption = OsmMapViewer.strList[(int)eString.WMSServer_Param];
        edtName.Caption = OsmMapViewer.strList[(int)eString.WMSServer_Name];
        edtURL.Caption = OsmMapViewer.strList[(int)eString.WMSServer_Url];
        edtUser.Caption = OsmMapViewer.strList[(int)eString.WMSServer_User];
        edtPassword.Caption = OsmMapViewer.strList[(int)eString.WMSServer_Password];
        edtLayer.Caption = OsmMapViewer.strList[(int)eString.WMSServer_Layer];
        edtProjection.Caption = OsmMapViewer.strList[(int)eString.WMSServer_Projection];

        if (bEdit)
        {
          // A missing extra becomes an empty string, so neither the fields nor CheckData ever see
          // null.
          edtName.EditComponent.Text = Intent.GetStringExtra(PARAM_NAME) ?? "";
          edtURL.EditComponent.Text = Intent.GetStringExtra(PARAM_URL) ?? "";
          edtUser.EditComponent.Text = Intent.GetStringExtra(PARAM_USER) ?? "";
          edtPassword.EditComponent.Text = Intent.GetStringExtra(PARAM_PASSWORD) ?? "";
          edtLayer.EditComponent.Text = Intent.GetStringExtra(PARAM_LAYER) ?? "";
          edtProjection.EditComponent.Text = Intent.GetStringExtra(PARAM_CRS) ?? "";
        }
      }

      public void OnBarItemClicked(ToolBar sender, int position)
      {
        // position is the button's index on the bottom bar; any other value is ignored.
        switch (position)
        {
          case BTN_BACK:
            SetResult(Result.Canceled);
            Finish();
            break;
          case BTN_OK:
            if (CheckData())
            {
              // The user, password and projection go back as typed, empty or not; only the three
              // fields that CheckData tests must be filled.
              Intent result = new Intent();
              result.PutExtra(RESULT_NAME, edtName.EditComponent.Text);
              result.PutExtra(RESULT_URL, edtURL.EditComponent.Text);
              result.PutExtra(RESULT_USER, edtUser.EditComponent.Text);
              result.PutExtra(RESULT_PASSWORD, edtPassword.EditComponent.Text);
              result.PutExtra(RESULT_LAYER, edtLayer.EditComponent.Text);
              result.PutExtra(RESULT_CRS, edtProjection.EditComponent.Text);
              SetResult(Result.Ok, result);
              Finish();
            }
            break;
          default:
            break;
        }
      }

      // The name, the address and the layer are needed; only the first one missing is told.
      private bool CheckData()
      {
        eString message;
        // The test is on length alone, so a field holding only spaces counts as filled.
        if (edtName.EditComponent.Text.Length <= 0)
          message = eString.Msg_OfflineMapNameEmpty;
        else if (edtURL.EditComponent.Text.Length <= 0)
          message = eString.Msg_WMSUrlEmpty;
        else if (edtLayer.EditComponent.Text.Length <= 0)
          message = eString.Msg_WMSLayerEmpty;
        else
          return true;
        // Returning false leaves the activity open, so OnBarItemClicked sends no result.
        Messages.MessageWarningOK(this, OsmMapViewer.strList[(int)eString.Msg_Warning + (int)eMsgTitle.eMT_Warning], OsmMapViewer.strList[(int)message]);
        return false;
      }
    }
}
