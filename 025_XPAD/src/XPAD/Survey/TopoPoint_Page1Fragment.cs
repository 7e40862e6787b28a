/*
 * Shows and edits a survey point's name and coordinates for TopoPointActivity. The coordinates
 * appear either as grid easting, northing and elevation or as latitude, longitude and ellipsoidal
 * height, with one set visible at a time. OnCreateView inflates the layout, applies the document's
 * units, decimals and axis order, and then calls FillData. FillData loads the activity's
 * CurrentPoint on its first call and the saved Bundle after that. Tapping the image commits edits
 * in the visible set and, when GpsStore has a horizontal localization, converts them into the
 * hidden set. OnPause copies the field values into the Bundle.
 */
using System;
using System.Security.Cryptography;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using StringRes = XPAD.Resource.String;
using Android.Support.V4.App;

using MIRITIA.Core;
using MIRITIA.Collaborative;
using MIRITIA;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using System.Xml.Serialization;

using System.Net.NetworkInformation;
using System.Web;


using XPAD.GPS;

using Ionic.Zlib;
using MIRITIA.Dialogs;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;




using Android.Graphics;


using MIRITIA.XDoButton;

using Android.Opengl;
using Android.Bluetooth;
using Android.Graphics.Drawables;
using Android.Gms.Maps.Model;


namespace XPAD.Survey
{
	/// <summary>
	/// Public class TopoPoint_Page1Fragment.<para/>
	/// </summary>	
	public class TopoPoint_Page1Fragment : Android.Support.V4.App.Fragment
	{
		#region Fields

		/// <summary>
		/// Public field view.<para/>
		/// </summary>
		public View view;

		/// <summary>
		/// Internal field ParentActivity.<para/>
		/// </summary>
		internal TopoPointActivity ParentActivity;

		/// <summary>
		/// Internal field pointNameInput.<para/>
		/// </summary>
		internal PanelTextInput pointNameInput;

		/// <summary>
		/// Private field imageLatLong.<para/>
		/// </summary>
		private ImageView imageLatLong;

		/// <summary>
		/// Internal field eastingInput.<para/>
		/// </summary>
		internal PanelDistanceInput eastingInput;

		/// <summary>
		/// Internal field northingInput.<para/>
		/// </summary>
		internal PanelDistanceInput northingInput;

		/// <summary>
		/// Internal field elevationInput.<para/>
		/// </summary>
		internal PanelDistanceInput elevationInput;

		/// <summary>
		/// Internal field latitudeInput.<para/>
		/// </summary>
		internal PanelLatLongInput latitudeInput;

		/// <summary>
		/// Internal field longitudeInput.<para/>
		/// </summary>
		internal PanelLatLongInput longitudeInput;

		/// <summary>
		/// Internal field heightInput.<para/>
		/// </summary>
		internal PanelDistanceInput heightInput;

		/// <summary>
		/// Private field datode.<para/>
		/// </summary>
		private bool datode;

		/// <summary>
		/// Private field modeLatLong.<para/>
		/// </summary>
		private bool modeLatLong;

		/// <summary>
		/// Private field bundle.<para/>
		/// </summary>
		private Bundle bundle;

		/// <summary>
		/// Private field pointENZ.<para/>
		/// </summary>
		private XYZPoint pointENZ;

		/// <summary>
		/// Private field pointLLH.<para/>
		/// </summary>
		private GPSPosition pointLLH;

		#endregion



		#region Constructors

		/// <summary>
		/// Public constructor TopoPoint_Page1Fragment.<para/>
		/// Used when Android re-creates the page; OnCreateView takes ParentActivity from the host.
		/// </summary>
		public TopoPoint_Page1Fragment() : this(null)
		{
		}

