/*
 * Edits one reference point of a local coordinate system on two pages, one for the GPS position
 * and one for the local coordinates, and returns the result as a LocationRecord. OnCreate takes a
 * new or an existing record from the intent and builds the bottom bar and the pager. The bar
 * handlers move between the pages, check the inputs and hand GPS measurement to GPSSurveyPos.
 * OnActivityResult copies the measured position into the GPS page. The final OK can add a missing
 * point to the survey, then returns the record with its index to the caller.
 */
using System;
using Android.App;
using Android.OS;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Text.Method;
using XPAD.Survey;
using Surveying;
using MIRITIA;
using MIRITIA.Components.UI;

namespace XPAD.CoordSystems
{
  [Activity(Label = "LocalSystem1Point")]
  public partial class LocalSystem1PointActivity : BaseTabFormActivity, ToolBar.IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener
  {
    public const string PARAM_LS_NEW = "_new";
    public const string PARAM_LS_INDEX = "_index";
    public const string PARAM_LS_OBJ = "_obj";

    private const int PG_INIT_GPS = 0;
    private const int PG_INIT_COORD = 1;

    private const int BAR_NEXT = 0;
    private const int BAR_GPS = 1;
    private const int BAR_OK = 2;

    private const int RC_COORD_SELECT = 100;

    internal string[] TabTitles;
    internal LocalSystem_SinglePointGPSFragment GpsFragment;
    internal LocalSystem_SinglePointCoordFragment CoordFragment;
    internal CommandLineInvoker SurveyDocument;
    /// <summary>
    /// Calibration flag passed to the GPS screen. It starts from the survey configuration and is
    /// replaced by the value each GPS round trip returns.
    /// </summary>
    bool xEBubbleMsg;
    internal bool IsNewLocalSystem;
    int xIndex;
    internal LocationRecord PointData;
    internal string[] Labels;
    /// <summary>
    /// Survey mode that was active before the GPS screen was opened, kept so OnActivityResult can
    /// put it back.
    /// </summary>
    LocalizationHorizMode xLocHorizMode;
    
    protected override void OnCreate(Bundle bundle)
    {
      base.OnCreate(bundle);

      Labels = LanguageManager.LoadStrings(A.LocalSystem.STR_CATALAN);

      SetContentView(Resource.Layout.LocalSystem1Point);

      // A missing extra counts as a new system, so callers must pass false explicitly to edit an
      // existing record.
      IsNewLocalSystem = Intent.GetBooleanExtra(PARAM_LS_NEW, true);

      if (IsNewLocalSystem)
      {
        PointData = new LocationRecord();
      }
      else
      {
        // The index is only echoed back in the result so the caller can find the record it sent;
        // for a new system it keeps the int default 0.
        xIndex = Intent.GetIntExtra(PARAM_LS_INDEX, -1);
        PointData = Intent.GetSerializableExtra(PARAM_LS_OBJ) as LocationRecord;
      }

      SurveyDocument = MainActivity.AppActivity.Document;
      xEBubbleMsg = SurveyDocument.SurveyConfig.CheckEBubble;

      DefineHeader();
    }
    #region BaseTabFormActivity Members

