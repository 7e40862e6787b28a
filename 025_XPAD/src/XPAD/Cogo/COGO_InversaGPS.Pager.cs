/*
 * Drives the tabbed pager of this GPS screen and the actions it starts. SetupPager builds four
 * tabs, and OnPageSelected reacts to each page change: it shows or hides the button panel and
 * bottom-bar buttons, and starts or stops GPS polling along with the GPS panels that
 * SetPanelsVisible controls. ResetSurvey clears the measured state. It then either closes the
 * activity or goes back to a page. StartStorePoint, StartStakeout and StartGpsSurvey launch other
 * screens for a result, and SavePoint records CurrentPoint2 as a calculated point. AutoSaveEnabled
 * is shared: ResetSurvey clears it, and both StartStorePoint and StartStakeout do nothing while it
 * is false.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Util;
using Android.Widget;
using Android.Locations;
using Android.Hardware;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.View;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Components.UI;
using XPAD.Survey;
using XPAD.Cogo;
using XPAD.GPS;
using AndroidApplication = Android.App.Application;
using Utils = MIRITIA.Core.Utils; // also the name of a class in MIRITIA.Components.UI


namespace XPAD.Cogo
{
  public partial class COGO_InversaGPS : MIRITIA.Components.UI.BaseTabFormActivity, 
                                 MIRITIA.Components.UI.ToolBar.IOnBarListener,
		                             Android.Support.V4.View.ViewPager.IOnPageChangeListener,
                                 ISensorEventListener
  {
    //--
    void SetPanelsVisible(bool aValue)
    {
		  // Showing makes the GPS panel and bubble container visible and refreshes the antenna
		  // height display; hiding turns off all four views. Only GpsPanelContainer is checked for
		  // null; the other views must exist.
		  if (aValue)
      {
        if (GpsPanelContainer != null)
        {
          GpsPanelContainer.Visibility = ViewStates.Visible;
        }
        GpsPanel.Visibility = ViewStates.Visible;
        if (GpsReceiver != null)
        {
          // The survey configuration decides the bubble's visibility from the receiver's on-board
          // tilt flag; without a receiver the bubble stays hidden.
          bubbleView.Visibility = CurrentDocument.SurveyConfig.GetEBubbleVisibility(GpsReceiver.TiltOnBoard);
        }
        else
        {
          bubbleView.Visibility = ViewStates.Gone;
        }
        BubbleContainer.Visibility = ViewStates.Visible;
        //--
        UpdateHAntenna();
      }
      else
      {
        if (GpsPanelContainer != null)
        {
          GpsPanelContainer.Visibility = ViewStates.Gone;
        }
        GpsPanel.Visibility = ViewStates.Gone;
        bubbleView.Visibility = ViewStates.Gone;
        BubbleContainer.Visibility = ViewStates.Gone;
      }
    }
    //---------------------------------------------------------------------------
    void SetupPager()
    {
      // One title per tab. Their count sets the offscreen limit and the last page's index (3) that
      // OnPageSelected tests.
      TabTitles = new string [] {
        AndroidApplication.Context.GetString(Resource.String.title_opdoc),
        AndroidApplication.Context.GetString(Resource.String.title_settings),
        AndroidApplication.Context.GetString(Resource.String.wGps_Params),
        AndroidApplication.Context.GetString(Resource.String.title_res2)
      };
      //--
      PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
      //--
      PageControl = FindViewById<AdvanceViewPager>(Resource.Id.Pager);      
      PageControl.Adapter = PageAdapter;
      // A limit equal to the tab count keeps every page alive while the user switches, so
      // fragments such as PosFragment and ParamFragment are not torn down.
      PageControl.OffscreenPageLimit = TabTitles.Length;
      ((AdvanceViewPager)PageControl).PagerEnabled = true;
      //--
      Indicator = FindViewById<TabPageIndicator>(Resource.Id.Indicator);
      // The indicator is bound after the adapter is set, so it sees the populated pager.
      Indicator.SetViewPager(PageControl);        
      ((View)Indicator).Visibility = ViewStates.Visible;
      //--
      ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);
      //--
      if (Utils.IsLandscape(this))
      {
        ((TabPageIndicator)Indicator).SetCurrentItem(2);
        ((TabPageIndicator)Indicator).SetCurrentItem(0);
      }
    }
    //---------------------------------------------------------------------------
	  internal int GetCurrentPage()
	  {
      // The page index is read from the indicator, not from the pager.
      return ((TabPageIndicator)Indicator).CurrentPage;
	  }
	  //---------------------------------------------------------------------------
    public void OnPageSelected(int iPage)
	  {
		  // On page 0 the button panel shows only in landscape. Every other page hides it, and on
		  // the last page bottom button 1 shows only when IntentMode is nonzero.
		  if (iPage == 0)
		  {
        if (Utils.IsLandscape(this))
			  {
				  ButtonPanel.Visibility = ViewStates.Visible;
			  }
			  else
			  {
				  ButtonPanel.Visibility = ViewStates.Gone;
			  }
			}
      else
      {
        if (iPage == (TabTitles.Length - 1))
        {
          if (IntentMode != 0)
          {
            BottomBar.SetButtonVisibility((int)SNButton.BtButton1, ViewStates.Visible);
          }
          else
          {
            BottomBar.SetButtonVisibility((int)SNButton.BtButton1, ViewStates.Gone);
          }
        }
        ButtonPanel.Visibility = ViewStates.Gone;
      }
      // On page 1, polling follows the switch in PosFragment's input panel. On any other page
      // polling stops and the GPS panels are hidden, but the bubble views are left as they were.
      if (iPage == 1)
		  {
        if (PosFragment.panelSwitchInput.SwitchComponent.Checked)
        {
          StartGpsPolling();
          SetPanelsVisible(true);
        }
        else
        {
          StopGpsPolling(false);
          SetPanelsVisible(false);
        }
      }
      else
      {
        StopGpsPolling(false);
        if (GpsPanelContainer != null)
        {
          GpsPanelContainer.Visibility = ViewStates.Gone;
        }
        GpsPanel.Visibility = ViewStates.Gone;
      }
    }
    //---------------------------------------------------------------------------
    public void OnPageScrolled(int p0, float p1, int p2)
    {      
    }
    //---------------------------------------------------------------------------
    public void OnPageScrollStateChanged(int p0)
    {
    }
    //---------------------------------------------------------------------------
    void ResetSurvey()
    {
      // The page is read before anything is reset, so the branches below act on the page the user
      // was on.
      int PageNumber = GetCurrentPage();
      //--
      CurrentPoint2.Z.Reset();
      HorizontalDistance  = 0.0;
      //--
      AutoSaveEnabled = false;
      ActiveLabel = "";
      if (ResultFragment != null)
      {
        ResultFragment.ResetResults();
      }
      BubbleContainer.Visibility = ViewStates.Gone;
      bubbleView.Visibility = ViewStates.Gone;
      // Landscape page 2 or page 0 closes the activity with Result.Ok. Anything else stays open,
      // for example portrait page 2. SetCurrentItem and RefreshMapView below still run after
      // Finish.
      if (Utils.IsLandscape(this) && PageNumber == 2)
      { 
        SetResult(Result.Ok);
        this.Finish();
      }
      else if (PageNumber == 0)
      {
        SetResult(Result.Ok);
        this.Finish();
      }
      else
      {
        BottomBar.SetButtonVisibility((int)SNButton.BtButton0, ViewStates.Gone);
        if (PageNumber == 1)
        {
          // The page's fragment is paused directly: ParamFragment for page 1, PosFragment for page
          // 3.
          ParamFragment.OnPause();
        }
        else if (PageNumber == 3)
        {
          PosFragment.OnPause();
        }
        // Indices above 3 are shifted down by 4 before the per-page handling, for example 5
        // becomes 1.
        if (PageNumber > 3)
		    {
		      PageNumber -= 4;
		    }
        if (PageNumber == 0)
        {
          ModeIndex = 0;
        }
        else if (PageNumber == 1)
        {
          // Bottom button 2 is visible only when RifFragment's menu index is 0.
          if (RifFragment.rgMenuItemIndex != 0)
          {
            BottomBar.SetButtonVisibility((int)SNButton.BtButton2, ViewStates.Gone);
          }
          else
          {
            BottomBar.SetButtonVisibility((int)SNButton.BtButton2, ViewStates.Visible);
          }
        }
        BottomBar.SetButtonVisibility((int)SNButton.BtButton1, ViewStates.Gone);
        BottomBar.SetButtonVisibility((int)SNButton.BtButton3, ViewStates.Gone);
        BottomBar.SetButtonVisibility((int)SNButton.BtButton5, ViewStates.Gone);
      }
      // The indicator returns to the possibly shifted page. For example, portrait page 3 pauses
      // PosFragment, hides buttons 0, 1, 3 and 5, and stays on 3.
      Indicator.SetCurrentItem(PageNumber);
      RefreshMapView();
    }
    //---------------------------------------------------------------------------
    void StartStorePoint()
	  {
      // PointCode starts empty, so the check always passes and the document's next point name is
      // offered.
      if (AutoSaveEnabled)
      {
        string PointCode = "";
        if (PointCode.Length == 0)
	    {
          PointCode = CurrentDocument.NextPointName();
        }
        Intent surveyStorePointIntent = new Intent(this, typeof(XPAD.Survey.StorePoint));
        surveyStorePointIntent.PutExtra("HideCoord", false);
        surveyStorePointIntent.PutExtra("HideCode", false);
        surveyStorePointIntent.PutExtra("PointCode", PointCode);
        surveyStorePointIntent.PutExtra("PointNote", "");
        surveyStorePointIntent.PutExtra("CoordName", "");
		surveyStorePointIntent.PutExtra("WithDrawing", true);
		// The store-point screen is started for a result identified by FirstRequestCode.
		this.StartActivityForResult(surveyStorePointIntent, FirstRequestCode);
		}
	  }
    //---------------------------------------------------------------------------
    void SavePoint(string aPointName, string aPointCode, string aPointNote, bool aApplyAttributes,
                   int aLayer, short aSymbIndex, short aFontColor, float aSymbSize)
    {

      // An empty name is replaced with the document's next point name; a null name would throw
      // here.
      if (aPointName.Length == 0)
      {
        aPointName = CurrentDocument.NextPointName();
      }
      TTopoPoint Point = new XPAD.Survey.TTopoPoint();
      Point.PointName = aPointName;
      Point.PointCode = aPointCode;
      Point.PointDesc = aPointNote;
      Point.XYZData = true;
      Point.PointPosition = CurrentPoint2;
      // Latitude, longitude and height are filled, and GPSData set, only while the GPS store
      // connection is open; otherwise they keep their defaults.
      if (CurrentDocument.GpsStore.IsConnectionOpen())
      {
        Point.GPSData = CurrentDocument.GpsStore.GetGPSDataPos(Point.PointPosition.X, 
                                                  Point.PointPosition.Y, Point.PointPosition.Z,
                                                  out Point.PointGPSPosition.Latitude, out Point.PointGPSPosition.Longitude, 
                                                  out Point.PointGPSPosition.Height);
      }
      Point.PointType = XPAD.Survey.TPointType.ptCalculated;
      // Layer, colour, symbol and size are applied only when aApplyAttributes is set. If it is
      // not, the point keeps TTopoPoint's defaults.
      if (aApplyAttributes)
      {
        Point.LayerIndex = aLayer;
        Point.ColorIndex = aFontColor;
        Point.PointSymbol = aSymbIndex;
        Point.SymbolSize = aSymbSize;
      }
      // The point is saved to the database first, then inserted at index 0 so the list holds the
      // newest point first, then drawn on the CAD view.
      Point.SaveWithSound(CurrentDocument.Database);
		  CurrentDocument.Survey.TopoPoints.Insert(0, Point);

		  Point.DrawWithLayer(CurrentDocument, CadView, DrawingMode.cdmNormal);
      // ActiveLabel becomes this point's name, which StartStakeout passes on, and the name also
      // becomes the first point of the line store's vertical data.
      ActiveLabel = Point.PointName;
      CurrentDocument.LineStore.pdsVert.pdsFromPointId1 = Point.PointName;
    }
    //---------------------------------------------------------------------------
    void StartStakeout()
    {
      // Stakes out CurrentPoint2 under ActiveLabel, which is the last saved name or empty after
      // ResetSurvey.
      if (AutoSaveEnabled)
      {
        MainActivity.AppActivity.StakeoutPoint(this, CurrentPoint2, ActiveLabel, null, false);
      }
    }
    //---------------------------------------------------------------------------
    void StartGpsSurvey()
    {
      // On page 1, antenna height and description come from FieldValues pairs chosen by
      // RifFragment's menu index and ModeIndex. For example, menu 2 with ModeIndex 1 reads [8] and
      // [9], and menu 2 with any ModeIndex above 1 reads [10] and [11]. A menu index outside 0 to
      // 3 leaves both empty.
      string aFrom_PointHeight = "";
      string From_PointDesc = "";
      int PageNumber = GetCurrentPage();
      if (PageNumber == 1)
      {
        switch (RifFragment.rgMenuItemIndex)
        {
          case 0:
          {
            aFrom_PointHeight = FieldValues[0];
            // The description is upper-cased and trimmed; the height string is passed on as
            // entered.
            From_PointDesc = FieldValues[1].ToUpper().Trim();
            break;
          }
          case 1:
          {
            if (ModeIndex == 0)
            {
              aFrom_PointHeight = FieldValues[2];
              From_PointDesc = FieldValues[3].ToUpper().Trim();
            }
            else
            {
              aFrom_PointHeight = FieldValues[4];
              From_PointDesc = FieldValues[5].ToUpper().Trim();
            }
            break;
          }
          case 2:
          {
            if (ModeIndex == 0)
            {
              aFrom_PointHeight = FieldValues[6];
              From_PointDesc = FieldValues[7].ToUpper().Trim();
            }
            else if (ModeIndex == 1)
            {
              aFrom_PointHeight = FieldValues[8];
              From_PointDesc = FieldValues[9].ToUpper().Trim();
            }
            else
            {
              aFrom_PointHeight = FieldValues[10];
              From_PointDesc = FieldValues[11].ToUpper().Trim();
            }
            break;
          }
          case 3:
          {
            if (ModeIndex == 0)
            {
              aFrom_PointHeight = FieldValues[12];
              From_PointDesc = FieldValues[13].ToUpper().Trim();
            }
            else
            {
              aFrom_PointHeight = FieldValues[14];
              From_PointDesc = FieldValues[15].ToUpper().Trim();
            }
            break;
          }
        }
        // The survey screen opens only if ConnectGps leaves a receiver that reports it is
        // connected; otherwise nothing happens.
        ConnectGps();
        if (GpsReceiver != null)
        {
          if (GpsReceiver.IsConnected)
          {
	        Intent surveyPointIntent = new Intent(this, typeof(XPAD.Survey.GPSSurveyPos));
	        surveyPointIntent.PutExtra("AntennaHeight", aFrom_PointHeight);
	        // KeepTmpPoints decides whether the survey screen uses second coordinates.
	        surveyPointIntent.PutExtra("UseSecondCoordinates", KeepTmpPoints);
	        surveyPointIntent.PutExtra("AddGPSData", false);
	        surveyPointIntent.PutExtra("PointNote", From_PointDesc);
	        surveyPointIntent.PutExtra("InConstruction", false);
		      StartActivityForResult(surveyPointIntent, GpsSurveyRequestCode);
		    }
        }
      }
      else if (PageNumber == 2)
      {
        // On page 2, polling starts and the panels appear when there is no receiver or it is not
        // measuring. If it is already measuring, nothing changes.
        if (GpsReceiver == null)
        {
          StartGpsPolling();
          SetPanelsVisible(true);
	    }
		else if (!GpsReceiver.GPSData.Measuring)
		{
          StartGpsPolling();
          SetPanelsVisible(true);
        }
      }
    }
    //---------------------------------------------------------------------------
    }
}