		/// <summary>
		/// Public constructor TopoPoint_Page1Fragment.<para/>
		/// </summary>
		/// <param name="activity">
		/// An argument of type TopoPointActivity.<para/>
		/// </param>
		public TopoPoint_Page1Fragment(TopoPointActivity activity)
		{			
			// May be null when the parameterless constructor is used; OnCreateView then fills it
			// from the host activity, so the activity is not needed before the view is created.
			this.ParentActivity = activity;

			// Starts true so the first FillData call loads values from CurrentPoint; FillData
			// clears it, and later calls restore from the bundle instead.
			this.datode = true;

			// Private store that UpdateBundle writes and the second branch of FillData reads; it
			// is not the Android saved-instance state.
			this.bundle = new Bundle();
		}

		#endregion



		#region Overridden methods

		/// <summary>
		/// Public method OnCreateView.<para/>
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Takes the host activity when none was passed in; the cast throws if the fragment is
			// hosted by any other activity type.
			this.ParentActivity ??= (TopoPointActivity)this.Activity;
			// Registers this fragment with the activity only if no page-one fragment is set yet,
			// so an existing registration is kept.
			this.ParentActivity.Page1Fragment ??= this;
			this.view = inflater.Inflate(Resource.Layout.TopoPo_1PageFr, container, false);

			this.pointNameInput = this.view.FindViewById<PanelTextInput>(Resource.Id.panelTextInput);

			this.imageLatLong = this.view.FindViewById<ImageView>(Resource.Id.imageLatLong);

			this.eastingInput = this.view.FindViewById<PanelDistanceInput>(Resource.Id.panelDistanceE);
			this.northingInput = this.view.FindViewById<PanelDistanceInput>(Resource.Id.panelDistanceN);
			this.elevationInput = this.view.FindViewById<PanelDistanceInput>(Resource.Id.panelDistanceZ);

			this.latitudeInput = this.view.FindViewById<PanelLatLongInput>(Resource.Id.panelLatLongLat);
			this.longitudeInput = this.view.FindViewById<PanelLatLongInput>(Resource.Id.panelLatLongLon);

			this.heightInput = this.view.FindViewById<PanelDistanceInput>(Resource.Id.panelDistanceHEll);


			// Easting and northing use the EN decimal count, while elevation and ellipsoidal
			// height use the Z count; all four share the document's distance unit.
			this.eastingInput.EditComponent.DistanceType = this.ParentActivity.Document.Settings.Units.DistanceType;
			this.eastingInput.EditComponent.DecDigits = (int)this.ParentActivity.Document.Settings.Decimals.DecDigEN;
			this.northingInput.EditComponent.DistanceType = this.ParentActivity.Document.Settings.Units.DistanceType;
			this.northingInput.EditComponent.DecDigits = (int)this.ParentActivity.Document.Settings.Decimals.DecDigEN;

			this.elevationInput.EditComponent.DistanceType = this.ParentActivity.Document.Settings.Units.DistanceType;
			this.elevationInput.EditComponent.DecDigits = (int)this.ParentActivity.Document.Settings.Decimals.DecDigZ;
			this.heightInput.EditComponent.DistanceType = this.ParentActivity.Document.Settings.Units.DistanceType;
			this.heightInput.EditComponent.DecDigits = (int)this.ParentActivity.Document.Settings.Decimals.DecDigZ;

			// Only the three grid fields accept an empty entry; the commit methods treat any empty
			// field as "no change" and skip conversion.
			this.eastingInput.EditComponent.AcceptBlankField = true;
			this.northingInput.EditComponent.AcceptBlankField = true;
			this.elevationInput.EditComponent.AcceptBlankField = true;

			// Both angle inputs use the document's angle unit and angle decimals; the flags tell
			// each editor which coordinate it edits.
			this.latitudeInput.EditComponent.LatitudeInput = true;
			this.latitudeInput.EditComponent.AngleType = this.ParentActivity.Document.Settings.Units.AngleType;
			this.latitudeInput.EditComponent.DecDigits = (int)this.ParentActivity.Document.Settings.Decimals.DecDigAngle;