    /// <summary>
    /// Positions follow the order of the AddButton calls in DefineHeader: Back is 0, GPS is 1 and
    /// OK is 2. The BAR_ constants must change together with that order.
    /// </summary>
    public void OnBarItemClicked(ToolBar sender, int position)
    {
      if (sender == BottomBar)
      {
        switch (position)
        {
          case BAR_NEXT:
            BarButtonNextClick();
            break;
          case BAR_GPS:
            // With no instrument, a connection is attempted first; the GPS screen opens only if
            // one exists and reports connected afterwards.
            if (MainActivity.AppActivity.Gps == null)
            {
              MainActivity.AppActivity.ConnectInstrument(null, true);
            }
            if ((MainActivity.AppActivity.Gps != null) && (MainActivity.AppActivity.Gps.IsConnected))
            {
              // The mode is forced to the default localization mode for this measurement;
              // OnActivityResult restores the saved value for every result code.
              xLocHorizMode = SurveyDocument.GpsStore.SurveyMode;
              SurveyDocument.GpsStore.SurveyMode = A.Settings.DefaultLocalizationHoriz;

              Intent _intent = new Intent(this, typeof(XPAD.Survey.GPSSurveyPos));
              _intent.PutExtra(GPSSurveyPos.PARAM_POINTNAME, "");
              _intent.PutExtra(GPSSurveyPos.PARAM_CALIBRATE, xEBubbleMsg);
              _intent.PutExtra(PARAM_LOCAL_SYSTEM, true);
              StartActivityForResult(_intent, RC_COORD_SELECT);
            }
            break;
          case BAR_OK:
            BarButtonOKClick();
            break;
        }
      }
    }
    #endregion
    protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
    {
      base.OnActivityResult(requestCode, resultCode, data);
      if (requestCode == RC_COORD_SELECT)
      {
        SurveyDocument.GpsStore.SurveyMode = xLocHorizMode;
        // A null data keeps the current flag, but an intent without the extra yields false.
        xEBubbleMsg = data?.GetBooleanExtra(GPSSurveyPos.PARAM_CALIBRATE, false) ?? xEBubbleMsg;

        if (resultCode == Result.Ok)
        {
          // Only the first temporary point is used, and the list is cleared so the next
          // measurement starts empty.
          TTopoPoint _topoPoint = SurveyDocument.Survey.GetTmpTopoPointObj(0);
          SurveyDocument.Survey.ClearTmpTopoPointList();

          // The measurement brings only a position, so the name is blanked and the user must enter
          // one before OK accepts the page. The GPS screen's cancel also returns Ok, with no point.
          if (_topoPoint != null)
          {
            GpsFragment.topoPointInput.EditComponent.Text = "";
            GpsFragment.latitudeInput.EditComponent.Value = _topoPoint.PointGPSPosition.Latitude;
            GpsFragment.longitudeInput.EditComponent.Value = _topoPoint.PointGPSPosition.Longitude;
            GpsFragment.heightInput.EditComponent.Value = _topoPoint.PointGPSPosition.Height;
          }
        }
        // Focus returns to the point name whatever the result was, because a successful
        // measurement has just blanked it.
        GpsFragment.topoPointInput.EditComponent.RequestFocus();
      }
      else if (requestCode == MainActivity.AppActivity.SmartPoleManager.RC_SMARTPOLE_SELECT_AUX_INSTRUMENT)
      {
        // Anem a mesurar
        if (MainActivity.AppActivity.SmartPoleManager.Enabled)
        {
          // Runs the measure-and-store command of the coordinate page's point input once the aux
          // instrument has been chosen.
          CoordFragment.TopoPointInput.DoCmd_MeasureAndStore_SmartPole();
        }
      }
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();

      // The fragments are cached on the activity by the adapter, so the activity disposes them
      // itself.
      if (GpsFragment != null)
      {
        GpsFragment.Dispose();
      }
      if (CoordFragment != null)
      {
        CoordFragment.Dispose();
      }
    }
    
    private void DefineHeader()
    {
      AppBar.Title = Labels[A.LocalSystem.STR_CATALAN_TITLE] + " - " + Labels[A.LocalSystem.STR_LS_1POINTS];

      BottomBar.AddButton(BottomBarButton.Back);
      // Added second, so it sits at BAR_GPS.
      BottomBar.AddButtonWithImage(Resource.Drawable.ic_toolbar_gps, Labels[A.LocalSystem.STR_CATALAN_GPS], ViewStates.Visible);
      BottomBar.AddButton(BottomBarButton.OK);
      BottomBar.RegisterBarListener(this);

      InitPages();
    }

