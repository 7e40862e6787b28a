/*
 * Moves a GPS base point by a user-entered shift and carries the same shift into the survey
 * records that depend on that base. BuildLayout collects the BASE-type points and sets up a
 * two-page wizard (parameters, then local coordinates) whose pager cannot be swiped, so the bottom
 * bar's Back and Next buttons drive navigation. OK validates the parameters and runs ApplyShift
 * inside a WaitingDialogTask. ApplyShift shifts the chosen base, the matching fieldbook entries
 * and their points, and the localization station if it is this base, then recalculates the GPS
 * points. ShiftComplete closes the activity on success. The activity and its nested page adapter
 * share the fragment fields: the adapter creates or restores the fragments and stores them on the
 * activity.
 */
using Android.OS;
using Android.App;
using Android.Util;
using Android.Content;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;

using System.Collections.Generic;
using MIRITIA.Components;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;

namespace XPAD.Survey
{
	[Activity (Label = "dlgShiftGPSBase")]			
	public partial class ShiftGPSBaseActivity : BaseTabFormActivity, ToolBar.IOnBarListener,
       ViewPager.IOnPageChangeListener
    {
		
		/// <summary>
		/// These two constants are passed to BottomBar.SetButtonVisibility by prevPage and
		/// nextPage.
		/// </summary>
		const short NEXTPAGE = 0;
		const short PREVPAGE = 1;
		
		/// <summary>
		/// Page indexes in the pager. Only the first two have pages, because TabTitles has two
		/// entries and the adapter's Count is taken from it.
		/// </summary>
		const short PAGECONFIG = 0;
		const short PAGELOCAL = 1;
		const short PAGEUTM = 2;
		
		/// <summary>
		/// Set by CreatePageList. Its length is the adapter's page count.
		/// </summary>
		internal string[] TabTitles;
		/// <summary>
		/// Shared application document taken from MainActivity. Every read and save of points,
		/// fieldbook entries and the GPS store goes through it.
		/// </summary>
		internal Surveying.CommandLineInvoker Document;
		/// <summary>
		/// Holds the survey's BASE points in reverse survey order. IsActivePoint and ApplyShift
		/// index it with the point combo's selected position, so the combo's items must follow the
		/// same order.
		/// </summary>
		internal List<TTopoPoint> GpsPoints;
		/// <summary>
		/// Holds the points that the current ApplyShift run has already shifted. Align-offset and
		/// dist-dist entries check this list to decide whether to move.
		/// </summary>
		List<TTopoPoint> vBaseObsPointList;
		/// <summary>
		/// Filled lazily by TabPageAdapter.GetItem, or by InstantiateItem after a restore. It stays
		/// null until the pager builds the page, which is why callers check it.
		/// </summary>
		internal ShiftGPSBase_ParamFragment ParamFragment;
		internal ShiftGPSBase_LocalCoordsFragment LocalCoordsFragment;
		
		/// <summary>
		/// Localized texts for this dialog, read by fixed index: title, warnings, task captions,
		/// tab titles and result toasts.
		/// </summary>
		internal string[] Strings;
		
       protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate (bundle);
			SetContentView (Resource.Layout.dlginputform_tabctrl);
			// Strings must be loaded before BuildLayout, which reads them for the title, the tab
			// titles and the no-base warning.
			Strings = LanguageManager.LoadStrings ("XPAD_dlgShiftGPSBase");
			
			// Document and both lists must exist before BuildLayout, because LoadPointsBase fills
			// GpsPoints from Document.
			Document = MainActivity.AppActivity.Document;
			GpsPoints = new List<TTopoPoint>();
			vBaseObsPointList = new List <TTopoPoint>();
			BuildLayout ();
		}
		
        public void OnBarItemClicked (
            ToolBar sender,
            int position)
        {
			// Positions follow the order in which BuildLayout added the buttons: Back = 0, Next =
			// 1, OK = 2. Any other position, such as Cancel, is ignored here.
			if (sender == BottomBar)
			{
				if (position == 0)
				{
					prevPage();
				}
				else if (position == 1)
				{
					nextPage ();
				}
				else if (position == 2)
				{
					manageApply ();
				}
			}
       }
		