			this.longitudeInput.EditComponent.LongitudeInput = true;
			this.longitudeInput.EditComponent.AngleType = this.ParentActivity.Document.Settings.Units.AngleType;
			this.longitudeInput.EditComponent.DecDigits = (int)this.ParentActivity.Document.Settings.Decimals.DecDigAngle;

			// Strings is indexed by position; the captions used here come from entries 11, 66, 67
			// and 78.
			this.pointNameInput.Caption = this.ParentActivity.Strings[11];
			this.pointNameInput.EditComponent.NumericInput = false;
			this.pointNameInput.EditComponent.SetUpperCaseEdit();

			// When CoordOrderXY is false the two grid inputs swap roles: eastingInput shows the
			// north value and northingInput shows the east value. SetENZValue and CommitEnzInput
			// follow the same swap.
			if (this.ParentActivity.Document.Settings.Coordinates.CoordOrderXY == true)
			{
				this.eastingInput.Caption = this.ParentActivity.Document.Settings.Coordinates.EastName;
				this.northingInput.Caption = this.ParentActivity.Document.Settings.Coordinates.NorthName;
			}
			else
			{
				this.eastingInput.Caption = this.ParentActivity.Document.Settings.Coordinates.NorthName;
				this.northingInput.Caption = this.ParentActivity.Document.Settings.Coordinates.EastName;
			}

			this.elevationInput.Caption = this.ParentActivity.Document.Settings.Coordinates.ElevName;

			this.latitudeInput.Caption = this.ParentActivity.Strings[66];
			this.longitudeInput.Caption = this.ParentActivity.Strings[67];
			this.heightInput.Caption = this.ParentActivity.Strings[78];


			// The image toggles between the grid view and the lat/long view; see OnChangeENZLLH.
			this.imageLatLong.Click += OnChangeENZLLH;

			this.pointNameInput.EditComponent.RequestFocus();
			// Every coordinate field is editable only for GPS points; for other point types only
			// the name can be changed.
			this.eastingInput.EditComponent.Enabled = this.ParentActivity.CurrentPoint.PointType == TPointType.GPS;
			this.northingInput.EditComponent.Enabled = this.ParentActivity.CurrentPoint.PointType == TPointType.GPS;
			this.elevationInput.EditComponent.Enabled = this.ParentActivity.CurrentPoint.PointType == TPointType.GPS;
			this.latitudeInput.EditComponent.Enabled = this.ParentActivity.CurrentPoint.PointType == TPointType.GPS;
			this.longitudeInput.EditComponent.Enabled = this.ParentActivity.CurrentPoint.PointType == TPointType.GPS;
			this.heightInput.EditComponent.Enabled = this.ParentActivity.CurrentPoint.PointType == TPointType.GPS;


			// Must run after all inputs are found and configured, because FillData writes into
			// them.
			this.FillData();


			return this.view;
		}

		/// <summary>
		/// Public override method OnPause.<para/>
		/// </summary>
		public override void OnPause()
		{
			// Saves the current field values so that a later FillData call, for example from a
			// re-created view, shows what the user typed.
			base.OnPause();

			this.UpdateBundle();
		}


		/// <summary>
		/// Private method UpdateBundle.<para/>
		/// </summary>
		private void UpdateBundle()
		{
			// Keys come from string resources. The name is stored as text and the six coordinates
			// are stored as the editors' numeric Values.
			this.bundle.PutString(this.GetString(StringRes.PointPageValues__PointName), this.pointNameInput.EditComponent.Text);
			this.bundle.PutDouble(this.GetString(StringRes.PointPageValues__PointE), this.eastingInput.EditComponent.Value);
			this.bundle.PutDouble(this.GetString(StringRes.PointPageValues__PointN), this.northingInput.EditComponent.Value);
			this.bundle.PutDouble(this.GetString(StringRes.PointPageValues__PointZ), this.elevationInput.EditComponent.Value);
			this.bundle.PutDouble(this.GetString(StringRes.PointPageValues__PointLat), this.latitudeInput.EditComponent.Value);
			this.bundle.PutDouble(this.GetString(StringRes.PointPageValues__PointLon), this.longitudeInput.EditComponent.Value);
			this.bundle.PutDouble(this.GetString(StringRes.PointPageValues__PointHEll), this.heightInput.EditComponent.Value);
		}