    private void InitPages()
    {
      // Title order defines the page order and must match PG_INIT_GPS = 0 and PG_INIT_COORD = 1;
      // Count is taken from this array.
      string[] _sTitle = new string[] { 
                                        Labels[A.LocalSystem.STR_INIT_GPS], 
                                        Labels[A.LocalSystem.STR_INIT_COORD_LOCAL] };
      TabTitles = _sTitle;

      // ' Inicialitzar les variables
      PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
      // ' Assignar control de tipus PagerAdapter
      PageControl = FindViewById<AdvanceViewPager>(Resource.Id.pager);
      // The pager is disabled and the indicator hidden, so pages change only through the
      // Indicator.SetCurrentItem calls in the bar handlers.
      PageControl.Adapter = PageAdapter;
      ((AdvanceViewPager)PageControl).PagerEnabled = false;
      // ' Inicialitzar control de tipus TabPageIndicator
      Indicator = FindViewById<TabPageIndicator>(Resource.Id.indicator);
      Indicator.SetViewPager(PageControl);
      ((TabPageIndicator)Indicator).Visibility = ViewStates.Gone;
      ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);
    }                                     

    public class TabPageAdapter : Android.Support.V4.App.FragmentPagerAdapter, MIRITIA.Components.UI.TitleProvider
    {
      /// <summary>
      /// Holds the owning activity, which supplies the titles and the cached fragments.
      /// </summary>
      LocalSystem1PointActivity ColumnLabels;

      public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, LocalSystem1PointActivity activity) : base(fm)
      {
        ColumnLabels = activity;
      }

      /// <summary>
      /// Each page fragment is created once and stored on the activity, so later calls and the bar
      /// handlers share the same instance. Positions other than 0 and 1 get an empty fragment.
      /// </summary>
      public override Android.Support.V4.App.Fragment GetItem(int position)
      {
        Android.Support.V4.App.Fragment _fragment = null;
        
        switch (position)
        {
          case PG_INIT_GPS:
            if (ColumnLabels.GpsFragment == null)
            {
              ColumnLabels.GpsFragment = new LocalSystem_SinglePointGPSFragment(ColumnLabels);
            }
            _fragment = ColumnLabels.GpsFragment;
            break;
          case PG_INIT_COORD:
            if (ColumnLabels.CoordFragment == null)
            {
              ColumnLabels.CoordFragment = new LocalSystem_SinglePointCoordFragment(ColumnLabels);
            }
            _fragment = ColumnLabels.CoordFragment;
            break;
          default:
            _fragment = new Android.Support.V4.App.Fragment();
            break;
        }
        return _fragment;
      }

      public override int Count
      {
        get { return ColumnLabels.TabTitles.Length; }
      }

      public string GetTitle(int position)
      {
        // The modulo keeps any position inside the array; with two titles, position 3 maps to
        // title 1.
        return ColumnLabels.TabTitles[position % ColumnLabels.TabTitles.Length].ToUpper();
      }

