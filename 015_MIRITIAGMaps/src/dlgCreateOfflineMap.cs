/*
 * Android activity that collects the settings for building an offline map of a bounding box. The
 * caller passes the box corners as E6 integers, the current and maximum zoom, and a WMS flag in
 * intent extras. The screen shows name, min and max zoom pickers, a read-only tile count and an
 * optional WMS switch. The tile count is recomputed whenever either zoom changes. OK runs
 * validation, checks for a map with the same name (asking before overwriting), then returns name,
 * zoom range and WMS choice with Result.Ok. Back returns Result.Canceled.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using static MIRITIA.Core.Common;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;

using Osmdroid.Util;

using TorveNo;

namespace MIRITIA.GMaps
{
    /*
     * Dialog that invokes the OpenStreetMap "Create Offline Map For Bounding Box"
     * procedure.
     */
    [Activity(Label = "")]            
    public class dlgCreateOfflineMap : BaseActivity, IOnBarListener     
    {
      // Values Passed In
      public const String PARAM_OFFLINEMAP_BB_LatSouth = "_LatSouth";
      public const String PARAM_OFFLINEMAP_BB_LonEast = "_LonEast";
      public const String PARAM_OFFLINEMAP_BB_LatNorth = "_LatNorth";
      public const String PARAM_OFFLINEMAP_BB_LonWest = "_LonWest";
      /// <summary>
      /// The current zoom, which becomes the initial minimum zoom.
      /// </summary>
      public const String PARAM_OFFLINEMAP_ZOOM_CURRENT = "_zoomCurr";
      public const String PARAM_OFFLINEMAP_SOURCE_PROVIDER = "_sourceProvider";
      public const String PARAM_OFFLINEMAP_WMS_IN_USE = "_WMSInsUse";

      // Values Passed Out
      public const String PARAM_OFFLINEMAP_NAME = "_name";
      public const String PARAM_OFFLINEMAP_ZOOM_MIN = "_zoomMin";
      public const String PARAM_OFFLINEMAP_ZOOM_MAX = "_zoomMax";
      /// <summary>
      /// True only when WMS was in use on entry and the switch is still checked.
      /// </summary>
      public const String PARAM_OFFLINEMAP_CREATE_WMS = "_overwrite";

        // Bottom Bar Buttons
      private const short BTN_BACK = 0;
      /// <summary>
      /// Match the order in which SetActivity adds the bottom bar buttons (Back = 0, OK = 1); Help
      /// sits at 2 and falls to the default case.
      /// </summary>
      private const short BTN_OK = 1;


      private PanelLabelInput lbParam;
      private PanelTextInput edtName;
      private PanelUpDownIntegerInput edtZoomMin;
      private PanelUpDownIntegerInput edtZoomMax;
      private PanelIntegerInput edtTileCount;
      private PanelSwitchInput swWMS;

      /// <summary>
      /// Corners in osmdroid E6 form (degrees × 1,000,000); each defaults to 0 when the extra is
      /// missing.
      /// </summary>
      private int m_iLatSouthE6;
      private int m_iLonEastE6;
      private int m_iLatNorthE6;
      private int m_iLonWestE6;
      /// <summary>
      /// Upper bound for both zoom pickers and the initial value of the max picker.
      /// </summary>
      private int m_iZoomMax;
      private int m_iZoomCurr;
      private TOsmMapSourceProvider m_SourceProvider;
      private bool m_bWMSInUse;
      private TOsmMapOfflineManager m_OfflineManager;

      protected override void OnCreate(Bundle bundle)
      {
        base.OnCreate(bundle);

        // Must run before SetActivity reads captions and titles from OsmMapViewer.strList.
        OsmMapViewer.SetStrings();

        SetContentView(Resource.Layout.dlgCreateOfflineMap);

        // Get Data From Intent
        m_iLatSouthE6 = Intent.GetIntExtra(PARAM_OFFLINEMAP_BB_LatSouth, 0);
        m_iLonEastE6 = Intent.GetIntExtra(PARAM_OFFLINEMAP_BB_LonEast, 0);
        m_iLatNorthE6 = Intent.GetIntExtra(PARAM_OFFLINEMAP_BB_LatNorth, 0);
        m_iLonWestE6 = Intent.GetIntExtra(PARAM_OFFLINEMAP_BB_LonWest, 0);

        // The PARAM_OFFLINEMAP_ZOOM_MAX key is also read as input; without it the limit is 18.
        m_iZoomMax = Intent.GetIntExtra(PARAM_OFFLINEMAP_ZOOM_MAX, 18);
        m_iZoomCurr = Intent.GetIntExtra(PARAM_OFFLINEMAP_ZOOM_CURRENT, 5);
        // Sent as a short and cast back to the enum, with CloudMade as the default.
        m_SourceProvider = (TOsmMapSourceProvider)Intent.GetShortExtra(PARAM_OFFLINEMAP_SOURCE_PROVIDER, (short)TOsmMapSourceProvider.CloudMade);
        m_bWMSInUse = Intent.GetBooleanExtra(PARAM_OFFLINEMAP_WMS_IN_USE, false);

        m_OfflineManager = new TOsmMapOfflineManager(OsmMapViewer.MAP_SETTINGS_PATH);
        
        // Runs after all extras are read, because the picker bounds and the tile count depend on
        // them.
        SetActivity();
      }

      private void SetActivity()
      {  
        AppBar.Title = OsmMapViewer.strList[(int)eString.CreateOfflineMap];

        // Insertion order fixes the positions that OnBarItemClicked switches on.
        BottomBar.AddButton(BottomBarButton.Back);
        BottomBar.AddButton(BottomBarButton.OK);
        BottomBar.AddButton(BottomBarButton.Help);

        BottomBar.RegisterBarListener(this);
        
        lbParam = FindViewById<PanelLabelInput>(Resource.Id.lbParam);
        edtName = FindViewById<PanelTextInput>(Resource.Id.edtName);
        edtZoomMin = FindViewById<PanelUpDownIntegerInput>(Resource.Id.edtZoomMin);
        edtZoomMax = FindViewById<PanelUpDownIntegerInput>(Resource.Id.edtZoomMax);
        edtTileCount = FindViewById<PanelIntegerInput>(Resource.Id.edtTileCount);
        swWMS = FindViewById<PanelSwitchInput>(Resource.Id.swWMS);

        // Set Styles
        lbParam.SetCaptionTextAppearance(this, StyleManager.BoldFont_White);
        edtName.SetCaptionTextAppearance(this, StyleManager.BoldFont_Blue);
        edtZoomMin.SetCaptionTextAppearance(this, StyleManager.BoldFont_Blue);
        edtZoomMax.SetCaptionTextAppearance(this, StyleManager.BoldFont_Blue);
        edtTileCount.SetCaptionTextAppearance(this, StyleManager.BoldFont_Blue);
        swWMS.SetCaptionTextAppearance(this, StyleManager.BoldFont_Blue);
        edtName.EditComponent.SetTextAppearance(this, StyleManager.BoldFont);
        edtZoomMin.EditComponent.SetTextAppearance(this, StyleManager.BoldFont);
        edtZoomMax.EditComponent.SetTextAppearance(this, StyleManager.BoldFont);
        edtTileCount.EditComponent.SetTextAppearance(this, StyleManager.BoldFont);

        // Set Captions
        lbParam.Caption = OsmMapViewer.strList[(int)eString.CreateOfflineMap_Param];
        edtName.Caption = OsmMapViewer.strList[(int)eString.CreateOfflineMap_Name];
        edtZoomMin.Caption = OsmMapViewer.strList[(int)eString.CreateOfflineMap_ZoomMin];
        edtZoomMax.Caption = OsmMapViewer.strList[(int)eString.CreateOfflineMap_ZoomMax];
        edtTileCount.Caption = OsmMapViewer.strList[(int)eString.CreateOfflineMap_TileCount];
        swWMS.Caption = OsmMapViewer.strList[(int)eString.CreateOfflineMap_WMS];

        // Set Edit Properties
        edtZoomMin.EditComponent.MinValue = 1;
        // The min picker is capped at m_iZoomMax too, so neither picker can go past the limit
        // passed in.
        edtZoomMin.EditComponent.MaxValue = m_iZoomMax;
        edtZoomMin.EditComponent.CheckMinValue = true;
        edtZoomMin.EditComponent.CheckMaxValue = true;
        // With current zoom 12 and max 18, the dialog opens counting tiles for levels 12 through
        // 18.
        edtZoomMin.EditComponent.Value = m_iZoomCurr;

        edtZoomMax.EditComponent.MinValue = 1;
        edtZoomMax.EditComponent.MaxValue = m_iZoomMax;
        edtZoomMax.EditComponent.CheckMinValue = true;
        edtZoomMax.EditComponent.CheckMaxValue = true;
        edtZoomMax.EditComponent.Value = m_iZoomMax;

        // Display only; the value always comes from CalcTileToDownload.
        edtTileCount.EditComponent.Enabled = false;

        // Set WMS Options
        if (m_bWMSInUse)
        {
          // The switch starts checked whenever WMS is in use; it stays hidden otherwise, so it
          // cannot turn the result flag on.
          swWMS.Visibility = ViewStates.Visible;
          swWMS.SwitchComponent.Checked = true;
          edtTileCount.Separator_Visibility = ViewStates.Visible;
        }
        else
          swWMS.Visibility = ViewStates.Gone;

        // Calc Tiles To Download
        CalcTileToDownload();

        // Include On Events
        edtZoomMin.EditComponent.AfterTextChanged += edtZoomMin_AfterTextChanged;
        // The handlers are attached after the initial Values are assigned, so setting up the
        // pickers does not trigger clamping or extra tile counts.
        edtZoomMax.EditComponent.AfterTextChanged += edtZoomMax_AfterTextChanged;
      }    

      public void OnBarItemClicked(ToolBar sender, int position)
      {
        switch (position)
        {
          case BTN_BACK:
              SetResult(Result.Canceled);
              Finish();
              break;
          case BTN_OK:

              // Validation warns and leaves the dialog open; only valid input goes on to the
              // overwrite check.
              if (CheckData())
              {
                CheckOverwrite();                       
              }

              break;
          default:
              break;
        }
      }

      private void edtZoomMin_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
      {
        // The handler is detached while it writes Value so that write does not re-enter it. Min is
        // pulled down to max, for example min 15 with max 12 becomes 12. No clamp happens while
        // max reads 0.
        edtZoomMin.EditComponent.AfterTextChanged -= edtZoomMin_AfterTextChanged;
        if ((edtZoomMin.EditComponent.Value > edtZoomMax.EditComponent.Value) && (edtZoomMax.EditComponent.Value > 0))
          edtZoomMin.EditComponent.Value = edtZoomMax.EditComponent.Value;
        edtZoomMin.EditComponent.AfterTextChanged += edtZoomMin_AfterTextChanged;

        CalcTileToDownload();        
      }

      private void edtZoomMax_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
      {
        // Max is pushed up to min, for example max 8 with min 10 becomes 10. The handler is
        // detached for the same re-entry reason as the min handler.
        edtZoomMax.EditComponent.AfterTextChanged -= edtZoomMax_AfterTextChanged;
        if (edtZoomMax.EditComponent.Value < edtZoomMin.EditComponent.Value)
          edtZoomMax.EditComponent.Value = edtZoomMin.EditComponent.Value;
        edtZoomMax.EditComponent.AfterTextChanged += edtZoomMax_AfterTextChanged;

        CalcTileToDownload();       
      }

      private void CalcTileToDownload()
      {
        // Get Number Of Tiles
        BoundingBoxE6 boundingBox = new BoundingBoxE6(m_iLatNorthE6, m_iLonEastE6, m_iLatSouthE6, m_iLonWestE6);
        // The BoundingBoxE6 constructor takes north, east, south, west in that order; the count
        // covers every level from min to max inclusive.
        edtTileCount.EditComponent.Value = TCreateOfflineMap.PossibleTilesInArea(boundingBox, edtZoomMin.EditComponent.Value, edtZoomMax.EditComponent.Value);
      }

      // Check If Map Can Be Created
      private bool CheckData()
      { 
        // The name is checked first, and each zoom check runs only while bResult is still true, so
        // at most one warning is shown.
        bool bResult = true;
        
        // Check Name
        if (edtName.EditComponent.Text.Length <= 0)
        {
          bResult = false;
          Messages.MessageWarningOK(this, OsmMapViewer.strList[(int)eString.Msg_Warning + (int)eMsgTitle.eMT_Warning], OsmMapViewer.strList[(int)eString.Msg_OfflineMapNameEmpty]);
        }
        else 
        {
          if (!Core.Common.ValidFileName(edtName.EditComponent.Text))
          {
            bResult = false;
            Messages.MessageWarningOK(this, OsmMapViewer.strList[(int)eString.Msg_Warning + (int)eMsgTitle.eMT_Warning], OsmMapViewer.strList[(int)eString.Msg_OfflineMapNameEmpty]);
          }
        }

        // Check Zoom Min
        if (bResult && (edtZoomMin.EditComponent.Value == 0))
        {
          bResult = false;
          Messages.MessageWarningOK(this, OsmMapViewer.strList[(int)eString.Msg_Warning + (int)eMsgTitle.eMT_Warning], OsmMapViewer.strList[(int)eString.Msg_OfflineMapZommRange]);
        }

        // Check Zoom Max
        if (bResult && (edtZoomMax.EditComponent.Value == 0))
        {
          bResult = false;
          Messages.MessageWarningOK(this, OsmMapViewer.strList[(int)eString.Msg_Warning + (int)eMsgTitle.eMT_Warning], OsmMapViewer.strList[(int)eString.Msg_OfflineMapZommRange]);
        }
        
        return bResult;
      }

      // Check Overwrite
      private void CheckOverwrite()
      {
        // An existing map with this name triggers a Yes/No prompt answered in AskOverwrite;
        // otherwise the result is returned at once without overwrite.
        if (m_OfflineManager.MapExists(edtName.EditComponent.Text))
          Messages.MessageInformationYesNo(this, OsmMapViewer.strList[(int)eString.Msg_Information + (int)eMsgTitle.eMT_Question],
                                                 OsmMapViewer.strList[(int)eString.CreateOfflineMap_ExistOverwrite] + Core.Common.CRCR + OsmMapViewer.strList[(int)eString.CreateOfflineMap_ExistOverwiteQuestion],
                                                 AskOverwrite);
        else
          SaveAndContinue(false);  // File Doesn't Exist. Create New Map
      }

      private void AskOverwrite(Messages.DialogButton button)
      {
        // Any answer other than Yes leaves the dialog open and returns nothing.
        if (button == Messages.DialogButton.Yes)
          SaveAndContinue(true);  // Overwrite Map On File      
      }

      // Save Create Offline Map Properties And Continue
      private void SaveAndContinue(bool bOverwriteMap)
      {
        // Create Intent
        Intent resultSave = new Intent();
        
        // Pass Result Selection
        resultSave.PutExtra(PARAM_OFFLINEMAP_NAME, edtName.EditComponent.Text);
        // Zoom values are sent as ints, taken from the pickers after any clamping.
        resultSave.PutExtra(PARAM_OFFLINEMAP_ZOOM_MIN, edtZoomMin.EditComponent.Value);
        resultSave.PutExtra(PARAM_OFFLINEMAP_ZOOM_MAX, edtZoomMax.EditComponent.Value);
        resultSave.PutExtra(PARAM_OFFLINEMAP_CREATE_WMS, m_bWMSInUse && swWMS.SwitchComponent.Checked);

        // Send Result
        SetResult(Android.App.Result.Ok, resultSave);
                
        // SetResult must come before Finish for the caller to receive these extras.
        Finish();
      }     
    }
}
