/*
 * Lets the user review and edit a measured point's name, code, description, antenna height, symbol
 * data and sketch, then returns the result to the calling activity. OnCreate takes the point from
 * the survey's temporary point list and empties that list, reads the intent extras, sets up the
 * sketch panel and the tab pages, and picks a pole type and antenna height. The nested adapter
 * creates each page fragment once and stores it on the activity, and the pages and the activity
 * share state through its internal fields. Pressing OK validates the point name. A name that is
 * already in use either shows a warning or opens a menu, and the menu callback carries on with the
 * save. StoreValueandExit writes the values onto the point, saves the sketch, puts the point back
 * as the only temporary point and finishes with Ok and an extras intent.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Survey
{
	[Activity(Label = "StorePoint")]
    public partial class StorePoint : BaseTabFormActivity, ToolBar.IOnBarListener,
                                                   ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Page positions that GetItem and OnPageSelected match against the pager's positions.
        /// </summary>
        const short c_iPOINTTOPOGRAPHY_PAGE = 0;
		const short c_iPOINTCODE_PAGE = 1;
        const short c_iPOINTSKETCH_PAGE = 2;
        internal const short PageFourIndex = 3;
		/// <summary>
		/// Bottom bar positions, which follow the order in which LoadTopBar adds the buttons: OK
		/// first, so it is at 0, and Back second, so it is at 1.
		/// </summary>
		const short c_iBARACTION_SAVE = 0;
		const short c_iBARACTION_EXIT = 1;

		/// <summary>
		/// Intent extra keys. OnCreate reads several of them from the starting intent, and
		/// StoreValueandExit writes them into the result intent.
		/// </summary>
		public const string PARAM_NEWMEASURE = "_newmeas";
		public const string PARAM_HANTENNA = "_hant";
		public const string PARAM_EDITHANTENNA = "_edithantenna";
		public const string PARAM_SHOWRESULTS = "_showres";
		public const string PARAM_POINTNAME = "_pname";
		public const string PARAM_POINTDESC = "_pdesc";
		public const string PARAM_POINTCODE = "_pcode";
		public const string PARAM_ADVCHECK = "_advchk";

		/// <summary>
		/// PARAM_CODEDATA is read as a string array into PreloadedEntries. The remaining keys carry
		/// the symbol values and the antenna edit value back in the result intent.
		/// </summary>
		public const string PARAM_CODEDATA = "_cddata";
		public const string PARAM_CODELAYER = "_cdlayer";
		public const string PARAM_CODESYMBOL = "_cdsymb";
        public const string PARAM_CODECOLOR = "_cdcolor";
        public const string PARAM_CODESYMBOLSIZE = "_cdsymbsz";
		public const string PARAM_EXTRESULT = "_extResult";

		#region TabPageAdapter
		
		/// <summary>
		/// Serves the pager's fragments. Each known page is built on first request and kept in the
		/// activity's FirstPage, SecondPage or ThirdPage field, so later requests and the
		/// activity's own code reach the same instance. Unknown positions get an empty Fragment.
		/// </summary>
		public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
		    StorePoint theStorePointActivity;
			
		    public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, StorePoint activity) : base(fm)
		    { 
                this.theStorePointActivity = activity;
            }

		    public override Android.Support.V4.App.Fragment GetItem(int position)
		    {
                Android.Support.V4.App.Fragment newItem = null;
                switch (position)
                {
                    case c_iPOINTTOPOGRAPHY_PAGE:
                        if (theStorePointActivity.FirstPage == null)
                        {
						    theStorePointActivity.FirstPage = new StorePoint_Page1Fragment(theStorePointActivity);					
					    } 
				
					    newItem = theStorePointActivity.FirstPage;
					    break;
				
					case c_iPOINTCODE_PAGE:
                        if (theStorePointActivity.SecondPage == null)
                        {
						    theStorePointActivity.SecondPage = new StorePoint_Page2Fragment(theStorePointActivity);					
					    } 
				
					    newItem = theStorePointActivity.SecondPage;
					    break;
					    
                    case c_iPOINTSKETCH_PAGE:
                        if (theStorePointActivity.ThirdPage == null)
                        {
                            // The rows are built before the third page is constructed so that it
                            // starts with filled ResultRows. BuildResultRows reads FirstPage's
                            // edit fields, so the first page must exist by now.
                            theStorePointActivity.BuildResultRows();
                            
						    theStorePointActivity.ThirdPage = new StorePoint_Page3Fragment(theStorePointActivity);					
					    } 
				
					    newItem = theStorePointActivity.ThirdPage;
					    break;
				    
				    default:
					    newItem = new Android.Support.V4.App.Fragment();
					    break;
				    }

				
				return newItem;
			}
			
			public override int Count
			{
				get
				{
		            // The page count comes from the title array: 3 when results are shown and 2
		            // otherwise. The sketch position (2) is therefore requested only in the first
		            // case.
		            return (theStorePointActivity.thePageNamesArray.Length);
		        }
			}

			public string GetTitle(int position)
			{
				// The modulo keeps the index inside the array. For example, with 2 titles,
				// position 3 maps to index 1.
				return(theStorePointActivity.thePageNamesArray[position % theStorePointActivity.thePageNamesArray.Length].ToUpper());
			}

            public bool IsVisible(int position)
            {
                return (true);
            }
		}

		#endregion
		
		#region Attributes
		private string[] thePageNamesArray = null;

		internal StorePoint_Page1Fragment FirstPage = null;

		internal StorePoint_Page2Fragment SecondPage = null;

		internal StorePoint_Page3Fragment ThirdPage = null;

		/// <summary>
		/// The point being stored, taken from the survey's temporary list in OnCreate. The code
		/// allows it to be null: the sketch then shows its point-name button, and StoreValueandExit
		/// skips writing onto it.
		/// </summary>
		internal TTopoPoint EditedPoint = null;

		internal CommandLineInvoker CurrentDocument = null;
		
		internal MIRITIA.Components.UI.PanelSketch Sketch = null;
		
		/// <summary>
		/// Set to true in OnCreate and cleared only when the user picks option 1 in the
		/// duplicate-name menu. It is returned under PARAM_NEWMEASURE.
		/// </summary>
		bool theNewMeasureFlag = false;

        /// <summary>
        /// Label/value rows for the results page. BuildResultRows clears and refills this list each
        /// time it runs.
        /// </summary>
        internal List<ConfigEntry> ResultRows = new List<ConfigEntry>();

        bool theShowResultsFlag = false;

		internal string PointNameValue = null;

    	internal string PointDescription = null;
    
    	internal string PointCodeText = null;

    	/// <summary>
    	/// The name the point arrived with, captured once so that SaveSketch can move the sketch
    	/// from the old name to the edited one.
    	/// </summary>
    	internal string OriginalPointName = null;

		/// <summary>
		/// When true, a duplicate point name opens a choice menu instead of a plain warning.
		/// </summary>
		bool theAdvCheckFlag = false;

        /// <summary>
        /// Code data passed in by the caller. BuildResultRows reads only its odd positions, as
        /// "label|flag|value" strings.
        /// </summary>
        internal string[] PreloadedEntries = null;

        private MIRITIA.Components.UI.TextEdit theMessageText_EditText = null;

        /// <summary>
        /// When true, StoreValueandExit copies the Symbol* fields onto the point and then resets
        /// this flag.
        /// </summary>
        internal bool WriteSymbolData = false;
        
        internal int SymbolLayer = 0;
        
        internal short SymbolIndex = 0;
        
        internal short SymbolColor = 0;
        
        internal float SymbolScale = 0;

        internal MIRITIA.Instruments.GPS.GPSReceiver GpsReceiver = null;

        internal MIRITIA.Instruments.TPS.TPSInstrument TotalStation = null;

        internal bool IsGpsMode = false;

        internal MIRITIA.Instruments.TPoleType PoleType;

        /// <summary>
        /// Base height for display. The antenna value typed on the first page is subtracted from
        /// it, and the difference is added to the displayed elevations.
        /// </summary>
        internal double AntennaHeight = 0.0d;

        internal string[] Strings = null;

        /// <summary>
        /// Request code that OnActivityResult matches to refresh the second page after a successful
        /// return.
        /// </summary>
        internal short ResultRequestCode = CODE_REQUESTCODELIST;

        public StorePoint()
            : base(AppBarOptions.None)
		{
		}
		
		protected override void OnCreate(Bundle savedInstanceState)
		{
            base.OnCreate(savedInstanceState);

            // The layout must be set before LoadTabControls looks up the pager and the indicator.
            SetContentView(Resource.Layout.survey_edit_point);

			CurrentDocument = MainActivity.AppActivity.Document;

            Strings = MIRITIA.LanguageManager.LoadStrings("StorePoint");

			// The point is read before the temporary list is cleared. StoreValueandExit later adds
			// it back so the caller can pick it up.
			EditedPoint = CurrentDocument.Survey.GetTmpTopoPointObj(0);

            CurrentDocument.Survey.ClearTmpTopoPointList();

            // GPS mode is driven by the PARAM_NEWMEASURE extra, while theNewMeasureFlag below is
            // always set to true regardless of that extra.
            IsGpsMode = Intent.GetBooleanExtra(PARAM_NEWMEASURE, false);
            
            theShowResultsFlag = Intent.GetBooleanExtra(PARAM_SHOWRESULTS, false);
            
		    PointNameValue = Intent.GetStringExtra(PARAM_POINTNAME);

		    OriginalPointName = PointNameValue;
    		
		    PointDescription = Intent.GetStringExtra(PARAM_POINTDESC);
		    
		    PointCodeText = Intent.GetStringExtra(PARAM_POINTCODE);

            theAdvCheckFlag = Intent.GetBooleanExtra(PARAM_ADVCHECK, false);
            
            PreloadedEntries = Intent.GetStringArrayExtra(PARAM_CODEDATA);

            theNewMeasureFlag = true;

            WriteSymbolData = false;

            SymbolLayer = 0;

            SymbolIndex = 0;

            SymbolColor = EntityLayer.DefaultColor;

            SymbolScale = 0;
			
			// The sketch panel asks this activity, through callbacks, for the point summary text,
			// a text keypad and the coordinate axis titles.
			Sketch = new MIRITIA.Components.UI.PanelSketch(this);
			Sketch.OnGetPointData += GetPointCoordText;
			Sketch.OnGetTextKeyboard += ShowKeypad;
            Sketch.OnGetCoordsName += GetCoordsTitle;
            Sketch.ShowPointNameButton = (EditedPoint == null);
            Sketch.CreateSketchWithFooter = MainActivity.AppActivity.AppSettings.CreateSketchWithFooter;

            // With results shown there are three tabs, and the results title goes last. Without
            // them there are two tabs, and the second takes that same title.
            if(theShowResultsFlag)
            {
                thePageNamesArray = new string[3];
			    thePageNamesArray[FIRST_PAGE] = Strings[28];
    			thePageNamesArray[SECOND_PAGE] = Strings[35];
    			thePageNamesArray[THIRD_PAGE] = Strings[36];
            }
            else
            {
                thePageNamesArray = new string[2];
			    thePageNamesArray[FIRST_PAGE] = Strings[28];
    			thePageNamesArray[SECOND_PAGE] = Strings[36];
		    }
		    
		    // The top bar, bottom bar and tabs are set up before the instruments are read, so the
		    // pages exist independently of the height choice below.
		    LoadTopBar();
            
		    LoadTabControls();
            
            //选择尺子经纬仪测量高仪器高度
		    GpsReceiver = MainActivity.AppActivity.Gps;

		    TotalStation = MainActivity.AppActivity.TpsInstrument;

            // In GPS mode the receiver's pole type and antenna height are used, falling back to
            // the total station's target height. If neither instrument exists, PoleType and
            // AntennaHeight keep their defaults. Outside GPS mode a plain pole (the instrument
            // profiles' default type) with zero height is used.
            if(IsGpsMode)
            {
                if(GpsReceiver != null)
                {
                    PoleType = GpsReceiver.GPSProfile.AntennaSettings.PoleType;
            	
				    AntennaHeight = GpsReceiver.GPSData.AntennaHeight;
                }
                else if(TotalStation != null)
                {
                    PoleType = MIRITIA.Instruments.TPoleType.Default;
            	
				    AntennaHeight = TotalStation.TPSProfile.TargetHeight;
                }
            }
            else
            {
                PoleType = MIRITIA.Instruments.TPoleType.Default;
		
				AntennaHeight = 0.0d;
            }

        }
		
		/// <summary>
		/// The sketch is disposed before the base teardown. The cached page fragments and the
		/// keypad edit box are disposed after it, and the keypad edit box reference is cleared.
		/// </summary>
		protected override void OnDestroy()
		{
			if (Sketch != null) Sketch.Dispose();
			
			base.OnDestroy();

            if (FirstPage != null) FirstPage.Dispose();
            
            if (SecondPage != null) SecondPage.Dispose();

            if (ThirdPage != null) ThirdPage.Dispose();
            
            if (theMessageText_EditText != null)
            {
                theMessageText_EditText.Dispose();
                theMessageText_EditText = null;
            }
		}

		/// <summary>
		/// The bar.
		/// </summary>
		private void LoadTopBar()
		{
            /// 置标题
			AppBar.Title = Strings[0];
			//置底部按钮
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.Option);
            // Registering the listener routes button clicks, by their position, to
            // OnBarItemClicked.
            BottomBar.RegisterBarListener(this);
        }

		/// <summary>
		/// Loads the tab controls.
		/// </summary>
		private void LoadTabControls()
		{
            // Swiping is disabled and the indicator is hidden, so pages change only through code
            // such as Indicator.SetCurrentItem. The listener set on the indicator still delivers
            // OnPageSelected.
            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);

            PageControl = FindViewById<AdvanceViewPager>(Resource.Id.viewpager);

            PageControl.Adapter = PageAdapter;
            ((AdvanceViewPager)PageControl).PagerEnabled = false;
        
            Indicator = FindViewById<TabPageIndicator>(Resource.Id.indicator);

            Indicator.SetViewPager(PageControl);

            ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);

            ((TabPageIndicator)Indicator).Visibility = ViewStates.Gone;
       }

		#endregion

		#region Bar Events
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only clicks on the bottom bar are handled. Clicks from any other toolbar are
            // ignored.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    // Button 1 (Back) finishes with Canceled and no result data. Only button 0
                    // (OK) validates and returns the edited values. Button 2 has no case, so
                    // clicking it does nothing.
                    case c_iBARACTION_EXIT:
                        SetResult(Result.Canceled);
                        Finish();
                        break;

                    case c_iBARACTION_SAVE:
                        // A false result means a warning was shown or the duplicate-name menu was
                        // opened. In the menu case the save continues from theCheckPointExist.
                        if( ValidateFields() == true )
                        {
						    StoreValueandExit();
                        }
                        break;
                }
            }
        }

		#endregion
		
		#region Activity Overrides
		
		protected override void OnResume()
		{
	    	base.OnResume();
		}

        /// <summary>
        /// Pause is forwarded to every page fragment that has been created.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            
            if (FirstPage != null) FirstPage.OnPause();
            
            if (SecondPage != null) SecondPage.OnPause();
            
            if (ThirdPage != null) ThirdPage.OnPause();
        }
        
		/// <summary>
		/// Handles two returns. A successful return with ResultRequestCode makes the second page
		/// reload its data with its photo flag set, and the method stops there. A successful return
		/// from the keypad copies the typed text into the sketch name. Canceled results change
		/// nothing.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if( requestCode == ResultRequestCode && resultCode == Result.Ok )
			{
				if( SecondPage != null )
				{
					SecondPage.photoRequested = true;
                    SecondPage.FillData();
				}
				return;
			}

            if (requestCode == SHOW_KEYPAD_300 && resultCode == Result.Ok)
            {
                // ShowKeypad creates or clears this edit box before starting the keypad, so it
                // holds the text the keypad left in it.
                this.Sketch.SetTextName = this.theMessageText_EditText.Text;
            }
		}

		/// <summary>
		/// The result rows are rebuilt only when the sketch page is selected and the first page has
		/// marked its results as changed. The flag is then cleared, so repeated visits without
		/// edits skip the rebuild. ThirdPage must already exist when that flag is set.
		/// </summary>
		public void OnPageSelected(int iPage)
		{
            if (iPage == c_iPOINTSKETCH_PAGE)
            {
                if ((FirstPage != null) && (FirstPage.UpdateResults == true))
                {
		    		BuildResultRows();

                    ThirdPage.UpdateResults();

                    FirstPage.UpdateResults = false;
                }
            }
		}
        
        public void OnPageScrolled(int p0, float p1, int p2)
        {
        }

        public void OnPageScrollStateChanged(int p0)
        {
        }

		#endregion

		/// <summary>
		/// Returns true only when the upper-cased, trimmed name passes Common.ValidNameExt and no
		/// point with that name is found. For example, " p12 " is checked as "P12".
		/// </summary>
		private bool ValidateFields() 
		{
            string sPointName = ((TextView)this.FirstPage.panelStoreCode.EditComponent).Text.ToUpper();
            TTopoPoint existPoint;
            bool bReturn = true;

            // On an invalid name the user is warned, sent back to the first tab, and the name
            // field gets focus.
            if (!Common.ValidNameExt(sPointName.Trim()))
            {
				bReturn = false;
                Messages.MessageWarningOK(this, Strings[25], Strings[26]);
                this.Indicator.SetCurrentItem(0);
                this.FirstPage.panelStoreCode.EditComponent.RequestFocus();
            }
            else if (CurrentDocument.Survey.FindPointByName(sPointName.Trim(), false, true, out existPoint)) 		    
    		{
                if (theAdvCheckFlag)
                {                    
                    // The next point name after the typed one is computed for the third menu
                    // option's label, and theCheckPointExist computes it again if that option is
                    // chosen.
                    string sNewPointName = CurrentDocument.NextPointNameAfter(sPointName);

                    List<QuickAction> theActions = new List<QuickAction>();

                    theActions.Add(new QuickAction(Strings[29], 0));
                    theActions.Add(new QuickAction(Strings[30], 1));
                    theActions.Add(new QuickAction(Strings[31]+" "+sNewPointName,2));
                    
                    Dialogs.DialogMenuList(this, Strings[9], theActions, false, true, (int)(this.Resources.GetDimension(Resource.Dimension.dialog_element_size_xtra_large)), theCheckPointExist);
                }
                else
                {
                    Messages.MessageWarningOK(this, Strings[32], Strings[33]);
                    this.Indicator.SetCurrentItem(0);
                    FirstPage.panelStoreCode.EditComponent.RequestFocus();
    			}

				// The method returns false in the menu case as well, so the OK handler does not
				// store anything. Storing then happens only through the menu callback.
				bReturn = false;
            }

            return bReturn;
        }

        /// <summary>
        /// Menu callback for a duplicate name. It re-reads the name field and looks the point up
        /// again. Choice 0 marks the existing point as deleted, saves it, removes its measure, then
        /// stores this point. Choice 1 stores with the new-measure flag cleared. Choice 2 renames
        /// this point to the next name and stores it. Any exception is caught and discarded, and
        /// the activity stays open.
        /// </summary>
        private void theCheckPointExist(int theItemSelected)
        {
            try
            {
                // Indices outside 0 to 2 do nothing.
                if ((theItemSelected >= 0) && (theItemSelected <= 2))
                {
                    string sPointName = ((TextView)this.FirstPage.panelStoreCode.EditComponent).Text.ToUpper();
                    TTopoPoint existPoint;

                    if (CurrentDocument.Survey.FindPointByName(sPointName, false, true, out existPoint))
                    {
                        switch (theItemSelected)
                        {
                            case 0:
                                existPoint.Deleted = true;
                                existPoint.Save(CurrentDocument.Session);
                                CurrentDocument.Survey.DeleteMeasure(existPoint);
                                StoreValueandExit();
                                break;

                            case 1:
                                theNewMeasureFlag = false;
                                StoreValueandExit();
                                break;

                            case 2:
                                string sNewPointName = CurrentDocument.NextPointNameAfter(sPointName);
                                ((TextView)this.FirstPage.panelStoreCode.EditComponent).Text = sNewPointName;
                                StoreValueandExit();
                                break;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// The name and code are upper-cased, and the description is kept as typed. When a point
        /// exists, these values and, if flagged, the symbol values are written onto it. Then the
        /// sketch is saved, the point is restored to the temporary list, the result extras are
        /// filled, and the activity finishes with Ok.
        /// </summary>
        private void StoreValueandExit()
		{
            this.PointNameValue = ((TextView)this.FirstPage.panelStoreCode.EditComponent).Text.ToUpper();
            this.PointCodeText = ((TextView)this.FirstPage.panelSurveyCodes.EditComponent).Text.ToUpper();
            this.PointDescription = ((TextView)this.FirstPage.panelMemo.EditComponent).Text;
            
            if (EditedPoint != null)
            {
                EditedPoint.PointName = PointNameValue;
                EditedPoint.PointCode = PointCodeText;
                EditedPoint.PointDesc = PointDescription;
                // The symbol flag is reset after the values are applied. The flag is later written
                // under PARAM_ADVCHECK, so it is false there whenever a point received symbol
                // data.
                if (this.WriteSymbolData)
                {
                    EditedPoint.LayerIndex = this.SymbolLayer;

                    EditedPoint.ColorIndex = this.SymbolColor;
                    
                    EditedPoint.PointSymbol = this.SymbolIndex;

                    EditedPoint.SymbolSize = this.SymbolScale;

		            WriteSymbolData = false;
		        }
            }

            // The sketch is saved under the document's path, keyed from the name the point arrived
            // with to the name just entered.
            Sketch.SaveSketch(CurrentDocument.FilePath, this.OriginalPointName, this.PointNameValue);

            Intent dataResult = new Intent();

            // After clearing and adding, the temporary list holds exactly this point, or a null
            // entry if no point was passed in.
            CurrentDocument.Survey.ClearTmpTopoPointList();
            
            CurrentDocument.Survey.AddTmpTopoPointObj(EditedPoint);

            dataResult.PutExtra(PARAM_NEWMEASURE, theNewMeasureFlag);
            dataResult.PutExtra(PARAM_POINTNAME, PointNameValue);
            dataResult.PutExtra(PARAM_POINTDESC, PointDescription);
            dataResult.PutExtra(PARAM_POINTCODE, PointCodeText);
            dataResult.PutExtra(PARAM_ADVCHECK, WriteSymbolData);
            dataResult.PutExtra(PARAM_CODECOLOR, SymbolLayer);
            dataResult.PutExtra(PARAM_CODESYMBOL, SymbolIndex);
            dataResult.PutExtra(PARAM_CODESYMBOLSIZE, SymbolScale);
            dataResult.PutExtra(PARAM_CODELAYER, SymbolColor);
			// Returns the antenna height exactly as typed on the first page, with no offset
			// applied.
			dataResult.PutExtra(PARAM_EXTRESULT, ((DoubleEdit)this.FirstPage.panelAntennaGps.EditComponent).Value);
            
			this.SetResult(Result.Ok, dataResult);
            
            Finish();		//返回给调用的Activity
		}

        /// <summary>
        /// Rebuilds the rows in this order: name, code, memo, a blank row, projected coordinates in
        /// the document's axis order, elevation only when Z has a value, GPS latitude, longitude
        /// and height, then the preloaded code rows. Heights get offset = AntennaHeight minus the
        /// typed antenna value. For example, 2.0 minus 1.8 gives 0.2, so Z = 100.0 is shown as
        /// 100.2.
        /// </summary>
        internal void BuildResultRows()
        {
            double antennaHeight = (AntennaHeight - ((DoubleEdit)FirstPage.panelAntennaGps.EditComponent).Value);

            this.ResultRows.Clear();

            this.ResultRows.Add(new ConfigEntry(Strings[6], true, ((TextView)this.FirstPage.panelStoreCode.EditComponent).Text.ToUpper()));

            this.ResultRows.Add(new ConfigEntry(Strings[5], true, ((TextView)this.FirstPage.panelSurveyCodes.EditComponent).Text.ToUpper()));

            this.ResultRows.Add(new ConfigEntry(Strings[7], true, ((TextView)this.FirstPage.panelMemo.EditComponent).Text));			            

            this.ResultRows.Add(new ConfigEntry());

            if (EditedPoint != null)
            {
                if (EditedPoint.XYZData == true)
                {
                    // CoordOrderXY puts the east value (X) first. Otherwise north (Y) comes first.
                    if (CurrentDocument.LineStore.CoordinateOptions.CoordOrderXY == true)
                    {
                        this.ResultRows.Add(new ConfigEntry(CurrentDocument.LineStore.CoordinateOptions.EastName, true,
                                       CurrentDocument.LineStore.FormatAngle(EditedPoint.PointPosition.X)));

                        this.ResultRows.Add(new ConfigEntry(CurrentDocument.LineStore.CoordinateOptions.NorthName, true,
                                       CurrentDocument.LineStore.FormatAngle(EditedPoint.PointPosition.Y)));
                           
                    }
                    else
                    {
                        this.ResultRows.Add(new ConfigEntry(CurrentDocument.LineStore.CoordinateOptions.NorthName, true,
                                       CurrentDocument.LineStore.FormatAngle(EditedPoint.PointPosition.Y)));
                        
                        this.ResultRows.Add(new ConfigEntry(CurrentDocument.LineStore.CoordinateOptions.EastName, true,
                                       CurrentDocument.LineStore.FormatAngle(EditedPoint.PointPosition.X)));
                    }

                    if (EditedPoint.PointPosition.Z.IsValue == true)
                    {
                        this.ResultRows.Add(new ConfigEntry(CurrentDocument.LineStore.CoordinateOptions.ElevName, true,
                                       CurrentDocument.LineStore.FormatHeight(EditedPoint.PointPosition.Z.Value + antennaHeight)));
                    }

                    this.ResultRows.Add(new ConfigEntry());
                }
            }
            
            if (EditedPoint != null)
            {
                if (EditedPoint.GPSData == true)
                {
                    this.ResultRows.Add(new ConfigEntry(Strings[3], true,
                                   CurrentDocument.LineStore.FormatCoordinate(EditedPoint.PointGPSPosition.Latitude, true)));
                    
                    this.ResultRows.Add(new ConfigEntry(Strings[2], true,
                                   CurrentDocument.LineStore.FormatCoordinate(EditedPoint.PointGPSPosition.Longitude, true)));
                    
                    this.ResultRows.Add(new ConfigEntry(Strings[4], true,
                                   CurrentDocument.LineStore.FormatHeight(EditedPoint.PointGPSPosition.Height + antennaHeight)));
                    
                    this.ResultRows.Add(new ConfigEntry());
                }
            }
            
            // The length must exceed 1 because the loop starts at index 1 and steps by 2. A
            // non-empty entry must split on '|' into at least three parts, and "Q" in the middle
            // part sets the row flag. For example, "Depth|Q|3.2" gives (Depth, true, 3.2). An
            // empty entry adds a blank row.
            if (PreloadedEntries != null && PreloadedEntries.Length > 1)
            {
                for (int nPos = 1; nPos < PreloadedEntries.Length; nPos += 2)
                {
                    if (PreloadedEntries[nPos].Length > 0)
                    {
                        string[] sValues = PreloadedEntries[nPos].Split('|');

                        this.ResultRows.Add(new ConfigEntry(sValues[0], (sValues[1] == "Q"), sValues[2]));
                    }
                    else
                    {
                        this.ResultRows.Add(new ConfigEntry());
                    }
                }
            }
                
        }
		
		/// <summary>
		/// Sketch callback that joins name, code, the two plane coordinates in axis order, the
		/// offset elevation, the point time and a GPS part with "/". The GPS part is
		/// latitude/longitude/height without the antenna offset, and it is empty when the point has
		/// no GPS data. Otherwise null is returned.
		/// </summary>
		private string GetPointCoordText()
        {
			double antennaHeight = (AntennaHeight - ((DoubleEdit)FirstPage.panelAntennaGps.EditComponent).Value);

			if (FirstPage != null && EditedPoint != null) 
			{
				string sGPSOutput = "";
                
                if (EditedPoint.GPSData == true)
                {
                    sGPSOutput = CurrentDocument.LineStore.FormatCoordinate(EditedPoint.PointGPSPosition.Latitude, true) + "/" +
                                       CurrentDocument.LineStore.FormatCoordinate(EditedPoint.PointGPSPosition.Longitude, true) + "/" +
                                       CurrentDocument.LineStore.FormatHeight(EditedPoint.PointGPSPosition.Height);
                }
                
				if (CurrentDocument.LineStore.CoordinateOptions.CoordOrderXY == true)
				{
					return (((TextView)this.FirstPage.panelStoreCode.EditComponent).Text + "/" + 
                            ((TextView)this.FirstPage.panelSurveyCodes.EditComponent).Text + "/" +
							CurrentDocument.LineStore.FormatAngle(EditedPoint.PointPosition.X) + "/" +
                            CurrentDocument.LineStore.FormatAngle(EditedPoint.PointPosition.Y) + "/" +
                            CurrentDocument.LineStore.FormatHeight(EditedPoint.PointPosition.Z.Value + antennaHeight) + "/" +
							EditedPoint.PointDateTime.ToString() + "/" +
                            sGPSOutput); 
				}
				else
				{
					return (((TextView)this.FirstPage.panelStoreCode.EditComponent).Text + "/" +
                            ((TextView)this.FirstPage.panelSurveyCodes.EditComponent).Text + "/" +
							CurrentDocument.LineStore.FormatAngle(EditedPoint.PointPosition.Y) + "/" +
							CurrentDocument.LineStore.FormatAngle(EditedPoint.PointPosition.X) + "/" +
                            CurrentDocument.LineStore.FormatHeight(EditedPoint.PointPosition.Z.Value + antennaHeight) + "/" +
                            EditedPoint.PointDateTime.ToString() + "/" +
                            sGPSOutput); 
				}
			}
			else 
				return (null);
		}
        
		/// <summary>
		/// Reuses a single edit box, clearing its text on later calls, and hands it to the keyboard
		/// dialog through the static setter before starting that activity. OnActivityResult copies
		/// the text to the sketch when the result is Ok.
		/// </summary>
		private void ShowKeypad()
        {
            if(this.theMessageText_EditText == null)
            {
                this.theMessageText_EditText = new MIRITIA.Components.UI.TextEdit(this);
            }
            else
            {
                this.theMessageText_EditText.Text = "";
            }

            MIRITIA.Components.UI.BaseDlgKeyboardActivity.SetDlgKeyboard(Strings[17], this.theMessageText_EditText);

            Intent nKeypadIntent = new Intent(this, typeof(BaseDlgKeyboardActivity));

            this.StartActivityForResult(nKeypadIntent, SHOW_KEYPAD_300);
        }

        /// <summary>
        /// When CoordOrderXY is false the east and north labels are swapped, so the first title
        /// always matches the first coordinate shown. For example, with Y-first order, eastName
        /// receives the north label.
        /// </summary>
        void GetCoordsTitle(out string eastName, out string northName, out string elevName)
        {
            if (CurrentDocument.LineStore.CoordinateOptions.CoordOrderXY)
            {
                eastName = CurrentDocument.LineStore.CoordinateOptions.EastName;

                northName = CurrentDocument.LineStore.CoordinateOptions.NorthName;
            }
            else
            {
                eastName = CurrentDocument.LineStore.CoordinateOptions.NorthName;

                northName = CurrentDocument.LineStore.CoordinateOptions.EastName;
            }

            elevName = CurrentDocument.LineStore.CoordinateOptions.ElevName;
        }
	}
}