      public bool IsVisible(int position)
      {
        return true;
      }
    }

    public void OnPageSelected(int iPage)
    {
      if (iPage == PG_INIT_GPS)
      {
        if (GpsFragment != null)
        {
          GpsFragment.topoPointInput.EditComponent.RequestFocus();
        }
      }
      else if ((iPage == PG_INIT_COORD) && (CoordFragment != null))
      {
        CoordFragment.TopoPointInput.EditComponent.RequestFocus();
      }
    }

    #region IOnPageChangeListener Members

    public void OnPageScrolled(int p0, float p1, int p2)
    {
    }

    public void OnPageScrollStateChanged(int p0)
    {
    }

    #endregion
    
    /// <summary>
    /// On the GPS page Back cancels and closes the activity. On the coordinate page it steps back
    /// one page, from 1 to 0, and hides the GPS button.
    /// </summary>
    private void BarButtonNextClick()
    {
      // ' ens cal la posició (del 0 en endavant) del fragment visible
      int _iPosFragmentVisible = CurrentPageIndex();

      // ' si és el primer, només hem de tornar enrere!
      if (_iPosFragmentVisible == PG_INIT_GPS)
      {
        SetResult(Result.Canceled);
        Finish();
      }
      else
      {
        BottomBar.SetButtonVisibility(BAR_GPS, ViewStates.Gone);

        // ' Passar a la pantalla anterior
        if (_iPosFragmentVisible > PG_INIT_GPS)
        {
          _iPosFragmentVisible -= 1;
        }
        // ' Posar el focus al primer edittext en cas que sigui el primer fragment
        if (_iPosFragmentVisible == PG_INIT_GPS)
        {
          GpsFragment.topoPointInput.EditComponent.RequestFocus();
        }
      }

      // Runs after Finish as well; on the first page it reselects page 0.
      Indicator.SetCurrentItem(_iPosFragmentVisible);
    }

    /// <summary>
    /// OK checks the page that is showing. On the GPS page it moves forward; on the coordinate page
    /// it builds the result and closes the activity.
    /// </summary>
    private void BarButtonOKClick()
    {
      // ' ens cal la posició (del 0 en endavant) del fragment visible
      int _iPosFragmentVisible = CurrentPageIndex();

      if (_iPosFragmentVisible == PG_INIT_GPS)
      {
        // ' primer ens assegurem que el nom del punt no està buit
        if (GpsFragment.topoPointInput.EditComponent.Text.Trim().Length == 0)
        {
          Messages.MessageWarningOK(this, Labels[A.LocalSystem.STR_INVALID_PARAMETERS], Labels[A.LocalSystem.STR_INVALID_POINT_NAME]);
          GpsFragment.topoPointInput.EditComponent.RequestFocus();
        }
        else
        {
          // Exactly 0 for both values is taken as no position entered. A position with latitude 0
          // and longitude 5 still passes.
          if ((GpsFragment.latitudeInput.EditComponent.Value == 0) && (GpsFragment.longitudeInput.EditComponent.Value == 0))
          {
            Messages.MessageWarningOK(this, Labels[A.LocalSystem.STR_INVALID_PARAMETERS], Labels[A.LocalSystem.STR_INVALID_COORD_GPS]);
            GpsFragment.latitudeInput.EditComponent.RequestFocus();
          }
          else
          {
            BottomBar.SetButtonVisibility(BAR_GPS, ViewStates.Visible);

            // ' anem a pàgina 2
            GpsFragment.OnPause();
            // The bound check keeps the index inside the adapter; with two pages, 0 + 1 < 2 moves
            // to page 1.
            if ((_iPosFragmentVisible + 1) < PageAdapter.Count)
            {
              _iPosFragmentVisible += 1;
            }
            if (CoordFragment != null)
            {
              // The GPS name is copied over only when the coordinate name is still empty, so a
              // name the user has already typed is kept.
              if (CoordFragment.TopoPointInput.EditComponent.Text.Trim().Length == 0)
              {
                CoordFragment.TopoPointInput.EditComponent.Text = GpsFragment.topoPointInput.EditComponent.Text;
              }
            }
            CoordFragment.TopoPointInput.EditComponent.RequestFocus();
            Indicator.SetCurrentItem(_iPosFragmentVisible);
          }
        }
      }
      else if (_iPosFragmentVisible == PG_INIT_COORD)
      {
        CoordFragment.OnPause();

        // ' primer ens assegurem que el nom del punt no està buit
        if (CoordFragment.TopoPointInput.EditComponent.Text.Trim().Length == 0)
        {
          Messages.MessageWarningOK(this, Labels[A.LocalSystem.STR_INVALID_PARAMETERS], Labels[A.LocalSystem.STR_INVALID_POINT_NAME]);
          CoordFragment.TopoPointInput.EditComponent.RequestFocus();
        }
        else
        {
          // ' primer de tot comprovem si el punt existeix
          TTopoPoint _point;
          // A new point is only considered when nothing was picked in the input. A typed name that
          // matches an existing point leaves that point unchanged.
          if (CoordFragment.TopoPointInput.PointSelected == null)
          {
            if (!SurveyDocument.Survey.FindPointByName(CoordFragment.TopoPointInput.EditComponent.Text, true, true, out _point))
            {
              // ' el punt no existeix, l'afegim!
              _point = new TTopoPoint();
              _point.PointName = CoordFragment.TopoPointInput.EditComponent.Text;
              _point.XYZData = true;

              // CoordOrderXY maps East to X and North to Y; otherwise the two are swapped.
              // Example: East 500 and North 1000 give X = 500, Y = 1000 in XY order and X = 1000,
              // Y = 500 otherwise.
              if (SurveyDocument.LineStore.CoordinateOptions.CoordOrderXY)
              {
                _point.PointPosition.X = CoordFragment.EastInput.EditComponent.Value;
                _point.PointPosition.Y = CoordFragment.NorthInput.EditComponent.Value;
              }
              else
              {
                _point.PointPosition.X = CoordFragment.NorthInput.EditComponent.Value;
                _point.PointPosition.Y = CoordFragment.EastInput.EditComponent.Value;
              }
              _point.PointPosition.Z.Value = CoordFragment.ElevationInput.EditComponent.Value;
              _point.PointPosition.Z.IsValue = true;
              _point.PointType = TPointType.ptSingle;
              // The new point is stored as a fixed single point that carries both the local XYZ
              // and the GPS position.
              _point.PointFlags = TTopoPointFlags.FFixedPoint;

              _point.GPSData = true;
              _point.PointGPSPosition.Latitude = GpsFragment.latitudeInput.EditComponent.Value;
              _point.PointGPSPosition.Longitude = GpsFragment.longitudeInput.EditComponent.Value;
              _point.PointGPSPosition.Height = GpsFragment.heightInput.EditComponent.Value;

              _point.SaveWithSound(SurveyDocument.Database);

              // Inserting at index 0 places the new point at the front of the survey list.
              SurveyDocument.Survey.TopoPoints.Insert(0, _point);
            }
          }
          // Name takes the GPS page's point name and Address takes the coordinate page's point
          // name; the two can differ.
          PointData.Name = GpsFragment.topoPointInput.EditComponent.Text;
          PointData.GpsPosition.Latitude = GpsFragment.latitudeInput.EditComponent.Value;
          PointData.GpsPosition.Longitude = GpsFragment.longitudeInput.EditComponent.Value;
          PointData.GpsPosition.Height = GpsFragment.heightInput.EditComponent.Value;

          PointData.Address = CoordFragment.TopoPointInput.EditComponent.Text;
          if (SurveyDocument.LineStore.CoordinateOptions.CoordOrderXY)
          {
            PointData.CartesianPosition.X = CoordFragment.EastInput.EditComponent.Value;
            PointData.CartesianPosition.Y = CoordFragment.NorthInput.EditComponent.Value;
            
          }
          else
          {
            PointData.CartesianPosition.X = CoordFragment.NorthInput.EditComponent.Value;
            PointData.CartesianPosition.Y = CoordFragment.EastInput.EditComponent.Value;
          }
          // Elevation counts as set only when its text is not empty, but the numeric value is
          // stored in every case.
          PointData.CartesianPosition.Z.IsValue = CoordFragment.ElevationInput.EditComponent.Text != "";
          PointData.CartesianPosition.Z.Value = CoordFragment.ElevationInput.EditComponent.Value;

          Intent _data = new Intent();
          // The caller receives the echoed index and the filled record with Result.Ok.
          _data.PutExtra(PARAM_LS_INDEX, xIndex);
          _data.PutExtra(PARAM_LS_OBJ, PointData);
          SetResult(Result.Ok, _data);
          Finish();
        }
      }
    }

    internal int CurrentPageIndex()
    {
      // The indicator's current page is the only source of the visible page index for both bar
      // handlers.
      return Indicator.CurrentPage;
    }
  }
}