		/// <summary>
		/// Public method FillData.<para/>
		/// </summary>
		public void FillData()
		{
			// The first call loads the point and the display mode; later calls only restore the
			// field values and leave modeLatLong as it was.
			if (datode == true)
			{
				this.datode = false;

				this.pointNameInput.EditComponent.Text = this.ParentActivity.CurrentPoint.PointName;

				// Fills both sets of fields and records the source objects in pointENZ and
				// pointLLH, which the commit methods compare against.
				SetENZValue(ParentActivity.CurrentPoint.PointPosition);
				SetLLHValue(ParentActivity.CurrentPoint.GPSData, ParentActivity.CurrentPoint.PointGPSPosition);

				// The starting view, grid or lat/long, comes from the survey configuration.
				modeLatLong = this.ParentActivity.Document.SurveyConfig.ShowGPSLatLong;

				// Applies the starting visibility and then saves the freshly loaded values, so the
				// bundle is populated before any pause.
				this.MenuPositionNE();
				this.UpdateBundle();

			}
			else
			{
				// Each GetDouble call passes StringRes.NullValue as the default for a missing key.
				this.pointNameInput.EditComponent.Text = this.bundle.GetString(this.GetString(StringRes.PointPageValues__PointName));
				this.eastingInput.EditComponent.Value = this.bundle.GetDouble(this.GetString(StringRes.PointPageValues__PointE), StringRes.NullValue);
				this.northingInput.EditComponent.Value = this.bundle.GetDouble(this.GetString(StringRes.PointPageValues__PointN), StringRes.NullValue);
				this.elevationInput.EditComponent.Value = this.bundle.GetDouble(this.GetString(StringRes.PointPageValues__PointZ), StringRes.NullValue);
				this.latitudeInput.EditComponent.Value = this.bundle.GetDouble(this.GetString(StringRes.PointPageValues__PointLat), StringRes.NullValue);
				this.longitudeInput.EditComponent.Value = this.bundle.GetDouble(this.GetString(StringRes.PointPageValues__PointLon), StringRes.NullValue);
				this.heightInput.EditComponent.Value = this.bundle.GetDouble(this.GetString(StringRes.PointPageValues__PointHEll), StringRes.NullValue);
			}
		}

		/// <summary>
		/// Public method SetENZValue.<para/>
		/// Update values in screen.<para/>
		/// </summary>
		public void SetENZValue(XYZPoint point)
		{

			// With CoordOrderXY true, X goes to eastingInput and Y to northingInput; otherwise
			// they are swapped. For example, a point with X 1000 and Y 2000 shows 2000 in
			// eastingInput.
			if (this.ParentActivity.Document.Settings.Coordinates.CoordOrderXY == true)
			{
				this.eastingInput.EditComponent.Value = point.X;
				this.northingInput.EditComponent.Value = point.Y;
			}
			else
			{
				this.eastingInput.EditComponent.Value = point.Y;
				this.northingInput.EditComponent.Value = point.X;
			}
			// An elevation without a value clears the field text instead of writing a number.
			if (point.Z.IsValue == true)
			{
				this.elevationInput.EditComponent.Value = point.Z.Value;
			}
			else
			{
				this.elevationInput.EditComponent.Text = "";
			}

			// Keeps the point as the reference for CommitEnzInput's change check and as the target
			// that CommitLlhInput converts into.
			this.pointENZ = point;

		}

