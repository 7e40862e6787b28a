/*
 * Reads the launch extras, turns the survey code string into a list of GIS features that have
 * attributes, and shows one attribute tab per feature; with nothing to edit it finishes at once
 * with Result.FirstUser. The bottom bar then drives the flow: Back finishes or asks first, Next
 * validates every tab and returns the serialized values with Result.Ok, and two further buttons
 * open the job survey data screen or copy GIS values from a stored topo point. Copied values go
 * through ApplyGisData, which routes each feature block to the tab whose feature ID matches.
 * m_features, m_AttrFragments and tabTitles are index-aligned and shared with the nested pager
 * adapter.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using XPAD.Survey;
using XPAD;
using Android.Support.V4.View;
using Android.Support.V4.App;

namespace XPAD.GIS
{
	[Activity(Label="dlgEditGISData")]
	public partial class dlgEditGISData : BaseTabFormActivity, ToolBar.IOnBarListener 
	{
		/// <summary>
		/// Intent extra keys, read in OnCreate and written back into the result Intent by both
		/// SetFinishResult and the Next handler.
		/// </summary>
		public const string PARAM_NEW = "_isNew";
		public const string PARAM_CODES = "_codes";
		public const string PARAM_CODEDESC = "_codeDesc";
		public const string PARAM_GISDATA = "_gisData";
		public const string PARAM_SHOWABORTMSG = "_abortMsg";
		public const string PARAM_NEWPOINT = "_isNewPoint";
		public const string PARAM_SHOWTOOLS = "_showTools";
        public const string PARAM_CHANGE_HANTENNA = "_changeAntennaHeight";
        public const string PARAM_HANTENNA = "_hantenna";
		public dlgEditGISData() : base(AppBarOptions.None)
		{		
		}
		/// <summary>
		/// Pager adapter over the activity's lists: GetItem creates a GISDataFragment for a
		/// position only while its slot in m_AttrFragments is still null, then caches it there, so
		/// the pager and the activity share one fragment per feature.
		/// </summary>
		public class TabPageAdapter : FragmentPagerAdapter, TitleProvider 
		{		
			private dlgEditGISData self;
			public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, dlgEditGISData activity) : base(fm) 
			{
				self = activity;							            
			}				
		    public override Android.Support.V4.App.Fragment GetItem(int position) 
			{
				Android.Support.V4.App.Fragment frag = null;
                if (self.m_AttrFragments[position] == null)
                { 
					self.m_AttrFragments[position] = new GISDataFragment(self,position,self.m_features[position]);				
				}
				frag = self.m_AttrFragments[position];				
				return frag;
			}

		    /// <summary>
		    /// Tab count follows tabTitles, so FillTabsControl must fill tabTitles and
		    /// m_AttrFragments before assigning this adapter.
		    /// </summary>
		    public override int Count 
			{
				get 
                { 
                    return self.tabTitles.Length; 
                }               
			}						 
			
			public string GetTitle(int position) 
			{
				// The modulo keeps the index inside the array, e.g. position 5 with 3 titles reads
				// title 2.
				return self.tabTitles[position % self.tabTitles.Length].ToUpper();
			}

			public bool IsVisible(int position)
			{
				return true;
			}
		}
	//------------------ edit -----------------	
		const short TOOL_BACK = 0;
		const short TOOL_CONT = 3;
		const short TOOL_SENDDATA = 1;
		const short TOOL_GETSENDDATA = 2;
		const short TOOL_PAGE_COUNT = 1;

		/// <summary>
		/// One slot per feature, left null until the pager creates that tab's fragment.
		/// </summary>
		List<GISDataFragment> m_AttrFragments;		
		internal string[] tabTitles;		
		Surveying.CommandLineInvoker m_document;		
		List<GISFeature> m_features;
		internal bool isNewPoint;
        internal bool preferAlternatePoint;
        string m_codes;
        bool pointIsNew;
        internal string gisData;
        bool showTools;
        bool m_buttonFinishVisibleMode;
        bool m_changeantennaheight;
        double m_hantenna;
        internal string[] labels;
		protected override void OnCreate(Bundle bundle)
		{				
			base.OnCreate(bundle);

            labels = MIRITIA.LanguageManager.LoadStrings("dlgEditGISData");

            m_codes = this.Intent.GetStringExtra(dlgEditGISData.PARAM_CODES)??"";
            isNewPoint = this.Intent.GetBooleanExtra(dlgEditGISData.PARAM_NEW, false);
            pointIsNew = this.Intent.GetBooleanExtra(dlgEditGISData.PARAM_NEWPOINT, false);
            gisData = this.Intent.GetStringExtra(dlgEditGISData.PARAM_GISDATA) ?? "";
            showTools = this.Intent.GetBooleanExtra(dlgEditGISData.PARAM_SHOWTOOLS, false);
            preferAlternatePoint = this.Intent.GetBooleanExtra(dlgEditGISData.PARAM_ISPOINTSETTING, false);
            m_buttonFinishVisibleMode = this.Intent.GetBooleanExtra(dlgEditGISData.PARAM_BUTFINISHVISIBLE, true);
            m_changeantennaheight = this.Intent.GetBooleanExtra(dlgEditGISData.PARAM_CHANGE_HANTENNA, false);
            // double.MaxValue is the default when no antenna height was passed; the value is
            // returned unchanged in both result paths.
            m_hantenna = this.Intent.GetDoubleExtra(dlgEditGISData.PARAM_HANTENNA, double.MaxValue);
			m_document = MainActivity.AppActivity.Document;
			// Both branches parse m_codes; they differ only in which extra must be non-empty: a
			// new point needs codes, an existing point needs gisData.
			if (isNewPoint)	
			{
				if (m_codes.Length > 0)
				{ 
                    ParseCodeForFeatures();
					if (m_features.Count > 0)
					{
						// The layout and tabs are set up only when at least one feature survived
						// parsing.
						SetContentView(Resource.Layout.dlg_editgisdata);
						SetTabsUI();
					}
					else
					{
						SetFinishResult();
					}
				}
				else
				{
					SetFinishResult();
				}																				
			}
			else
			{						
				if (gisData.Length > 0)
				{	
					ParseCodeForFeatures();
					if (m_features.Count > 0)
					{
						SetContentView(Resource.Layout.dlg_editgisdata);
						SetTabsUI();
					}
					else
					{
						SetFinishResult();
					}
				}
				else
				{
					SetFinishResult();
				}				 
			}						
		}

		public void OnBarItemClicked(ToolBar sender, int position)
		{
			// Only clicks coming from the bottom bar are handled; others are ignored.
			if(sender == base.BottomBar)
			{
				if(position == TOOL_BACK)				
				{
					// The confirmation dialog is shown only when tools are enabled and the
					// FirstCancel preference is still set; the dialog clears it, so later Back
					// presses finish directly.
					if((showTools)&&(m_document.m_UserPrefsTable.FirstCancel))
					{
						ShowAbortDialog();
					}
					else 
					{
						SetFinishResult();
					}					
				}
				else if(position == TOOL_CONT)
				{
                    // The activity returns data and closes only if every tab validates; otherwise
                    // it stays open.
                    if (GetGisDataFromAttrView())
                    {
                        Intent i = new Intent();
                        i.PutExtra(dlgEditGISData.PARAM_NEWPOINT, pointIsNew);
                        i.PutExtra(dlgEditGISData.PARAM_GISDATA, GetGISData());
                        i.PutExtra(dlgEditGISData.PARAM_CHANGE_HANTENNA, m_changeantennaheight);
                        i.PutExtra(dlgEditGISData.PARAM_HANTENNA, m_hantenna);
                        SetResult(Result.Ok, i);
                        this.Finish();
                    }
				}
				else if (position == TOOL_SENDDATA)
				{
                    SendData();
				}
				else if (position == TOOL_GETSENDDATA)
				{
                    GetSendData();
                }
			}
		}

		protected override void  OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);
            // Handles the return from the screen opened by SendData: a Canceled result that still
            // carries data makes the temporary topo point's GIS values fill all matching tabs.
            if ((requestCode == (int)TREQUESTS.Survey) && ((int)resultCode == (int)Result.Canceled))
            {
                if (data != null)
                {
                    XPAD.Survey.TTopoPoint p = m_document.Survey.GetTmpTopoPointObj(Surveying.ResourceIds.GetInt(335481));
                    // The temporary list is cleared before checking the point, so it is emptied
                    // even when no point was found.
                    m_document.Survey.ClearTmpTopoPointList();
                    if (p != null)
                    {
                        
                        ApplyGisData(p.GISData, null);
               
                    }
                }
            }
						
		}

		/// <summary>
		/// Result.FirstUser marks a finish without edited values, so no GIS data extra is added
		/// here.
		/// </summary>
		void SetFinishResult()
		{
            Intent i = new Intent();
            i.PutExtra(dlgEditGISData.PARAM_NEWPOINT, pointIsNew);
            i.PutExtra(dlgEditGISData.PARAM_CHANGE_HANTENNA, m_changeantennaheight);
            i.PutExtra(dlgEditGISData.PARAM_HANTENNA, m_hantenna);
            SetResult(Result.FirstUser, i);
            this.Finish();
		}

		void SetTabsUI()
		{
			AppBar.Title = labels[1];
		
			BottomBar.AddButton(BottomBarButton.Back);
			BottomBar.AddButtonWithImage(Surveying.ResourceIds.GetInt(335497), labels[4], ViewStates.Visible, Resource.Drawable.img_bottom_bt_getsegnaliprogress);
			BottomBar.AddButtonWithImage(Surveying.ResourceIds.GetInt(335513), labels[6], ViewStates.Visible, Resource.Drawable.img_bottom_bt_sendsegnali);
            // Hides bottom bar buttons 2 and 3 when the finish-visible extra is false; the default
            // is true, which keeps them visible.
            if (!m_buttonFinishVisibleMode)
            {
                BottomBar.SetButtonVisibility(TBOTTOMBAR_BUTTON.BUTTON_3, ViewStates.Invisible );
                BottomBar.SetButtonVisibility(TBOTTOMBAR_BUTTON.BUTTON_2, ViewStates.Invisible);
            }
			BottomBar.AddButton(BottomBarButton.Next);
			BottomBar.RegisterBarListener(this);
			FillTabsControl();
		}

		void FillTabsControl()
		{
            // Builds titles from feature names and one null fragment slot per feature, matching
            // the adapter's lazy creation.
            m_AttrFragments = new List<GISDataFragment>();
            tabTitles = new string[m_features.Count];
			int i;
			for (i=0; i < m_features.Count; i++)
			{
				tabTitles[i] = m_features[i].Name;
                m_AttrFragments.Add(null);
			}			
			base.PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);
			
			base.PageControl = FindViewById<ViewPager>(Resource.Id.pager);
			base.PageControl.Adapter = PageAdapter;

			// Keeps every tab's fragment alive, so values applied by feature ID reach tabs the user has
			// not opened yet and Next reads every tab.
			base.PageControl.OffscreenPageLimit = m_features.Count;		
			base.Indicator = FindViewById<TabPageIndicator>(Resource.Id.indicator);
			Indicator.SetViewPager(PageControl);	
		}
		
		void ShowAbortDialog()
		{
			// Asks the user before leaving; the title and message come from the loaded label
			// strings.
			MIRITIA.Messages.MessageInformationYesNo(this, labels[13], labels[14] + MIRITIA.Core.Common.CRCR + labels[15],
				(MIRITIA.Messages.MessageProc)delegate(MIRITIA.Messages.DialogButton button)
				{
                    // FirstCancel is cleared on either answer, Yes also sets InputGISData, and
                    // both answers finish with Result.FirstUser.
                    m_document.m_UserPrefsTable.FirstCancel = false;
					if(button == MIRITIA.Messages.DialogButton.Yes)
					{
                        m_document.m_UserPrefsTable.InputGISData = true;
					}
					SetFinishResult();
				});
		}
					
		/// <summary>
		/// Keeps a feature only when its code is found, the code names a feature, that feature
		/// exists in the user preferences and it has at least one attribute. Example: codes A, B, C
		/// where B names no feature give two tabs; two codes naming the same feature give two tabs
		/// for it.
		/// </summary>
		void ParseCodeForFeatures()
		{
            string[] arrcode = m_codes.Split(GISFeatures.FIELD_SEPARATOR);
			m_features = new List<GISFeature>();
			int i;
			XPAD.Survey.SurveyCode c;
			GISFeature f;
            for (i = 0; i < arrcode.Length; i += 1)
            {
				if (m_document.m_CodeTable.FindCode(arrcode[i], null, out c) && c != null)
				{
					if (c.FeatureName.Length > 0)
					{
						if (m_document.m_UserPrefsTable.FindFeature(c.FeatureName, out f) && f != null)
						{
							if (f.Attributes.Count > 0)
							{
								m_features.Add(f);
							}
						}
					}
				}			
			}
		}
	
		void SendData()
		{			
			// Opens the job survey data list on points; its result arrives in OnActivityResult
			// under the Survey request code.
			MIRITIA.Core.Toast.MakeText(this,labels[16], ToastLength.Short).Show();		
			Intent intent = new Intent(this, typeof(XPAD.Survey.JobSurveyDataActivity));
			Intent param = intent.PutExtra(XPAD.Survey.JobSurveyDataActivity.PARAM_JOBSURVEYDATA_TYPE, (short)XPAD.Survey.JobSurveyDataType.Points);
			this.StartActivityForResult(intent, (int)XPAD.Survey.TREQUESTS.Survey);			
		}

		void GetSendData()
		{           
            // Copies the GIS values of the point chosen by GetPoint into every tab with a matching
            // feature ID.
            if (m_document.Survey.TopoPoints.Count > 0)
            {
                XPAD.Survey.TTopoPoint p = GetPoint();
                if (p != null)
                {
                    ApplyGisData(p.GISData, null);               
                }
            }			
		}

        /// <summary>
        /// Starts at an index taken from Surveying.ResourceIds, chosen by preferAlternatePoint, and
        /// walks forward to the first topo or control point. Reaching the end of the list gives
        /// null, and any exception, such as a start index outside the list, is caught and also
        /// gives null.
        /// </summary>
        XPAD.Survey.TTopoPoint GetPoint()
        {
            XPAD.Survey.TTopoPoint p = null;
            if (m_document.Survey.TopoPoints.Count > 0)
            {
                try
                {
                    int i = 0;
                    if (preferAlternatePoint)
                    {
                        i = Surveying.ResourceIds.GetInt(335645);
                    }
                    else
                    {
                        i = Surveying.ResourceIds.GetInt(335649);
                    }
                    p = (XPAD.Survey.TTopoPoint)m_document.Survey.TopoPoints[i];
                    while (p.PointType != XPAD.Survey.TPointType.TOPOPOINT &&
                        p.PointType != XPAD.Survey.TPointType.CONTROLPOINT)
                    {
                        i++;
                        if (i < m_document.Survey.TopoPoints.Count)
                        {
                            p = (XPAD.Survey.TTopoPoint)m_document.Survey.TopoPoints[i];
                        }
                        else
                        {
                            p = null;
                            break;
                        }
                    }
                }
                catch
                {
                    p = null;
                }
            }
            return p;
        }

        bool GetGisDataFromAttrView()
        {
            bool result = true;
            // Stops at the first tab whose inputs fail validation.
            for (int i = 0; i < m_AttrFragments.Count; i++)
            {
                if (!m_AttrFragments[i].ValidateInputs())
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Joins each tab's serialized values, each followed by FEATURE_SEPARATOR, so a non-empty
        /// result ends with a separator; ApplyGisData skips the empty last block through its length
        /// check.
        /// </summary>
        string GetGISData()
        {
            string result = "";
            for (int i = 0; i < m_AttrFragments.Count; i++)
            {
                result += m_AttrFragments[i].SerializeValues() + GISFeatures.FEATURE_SEPARATOR;
            }
            return result;
        }

        /// <summary>
        /// Expects feature blocks split by FEATURE_SEPARATOR; each block's FIELD_SEPARATOR fields
        /// are feature ID, attribute count n, then n attribute ID and value pairs split by
        /// ATTRIBUTE_SEPARATOR. Example: fields 7, 2, (3, x), (5, y) set attributes 3 and 5 on
        /// feature 7's tab. With a fragment given, only blocks whose ID matches its feature apply.
        /// Any exception is swallowed, keeping the values already set.
        /// </summary>
        internal void ApplyGisData(string gis, GISDataFragment fragment)
        {
            try
            {
                // Strings and blocks of two characters or fewer are skipped as holding no data.
                if (gis.Length > 2)
                {
                    string input = gis;
                    string[] arr = input.Split(GISFeatures.FEATURE_SEPARATOR);
                    for (int i = 0; i < arr.Length; i += 1)
                    {
                        if (arr[i].Length > 2)
                        {
                            string input2 = arr[i];
                            string[] arr2 = input2.Split(GISFeatures.FIELD_SEPARATOR);
                            if (arr2.Length >= 2)
                            {
                                if (arr2[0] != "" && arr2[1] != "")
                                {
                                    int featureID = MIRITIA.Core.Common.StringToInt(arr2[0]);
                                    GISDataFragment att;
                                    if (fragment == null)
                                    {
                                        att = this.GetGISDataFragmentByFeatureID(featureID);
                                    }
                                    else
                                    {
                                        att = fragment;
                                    }
                                    if ((att != null) && (att.Feature.ID == featureID))
                                    {
                                        int n = MIRITIA.Core.Common.StringToInt(arr2[1]);
                                        for (int j = 0; j < n; j++)
                                        {
                                            string[] arr3 =  arr2[2 + j].Split( GISFeatures.ATTRIBUTE_SEPARATOR); /* corrisponde a attributeid e value */
                                            att.SetAttributeValue(MIRITIA.Core.Common.StringToInt(arr3[0]), arr3[1]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the first created fragment whose feature ID matches, or null when none does.
        /// </summary>
        GISDataFragment GetGISDataFragmentByFeatureID(int featureID)
        {
            GISDataFragment f = null;
            for (int i = 0; i < m_AttrFragments.Count; i++)
            {
                if (m_AttrFragments[i] != null)
                {
                    if (m_AttrFragments[i].Feature.ID == featureID)
                    {
                        f = m_AttrFragments[i];
                        break;
                    }
                }
            }
            return f;
        }

	}
}
