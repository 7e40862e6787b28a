/*
 * Lists the survey's topographic or datum points for multiple selection and copies the checked
 * ones into the active document as new plain points. OnCreateView picks the source collection from
 * ShowDatumPoints, binds it through the nested TopoPointsAdapter and sets the empty state.
 * SavePoints starts the import. It may first ask whether GPS points should be turned into local
 * coordinates, then hands convertPointProc to a ProgressDialogTask. Each point is saved to the
 * survey database, put at the head of its list and recorded as the last point name.
 * convertPointCompleteProc then sets the activity result and closes the activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Core;

using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.Dialogs;
using MIRITIA.Dialogs;

using XPAD.Document;
using XPAD.Survey;

using AndroidView = Android.Views.View;

using Messages = MIRITIA.Messages;

namespace XPAD.Document
{
    public class PointsFragment : Android.Support.V4.App.Fragment{

	public View view;
	/// <summary>
	/// Hides the base Activity property with the concrete host type. It is set by the two-argument
	/// constructor or in OnCreateView.
	/// </summary>
	internal new dlgImpPointsGFD Activity;
	internal TopoPointsAdapter PointsAdapter;
	internal ListView PointsList;
	internal LinearLayout ContentPanel;
	internal TextView TitleText,HintText;
	/// <summary>
	/// True reads from and imports into DatumPoints, and false uses TopoPoints. It also changes the
	/// titles and the name-collision search.
	/// </summary>
	internal bool ShowDatumPoints;
	Surveying.CommandLineInvoker Document;
	/// <summary>
	/// Holds the user's answer to the conversion question. convertPointProc reads it for every
	/// point.
	/// </summary>
	bool bRef2Topo;

	/// <summary>
	/// Android needs a public parameterless constructor to recreate a fragment on its own.
	/// </summary>
	public PointsFragment(){
		
	}
         
	/// <summary>
	/// The parameterless constructor leaves Activity and Document null. OnCreateView then takes them
	/// from the host activity.
	/// </summary>
	public PointsFragment(dlgImpPointsGFD activity, bool bRefPoints) {
	   this.Activity = activity;
	   ShowDatumPoints = bRefPoints;
	   Document = activity.Document;

	}

     public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState){
	
		if (Activity == null) {
			// The cast throws if the host activity is not a dlgImpPointsGFD.
			Activity = (dlgImpPointsGFD)base.Activity;
			Document = Activity.Document;
			ShowDatumPoints = Activity.DatumMode;
		}

		// attachToRoot is false because the fragment manager attaches the returned view itself.
		view = inflater.Inflate (Resource.Layout.PointsListPage, container, false);
		PointsList = view.FindViewById<ListView> (Resource.Id.lvPoints);

		if(ShowDatumPoints){
			PointsAdapter = new TopoPointsAdapter (Activity, this,
				Document.Survey.DatumPoints, PointsList, ShowDatumPoints);
		}
		else{
			
		    PointsAdapter = new TopoPointsAdapter (Activity, this,
				Document.Survey.TopoPoints, PointsList, ShowDatumPoints);
		}
			

		// Multi-select mode fills CheckedItems, which IsValidateGPSPoint and convertPointProc
		// read.
		PointsAdapter.SetMultiSelectMode();
		PointsList.Adapter = PointsAdapter;
		PointsList.FastScrollEnabled = true;

		ContentPanel = view.FindViewById<LinearLayout> (Resource.Id.pSearch);
		ContentPanel.Visibility = ViewStates.Gone;

		TitleText = view.FindViewById<TextView> (Resource.Id.lbFileSearch);

		if(ShowDatumPoints){
			TitleText.Text = Activity.labels[(int)TDialogString.SEARCH_REFPOINTS];
		}
		else{
			TitleText.Text = Activity.labels[(int)TDialogString.SEARCH_POINTS];
		}

		HintText = view.FindViewById<TextView> (Resource.Id.lbMessage);

		// Must come after the adapter and TitleText are set, because UpdateEmptyState reads both.
		UpdateEmptyState ();

        return view;
     }

     public override void OnDestroy ()
     {
	      // The adapter is null when OnCreateView never ran.
	      if (PointsAdapter != null)
		   PointsAdapter.Dispose();		
	      base.OnDestroy ();
     }

    internal void UpdateEmptyState(){
	
		// With no points, TitleText stays visible as the message and the toolbar buttons are
		// hidden.
		if (this.PointsAdapter.Count > 0) {

			PointsList.Visibility = ViewStates.Visible;
			TitleText.Visibility = ViewStates.Gone;
			((ToolBar)Activity.BottomBar).SetButtonVisibility (-1, ViewStates.Visible);

		} else {
			TitleText.Visibility = ViewStates.Visible;
			((ToolBar)Activity.BottomBar).SetButtonVisibility (-1, ViewStates.Gone);
		}
    }
     
    internal void SavePoints(){
	
		// Reset so that an answer from an earlier import is not reused.
		bRef2Topo = false;
		// The question is asked only when conversion is possible. Otherwise the import runs at
		// once without conversion.
		if (IsValidateGPSPoint ()) {
			Messages.MessageInformationYesNo (Activity, Activity.labels [(int)TDialogString.EXPORT_FILE],
				Activity.labels [(int)TDialogString.REFERENCE_2_TOPOGRAPHIC], messageReturnProc);
							
		} else {
			doConvertNow ();							
		}

    }
	
	void messageReturnProc(Messages.DialogButton buttonReturn){
		// Any answer other than Yes still imports, just without conversion.
		if (buttonReturn == Messages.DialogButton.Yes) {
			bRef2Topo = true;
		}
		doConvertNow ();
	}
	
	void doConvertNow(){	
		string strDesc = Activity.labels [(int)TDialogString.IMPORT_POINTS];
		if (ShowDatumPoints) {
			strDesc = Activity.labels [(int)TDialogString.REF_POINTS];
		}
		string strCxy = Activity.labels [(int)TDialogString.POINTS];
			
		// convertPointProc is the task's work procedure, and convertPointCompleteProc receives its
		// bool result.
		Android.OS.AsyncTask<Java.Lang.String, int, bool> task = new ProgressDialogTask(Activity, strDesc, 
			strCxy + GlobalDef.ELLIPSIS, convertPointProc, convertPointCompleteProc, false, null);

		task.Execute ();				
	}
	
	
	/// <summary>
	/// Returns true only if at least one checked item is a TTopoPoint with GPSData and the
	/// document's GpsStore has a horizontal localization. The loop stops at the first GPS point
	/// found.
	/// </summary>
	bool IsValidateGPSPoint ()
	{
		bool retVal = false;
		int count = PointsAdapter.CheckedItems.Count;
		for (int i = count - 1; i >= 0; i--) {
			XPAD.Survey.TTopoPoint point = PointsAdapter.CheckedItems [i] as XPAD.Survey.TTopoPoint;
			if (point != null) {
				if (point.GPSData) {
					retVal = true;
					break;
				}
			}
		}

		if (retVal) {
			retVal = MainActivity.AppActivity.Document.GpsStore.HasHorizontalLocalization ();
		}
		return retVal;
	}
    
	bool convertPointProc (MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc updateProgressProc, 
		params Java.Lang.String[] arrString)
	{
			
	   try {
		// Backups stay off while the points are written. They are turned back on at the end, or
		// in the catch below when an exception stops the import, which then tells the user why.
		MainActivity.AppActivity.Document.BackupEnabled = false;

		int nCount = 0;
		// Walks the checked items backwards, and each copy is inserted at index 0, so they end up
		// at the head in CheckedItems order. For example, checked A, B, C are inserted as C, then
		// B, then A, giving A, B, C.
		int nTotalCount = PointsAdapter.CheckedItems.Count;
		for (int i = nTotalCount - 1; i >= 0; i--) {
			
			// Counts every item, including ones that are not TTopoPoint, so progress reaches 100.
			// With 4 items it reports 25, 50, 75 and 100.
			nCount++;	
			XPAD.Survey.TTopoPoint selectedPoint = PointsAdapter.CheckedItems [i] as XPAD.Survey.TTopoPoint;

			if (selectedPoint != null) {
				
			   int count = 0;
			   string strName = selectedPoint.PointName;
							
			   TTopoPoint point;
			   // Adds _1, _2 and so on to the original name until no point of the same kind has
			   // it. If P1 and P1_1 already exist, the copy is named P1_2.
			   while (MainActivity.AppActivity.Document.Survey.FindPointByName (strName, !ShowDatumPoints, ShowDatumPoints, out point)) {
				count++;
				strName = string.Concat (selectedPoint.PointName, "_" + count.ToString());
			   }
							
				TTopoPoint newPoint = new TTopoPoint ();
				// The copy keeps every property of the source except the type and name set next.
				selectedPoint.CopyTo (newPoint);

				newPoint.PointType = TPointType.POINT;
				newPoint.PointName = strName;

				if (bRef2Topo) {
					// The local position is cleared first. It stays without XYZ data if there is
					// no localization or TryConvertPoint fails.
					newPoint.XYZData = false;

					newPoint.PointPosition.Reset();

					if (MainActivity.AppActivity.Document.GpsStore.HasHorizontalLocalization ()) {
						double x, y;
						XDouble h;

						if (MainActivity.AppActivity.Document.GpsStore.TryConvertPoint (selectedPoint.PointGPSPosition.Latitude,
							   selectedPoint.PointGPSPosition.Longitude, selectedPoint.PointGPSPosition.Height, out x, out y, out h)){

							newPoint.XYZData = true;
							// h.IsValue records whether the converted height is valid.
							newPoint.PointPosition = new XYZPoint (x, y, h.Value, h.IsValue);
						}
					}
				}

				// Each point is written to the database before it is added to the in-memory list.
				newPoint.Save (MainActivity.AppActivity.Document.SurveyDB);

				if (ShowDatumPoints) {
					MainActivity.AppActivity.Document.Survey.DatumPoints.Insert (0, newPoint);
				} else {
						
				   MainActivity.AppActivity.Document.Survey.TopoPoints.Insert (0, newPoint);
				}

				if (ShowDatumPoints) {
				    // Overwritten per point, so after the loop it holds the name of the last copy,
				    // which is CheckedItems[0] when that is a point.
				    MainActivity.AppActivity.Document.LineStore.LastPoint.LastDatumPointName = newPoint.PointName;
				} else {
				    MainActivity.AppActivity.Document.LineStore.LastPoint.PointName = newPoint.PointName;
				}

			}				
			// --- Call updater ---
			updateProgressProc ((int)(100.0 * (double)nCount / (double)nTotalCount));		

		}

		// LineStore is saved once after the loop, storing the last-point names set above.
		MainActivity.AppActivity.Document.LineStore.Save (MainActivity.AppActivity.Document.SurveyDB);

		MainActivity.AppActivity.Document.BackupEnabled = true;

		// The temporary point list is cleared only on success.
		MainActivity.AppActivity.Document.Survey.ClearTmpTopoPointList ();

		return true;

	   }catch(Exception ex){
		MainActivity.AppActivity.Document.BackupEnabled = true;
		// Points saved before the exception stay in the database and lists. The toast is posted
		// through RunOnUiThread.
		Activity.RunOnUiThread (() => MIRITIA.Core.Toast.MakeText (Activity, Activity.labels [(int)TDialogString.IMPORT_POINTS] + Common.CRCR + ex.Message, ToastLength.Long).Show ());
		return false;
	   }

    }

	/// <summary>
	/// Ok after a full import and Canceled after an exception. The activity is finished either way.
	/// </summary>
	void convertPointCompleteProc(bool result){
		
		if (result) {
			Activity.SetResult (Result.Ok);
		} else {
			Activity.SetResult (Result.Canceled);
		}
				
		Activity.Finish ();
	}
		
	/// <summary>
	/// Binds a point collection to list rows with an icon, name, code, coordinates and a selection
	/// checkbox.
	/// </summary>
	public class TopoPointsAdapter : AdvanceListViewAdapter {
			
		dlgImpPointsGFD activity;
		Surveying.EntityCollection arrPoints;
		Surveying.CommandLineInvoker Document;

		bool bRef;

		PointsFragment Fragment;
		
	    public TopoPointsAdapter (dlgImpPointsGFD activity, PointsFragment fragment, 
		   Surveying.EntityCollection objects, ListView listView, bool bRefPoints) : base (activity, activity,listView, objects,
	   	   Resource.Layout.ListPointGen, Resource.Id.pointGenDropdownCheck){

	   this.activity = activity;
	   // Takes the document from MainActivity rather than from the activity argument.
	   Document = MainActivity.AppActivity.Document;

	   bRef = bRefPoints;

	   this.Fragment = fragment;
	   SetObjects (objects);
	}
			
	void SetObjects(Surveying.EntityCollection List){
				
		this.arrPoints = List;
		// Passes the collection to the base adapter. Count and GetView read arrPoints directly.
		base.Update (arrPoints);
	}

	public override View GetView (int position, View convertView, ViewGroup parent){
			
		View view = base.GetView (position, convertView, parent);
		ViewHolder holder = null;

		// A new row is inflated and its views are cached in a ViewHolder stored in Tag. A recycled
		// row reuses that holder.
		if (convertView == null) {
			
			view = ((Activity)this.activity).LayoutInflater.Inflate (Resource.Layout.ListPointGen, null);
					
			// --- Crea holder ---
			holder = new ViewHolder ();					
					
			holder.ico = view.FindViewById<ImageView> (Resource.Id.ico);
			holder.icoFlag = view.FindViewById<ImageView> (Resource.Id.icoFlag);							
			holder.lbPointName = view.FindViewById<TextView> (Resource.Id.lbPointName);	
			holder.lbPointCode = view.FindViewById<TextView> (Resource.Id.lbPointCode);	
								
			holder.lbCoordE = view.FindViewById<TextView> (Resource.Id.lbCoordE);	 
			holder.lbCoordN = view.FindViewById<TextView> (Resource.Id.lbCoordN);	 
			holder.lbCoordZ = view.FindViewById<TextView> (Resource.Id.lbCoordZ);	 
			holder.lbPointE = view.FindViewById<TextView> (Resource.Id.lbPointE);	 
			holder.lbPointN = view.FindViewById<TextView> (Resource.Id.lbPointN);	 
			holder.lbPointZ = view.FindViewById<TextView> (Resource.Id.lbPointZ);	
			holder.chDelete = view.FindViewById<CheckBox > (Resource.Id.pointGenDropdownCheck); 
								
			holder.pnlCoord = view.FindViewById<LinearLayout> (Resource.Id.pnlCoord);				
			holder.pnlDist = view.FindViewById<LinearLayout> (Resource.Id.pnlDist);	 
							
			holder.lbDist = view.FindViewById<TextView> (Resource.Id.lbDist);	
			holder.Compass = view.FindViewById<CompassView> (Resource.Id.Compass);	
				 
			// Checkbox visibility is set only when the row is created. A recycled row keeps
			// whatever it had.
			if ((State == AdapterState.MultiSelect)) {                 
				holder.chDelete.Visibility = ViewStates.Visible;
			}
			
			view.Tag = holder;
							
				
		} else {
			// --- View ricicla, recupero holder ---
					
			view = convertView;
			holder = (ViewHolder)view.Tag;

	    }
				       
        // An entry that is not a TTopoPoint is returned with its previous contents.
        XPAD.Survey.TTopoPoint point = arrPoints [position] as XPAD.Survey.TTopoPoint;

		if(point != null){
			switch (point.PointType) {
				case TPointType.POINT:                  
					holder.ico.SetImageResource(Resource.Drawable.point);
					break;
				case TPointType.REFPOINT:      
					if (point.ExternalReferencePoint) {         
						holder.ico.SetImageResource(Resource.Drawable.refpoint_ex);
					} else {
						holder.ico.SetImageResource(Resource.Drawable.refpoint);
					}
					break;
				case TPointType.STATION:  
					holder.ico.SetImageResource(Resource.Drawable.image_topo_other);
					break;
				case TPointType.BACKSIGHT:     
					holder.ico.SetImageResource(Resource.Drawable.image_topo_other);
					break;
				// These two types set no icon, so a recycled row keeps its earlier one.
				case TPointType.INSTRUMENTAL_HEIGHT: 
					break;
				case TPointType.TARGET_HEIGHT:    
					break;
				case TPointType.SHOT:     
					if (point.ReflectorLess) {                
						holder.ico.SetImageResource(Resource.Drawable.image_size_11);
					} else {   
						holder.ico.SetImageResource(Resource.Drawable.target);
					}            
					break;
				case TPointType.CONTROL: 
					holder.ico.SetImageResource(Resource.Drawable.image_control);
					break;
				case TPointType.UNDERSTANDING:
					holder.ico.SetImageResource(Resource.Drawable.image_topog_absolut);
					break;
            }
			
			// A deleted point shows the deleted icon whatever its type.
			if (point.Deleted) {    
				holder.ico.SetImageResource (Resource.Drawable.image_topo_deleted);
			}
			
			if (point.SketchExists (Document)) {
				holder.icoFlag.Visibility = ViewStates.Visible;					
				holder.icoFlag.SetImageResource (Resource.Drawable.symbol_sketch);

			} else {
				holder.icoFlag.Visibility = ViewStates.Invisible;
			}

				// --- Aggiorna descrizione punto ---
				holder.lbPointName.Text = point.PointName;
				holder.lbPointCode.Text = point.PointCode;
								

				// --- Aggiorna lo stato della lista ---
				holder.pnlCoord.Visibility = ViewStates.Visible;
				holder.pnlDist.Visibility = ViewStates.Gone;

				// --- Aggiorna coordinate punto ---
				if (Document.GpsStore.IsGeodeticMode ()) {
					
					// In geodetic mode the rows show latitude, longitude and height with empty
					// labels. Points without GPSData show blanks.
					String strCoordE = "",
						strCoordN = "",
						strCoordZ = "";

					if (point.GPSData) {
						strCoordE = Document.LineStore.FormatCoordinate (point.PointGPSPosition.Latitude, true);
						strCoordN = Document.LineStore.FormatCoordinate (point.PointGPSPosition.Longitude, true);
						strCoordZ = Document.LineStore.FormatHeight (point.PointGPSPosition.Height);
					}
					
					holder.lbCoordE.Text = "";
					holder.lbCoordN.Text = "";
					holder.lbCoordZ.Text = "";
					
					holder.lbPointE.Text = strCoordE;
					holder.lbPointN.Text = strCoordN;
					holder.lbPointZ.Text = strCoordZ;
					
				} else {
					// In projected mode X and Y show only with XYZData, and Z only when its value
					// is valid.
					string strCoordX = "",
					    strCoordY = "",
						strCoordZ = "";
					if (point.XYZData) {
						strCoordX = Document.LineStore.FormatAngle (point.PointPosition.X);
						strCoordY = Document.LineStore.FormatAngle (point.PointPosition.Y);
						if (point.PointPosition.Z.IsValue) {
							strCoordZ = Document.LineStore.FormatHeight (point.PointPosition.Z.Value);
						}
					}

					// CoordOrderXY swaps the labels and values together, so each label stays with
					// its own value.
					if (Document.LineStore.CoordinateOptions.CoordOrderXY) {
						holder.lbCoordE.Text = Document.LineStore.CoordinateOptions.EastName;
						holder.lbCoordN.Text = Document.LineStore.CoordinateOptions.NorthName;
						holder.lbPointE.Text = strCoordX;
						holder.lbPointN.Text = strCoordY;
					} else {
						holder.lbCoordE.Text = Document.LineStore.CoordinateOptions.NorthName;
						holder.lbCoordN.Text = Document.LineStore.CoordinateOptions.EastName;
						holder.lbPointE.Text = strCoordY;
						holder.lbPointN.Text = strCoordX;
					}
					holder.lbPointZ.Text = strCoordZ;
				}

			}
			
			return view;
		}

		public override int Count {
			get {
				return arrPoints.Count;
			}
		}
		
		/// <summary>
		/// Derives from Java.Lang.Object so it can be stored in View.Tag.
		/// </summary>
		public class ViewHolder : Java.Lang.Object{
			public ImageView ico;
			public ImageView icoFlag;
			public TextView lbPointName,lbPointCode;
			public TextView lbCoordN, lbCoordE, lbCoordZ;
			public TextView lbPointN, lbPointE, lbPointZ;
			public CheckBox chDelete;
			public LinearLayout pnlCoord,pnlDist;
			public TextView lbDist;	
			public CompassView Compass;
		}		
					
	}

    }


}