		/// <summary>
		/// When bGPSData is false the three geographic fields get StringRes.NullValue instead of
		/// the position's values, but pointGPS is still stored in pointLLH.
		/// </summary>
		public void SetLLHValue(Boolean bGPSData, GPSPosition pointGPS)
        {
			if (bGPSData)
			{
				this.latitudeInput.EditComponent.Value = pointGPS.Latitude;
				this.longitudeInput.EditComponent.Value = pointGPS.Longitude;
				this.heightInput.EditComponent.Value = pointGPS.Height;
			}
			else
			{
				this.latitudeInput.EditComponent.Value = StringRes.NullValue;
				this.longitudeInput.EditComponent.Value = StringRes.NullValue;
				this.heightInput.EditComponent.Value = StringRes.NullValue;
			}

			this.pointLLH = pointGPS;
		}


		/// <summary>
		/// Read-only view of which set is visible: true while latitude, longitude and height are
		/// shown.
		/// </summary>
		public Boolean LLHMode
        {
            get
            {
				return this.modeLatLong;
            }
        }

		#endregion



		#region Click Events
		/// <summary>
		/// Flips the mode first, so the commit applies to the set that was visible before the tap.
		/// Moving to lat/long commits the grid edits, and moving back commits the geographic edits.
		/// </summary>
		private void OnChangeENZLLH(object sender, EventArgs e)
		{
			this.modeLatLong = !this.modeLatLong;

			if (modeLatLong == true)
			{
				CommitEnzInput();

			}
			else
			{
				CommitLlhInput();
			}

			MenuPositionNE();
			// The activity's bottom buttons are shown only in lat/long mode.
			this.ParentActivity.SetBottomButtonsVisible(modeLatLong);
		}

		/// <summary>
		/// Recomputes latitude, longitude and height from edited grid values. Nothing happens if
		/// all three fields equal pointENZ exactly (tolerance 0), if any field is empty, or if
		/// GpsStore has no horizontal localization.
		/// </summary>
		internal void CommitEnzInput()
		{
			Boolean bRes;

			if (this.ParentActivity.Document.Settings.Coordinates.CoordOrderXY == true)
			{
				// The && chain needs all three equal; the trailing "== true" binds only to the
				// last comparison, so the result is the same.
				if (MIRITIA.Core.Maths.SameValue(this.eastingInput.EditComponent.Value, this.pointENZ.X, 0) &&
					MIRITIA.Core.Maths.SameValue(this.northingInput.EditComponent.Value, this.pointENZ.Y, 0) &&
					MIRITIA.Core.Maths.SameValue(this.elevationInput.EditComponent.Value, this.pointENZ.Z.Value, 0) == true)
				{
					bRes = false;
				}
				else
				{
					bRes = true;
				}

			}
			else
			{
				if (MIRITIA.Core.Maths.SameValue(this.eastingInput.EditComponent.Value, this.pointENZ.Y, 0) &&
					MIRITIA.Core.Maths.SameValue(this.northingInput.EditComponent.Value, this.pointENZ.X, 0) &&
					MIRITIA.Core.Maths.SameValue(this.elevationInput.EditComponent.Value, this.pointENZ.Z.Value, 0) == true)
				{
					bRes = false;
				}
				else
				{
					bRes = true;
				}
			}

			if (bRes == true)
			{

				// An empty field is treated as no usable input, even if its numeric Value differs
				// from the stored point.
				if ((this.eastingInput.EditComponent.Text.Length == 0) ||
					(this.northingInput.EditComponent.Text.Length == 0) ||
					(this.elevationInput.EditComponent.Text.Length == 0))
				{
					bRes = false;
				}
			}

			if (bRes == true)
			{
				if (this.ParentActivity.Document.GpsStore.HasHorizontalLocalization() == true)
				{
					// Writes the inputs back to X and Y using the same swap as SetENZValue, and
					// marks Z as having a value.
					if (this.ParentActivity.Document.Settings.Coordinates.CoordOrderXY == true)
					{
						this.pointENZ.X = this.eastingInput.EditComponent.Value;
						this.pointENZ.Y = this.northingInput.EditComponent.Value;
					}
					else
					{
						this.pointENZ.Y = this.eastingInput.EditComponent.Value;
						this.pointENZ.X = this.northingInput.EditComponent.Value;
					}

					this.pointENZ.Z.IsValue = true;
					this.pointENZ.Z.Value = this.elevationInput.EditComponent.Value;

					// Y and X are passed in that order. The results are written straight into
					// pointLLH's fields.
					Boolean bRes2 = this.ParentActivity.Document.GpsStore.TryInverse(
					this.pointENZ.Y,
					this.pointENZ.X, 
					this.pointENZ.Z,
					out this.pointLLH.Latitude,
					out this.pointLLH.Longitude,
					out this.pointLLH.Height);
                   
					// A failed inverse passes false, which resets the geographic fields to
					// StringRes.NullValue.
					SetLLHValue(bRes2, this.pointLLH);
				}
			}
		}
			
