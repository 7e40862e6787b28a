/*
 * Edits one recorded field-book measurement (GPS, GPS distance-distance, GPS alignment-offset or
 * TPS) that is taken from the survey's temporary measure list. The measurement is shown as
 * swipeable tab pages, chosen by its type and, for TPS, by its measure mode. OnCreate loads the
 * measurement and a sketch panel, CreateBottomBar picks the page titles, and InitViewPager wires
 * up TabPageAdapter, which builds each page fragment once and stores it in this activity's fields
 * so that EntryCheck can later read its inputs. Pressing OK validates the point name, writes the
 * edits into the measurement and its linked topo point, saves both, and then either finishes or
 * asks whether an existing point may be taken over. The edited measurement goes back to the caller
 * through the temporary measure list, with the field-book index in the result intent.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Widget;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using Surveying;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace XPAD.Survey
{
  [Activity(Label = "dlgFieldBookMeas")]			
  public partial class FieldBookMeasActivity : BaseTabFormActivity, ToolBar.IOnBarListener
  {
    public const string PARAM_FIELDBOOK_INDEX = "_index";
		public const string PARAM_EDITPOINT_NAME = "_editPointName";

		internal const short ActionSaveMeasure = 1;
		internal const short ActionCancel = 2;
		/// <summary>
		/// Used as a request code: a result with this code carries GIS data, which OnActivityResult
		/// passes to the code page.
		/// </summary>
		internal const short ActionCheckPoint = 3;
    
    /// <summary>
    /// OnActivityResult compares incoming request codes with this value and, on an OK result,
    /// refills the sketch page.
    /// </summary>
    internal short SketchRequestCode;
    /// <summary>
    /// Localised tab titles chosen in CreateBottomBar. Its length is the adapter's page count, so
    /// it must be filled before InitViewPager attaches the adapter.
    /// </summary>
    string[] Pages;
    internal CommandLineInvoker Document;
    /// <summary>
    /// The measurement being edited, taken from the first slot of the temporary measure list. Its
    /// concrete type decides the title, the pages, the fragments and the write-back branch in
    /// EntryCheck.
    /// </summary>
    internal FieldbookBase CurrentMeasure;
    internal int LastIndex;
    /// <summary>
    /// Sketch panel created in OnCreate. Its callbacks pull point data, keyboard text and axis
    /// names from this activity, and it is saved under the point name on OK.
    /// </summary>
    internal PanelSketch Sketch;
    internal bool KeepOpen;
    /// <summary>
    /// Text editor reused for every keyboard request from the sketch. Its text is copied into the
    /// sketch when the keyboard activity returns OK.
    /// </summary>
    TextEdit m_TextEdit;
    /// <summary>
    /// Set to false in OnCreate and passed to FinishBottomButton as a_ChangePointSettings, so
    /// layer, colour, symbol and size of the topo point are only overwritten while this is true.
    /// </summary>
    internal bool ApplySymbolStyle;
    internal short DefaultLayer;
    internal int FieldbookIndex;

    /// <summary>
    /// Symbol settings read from the app's point symbol defaults in OnCreate. They are only passed
    /// on to FinishBottomButton.
    /// </summary>
    internal int SymbolCode;
    internal short SymbolIndex;
    internal float SymbolSize;
    /// <summary>
    /// Page fragments stay null until TabPageAdapter first builds them. EntryCheck, GetPointData
    /// and OnDestroy test them for null, because a page the user never reached may not exist.
    /// </summary>
    internal FieldBookMeas_PointPageFragment PointPage;
    internal FieldBookMeas_CodePageFragment CodePage;
    internal FieldBookMeas_SketchPageFragment SketchPage;
    internal FieldBookMeas_PointPageFragment SecondPointPage;
    internal FieldBookMeas_GPSQualityPageFragment GpsQualityPage;
    internal FieldBookMeas_GPSDistDistPageFragment GpsDistancePage;
    internal FieldBookMeas_GPSAlignOffPageFragment GpsAlignOffsetPage;
    internal FieldBookMeas_TPSPageFragment TpsPage;
    internal FieldBookMeas_PointPageFragment ThirdPointPage;
    internal FieldBookMeas_TPSOffsetPageFragment TpsOffsetPage;
    internal FieldBookMeas_TPSF1F2PageFragment TpsF1F2Page;
    internal FieldBookMeas_TPSDistPageFragment TpsDistancePage;
    /// <summary>
    /// Localised strings loaded in OnCreate and indexed with the CConst string constants.
    /// </summary>
    internal string[] Strings;

    #region activity basis

    public FieldBookMeasActivity()
			: base(AppBarOptions.None) { }
		 
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// Must be loaded before CreateBottomBar, which indexes it for the title and tab names.
			Strings = MIRITIA.LanguageManager.LoadStrings("MeasurementPages");
      SetContentView(Resource.Layout.tabpage);
			Document = MainActivity.AppActivity.Document;
			// The field-book index arrives under the layer parameter key, defaulting to
			// TLayer.DefaultLayer, and is echoed back unchanged in the OK result intent.
			FieldbookIndex = Intent.GetIntExtra(AConst.PARAM_LAYER, TLayer.DefaultLayer);
			// The temporary measure list is the hand-off channel from the caller. Slot 0 is taken
			// and the list cleared, and on OK the edited measurement is put back as its only
			// entry.
			CurrentMeasure = Document.Survey.GetTmpMeasureObj(0);
			Document.Survey.ClearTmpMeasureList();
			KeepOpen = Intent.GetBooleanExtra(AConst.PARAM_FINISHED, false);
			// PanelView für Skizzenverwendung generieren
      Sketch = new PanelSketch(this);
      // The sketch calls back for a text block of point data, for free text typed on the keyboard
      // activity, and for the names of the coordinate axes.
      Sketch.OnGetPointData += GetPointData;
      Sketch.OnGetTextKeyboard += GetTextWithKeyBoard;
      Sketch.OnGetCoordsName += GetCoordsName;
		  Sketch.CreateSketchWithFooter = MainActivity.AppActivity.AppSettings.CreateSketchWithFooter;
			ApplySymbolStyle = false;
			SymbolCode = MainActivity.AppActivity.TPointSymbol.Default;
			SymbolIndex = MainActivity.AppActivity.TPointSymbol.Color;
			SymbolSize = MainActivity.AppActivity.TPointSymbol.Size;
      DefaultLayer = EntityLayer.DefaultColor;
      // Without a handed-over measurement there is nothing to edit, so the activity closes before
      // building any UI. CreateBottomBar and the adapter both depend on CurrentMeasure being set.
      if (CurrentMeasure == null)
        Finish();
      else
      {
        CreateBottomBar();
      }
		} // protected override void OnCreate(Bundle bundle)


    /// <summary>
    /// Releases the sketch and every page fragment that was actually created. m_TextEdit is also
    /// set back to null after disposal.
    /// </summary>
    protected override void OnDestroy()
		{
      if (Sketch != null)
        Sketch.Dispose();
	    base.OnDestroy();		
      if (PointPage != null)
        PointPage.Dispose();
      if (CodePage != null)
        CodePage.Dispose();
      if (SketchPage != null)
        SketchPage.Dispose();
      if (SecondPointPage != null)
        SecondPointPage.Dispose();
      if (GpsQualityPage != null)
        GpsQualityPage.Dispose();
      if (GpsDistancePage != null)
        GpsDistancePage.Dispose();
      if (GpsAlignOffsetPage != null)
        GpsAlignOffsetPage.Dispose();
      if (TpsPage != null)
        TpsPage.Dispose();
      if (ThirdPointPage != null)
        ThirdPointPage.Dispose();
      if (TpsOffsetPage != null)
        TpsOffsetPage.Dispose();
      if (TpsF1F2Page != null)
        TpsF1F2Page.Dispose();
      if (TpsDistancePage != null)
        TpsDistancePage.Dispose();
      if (m_TextEdit != null)
      {
        m_TextEdit.Dispose();
        m_TextEdit = null;
      }
    } // protected override void OnDestroy()


    /// <summary>
    /// Adds Back, OK and a spacer to the bottom bar; their positions 0, 1 and 2 are what
    /// OnBarItemClicked switches on. It then sets the title and the tab names for the measurement's
    /// type. Tab counts are 5 for GPS, 4 for distance-distance, 4 for alignment-offset, 5 for TPS
    /// Standard or OnlyHA, and 6 for the other TPS modes.
    /// </summary>
    void CreateBottomBar()
    {
      BottomBar.AddButton(BottomBarButton.Back);
      BottomBar.AddButton(BottomBarButton.OK);
      BottomBar.AddButton(BottomBarButton.Space);

      // Without this registration, OnBarItemClicked would not receive the bottom bar's clicks.
      BottomBar.RegisterBarListener(this);
      if (CurrentMeasure is FieldbookMeasureGPS)
      {
        AppBar.Title = Strings[CConst.c_PointMeasure] + " " + (CurrentMeasure as FieldbookMeasureGPS).PointName + MIRITIA.Core.Common.CRCR; //GPS-Messung
        Pages = new string[5] { Strings[CConst.c_Point], Strings[CConst.c_Code], Strings[CConst.c_Sketch], Strings[CConst.c_GPSQuality], Strings[GPSSettingWithPara] };
      }
      else if (CurrentMeasure is FieldbookMeasureGPSDistDist)
      {
        AppBar.Title = Strings[CConst.c_DistDist] + " " + (CurrentMeasure as FieldbookMeasureGPSDistDist).PointName + MIRITIA.Core.Common.CRCR; //Distanz-Distanz-Einschnitt
        Pages = new string[4] { Strings[CConst.c_Point], Strings[CConst.c_GPS], Strings[CConst.c_Code], Strings[CConst.c_Sketch] };
      }
      else if (CurrentMeasure is FieldbookMeasureGPSAlignOffset)
      {
        AppBar.Title = Strings[CConst.c_AlignMeasure] + " " + (CurrentMeasure as FieldbookMeasureGPSAlignOffset).PointName + MIRITIA.Core.Common.CRCR; //Ausrichtungsmessung
        Pages = new string[4] { Strings[CConst.c_Point], Strings[CConst.c_Code], Strings[CConst.c_Sketch], Strings[GPSSettingLeft] };
      }
      else if (CurrentMeasure is FieldbookMeasureTPS)
      {
        AppBar.Title = Strings[CConst.c_TPSMeasure] + " " + (CurrentMeasure as FieldbookMeasureTPS).PointName + MIRITIA.Core.Common.CRCR; //TPS-Messung
        // For TPS measurements the set of pages also depends on the measure mode, and the
        // adapter's factories branch on the same modes.
        TPSMeasureMode tpsMode = (CurrentMeasure as FieldbookMeasureTPS).MeasureMode;
        if ((tpsMode == TPSMeasureMode.Standard) || (tpsMode == TPSMeasureMode.OnlyHA))
          Pages = new string[5] { Strings[CConst.c_Point], Strings[CConst.c_Code], Strings[CConst.c_Sketch], Strings[CConst.c_TPSMeasure], Strings[CConst.c_SurveyPoint] };
        else if (tpsMode == TPSMeasureMode.OffsetHA)
          Pages = new string[6] { Strings[CConst.c_Point], Strings[CConst.c_Code], Strings[CConst.c_Sketch], Strings[CConst.c_TPSMeasure], Strings[TPSOffsetPoint1H_A], Strings[SurveyPointH_A] };
        else if (tpsMode == TPSMeasureMode.OffsetVA)
          Pages = new string[6] { Strings[CConst.c_Point], Strings[CConst.c_Code], Strings[CConst.c_Sketch], Strings[CConst.c_TPSMeasure], Strings[TPSOffsetPointV_A], Strings[SurveyPointV_A] };
        else if (tpsMode == TPSMeasureMode.F1F2)
          Pages = new string[6] { Strings[CConst.c_Point], Strings[CConst.c_Code], Strings[CConst.c_Sketch], Strings[F1], Strings[F2], Strings[SurveyPointH_V] };
        else if (tpsMode == TPSMeasureMode.OffsetDistance)
          Pages = new string[6] { Strings[CConst.c_Point], Strings[CConst.c_Code], Strings[CConst.c_Sketch], Strings[CConst.c_TPSMeasure], Strings[CConst.c_SurveyPoint], Strings[TPSOffset] };
      }
      // Runs last, because the adapter's Count reads Pages.
      InitViewPager();
    }


    /// <summary>
    /// Connects the tab pager, its adapter and the title indicator. The pager is cast to
    /// AdvanceViewPager to switch swiping on, and the indicator gets its tab titles from
    /// TabPageAdapter.GetTitle.
    /// </summary>
    void InitViewPager()
		{
			PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
      PageControl = (ViewPager)FindViewById(Resource.Id.tpgTabpage);
			PageControl.Adapter = PageAdapter;
			((AdvanceViewPager)PageControl).PagerEnabled = true;
			Indicator = (PageIndicator)FindViewById(Resource.Id.tpiIndicator);
			Indicator.SetViewPager(PageControl);
			((TabPageIndicator)Indicator).Visibility = ViewStates.Visible;
		}


    /// <summary>
    /// Copies the edited values onto the topo point stored under a_PointID and saves it; an ID of 0
    /// or an unknown ID changes nothing. The type is matched by comparing with the EntityType of a
    /// freshly built instance. For GPS, the height correction is added to the GPS height and, if
    /// set, to Z. For TPS, the GPS height is corrected only when the point holds GPS data, and the
    /// position is replaced by a_RefPos. Other types only get name, code and description.
    /// </summary>
    void FinishBottomButton(int a_EntityType, uint a_PointID, string a_Name, string a_PointCode, string a_Desc, XYZPoint a_RefPos, double a_CorVal, bool a_ChangePointSettings, int a_PointSymbol, short a_PointColor, short a_PointSymbol1, float a_SymbolSize1)
    {
      if (a_PointID > 0)
      {
        TTopoPoint pt;
        if (Document.Survey.FindPointByID(a_PointID, out pt) >= 0)
        {
          if (a_EntityType == new FieldbookMeasureGPS().EntityType())
          {
            // Example: recorded antenna 1.80 and entered 2.00 give a_CorVal = -0.20, so a GPS
            // height of 312.50 becomes 312.30.
            pt.PointGPSPosition.Height = pt.PointGPSPosition.Height + a_CorVal;
            if (pt.PointPosition.Z.IsValue)
              pt.PointPosition.Z.Value = pt.PointPosition.Z.Value + a_CorVal;
          }
          else if (a_EntityType == new FieldbookMeasureTPS().EntityType())
          {
            if (pt.GPSData)
              pt.PointGPSPosition.Height = pt.PointGPSPosition.Height + a_CorVal;
            // For TPS, a_RefPos is the position that EntryCheck has just recalculated with
            // CalcCoordinate.
            pt.PointPosition = a_RefPos;
          }
          pt.PointName = a_Name;
          pt.PointCode = a_PointCode;
          pt.PointDesc = a_Desc;
          if (a_ChangePointSettings)
          {
            pt.LayerIndex = a_PointSymbol;
            pt.ColorIndex = a_PointColor;
            pt.PointSymbol = a_PointSymbol1;
            pt.SymbolSize = a_SymbolSize1;
          }
          pt.Save(Document.Database);
        }
      }
    }


    /// <summary>
    /// Returns false after showing a warning when the point name is invalid or belongs to another
    /// point and reuse is not allowed. When reuse is allowed it returns true and sets a_NextAlert,
    /// so the caller asks before taking over that point. On a true result the edits have already
    /// been written to the measurement, the topo point, the field book and the sketch.
    /// </summary>
    bool EntryCheck(out bool a_NextAlert)
		{
      bool result = true;
      a_NextAlert = false;
      string strName = "";
      string strPointName = "";
			double dCorrVal = 0.0;
			// Placeholder ID, replaced below by the measurement's own point ID for each of the
			// four handled types.
			uint pointID = 100000;
			TTopoPoint pt = null;
      
      // The name and ID are read only when both the point page and the code page exist. Otherwise
      // strPointName stays empty when it is checked.
      if (PointPage != null)
      {
        if (CodePage != null)
        {
          result = true;
          strPointName = PointPage.NameInput.EditComponent.Text;
          if (CurrentMeasure is FieldbookMeasureGPS)
            pointID = (CurrentMeasure as FieldbookMeasureGPS).PointID;
          else if (CurrentMeasure is FieldbookMeasureTPS)
            pointID = (CurrentMeasure as FieldbookMeasureTPS).PointID;
          else if (CurrentMeasure is FieldbookMeasureGPSDistDist)
            pointID = (CurrentMeasure as FieldbookMeasureGPSDistDist).PointID;
          else if (CurrentMeasure is FieldbookMeasureGPSAlignOffset)
            pointID = (CurrentMeasure as FieldbookMeasureGPSAlignOffset).PointID;
        }
      }

      if (result)
			{
				if (!MIRITIA.Core.Common.ValidNameExt(strPointName.Trim()))
				{
          result = false;
          MIRITIA.Messages.MessageWarningOK(this, Strings[CConst.c_Warning], Strings[CConst.c_InvalidPointName]);
          // Jumps back to the first tab and focuses the name field, so the user lands on the bad
          // input.
          Indicator.SetCurrentItem(0);
          if (PointPage != null)
            PointPage.NameInput.EditComponent.RequestFocus();
        }
				else if (Document.Survey.FindPointByName(strPointName.Trim(), true, false, out pt) == true)
				{
          // A found point whose DataFlags equals the measurement's point ID is the point itself,
          // so keeping its current name passes.
          if (pt.DataFlags == pointID)
            result = true;
          else if ((Document.SurveyConfig.Options & CConst.cm_PointnamesAllways) == CConst.cm_PointnamesAllways)
          {
            result = true;
            a_NextAlert = true;
          }
          else
          {
            // The name is taken by another point and reuse is not allowed, so it is rejected.
            result = false;
            MIRITIA.Messages.MessageWarningOK(this, Strings[CConst.c_Warning], Strings[CConst.c_InvalidPointName] + MIRITIA.Core.Common.CRCR + Strings[CConst.c_WarningPointname]);
            Indicator.SetCurrentItem(0);
            if (PointPage != null)
              PointPage.NameInput.EditComponent.RequestFocus();
          }
        }
      }

      if (result)
			{
				if (CurrentMeasure is FieldbookMeasureGPS)
				{	
					strName = (CurrentMeasure as FieldbookMeasureGPS).PointName;
					pointID = (CurrentMeasure as FieldbookMeasureGPS).PointID;
					// The correction is old antenna height minus new height, and it must be taken
					// before RoverAntennaHeight is overwritten below. Example: 1.80 recorded and
					// 2.00 entered give -0.20, so Z and the GPS height drop by 0.20.
					dCorrVal = (CurrentMeasure as FieldbookMeasureGPS).RoverAntennaHeight - ((DoubleEdit)PointPage.HeightInput.EditComponent).Value;
					if ((CurrentMeasure as FieldbookMeasureGPS).PointPos.Z.IsValue)
						(CurrentMeasure as FieldbookMeasureGPS).PointPos.Z.Value = (CurrentMeasure as FieldbookMeasureGPS).PointPos.Z.Value + dCorrVal;
					(CurrentMeasure as FieldbookMeasureGPS).PointGPSPos.Height = (CurrentMeasure as FieldbookMeasureGPS).PointGPSPos.Height + dCorrVal;
          (CurrentMeasure as FieldbookMeasureGPS).PointName = strPointName;
          (CurrentMeasure as FieldbookMeasureGPS).PointCode = CodePage.codesPanel.EditComponent.Text;
					(CurrentMeasure as FieldbookMeasureGPS).PointDesc = CodePage.textPanel.EditComponent.Text;
					(CurrentMeasure as FieldbookMeasureGPS).RoverAntennaHeight = (float)((DoubleEdit)PointPage.HeightInput.EditComponent).Value;
					// Updates the linked topo point before the measurement itself is saved. Both
					// get the same name, code and description.
					FinishBottomButton(CurrentMeasure.EntityType(), pointID, strPointName, (CurrentMeasure as FieldbookMeasureGPS).PointCode,
						(CurrentMeasure as FieldbookMeasureGPS).PointDesc, (CurrentMeasure as FieldbookMeasureGPS).PointPos, dCorrVal, ApplySymbolStyle, SymbolCode, 
            DefaultLayer, SymbolIndex, SymbolSize);
					(CurrentMeasure as FieldbookMeasureGPS).Save(Document.Database);
				}
				else if (CurrentMeasure is FieldbookMeasureGPSDistDist)
				{
					// Distance-distance and alignment-offset measurements have no height input
					// here, so dCorrVal stays 0.0 for them.
					strName = (CurrentMeasure as FieldbookMeasureGPSDistDist).PointName;
					pointID = (CurrentMeasure as FieldbookMeasureGPSDistDist).PointID;
					(CurrentMeasure as FieldbookMeasureGPSDistDist).PointName = strPointName;
          (CurrentMeasure as FieldbookMeasureGPSDistDist).PointCode = CodePage.codesPanel.EditComponent.Text;
					(CurrentMeasure as FieldbookMeasureGPSDistDist).PointDesc = CodePage.textPanel.EditComponent.Text;
					FinishBottomButton(CurrentMeasure.EntityType(), pointID, strPointName, (CurrentMeasure as FieldbookMeasureGPSDistDist).PointCode,
						(CurrentMeasure as FieldbookMeasureGPSDistDist).PointDesc, (CurrentMeasure as FieldbookMeasureGPSDistDist).PointPos, dCorrVal, ApplySymbolStyle, SymbolCode, 
            DefaultLayer, SymbolIndex, SymbolSize);
					(CurrentMeasure as FieldbookMeasureGPSDistDist).Save(Document.Database);
				}
				else if (CurrentMeasure is FieldbookMeasureGPSAlignOffset)
				{
					strName = (CurrentMeasure as FieldbookMeasureGPSAlignOffset).PointName;
					pointID = (CurrentMeasure as FieldbookMeasureGPSAlignOffset).PointID;
					(CurrentMeasure as FieldbookMeasureGPSAlignOffset).PointName = strPointName;
          (CurrentMeasure as FieldbookMeasureGPSAlignOffset).PointCode = CodePage.codesPanel.EditComponent.Text;
					(CurrentMeasure as FieldbookMeasureGPSAlignOffset).PointDesc = CodePage.textPanel.EditComponent.Text;
					FinishBottomButton(CurrentMeasure.EntityType(), pointID, strPointName, (CurrentMeasure as FieldbookMeasureGPSAlignOffset).PointCode,
						(CurrentMeasure as FieldbookMeasureGPSAlignOffset).PointDesc, (CurrentMeasure as FieldbookMeasureGPSAlignOffset).PointPos, dCorrVal, ApplySymbolStyle, SymbolCode, 
            DefaultLayer, SymbolIndex, SymbolSize);
					(CurrentMeasure as FieldbookMeasureGPSAlignOffset).Save(Document.Database);
				}
				else if (CurrentMeasure is FieldbookMeasureTPS)
				{
					strName = (CurrentMeasure as FieldbookMeasureTPS).PointName;
					pointID = (CurrentMeasure as FieldbookMeasureTPS).PointID;
					// Same correction as for GPS, but with the prism height. Example: prism 1.30
					// recorded and 1.50 entered give -0.20.
					dCorrVal = (CurrentMeasure as FieldbookMeasureTPS).PrismHeight - ((DoubleEdit)PointPage.HeightInput.EditComponent).Value;
					if ((CurrentMeasure as FieldbookMeasureTPS).PointPos.Z.IsValue)
						(CurrentMeasure as FieldbookMeasureTPS).PointPos.Z.Value = (CurrentMeasure as FieldbookMeasureTPS).PointPos.Z.Value + dCorrVal;
					(CurrentMeasure as FieldbookMeasureTPS).PointName = strPointName;
					(CurrentMeasure as FieldbookMeasureTPS).PointCode = CodePage.codesPanel.EditComponent.Text;
          (CurrentMeasure as FieldbookMeasureTPS).PointDesc = CodePage.textPanel.EditComponent.Text;
					(CurrentMeasure as FieldbookMeasureTPS).PrismHeight = (float)((DoubleEdit)PointPage.HeightInput.EditComponent).Value;
					// Only the offset-distance mode has these inputs, and they are read only if
					// the user opened that page.
					if (((CurrentMeasure as FieldbookMeasureTPS).MeasureMode == TPSMeasureMode.OffsetDistance) && (TpsDistancePage != null))
					{
						// The direction buttons give the sign: right and up are stored positive,
						// left and down negative. For example, 1.5 to the left is stored as -1.5.
						if (TpsDistancePage.leftRightDistanceInput.LeftRightButton.RightDirection)
							(CurrentMeasure as FieldbookMeasureTPS).OffsetDistance = ((DoubleEdit)TpsDistancePage.leftRightDistanceInput.EditComponent).Value;
						else
							(CurrentMeasure as FieldbookMeasureTPS).OffsetDistance = -((DoubleEdit)TpsDistancePage.leftRightDistanceInput.EditComponent).Value;
						if (TpsDistancePage.leftRightOffsetInput.LeftRightButton.RightDirection)
							(CurrentMeasure as FieldbookMeasureTPS).OffsetOffset = ((DoubleEdit)TpsDistancePage.leftRightOffsetInput.EditComponent).Value;
						else
							(CurrentMeasure as FieldbookMeasureTPS).OffsetOffset = -((DoubleEdit)TpsDistancePage.leftRightOffsetInput.EditComponent).Value;
						if (TpsDistancePage.upDownInput.UpDownButton.UpDirection)
							(CurrentMeasure as FieldbookMeasureTPS).OffsetVertical = ((DoubleEdit)TpsDistancePage.upDownInput.EditComponent).Value;
						else
							(CurrentMeasure as FieldbookMeasureTPS).OffsetVertical = -((DoubleEdit)TpsDistancePage.upDownInput.EditComponent).Value;
					}
					// Recalculates PointPos from the edited prism height and offsets, using the
					// survey's average elevation and scale factor. This happens before
					// FinishBottomButton copies PointPos onto the topo point.
					bool bCalc = (CurrentMeasure as FieldbookMeasureTPS).CalcCoordinate(Document.SurveyConfig.AverageElevation, Document.SurveyConfig.ScaleFactor);
					FinishBottomButton(CurrentMeasure.EntityType(), pointID, strPointName, (CurrentMeasure as FieldbookMeasureTPS).PointCode,
						(CurrentMeasure as FieldbookMeasureTPS).PointDesc, (CurrentMeasure as FieldbookMeasureTPS).PointPos, dCorrVal, ApplySymbolStyle, SymbolCode, 
            DefaultLayer, SymbolIndex, SymbolSize);
					(CurrentMeasure as FieldbookMeasureTPS).Save(Document.Database);
				}
				// A renamed point is renamed in the field-book entries that carry its ID as well.
				if (strName != strPointName)
				{
					Document.Survey.UpdateFieldBookPointName(pointID, strPointName);
				}
        // pt is only set when the name lookup found a point. If that point is a station, its
        // averaged position is recomputed.
        if (pt != null)
        {
          if (pt.PointType == TPointType.Station)
          {
            bool bResult = Document.Survey.CalcPointAverage(pt, false);
          }
        }

        // The sketch gets both the previous and the new point name.
        Sketch.SaveSketch(Document.FilePath, strName, strPointName);
			}
      return result;
		}


    /// <summary>
    /// Only Yes does anything; any other answer leaves the activity open with the edits EntryCheck
    /// already saved. The measurement is relinked to the existing point of that name, its
    /// field-book slot is replaced and saved, the old topo point is deleted, and averaging is
    /// started for the taken-over point.
    /// </summary>
    void AlertDialogButton(MIRITIA.Messages.DialogButton a_DlgButton)
    {
      if (a_DlgButton == MIRITIA.Messages.DialogButton.Yes)
      {
        TTopoPoint pt = null;
        // Remembers the measurement's previous point ID, so that the old point can be found and
        // deleted after relinking.
        uint pointID = 100000;
        string strName = PointPage.NameInput.EditComponent.Text;
        if (Document.Survey.FindPointByName(strName.Trim(), false, false, out pt) == true)
        {
          if (CurrentMeasure is FieldbookMeasureGPS)
          {
            pointID = (CurrentMeasure as FieldbookMeasureGPS).PointID;
            (CurrentMeasure as FieldbookMeasureGPS).PointID = pt.DataFlags;
          }
          else if (CurrentMeasure is FieldbookMeasureTPS)
          {
            pointID = (CurrentMeasure as FieldbookMeasureTPS).PointID;
            (CurrentMeasure as FieldbookMeasureTPS).PointID = pt.DataFlags;
          }
          else if (CurrentMeasure is FieldbookMeasureGPSDistDist)
          {
            pointID = (CurrentMeasure as FieldbookMeasureGPSDistDist).PointID;
            (CurrentMeasure as FieldbookMeasureGPSDistDist).PointID = pt.DataFlags;
          }
          else if (CurrentMeasure is FieldbookMeasureGPSAlignOffset)
          {
            pointID = (CurrentMeasure as FieldbookMeasureGPSAlignOffset).PointID;
            (CurrentMeasure as FieldbookMeasureGPSAlignOffset).PointID = pt.DataFlags;
          }
          // The measurement's own DataFlags locate its slot in the field book, and the edited
          // object replaces the entry there.
          int nIndex = Document.Survey.GetMeasureIndex(CurrentMeasure.DataFlags);
          Document.Survey.Fieldbook[nIndex] = (CadEntity)CurrentMeasure;
          Document.Survey.Fieldbook[nIndex].Save(Document.Database);
          TTopoPoint ttSearch;
          // ttSearch is the old point the measurement pointed to before relinking. It is removed
          // from both the database and the in-memory list.
          int nPosSearch = Document.Survey.FindPointByID(pointID, out ttSearch);
          if (ttSearch != null)
          {
            ttSearch.Delete(Document.Database);
            Document.Survey.TopoPoints.Remove(ttSearch);
          }
          if (pt != null)
          {
            bool bResult = Document.Survey.CalcPointAverage(pt, false);
            // Averaging runs in a separate activity. Its result comes back through
            // OnActivityResult with c_ActivatePointAverage.
            Avarage(pt);
          }
        }
      } //if (a_DlgButton == MIRITIA.Messages.DialogButton.OK)
    }


    /// <summary>
    /// Hands the point to PointAverageActivity through the temporary topo point list, clearing the
    /// list first so the point is its only entry. The request code routes the answer to the
    /// averaging branch of OnActivityResult.
    /// </summary>
    void Avarage(TTopoPoint a_Pt)
    {
      Intent IntActivityPage = new Intent(this, typeof(PointAverageActivity));
      Document.Survey.ClearTmpTopoPointList();
      Document.Survey.AddTmpTopoPointObj(a_Pt);
      this.StartActivityForResult(IntActivityPage, CConst.c_ActivatePointAverage);
 		}


    /// <summary>
    /// Copies the averaged position, the GPS flag and the GPS position onto the stored point with
    /// the same ID and saves it. A null point, or an ID with no stored point, changes nothing.
    /// </summary>
    void PointAveragePosition(TTopoPoint a_Pt)
    {
      if (a_Pt != null)
      {
        TTopoPoint tt = null;
        int nPos = Document.Survey.FindPointByID(a_Pt.DataFlags, out tt);
        if (tt != null)
        {
          tt.PointPosition = a_Pt.PointPosition;
          tt.GPSData = a_Pt.GPSData;
          tt.PointGPSPosition = a_Pt.PointGPSPosition;
          tt.Save(Document.Database);
        }
      }
    }


    /// <summary>
    /// Builds the text the sketch uses for the point. The fields are name, code, first and second
    /// coordinate and elevation, then date and time, each followed by the c_UnitNone separator.
    /// When the latitude input is shown, latitude, longitude and GPS height come last. Returns null
    /// if the point or code page does not exist yet.
    /// </summary>
    string GetPointData()
    {
      string str = null;

      if (PointPage.LatitudeInput.Visibility != ViewStates.Gone)
      {
        string[] strs = new string[] {
          PointPage.LatitudeInput.EditComponent.Text, CConst.c_UnitNone,
          PointPage.LongitudeInput.EditComponent.Text, CConst.c_UnitNone,
          PointPage.GpsHeightInput.EditComponent.Text };
        // When the latitude row is hidden, str stays null, and string.Concat treats the null as
        // empty in the final text.
        str = string.Concat(strs);
      }
      if ((PointPage != null) && (CodePage != null))
      {
        string[] strs1 = new string[] {
                PointPage.NameInput.EditComponent.Text, CConst.c_UnitNone,
                CodePage.codesPanel.EditComponent.Text, CConst.c_UnitNone,
                PointPage.FirstCoordInput.EditComponent.Text, CConst.c_UnitNone,
                PointPage.SecondCoordInput.EditComponent.Text, CConst.c_UnitNone,
                PointPage.ElevationInput.EditComponent.Text, CConst.c_UnitNone,
                PointPage.DateTimeInput.EditComponent.Text, CConst.c_UnitNone,
                str };
        return string.Concat(strs1);
      }
      return null;
    }
		

		/// <summary>
		/// Reuses one TextEdit, clearing any earlier text, and shows it in the keyboard activity
		/// under the sketch title. The result comes back in OnActivityResult with
		/// REQUEST_FIELDCODE_SETTINGS.
		/// </summary>
		void GetTextWithKeyBoard()
		{
			if (m_TextEdit == null)
				m_TextEdit = new TextEdit(this);
			else
				m_TextEdit.Text = "";
			BaseDlgKeyboardActivity.SetDlgKeyboard(Strings[CConst.c_Sketch], m_TextEdit);
      Intent intKeyboard = new Intent(this, typeof(BaseDlgKeyboardActivity));
      this.StartActivityForResult(intKeyboard, REQUEST_FIELDCODE_SETTINGS);
		}


		/// <summary>
		/// Gives the sketch the axis labels in the document's coordinate order. With CoordOrderXY
		/// the first axis is East and the second North; otherwise North comes first. The elevation
		/// label comes from ElevName either way.
		/// </summary>
		void	GetCoordsName(out string r_SPName, out string r_EName, out string r_ZName)
		{
      if (Document.LineStore.Coordinates.CoordOrderXY)
			{
				r_SPName = Document.LineStore.Coordinates.EastName;
				r_EName = Document.LineStore.Coordinates.NorthName;
			}
			else
			{
				r_SPName = Document.LineStore.Coordinates.NorthName;
				r_EName = Document.LineStore.Coordinates.EastName;
			}
      r_ZName = Document.LineStore.Coordinates.ElevName;
		}
    #endregion activity basis


    #region PanelEntryData

    /// <summary>
    /// Supplies the tab fragments. GetItem picks a factory by measurement type and TPS mode, and
    /// each factory builds a page only once and stores it in the activity's field. Later calls,
    /// EntryCheck and OnDestroy therefore see the same instance. A position with no page returns a
    /// new empty Fragment.
    /// </summary>
    public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
    {
      FieldBookMeasActivity m_Activity;

      public TabPageAdapter(FragmentManager fm, FieldBookMeasActivity activity) : base(fm) { m_Activity = activity; }
      

      Fragment CreateGPSFragment(int position)
      {
        Fragment fragment = null;
        switch (position)
        {
          // The point and code pages are shared fields, so every factory fills the same PointPage
          // and CodePage.
          case 0:
            if (m_Activity.PointPage == null)
              m_Activity.PointPage = new FieldBookMeas_PointPageFragment(m_Activity, false);
            fragment = m_Activity.PointPage;
            break;
          case 1:
            if (m_Activity.CodePage == null)
              m_Activity.CodePage = new FieldBookMeas_CodePageFragment(m_Activity);
            fragment = m_Activity.CodePage;
            break;
          case 2:
            if (m_Activity.SecondPointPage == null)
              m_Activity.SecondPointPage = new FieldBookMeas_PointPageFragment(m_Activity, true);
            fragment = m_Activity.SecondPointPage;
            break;
          case 3:
            if (m_Activity.GpsQualityPage == null)
              m_Activity.GpsQualityPage = new FieldBookMeas_GPSQualityPageFragment(m_Activity, m_Activity.CurrentMeasure as FieldbookMeasureGPS);
            fragment = m_Activity.GpsQualityPage;
            break;
          case 4:
            if (m_Activity.SketchPage == null)
              m_Activity.SketchPage = new FieldBookMeas_SketchPageFragment(m_Activity);
            fragment = m_Activity.SketchPage;
            break;
          default:
            fragment = new Fragment();
            break;
        }
        return fragment;
      }


      Fragment CreateDistDistFragment(int position)
      {
        Fragment fragment = null;
        switch (position)
        {
          case 0:
            if (m_Activity.PointPage == null)
              m_Activity.PointPage = new FieldBookMeas_PointPageFragment(m_Activity, false);
            fragment = m_Activity.PointPage;
            break;
          case 1:
            if (m_Activity.CodePage == null)
              m_Activity.CodePage = new FieldBookMeas_CodePageFragment(m_Activity);
            fragment = m_Activity.CodePage;
            break;
          case 2:
            if (m_Activity.GpsDistancePage == null)
              m_Activity.GpsDistancePage = new FieldBookMeas_GPSDistDistPageFragment(m_Activity, m_Activity.CurrentMeasure as FieldbookMeasureGPSDistDist);
            fragment = m_Activity.GpsDistancePage;
            break;
          case 3:
            if (m_Activity.SketchPage == null)
              m_Activity.SketchPage = new FieldBookMeas_SketchPageFragment(m_Activity);
            fragment = m_Activity.SketchPage;
            break;
          default:
            fragment = new Fragment();
            break;
        }
        return fragment;
      }


      Fragment CreateAlignOffsetFragment(int position)
      {
        Fragment fragment = null;
        switch (position)
        {
          case 0:
            if (m_Activity.PointPage == null)
              m_Activity.PointPage = new FieldBookMeas_PointPageFragment(m_Activity, false);
            fragment = m_Activity.PointPage;
            break;
          case 1:
            if (m_Activity.CodePage == null)
              m_Activity.CodePage = new FieldBookMeas_CodePageFragment(m_Activity);
            fragment = m_Activity.CodePage;
            break;
          case 2:
            if (m_Activity.GpsAlignOffsetPage == null)
              m_Activity.GpsAlignOffsetPage = new FieldBookMeas_GPSAlignOffPageFragment(m_Activity, (m_Activity.CurrentMeasure as FieldbookMeasureGPSAlignOffset));
            fragment = m_Activity.GpsAlignOffsetPage;
            break;
          case 3:
            if (m_Activity.SketchPage == null)
              m_Activity.SketchPage = new FieldBookMeas_SketchPageFragment(m_Activity);
            fragment = m_Activity.SketchPage;
            break;
          default:
            fragment = new Fragment();
            break;
        }
        return fragment;
      }

      Fragment CreateTPSStandardFragment(int position)
      {
        Fragment fragment = null;
        switch (position)
        {
          case 0:
            if (m_Activity.PointPage == null)
              m_Activity.PointPage = new FieldBookMeas_PointPageFragment(m_Activity, false);
            fragment = m_Activity.PointPage;
            break;
          case 1:
            if (m_Activity.CodePage == null)
              m_Activity.CodePage = new FieldBookMeas_CodePageFragment(m_Activity);
            fragment = m_Activity.CodePage;
            break;
          case 2:
            if (m_Activity.TpsPage == null)
              m_Activity.TpsPage = new FieldBookMeas_TPSPageFragment(m_Activity, m_Activity.CurrentMeasure as FieldbookMeasureTPS);
            fragment = m_Activity.TpsPage;
            break;
          case 3:
            if (m_Activity.ThirdPointPage == null)
              m_Activity.ThirdPointPage = new FieldBookMeas_PointPageFragment(m_Activity, true);
            fragment = m_Activity.ThirdPointPage;
            break;
          case 4:
            if (m_Activity.SketchPage == null)
              m_Activity.SketchPage = new FieldBookMeas_SketchPageFragment(m_Activity);
            fragment = m_Activity.SketchPage;
            break;
          default:
            fragment = new Fragment();
            break;
        }
        return fragment;
      }

      Fragment CreateTPSFragment(int position)
      {
        Fragment fragment = null;
        switch (position)
        {
          case 0:
            if (m_Activity.PointPage == null)
              m_Activity.PointPage = new FieldBookMeas_PointPageFragment(m_Activity, false);
            fragment = m_Activity.PointPage;
            break;
          case 1:
            if (m_Activity.CodePage == null)
              m_Activity.CodePage = new FieldBookMeas_CodePageFragment(m_Activity);
            fragment = m_Activity.CodePage;
            break;
          case 2:
            if (m_Activity.TpsPage == null)
              m_Activity.TpsPage = new FieldBookMeas_TPSPageFragment(m_Activity, m_Activity.CurrentMeasure as FieldbookMeasureTPS);
            fragment = m_Activity.TpsPage;
            break;
          case 3:
            // Position 3 holds the page for the TPS mode: offset for OffsetHA and OffsetVA, F1/F2
            // for F1F2, distance for OffsetDistance.
            if (((m_Activity.CurrentMeasure as FieldbookMeasureTPS).MeasureMode == TPSMeasureMode.OffsetHA) ||
              ((m_Activity.CurrentMeasure as FieldbookMeasureTPS).MeasureMode == TPSMeasureMode.OffsetVA))
            {
              if (m_Activity.TpsOffsetPage == null)
                m_Activity.TpsOffsetPage = new FieldBookMeas_TPSOffsetPageFragment(m_Activity, m_Activity.CurrentMeasure as FieldbookMeasureTPS);
              fragment = m_Activity.TpsOffsetPage;
            }
            else if ((m_Activity.CurrentMeasure as FieldbookMeasureTPS).MeasureMode == TPSMeasureMode.F1F2)
            {
              if (m_Activity.TpsF1F2Page == null)
                m_Activity.TpsF1F2Page = new FieldBookMeas_TPSF1F2PageFragment(m_Activity, m_Activity.CurrentMeasure as FieldbookMeasureTPS);
              fragment = m_Activity.TpsF1F2Page;
            }
            else if ((m_Activity.CurrentMeasure as FieldbookMeasureTPS).MeasureMode == TPSMeasureMode.OffsetDistance)
            {
              if (m_Activity.TpsDistancePage == null)
                m_Activity.TpsDistancePage = new FieldBookMeas_TPSDistPageFragment(m_Activity, m_Activity.CurrentMeasure as FieldbookMeasureTPS);
              fragment = m_Activity.TpsDistancePage;
            }
            else
              fragment = new Fragment();
            break;
          case 4:
            if (m_Activity.ThirdPointPage == null)
              m_Activity.ThirdPointPage = new FieldBookMeas_PointPageFragment(m_Activity, true);
            fragment = m_Activity.ThirdPointPage;
            break;
          case 5:
            if (m_Activity.SketchPage == null)
              m_Activity.SketchPage = new FieldBookMeas_SketchPageFragment(m_Activity);
            fragment = m_Activity.SketchPage;
            break;
          default:
            fragment = new Fragment();
            break;
        }
        return fragment;
      }



      /// <summary>
      /// Has to branch in the same way as CreateBottomBar, so that each title position gets a
      /// fragment. A TPS mode outside the handled ones gets empty fragments.
      /// </summary>
      public override Fragment GetItem(int position)
      {
        Fragment rsltFragment = null;

        if (m_Activity.CurrentMeasure is FieldbookMeasureGPS)
        {
          rsltFragment = CreateGPSFragment(position);
        } 
        else if (m_Activity.CurrentMeasure is FieldbookMeasureGPSDistDist)
        {
          rsltFragment = CreateDistDistFragment(position);
        }
        else if (m_Activity.CurrentMeasure is FieldbookMeasureGPSAlignOffset)
        {
          rsltFragment = CreateAlignOffsetFragment(position);
        }
        else if (m_Activity.CurrentMeasure is FieldbookMeasureTPS)
        {
          if (((m_Activity.CurrentMeasure as FieldbookMeasureTPS).MeasureMode == TPSMeasureMode.Standard) ||
            ((m_Activity.CurrentMeasure as FieldbookMeasureTPS).MeasureMode == TPSMeasureMode.OnlyHA))
          {
            rsltFragment = CreateTPSStandardFragment(position);
          }
          else if (((m_Activity.CurrentMeasure as FieldbookMeasureTPS).MeasureMode == TPSMeasureMode.OffsetHA) ||
            ((m_Activity.CurrentMeasure as FieldbookMeasureTPS).MeasureMode == TPSMeasureMode.OffsetVA) ||
            ((m_Activity.CurrentMeasure as FieldbookMeasureTPS).MeasureMode == TPSMeasureMode.F1F2) ||
            ((m_Activity.CurrentMeasure as FieldbookMeasureTPS).MeasureMode == TPSMeasureMode.OffsetDistance))
          {
            rsltFragment = CreateTPSFragment(position);
          }
          else
            rsltFragment = new Fragment();
        }
        else
          rsltFragment = new Fragment();

        return rsltFragment;
      }

      public override int Count
      {
        get
        {
          // The page count equals the number of titles that CreateBottomBar chose.
          return m_Activity.Pages.Length;
        }
      }

			public string GetTitle(int position)
			{
        // The modulo keeps the index inside the title array. Titles are shown in upper case.
        return m_Activity.Pages[position % m_Activity.Pages.Length].ToUpper();
			}

      /// <summary>
      /// Every tab is reported as visible.
      /// </summary>
      public bool IsVisible(int position)
      {
        return true;
      }
    }

    #endregion

    /// <summary>
    /// Handles the bottom bar buttons. Back (position 0) finishes with Result.FirstUser and saves
    /// nothing. OK (position 1) runs EntryCheck, and on success either asks about taking over an
    /// existing point or returns Result.Ok at once.
    /// </summary>
    public void OnBarItemClicked(ToolBar sender, int position)
    {
      if (sender == BottomBar)
      {
        switch (position)
        {
          case 0:
            SetResult(Result.FirstUser);
            Finish();
            break;
          case 1:
            bool bNextAlert = false;
            if (EntryCheck(out bNextAlert))
            {
              if (bNextAlert)
              {
                // The activity stays open here. AlertDialogButton handles Yes, and the activity
                // finishes later from the averaging branch of OnActivityResult.
                MIRITIA.Messages.MessageInformationYesNo(this, Strings[CConst.c_Warning], Strings[CConst.c_WarningPointname] + MIRITIA.Core.Common.CRCR + Strings[CConst.c_OverwritePoint], AlertDialogButton);
              }
              else
              {
                // The caller gets the field-book index in the intent and the edited measurement as
                // the only entry of the temporary measure list.
                Intent returnIntent = new Intent();
                returnIntent.PutExtra(AConst.PARAM_LAYER, FieldbookIndex);
                Document.Survey.ClearTmpMeasureList();
                Document.Survey.AddTmpMeasureObj(CurrentMeasure);
                SetResult(Result.Ok, returnIntent);
                Finish();
              }
            }
            break;
        }
      } //if (sender == BottomBar)
    } //public void OnBarItemClicked(ToolBar sender, int position)


    /// <summary>
    /// Routes results by request code: sketch refresh, GIS data for the code page, the result of
    /// point averaging, and keyboard text for the sketch.
    /// </summary>
    protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
    {
      base.OnActivityResult(requestCode, resultCode, data);
      if (requestCode == SketchRequestCode)
      {
        if (resultCode == Result.Ok)
        {
          if (SketchPage != null)
            SketchPage.FillData(false);
        } //  if (resultCode == Result.Ok)
      } //if (requestCode == SketchRequestCode)
      else if (requestCode == ActionCheckPoint)
      {
        if (resultCode == Result.Ok)
        {
          if (data != null)
          {
            string strResult = data.GetStringExtra(XPAD.GIS.dlgEditGISData.PARAM_GISDATA);
            if (CodePage != null)
              CodePage.SaveGisData(strResult);
          }
        } //if (resultCode == Result.Ok)
      } //else if (requestCode == ActionCheckPoint)
      else if (requestCode == CConst.c_ActivatePointAverage)
      {
        // Runs whatever result code averaging returned. It takes the point from the temporary
        // list, stores its position, and closes this activity with the same OK hand-off as a plain
        // save.
        TTopoPoint pt = Document.Survey.GetTmpTopoPointObj(0);
        Document.Survey.ClearTmpTopoPointList();
        PointAveragePosition(pt);
        Intent returnIntent = new Intent();
        returnIntent.PutExtra(AConst.PARAM_LAYER, FieldbookIndex);
        Document.Survey.ClearTmpMeasureList();
        Document.Survey.AddTmpMeasureObj(CurrentMeasure);
        SetResult(Result.Ok, returnIntent);
        Finish();
      } // else if (requestCode == CConst.c_ActivatePointAverage)
      else if (requestCode == REQUEST_FIELDCODE_SETTINGS)
      {
        if (resultCode == Result.Ok)
        {
          // The keyboard activity has written into m_TextEdit, which GetTextWithKeyBoard created
          // before starting it.
          Sketch.SetTextName = m_TextEdit.Text;
        }
      }
    } //protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
  }
}