		/// <summary>
		/// base.OnDestroy runs first, then any fragments the adapter created are disposed. Either
		/// fragment may still be null if its page was never built.
		/// </summary>
		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			
			if (ParamFragment != null)
				ParamFragment.Dispose ();
			if (LocalCoordsFragment != null)
				LocalCoordsFragment.Dispose ();
		}

		/// <summary>
		/// Order matters here. The points are loaded before the buttons are chosen, because the
		/// OK/Cancel set and the graph buttons depend on GpsPoints.Count.
		/// </summary>
		void BuildLayout ()
		{
			LoadPointsBase ();
			
			// imposta il titolo della barra principale
			AppBar.Title = Strings [0]; //SHIFT
			
			// inizializza la barra degli strumenti principale
			CreatePageList ();
			
			// Back and Next are added first so that their positions are 0 and 1, which
			// OnBarItemClicked relies on.
			BottomBar.AddButton (BottomBarButton.Back);
			BottomBar.AddButton (BottomBarButton.Next);
			
			if (GpsPoints.Count > 0)
			{
				BottomBar.AddButton (BottomBarButton.OK);
				BottomBar.AddButton (BottomBarButton.Cancel);
				
				BottomBar.SetButtonVisibility (ShowPointIndexOnGraph, Android.Views.ViewStates.Visible);
				
				// IsActivePoint picks which of the two extra buttons is shown: reading coordinates
				// from the GPS when this base is the active localization station, the inverse
				// button otherwise.
				if (IsActivePoint ())
				{
					BottomBar.SetButtonVisibility (ReadCurrentCoordsFromGPS, Android.Views.ViewStates.Visible);
					BottomBar.SetButtonVisibility (InverseNEZ, Android.Views.ViewStates.Gone);
				}
				else
				{
					BottomBar.SetButtonVisibility (ReadCurrentCoordsFromGPS, Android.Views.ViewStates.Gone);
					BottomBar.SetButtonVisibility (InverseNEZ, Android.Views.ViewStates.Visible);
				}
			}
			else 
			{
				// With no base points, only OK is added, still at position 2. Pressing it leaves
				// ParamFragment's check as the only guard in manageApply.
				BottomBar.AddButton (BottomBarButton.OK);
			}
			BottomBar.RegisterBarListener (this);
			
			// Warns the user that there is no base point to shift. The activity stays open.
			if (GpsPoints.Count <= 0)
			{
				Messages.MessageWarningOK (this, Strings [2], Strings [1]);
			}
		}
		
		/// <summary>
		/// Walks the survey points from last to first, so GpsPoints ends up in reverse survey
		/// order. Only points whose PointType is BASE are kept.
		/// </summary>
		void LoadPointsBase ()
		{
			GpsPoints.Clear ();
			for (int i = Document.Survey.TopoPoints.Count - 1; i >= 0; i--)
			{
				TTopoPoint pTopoPoint =  (TTopoPoint)Document.Survey.TopoPoints [i];
				if (pTopoPoint.PointType == TPointType.BASE)
					GpsPoints.Add (pTopoPoint);
			}
		}
		
		/// <summary>
		/// Toggles the graph and review buttons according to IsActivePoint. It also refreshes the
		/// local-coordinates page, when that page exists, so that it shows the station values.
		/// </summary>
		internal void RefreshButtons ()
		{
			bool isActivePoint = IsActivePoint ();
			if (isActivePoint)
			{
				BottomBar.SetButtonVisibility (ShowPointOnGraph, Android.Views.ViewStates.Gone);
				BottomBar.SetButtonVisibility (IsReviewActive, Android.Views.ViewStates.Visible);
				
				if (LocalCoordsFragment != null)
					LocalCoordsFragment.RefreshPointValues ();
			}
			else
			{
				BottomBar.SetButtonVisibility (ShowPointOnGraph, Android.Views.ViewStates.Visible);
				BottomBar.SetButtonVisibility (IsReviewActive, Android.Views.ViewStates.Gone);
			}
		}
		
		/// <summary>
		/// Returns true only when the horizontal localizer station is active in SinglePoint mode,
		/// ParamFragment exists, the station name equals the combo text, and the station's
		/// latitude, longitude and height exactly equal those of the selected base point. Any
		/// mismatch gives false.
		/// </summary>
		bool IsActivePoint ()
		{
			if (Document.GpsStore.HorizontalLocalizer.StationInfo.IsActive &&
                Document.GpsStore.HorizontalMode == XPAD.CoordSystems.LocalizationHorizMode.SinglePoint)
            {
                if (ParamFragment != null)
                {
                    if (Document.GpsStore.HorizontalLocalizer.StationInfo.Name == ParamFragment.PointCombo.ComboComponent.Text)
                    {
                        // These are exact double comparisons. A station whose position differs
                        // from the point's by any amount, however small, does not count as this
                        // base.
                        if (Document.GpsStore.HorizontalLocalizer.StationInfo.GpsPosition.Latitude == GpsPoints [ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointGPSPosition.Latitude)
                        {
                            if (Document.GpsStore.HorizontalLocalizer.StationInfo.GpsPosition.Longitude == GpsPoints [ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointGPSPosition.Longitude)
                            {
                                if (Document.GpsStore.HorizontalLocalizer.StationInfo.GpsPosition.Height == GpsPoints [ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointGPSPosition.Height)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }
			return false;
		}
		
		/// <summary>
		/// Validation runs only when ParamFragment exists. Without it bOk stays false and nothing
		/// is started.
		/// </summary>
		void manageApply ()
		{
			bool bOk = false;
			// The shift runs only when the entered values pass validation. Otherwise the click
			// does nothing.
			if (ParamFragment != null)
				bOk = manageCheckTPointDefined ();
				
			if (bOk)
			{
				// ApplyShift runs as the task's main procedure behind a waiting dialog, and
				// ShiftComplete receives its bool result.
				new WaitingDialogTask(this,
				                      Strings [3],   // caption
				                      Strings [4],   // waiting message
				                      new WaitingDialogTaskMainProc (ApplyShift),  // asynch thread to run
				                      new ProgressDialogTaskCompleteProc (ShiftComplete) // to call at the end of thread
				                      ).Execute (""); // parameter ""
			}
		}
		
		/// <summary>
		/// Computes one delta (CoordX, CoordY, CoordZ) and adds it to every related position,
		/// saving each record as it goes. It returns false if any exception is thrown. Saves that
		/// were already made are not undone here.
		/// </summary>
		bool ApplyShift (WaitingDialogTaskUpdateMessage updateMessageMethod,
		                        params Java.Lang.String[] parameter)
		{
			bool Result = true;
			
			try 
			{
				// Evaluated before anything moves, because IsActivePoint compares the station with
				// the selected point's coordinates, and those change below.
				bool bIsActivePoint = IsActivePoint ();
				// Calcoli e operazioni prima dell'aggiornamento di tutti i dati di rete
				double CoordX;
				double CoordY;
				double CoordZ;
				// Mode 0 treats the entered values as target coordinates, so the delta is target
				// minus current. Example: current latitude 45.0000 and entered latitude 45.0010
				// give CoordX = 0.0010. Any other mode uses the entered values directly as the
				// delta.
				if (ParamFragment.ModeCombo.ComboComponent.SelectedItemPosition == 0)
				{
					CoordX = ParamFragment.LatitudePanel.EditComponent.Value - GpsPoints [ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointGPSPosition.Latitude;
					CoordY = ParamFragment.LongitudePanel.EditComponent.Value - GpsPoints [ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointGPSPosition.Longitude;
					CoordZ = ParamFragment.HeightPanel.EditComponent.Value - GpsPoints [ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointGPSPosition.Height;
				}  
				else 
				{
					// Here the fields already hold the differences, so they are added unchanged.
					CoordX = ParamFragment.LatitudePanel.EditComponent.Value;
					CoordY = ParamFragment.LongitudePanel.EditComponent.Value;
					CoordZ = ParamFragment.HeightPanel.EditComponent.Value;
				}
				
				// CalcShiftedPoint
				// cambio le coordinate Est e Nord dei punti
				GpsPoints [ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointGPSPosition.Latitude = GpsPoints [ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointGPSPosition.Latitude + CoordX;
				GpsPoints [ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointGPSPosition.Longitude = GpsPoints [ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointGPSPosition.Longitude + CoordY;
				GpsPoints [ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointGPSPosition.Height = GpsPoints [ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].PointGPSPosition.Height + CoordZ;
				// The base point is saved before the fieldbook pass, so its new position is stored
				// even if a later step throws.
				GpsPoints [ParamFragment.PointCombo.ComboComponent.SelectedItemPosition].Save (Document.Database);
				
				// Cleared so that only points shifted in this run are counted by
				// SBFindPointNameTempList.
				vBaseObsPointList.Clear ();
				// Fieldbook entries are visited from last to first. An align-offset or dist-dist
				// entry moves only if both of its reference points were already shifted, which
				// means they were handled at a later index in this same loop.
				for (int iFieldbook = Document.Survey.Fieldbook.Count - 1; iFieldbook >= 0; iFieldbook--)
				{
					XPAD.FieldbookBase mf = (XPAD.FieldbookBase)Document.Survey.Fieldbook [iFieldbook];
					if (mf is FieldbookMeasureGPS)
					{
						FieldbookMeasureGPS mFldBkMeaGps = (FieldbookMeasureGPS)mf;
						// Only GPS measures taken from this base, matched by the combo's text, are
						// moved: both the stored base position and the measured position.
						if (mFldBkMeaGps.BaseName == ParamFragment.PointCombo.ComboComponent.Text)
						{
							mFldBkMeaGps.BaseGPSPos.Latitude = mFldBkMeaGps.BaseGPSPos.Latitude + CoordX;
							mFldBkMeaGps.BaseGPSPos.Longitude = mFldBkMeaGps.BaseGPSPos.Longitude + CoordY;
							mFldBkMeaGps.BaseGPSPos.Height = mFldBkMeaGps.BaseGPSPos.Height + CoordZ;
							mFldBkMeaGps.PointGPSPos.Latitude = mFldBkMeaGps.PointGPSPos.Latitude + CoordX;
							mFldBkMeaGps.PointGPSPos.Longitude = mFldBkMeaGps.PointGPSPos.Longitude + CoordY;
							mFldBkMeaGps.PointGPSPos.Height = mFldBkMeaGps.PointGPSPos.Height + CoordZ;
							mFldBkMeaGps.Save (Document.Database);
							
							TTopoPoint pTopo;
							// Looks up the measured point without adding it. Its position is
							// shifted only if it carries GPS data, and it is then recorded in
							// vBaseObsPointList for the dependent entries.
							if (Document.Survey.FindPointByName (mFldBkMeaGps.PointName,
							                                                  false, // don't want Obs point
							                                                  false, // don't add
							                                                  out pTopo))
							                                                  
							{
								if (pTopo.GPSData)
								{
									pTopo.PointGPSPosition.Latitude = pTopo.PointGPSPosition.Latitude + CoordX;
									pTopo.PointGPSPosition.Longitude = pTopo.PointGPSPosition.Longitude + CoordY;
									pTopo.PointGPSPosition.Height = pTopo.PointGPSPosition.Height + CoordZ;
									pTopo.Save (Document.Database);
									vBaseObsPointList.Add (pTopo); // add to the temp list for saving in NET
								}
							}
						}
					}
					else if (mf is FieldbookMeasureGPSAlignOffset)
					{
						// Align-offset entries are derived from two reference points. They are
						// shifted only when both references appear in vBaseObsPointList, and then
						// all three stored positions and the result point move by the same delta.
						FieldbookMeasureGPSAlignOffset mFldBkMeaGpsOffs = (FieldbookMeasureGPSAlignOffset) mf;
						//Se esistono entrambi gli allineamenti
						if (SBFindPointNameTempList (mFldBkMeaGpsOffs.Point1Name))
						{
							if (SBFindPointNameTempList (mFldBkMeaGpsOffs.Point2Name))
							{
								mFldBkMeaGpsOffs.Point1GPSPos.Latitude = mFldBkMeaGpsOffs.Point1GPSPos.Latitude + CoordX;
								mFldBkMeaGpsOffs.Point1GPSPos.Longitude = mFldBkMeaGpsOffs.Point1GPSPos.Longitude + CoordY;
								mFldBkMeaGpsOffs.Point1GPSPos.Height = mFldBkMeaGpsOffs.Point1GPSPos.Height + CoordZ;
								mFldBkMeaGpsOffs.Point2GPSPos.Latitude = mFldBkMeaGpsOffs.Point2GPSPos.Latitude + CoordX;
								mFldBkMeaGpsOffs.Point2GPSPos.Longitude = mFldBkMeaGpsOffs.Point2GPSPos.Longitude + CoordY;
								mFldBkMeaGpsOffs.Point2GPSPos.Height = mFldBkMeaGpsOffs.Point2GPSPos.Height + CoordZ;
								mFldBkMeaGpsOffs.PointGPSPos.Latitude = mFldBkMeaGpsOffs.PointGPSPos.Latitude + CoordX;
								mFldBkMeaGpsOffs.PointGPSPos.Longitude = mFldBkMeaGpsOffs.PointGPSPos.Longitude + CoordY;
								mFldBkMeaGpsOffs.PointGPSPos.Height = mFldBkMeaGpsOffs.PointGPSPos.Height + CoordZ;
								
								mFldBkMeaGpsOffs.Save (Document.Database);
								
								TTopoPoint pTopo;
								if (Document.Survey.FindPointByName (mFldBkMeaGpsOffs.PointName,
								                                                  false, // don't want Obs point
								                                                  false, // don't add
								                                                  out pTopo))
								   {
								   		if (pTopo.GPSData)
										{
											pTopo.PointGPSPosition.Latitude = pTopo.PointGPSPosition.Latitude + CoordX;
											pTopo.PointGPSPosition.Longitude = pTopo.PointGPSPosition.Longitude + CoordY;
											pTopo.PointGPSPosition.Height = pTopo.PointGPSPosition.Height + CoordZ;
											pTopo.Save (Document.Database);
											vBaseObsPointList.Add (pTopo); // add to the temp list for saving in NET				
										}
				                   }
							}
						}
					}
					else if (mf is FieldbookMeasureGPSDistDist)
					{
						// Same rule as the align-offset case, with both name checks in a single
						// condition.
						FieldbookMeasureGPSDistDist mFldBkMeaGpsDist = (FieldbookMeasureGPSDistDist) mf;
						//Se esistono entrambi gli allineamenti
						if (SBFindPointNameTempList (mFldBkMeaGpsDist.Point1Name) && SBFindPointNameTempList (mFldBkMeaGpsDist.Point2Name))
						{
							mFldBkMeaGpsDist.Point1GPSPos.Latitude = mFldBkMeaGpsDist.Point1GPSPos.Latitude + CoordX;
							mFldBkMeaGpsDist.Point1GPSPos.Longitude = mFldBkMeaGpsDist.Point1GPSPos.Longitude + CoordY;
							mFldBkMeaGpsDist.Point1GPSPos.Height = mFldBkMeaGpsDist.Point1GPSPos.Height + CoordZ;
							mFldBkMeaGpsDist.Point2GPSPos.Latitude = mFldBkMeaGpsDist.Point2GPSPos.Latitude + CoordX;
							mFldBkMeaGpsDist.Point2GPSPos.Longitude = mFldBkMeaGpsDist.Point2GPSPos.Longitude + CoordY;
							mFldBkMeaGpsDist.Point2GPSPos.Height = mFldBkMeaGpsDist.Point2GPSPos.Height + CoordZ;
							mFldBkMeaGpsDist.PointGPSPos.Latitude = mFldBkMeaGpsDist.PointGPSPos.Latitude + CoordX;
							mFldBkMeaGpsDist.PointGPSPos.Longitude = mFldBkMeaGpsDist.PointGPSPos.Longitude + CoordY;
							mFldBkMeaGpsDist.PointGPSPos.Height = mFldBkMeaGpsDist.PointGPSPos.Height + CoordZ;
				
							mFldBkMeaGpsDist.Save (Document.Database);
							
							TTopoPoint pTopo;
							if (Document.Survey.FindPointByName (mFldBkMeaGpsDist.PointName,
							                                                  false, // don't want Obs point
							                                                  false, // don't add
							                                                  out pTopo))                                              
							{
								if (pTopo.GPSData)
								{
									pTopo.PointGPSPosition.Latitude = pTopo.PointGPSPosition.Latitude + CoordX;
									pTopo.PointGPSPosition.Longitude = pTopo.PointGPSPosition.Longitude + CoordY;
									pTopo.PointGPSPosition.Height = pTopo.PointGPSPosition.Height + CoordZ;
									pTopo.Save (Document.Database);
									vBaseObsPointList.Add (pTopo); // add to the temp list for saving in NET				
								}
							}
						}
					}
					else if (mf is FieldbookMeasureTPS)
					{
						// TPS entries are not filtered by base name. Any point they name that is
						// found and has GPS data is shifted and recorded.
						FieldbookMeasureTPS mFldBkMeaTps = (FieldbookMeasureTPS) mf;
						TTopoPoint pTopo;
						if (Document.Survey.FindPointByName (mFldBkMeaTps.PointName,
						                                                  false, // don't want Obs point
						                                                  false, // don't add
						                                                  out pTopo))
						                                                  
						{
							if (pTopo.GPSData)
							{
								pTopo.PointGPSPosition.Latitude = pTopo.PointGPSPosition.Latitude + CoordX;
								pTopo.PointGPSPosition.Longitude = pTopo.PointGPSPosition.Longitude + CoordY;
								pTopo.PointGPSPosition.Height = pTopo.PointGPSPosition.Height + CoordZ;
								pTopo.Save (Document.Database);
								vBaseObsPointList.Add (pTopo); // add to the temp list for saving in NET				
							}
						}
					}
				}
				
				//Cambio le coordinate di riferimento se attuale punto attivo ed il punto Attivo di QUESTO Shift gps base

				if (bIsActivePoint)
				{
					// Only when this base is the active station, as tested before the shift, does
					// the station's GPS position move by the same delta.
					Document.GpsStore.HorizontalLocalizer.StationInfo.GpsPosition.Latitude = Document.GpsStore.HorizontalLocalizer.StationInfo.GpsPosition.Latitude + CoordX;
					Document.GpsStore.HorizontalLocalizer.StationInfo.GpsPosition.Longitude = Document.GpsStore.HorizontalLocalizer.StationInfo.GpsPosition.Longitude + CoordY;
					Document.GpsStore.HorizontalLocalizer.StationInfo.GpsPosition.Height  = Document.GpsStore.HorizontalLocalizer.StationInfo.GpsPosition.Height + CoordZ;
					
					// CoordOrderXY decides which of the two local inputs is X and which is Y. When
					// it is false, the first input goes to Y and the second to X.
					if (Document.LineStore.Coordinates.CoordOrderXY)
					{
						Document.GpsStore.HorizontalLocalizer.StationInfo.CartesianPosition.X = LocalCoordsFragment.firstDistanceInput.EditComponent.Value;
						Document.GpsStore.HorizontalLocalizer.StationInfo.CartesianPosition.Y = LocalCoordsFragment.secondDistanceInput.EditComponent.Value;
					}
					else
					{
						Document.GpsStore.HorizontalLocalizer.StationInfo.CartesianPosition.Y = LocalCoordsFragment.firstDistanceInput.EditComponent.Value;
						Document.GpsStore.HorizontalLocalizer.StationInfo.CartesianPosition.X = LocalCoordsFragment.secondDistanceInput.EditComponent.Value;
					}
					Document.GpsStore.HorizontalLocalizer.StationInfo.CartesianPosition.Z.Value = LocalCoordsFragment.elevationInput.EditComponent.Value;
					// Saves the GPS store only in the active-station case. Afterwards
					// CalculateGPSPoints recomputes the survey points from the shifted GPS data.
					Document.GpsStore.Save (Document.Database);
				}
				     
				//aggiorno i dati topografici in base alle trasformazioni dei punti GPS
				Document.Survey.CalculateGPSPoints (Document.Database);
				// calcoli Ok
				Result = true;
			}
			catch 
			{
				// Any failure, including an unmatched index or a null fragment, is reported as
				// false and shown by ShiftComplete as the failure toast.
				Result = false;
			}
			
			return Result;
		}
		
		/// <summary>
		/// Called with ApplyShift's result. On success it shows the confirmation, returns Result.Ok
		/// and closes the activity. On failure it shows the error toast and leaves the activity
		/// open so the user can retry.
		/// </summary>
		void ShiftComplete (bool result)
		{
			if (result)
			{
				MIRITIA.Core.Toast.MakeText (this, Strings [8], ToastLength.Long).Show();
				this.SetResult (Android.App.Result.Ok);
				this.Finish();
			}
			else {
				MIRITIA.Core.Toast.MakeText (this, Strings [9], ToastLength.Long).Show();
			}
		}
		
		/// <summary>
		/// Linear search by exact point name in the points shifted so far. An empty list returns
		/// false.
		/// </summary>
		bool SBFindPointNameTempList (string stPointName)
		{
			bool Result = false;
			
			for (int iTemp = 0; iTemp < vBaseObsPointList.Count; iTemp++)
			{
				if (vBaseObsPointList [iTemp].PointName == stPointName)
				{
					Result = true;
					break;
				}
			}
			return Result;	
		}
		
		/// <summary>
		/// Builds the two-page pager. The tab indicator is hidden and swiping is disabled, so pages
		/// change only through nextPage and prevPage.
		/// </summary>
		void CreatePageList ()
		{
			TabTitles = new string [] {Strings[5], Strings[6]}; //CONFIGURAZIONE, COORDINATE LOCALI
			PageAdapter = new TabPageAdapter (SupportFragmentManager, this);
			PageControl = FindViewById<AdvanceViewPager> (Resource.Id.pager);
			PageControl.Adapter = PageAdapter;
			Indicator = FindViewById<TabPageIndicator> (Resource.Id.indicator);
			Indicator.SetViewPager (PageControl);
			((TabPageIndicator)Indicator).Visibility = Android.Views.ViewStates.Gone; // invisible
			((AdvanceViewPager)PageControl).PagerEnabled = false;
			// Runs after the pager is set up so that the button states match the current
			// active-point test.
			RefreshButtons ();
		}
		
		/// <summary>
		/// The current page is read from the hidden indicator, which is bound to the pager.
		/// </summary>
		int GetCurrentPageId ()
		{
			return ((TabPageIndicator)Indicator).CurrentPage;
		}
		
		public void OnPageSelected (int iPage)
		{
		
		}

		public void OnPageScrolled (
		  int p0,
		  float p1,
		  int p2)
		{
		}

		public void OnPageScrollStateChanged (int p0)
		{
		}
		
		/// <summary>
		/// On the configuration page, Back cancels the whole dialog with Result.Canceled. On a
		/// later page it steps back one page.
		/// </summary>
		void prevPage ()
		{
			int CurrentPage = GetCurrentPageId ();
			if (CurrentPage == PAGECONFIG)
			{
				this.SetResult(Android.App.Result.Canceled);
				this.Finish();
			}
			else
			{
				if (CurrentPage > PAGECONFIG)
				{
					CurrentPage -= 1;
				}
				// Returning to the configuration page resets the visibility of the two buttons
				// that nextPage hides on the local page.
				if (CurrentPage == PAGECONFIG)
				{
					BottomBar.SetButtonVisibility (PREVPAGE, Android.Views.ViewStates.Visible);
					BottomBar.SetButtonVisibility (NEXTPAGE, Android.Views.ViewStates.Invisible);
				}
				Indicator.SetCurrentItem (CurrentPage);
			}
		}
		
		/// <summary>
		/// Rejects a shift that is all zero and shows a warning. In mode 0 only latitude and
		/// longitude are checked, so 0, 0, 5 fails. In the other mode all three must be zero to
		/// fail, so 0, 0, 5 passes.
		/// </summary>
		bool manageCheckTPointDefined ()
		{
			bool bOk = true;
			if (ParamFragment.ModeCombo.ComboComponent.SelectedItemPosition == 0) //per differenze in coordinate di progetto
			{
				// Mode 0 ignores height, so a target that only changes height is rejected.
				if (ParamFragment.LatitudePanel.EditComponent.Value == 0)
					if (ParamFragment.LongitudePanel.EditComponent.Value == 0)
					{
					bOk = false;
					Messages.MessageWarningOK (this, Strings [10], Strings [11]); //Punto % non definito, Imposta le coordinate di traslazione o le differenze di coordinate
					}
			}
			else
			{
				if (ParamFragment.LatitudePanel.EditComponent.Value == 0)
					if (ParamFragment.LongitudePanel.EditComponent.Value == 0)
						if (ParamFragment.HeightPanel.EditComponent.Value == 0)
						{
						bOk = false;
						Messages.MessageWarningOK (this, Strings [10], Strings [11]); //Punto % non definito, Imposta le coordinate di traslazione o le differenze di coordinate	
						}
			}
			return bOk;	
		}
		
		/// <summary>
		/// Parameters are validated only when leaving the configuration page. The page index is
		/// capped at the last page, so with two pages Next on page 1 stays on page 1.
		/// </summary>
		void nextPage ()
		{
			bool bOk = true; 
			int CurrentPage = GetCurrentPageId ();
			if (CurrentPage == PAGECONFIG)
			{
				bOk = manageCheckTPointDefined ();
			}
			
			if (bOk)
			{
				if ((CurrentPage + 1) < PageAdapter.Count)
				{
					CurrentPage += 1;
				}	
				// On the local-coordinates page both navigation buttons are hidden, leaving OK and
				// Cancel.
				if (CurrentPage == PAGELOCAL)
				{
					BottomBar.SetButtonVisibility (PREVPAGE, Android.Views.ViewStates.Gone);
					BottomBar.SetButtonVisibility (NEXTPAGE, Android.Views.ViewStates.Gone);
				}	
				
				Indicator.SetCurrentItem (CurrentPage);
			}
		}

		/// <summary>
		/// Page adapter that hands the activity's own fragment instances to the pager. It creates
		/// each one at most once and stores it back on the activity.
		/// </summary>
		public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
			ShiftGPSBaseActivity mMyParent;
			public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, ShiftGPSBaseActivity activity)
			: base(fm)
			{
				mMyParent = activity;
			}

			/// <summary>
			/// Pages 0 and 1 are created on first request and reused afterwards. Any other position
			/// would get an empty fragment, but Count limits the pager to TabTitles' length.
			/// </summary>
			public override Android.Support.V4.App.Fragment GetItem (int position)
			{
				Android.Support.V4.App.Fragment frm = null;
				int iPage = position;
				switch (iPage)
				{
					case PAGECONFIG :
						if (mMyParent.ParamFragment == null)
						{
							mMyParent.ParamFragment = new ShiftGPSBase_ParamFragment(mMyParent);
						}
						frm = mMyParent.ParamFragment;
						break;
					case PAGELOCAL :
						if (mMyParent.LocalCoordsFragment == null)
						{
							mMyParent.LocalCoordsFragment = new ShiftGPSBase_LocalCoordsFragment(mMyParent);
						}
						frm = mMyParent.LocalCoordsFragment;
						break;
					default:
						frm = new Android.Support.V4.App.Fragment ();
					break;
				}
				return frm;
			}

			/// <summary>
			/// Pages the fragment manager restored after the activity was recreated do not pass
			/// through GetItem, so the activity's page fields are taken from the pages in use.
			/// </summary>
			public override Java.Lang.Object InstantiateItem (Android.Views.ViewGroup container, int position)
			{
				Java.Lang.Object item = base.InstantiateItem (container, position);
				if (item is ShiftGPSBase_ParamFragment)
					mMyParent.ParamFragment = (ShiftGPSBase_ParamFragment)item;
				else if (item is ShiftGPSBase_LocalCoordsFragment)
					mMyParent.LocalCoordsFragment = (ShiftGPSBase_LocalCoordsFragment)item;
				return item;
			}

			/// <summary>
			/// Reads TabTitles, so CreatePageList must set it before the adapter is attached.
			/// </summary>
			public override int Count
			{
				get{return mMyParent.TabTitles.Length;}
			}
			
			/// <summary>
			/// The modulo keeps any position within the titles array. The title is returned
			/// upper-cased.
			/// </summary>
			public string GetTitle (int position)
			{
				return mMyParent.TabTitles [position % mMyParent.TabTitles.Length].ToUpper ();
			}
			
			public bool IsVisible (int position)
			{
				return true;
			}
		}
	}
}