		/// <summary>
		/// Mirrors CommitEnzInput for the geographic fields: no exact change, an empty field, or no
		/// horizontal localization leaves everything as it is.
		/// </summary>
		internal void CommitLlhInput()
		{
			Boolean bRes;

			if (MIRITIA.Core.Maths.SameValue(this.latitudeInput.EditComponent.Value, this.pointLLH.Latitude, 0) &&
				MIRITIA.Core.Maths.SameValue(this.longitudeInput.EditComponent.Value, this.pointLLH.Longitude, 0) &&
				MIRITIA.Core.Maths.SameValue(this.heightInput.EditComponent.Value, this.pointLLH.Height, 0) == true)
			{
				bRes = false;
			}
			else
			{
				bRes = true;
			}

			if (bRes == true)
			{

				if ((this.latitudeInput.EditComponent.Text.Length == 0) ||
					(this.longitudeInput.EditComponent.Text.Length == 0) ||
					(this.heightInput.EditComponent.Text.Length == 0))
				{
					bRes = false;
				}
			}

			if (bRes == true)
			{
				if (this.ParentActivity.Document.GpsStore.HasHorizontalLocalization() == true)
				{
					// The typed values become pointLLH before conversion, so a later change check
					// compares against them.
					this.pointLLH.Latitude = this.latitudeInput.EditComponent.Value;
					this.pointLLH.Longitude = this.longitudeInput.EditComponent.Value;
					this.pointLLH.Height = this.heightInput.EditComponent.Value;

					// Outputs go straight into pointENZ's Y, X and Z; SetENZValue then redisplays
					// them with the current axis order.
					Boolean bRes2 = this.ParentActivity.Document.GpsStore.TryConvertPoint(
					this.pointLLH.Latitude,
					this.pointLLH.Longitude,
					this.pointLLH.Height,
					out this.pointENZ.Y,
					out this.pointENZ.X,
					out this.pointENZ.Z);

					SetENZValue(this.pointENZ);
				}
			}
		}
		
		/// <summary>
		/// Shows one set of three inputs and hides the other with Gone, so hidden inputs take no
		/// layout space. The image shows the icon of the set that a tap would switch to.
		/// </summary>
		private void MenuPositionNE()
		{
			if (modeLatLong == true)
			{
				// In lat/long mode the icon offers the NE view.
				this.imageLatLong.SetImageResource(Resource.Drawable.logoNE);

				this.eastingInput.Visibility = ViewStates.Gone;
				this.northingInput.Visibility = ViewStates.Gone;
				this.elevationInput.Visibility = ViewStates.Gone;
				this.latitudeInput.Visibility = ViewStates.Visible;
				this.longitudeInput.Visibility = ViewStates.Visible;
				this.heightInput.Visibility = ViewStates.Visible;

			}
			else
			{
				// In grid mode the icon offers the lat/long view.
				this.imageLatLong.SetImageResource(Resource.Drawable.logoLatLong);

				this.latitudeInput.Visibility = ViewStates.Gone;
				this.longitudeInput.Visibility = ViewStates.Gone;
				this.heightInput.Visibility = ViewStates.Gone;
				this.eastingInput.Visibility = ViewStates.Visible;
				this.northingInput.Visibility = ViewStates.Visible;
				this.elevationInput.Visibility = ViewStates.Visible;
			}
		}
		#endregion
	}
}
