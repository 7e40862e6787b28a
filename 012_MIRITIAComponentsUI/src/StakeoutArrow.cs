/*
 * A compound stakeout indicator built from a RelativeLayout that inflates an arrow image, a state
 * image, a value label and a title label. SetMode (or ElevationFromSurface) chooses three drawable
 * IDs for negative, positive and near-zero values. SetValue then picks one of them by comparing
 * the value with the tolerance. Clicking any instance toggles a static flag shared by every
 * instance, which switches between the tolerance rule and a plain sign rule. SetTexts shows a
 * title and text instead of the arrow, and SetValue restores the arrow.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Core;
using Android.Content.Res;
using Android.Util;
using TalnoNo;

namespace MIRITIA.Components.UI
{
	public class StakeoutArrow : RelativeLayout {
		public ImageView m_image;
		public ImageView m_imgState;
		public TextView m_label;
		public TextView m_labelTitle;
		/// <summary>
		/// Guards Dispose so the child views are released and nulled only once.
		/// </summary>
		bool m_bDisposed;

		/// <summary>
		/// Drawables for a value below, above or within tolerance, filled in by SetMode or
		/// ElevationFromSurface; they stay 0 until one of them is called.
		/// </summary>
		int m_iIDNegative;
		int m_iIDPositive;
		int m_iIDZero;
		/// <summary>
		/// Half-width of the band shown as "on" when m_bShowOnPos is true; it is 0 until the
		/// Tolerance setter runs.
		/// </summary>
		double m_dTolerance;

		/// <summary>
		/// Last value, drawable and text shown, kept so a click can redraw with the other rule and
		/// so unchanged image or text is not set again.
		/// </summary>
		double m_dCurrValue;
		int m_iCurrID;
		string m_sCurrValue;

		/// <summary>
		/// Static, so it is shared by every StakeoutArrow: a click on one changes how all of them
		/// classify values from their next SetValue.
		/// </summary>
		static bool m_bShowOnPos;

		public StakeoutArrow (Context context) : base (context)
		{
			Initialize(context, null);
		}

		public StakeoutArrow (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize(context, attrs);
		}

		public StakeoutArrow (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize(context, attrs);
		}

		void Initialize (Context context, IAttributeSet attrs)
		{
			m_bDisposed = false;
			// Constructing any instance sets the shared flag back to the tolerance rule for all
			// existing instances too.
			m_bShowOnPos = true;

			LayoutInflater.From (context).Inflate(Resource.Layout.StkArrow, this);

			float fsize = 0;
			if (attrs != null)
			{
				TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.StakeoutArrow);
				// GetDimension returns pixels, falling back to 14sp converted with the current
				// display metrics, which is why the labels below set their size in Px units.
				fsize = a.GetDimension(Resource.Styleable.StakeoutArrow_labelsize,(float) DimensionConverter.stringToDimensionPixelSize("14sp",Resources.DisplayMetrics));
				a.GetDimension(Resource.Styleable.StakeoutArrow_labelsize,(float) DimensionConverter.stringToDimensionPixelSize("32sp",Resources.DisplayMetrics));
				a.Recycle ();
			}

			m_image = FindViewById<ImageView> (Resource.Id.imgValue);
			m_imgState = FindViewById<ImageView>(Resource.Id.imgState);
			m_label = FindViewById<TextView> (Resource.Id.lblValue);
			m_label.SetTextSize(ComplexUnitType.Px, fsize);
			m_labelTitle = FindViewById<TextView> (Resource.Id.lblTitle);
			m_labelTitle.SetTextSize(ComplexUnitType.Px, fsize);
			m_imgState.SetBackgroundColor (Android.Graphics.Color.Transparent);

			// Each tap flips the shared classification rule; see OnClick.
			Click += OnClick;

			// Starts with an empty label and no image until SetValue or SetTexts is called.
			Reset();
		}

		/// <summary>
		/// Child views are disposed only on an explicit Dispose (disposing true), but the
		/// references are nulled either way, so the view must not be used afterwards; base.Dispose
		/// always runs.
		/// </summary>
		protected override void Dispose (bool disposing) {
			if (!m_bDisposed)
			{
				if (disposing)
				{
					m_image.Dispose ();
					m_imgState.Dispose ();
					m_label.Dispose();
					m_labelTitle.Dispose();
				}

				m_image = null;
				m_imgState = null;
				m_label = null;
				m_labelTitle = null;

				m_bDisposed = true;
			}

			base.Dispose (disposing);
		}

		/// <summary>
		/// Only stores the three drawable IDs; nothing on screen changes until the next SetValue,
		/// which sees the new ID as different from m_iCurrID and reloads the image.
		/// </summary>
		public void SetMode(StakeoutArrowMode mode)
		{
			if (mode == StakeoutArrowMode.ForwardBackward)
			{
				m_iIDNegative = Resource.Drawable.ic_stakeBack;
				m_iIDPositive = Resource.Drawable.ic_stakeForward;
				m_iIDZero = Resource.Drawable.ic_stakeOnBF;
			}
			else if (mode == StakeoutArrowMode.LeftRight)
			{
				m_iIDNegative = Resource.Drawable.ic_stakeLeft;
				m_iIDPositive = Resource.Drawable.ic_stakeRight;
				m_iIDZero = Resource.Drawable.ic_stakeOnLR;
			}
			else if (mode == StakeoutArrowMode.UpDown)
			{
				m_iIDNegative = Resource.Drawable.ic_stakeDown;
				m_iIDPositive = Resource.Drawable.ic_stakeUp;
				m_iIDZero = Resource.Drawable.ic_stakeOnZ;
			}
			else if (mode == StakeoutArrowMode.RefLineStationFromStart)
			{
				// Station modes use one drawable for all three cases, so the picture does not
				// depend on the sign of the value.
				m_iIDNegative = Resource.Drawable.ic_refline_fromstart;
				m_iIDPositive = Resource.Drawable.ic_refline_fromstart;
				m_iIDZero = Resource.Drawable.ic_refline_fromstart;
			}
			else if (mode == StakeoutArrowMode.RefLineStationFromEnd)
			{
				m_iIDNegative = Resource.Drawable.ic_refline_fromend;
				m_iIDPositive = Resource.Drawable.ic_refline_fromend;
				m_iIDZero = Resource.Drawable.ic_refline_fromend;
			}
			else if (mode == StakeoutArrowMode.RefLineOffset)
			{
				m_iIDNegative = Resource.Drawable.ic_refline_left;
				m_iIDPositive = Resource.Drawable.ic_refline_right;
				m_iIDZero = Resource.Drawable.ic_refline_on;
			}
			else if (mode == StakeoutArrowMode.RefLineElevation)
			{
				m_iIDNegative = Resource.Drawable.ic_reflineelev_down;
				m_iIDPositive = Resource.Drawable.ic_reflineelev_up;
				m_iIDZero = Resource.Drawable.ic_reflineelev_on;
			}
			else if (mode == StakeoutArrowMode.RightGo)
			{
				m_iIDNegative = Resource.Drawable.ic_StkSlpRightGoRight;
				m_iIDPositive = Resource.Drawable.ic_StkSlpRightGoLeft;
				m_iIDZero = Resource.Drawable.ic_StkSlpRightOk;
			}
			else if (mode == StakeoutArrowMode.LeftGo)
			{
				m_iIDNegative = Resource.Drawable.ic_StkSlpLeftGoLeft;
				m_iIDPositive = Resource.Drawable.ic_StkSlpLeftGoRight;
				m_iIDZero = Resource.Drawable.ic_StkSlpLeftOk;
			}
			else if (mode == StakeoutArrowMode.TopLeft)
			{
				m_iIDNegative = Resource.Drawable.ic_StkSlpLeftDownGoUp;
				m_iIDPositive = Resource.Drawable.ic_StkSlpLeftDownGoUp;
				m_iIDZero = Resource.Drawable.ic_StkSlpLeftOk;
			}
			else if (mode == StakeoutArrowMode.TopRight)
			{
				m_iIDNegative = Resource.Drawable.ic_StkSlpRightDownGoUp;
				m_iIDPositive = Resource.Drawable.ic_StkSlpRightDownGoUp;
				m_iIDZero = Resource.Drawable.ic_StkSlpRightOk;
			}
			else if (mode == StakeoutArrowMode.DownLeft)
			{
				m_iIDNegative = Resource.Drawable.ic_StkSlpLeftUpGoDown;
				m_iIDPositive = Resource.Drawable.ic_StkSlpLeftUpGoDown;
				m_iIDZero = Resource.Drawable.ic_StkSlpLeftOk;
			}
			else if (mode == StakeoutArrowMode.DownRight)
			{
				m_iIDNegative = Resource.Drawable.ic_StkSlpRightUpGoDown;
				m_iIDPositive = Resource.Drawable.ic_StkSlpRightUpGoDown;
				m_iIDZero = Resource.Drawable.ic_StkSlpRightOk;
			}
			else if (mode == StakeoutArrowMode.SlopePerpRightFill)
			{
				m_iIDNegative = Resource.Drawable.ic_StkSlpRightPerpFillDown;
				m_iIDPositive = Resource.Drawable.ic_StkSlpRightPerpFillUp;
				m_iIDZero = Resource.Drawable.ic_StkSlpRightOk;
			}
			else if (mode == StakeoutArrowMode.SlopePerpRightCut)
			{
				m_iIDNegative = Resource.Drawable.ic_StkSlpRightPerpCutDown;
				m_iIDPositive = Resource.Drawable.ic_StkSlpRightPerpCutUp;
				m_iIDZero = Resource.Drawable.ic_StkSlpRightOk;
			}
			else if (mode == StakeoutArrowMode.SlopePerpLeftFill)
			{
				m_iIDNegative = Resource.Drawable.ic_StkSlpLeftPerpFillDown;
				m_iIDPositive = Resource.Drawable.ic_StkSlpLeftPerpFillUp;
				m_iIDZero = Resource.Drawable.ic_StkSlpRightOk;
			}
			else if (mode == StakeoutArrowMode.SlopePerpLeftCut)
			{
				m_iIDNegative = Resource.Drawable.ic_StkSlpLeftPerpCutDown;
				m_iIDPositive = Resource.Drawable.ic_StkSlpLeftPerpCutUp;
				m_iIDZero = Resource.Drawable.ic_StkSlpRightOk;
			}
			else
			{
				// An unlisted mode leaves all IDs at 0, the same ID Reset uses for an empty image.
				m_iIDNegative = 0;
				m_iIDPositive = 0;
				m_iIDZero = 0;
			}
		}


		/// <summary>
		/// Write-only; it applies only while the shared flag selects the tolerance rule.
		/// </summary>
		public double Tolerance
		{
			set {
				m_dTolerance = value;
			}
		}

		/// <summary>
		/// Clearing m_iCurrID and m_sCurrValue makes the next SetValue compare against an empty
		/// state, so any non-zero drawable or non-empty text will be applied.
		/// </summary>
		public void Reset()
		{
			m_iCurrID = 0;
			m_sCurrValue = "";

			m_label.Text = m_sCurrValue;
			m_labelTitle.Text = "";
			m_image.SetImageResource (0);
			m_imgState.SetImageResource (0);
		}

		/// <summary>
		/// Only sets the background of the state image; a state outside the four handled values
		/// leaves the current background in place.
		/// </summary>
		public void SetStateValue(StakeoutSlope state)
		{
			if (state == StakeoutSlope.Slope)
			{
				m_imgState.SetBackgroundResource (Resource.Drawable.radiobutton1);
			}
			if (state == StakeoutSlope.Vertical)
			{
				m_imgState.SetBackgroundResource (Resource.Drawable.radiobutton2);
			}
			if (state == StakeoutSlope.Horizontal)
			{
				m_imgState.SetBackgroundResource (Resource.Drawable.radiobutton3);
			}
			if (state == StakeoutSlope.Perpendicular)
			{
				m_imgState.SetBackgroundResource (Resource.Drawable.radiobutton4);
			}
		}

		/// <summary>
		/// Example with tolerance 0.02 and value 0.015: with the shared flag set, -0.02 &lt;= 0.015
		/// &lt;= 0.02 picks the zero drawable; after a click, 0.015 &gt; 0 picks the positive
		/// drawable.
		/// </summary>
		public void SetValue(double dValue, string sValue)
		{
			m_dCurrValue = dValue;
			int iID;

			if (m_bShowOnPos) {
				if (dValue < -m_dTolerance) {
					iID = m_iIDNegative;
				} else if (dValue > m_dTolerance) {
					iID = m_iIDPositive;
				} else {
					iID = m_iIDZero;
				}
			}
			else
			{
				// Sign rule: only an exact 0 gets the zero drawable.
				if (dValue < 0) {
					iID = m_iIDNegative;
				} else if (dValue > 0) {
					iID = m_iIDPositive;
				} else {
					iID = m_iIDZero;
				}

			}

			// The image is reloaded only when the chosen drawable differs from the one shown, and
			// the label only when the text differs.
			if (iID != m_iCurrID)
			{
				m_iCurrID = iID;
				m_image.SetImageResource (m_iCurrID);
			}
			if (sValue != m_sCurrValue)
			{
				m_sCurrValue = sValue;
				m_label.Text = m_sCurrValue;
			}

			// The title is cleared on every value update, so a title set by SetTexts lasts only
			// until the next SetValue.
			m_labelTitle.Text = "";

			// Makes the arrow visible again after SetTexts hid it; m_labelTitle visibility is left
			// as it was.
			m_image.Visibility = Android.Views.ViewStates.Visible;
			m_imgState.Visibility = Android.Views.ViewStates.Visible;
		}

		public void SetTitleLabelStyle(Context context, int iStyle)
		{
			m_labelTitle.SetTextAppearance (context, iStyle);
		}

		public void SetLabelStyle(Context context, int iStyle)
		{
			m_label.SetTextAppearance (context, iStyle);
		}

		/// <summary>
		/// Flips the shared flag for all instances but redraws only this one, using its cached
		/// value and text.
		/// </summary>
		public void OnClick (object sender, EventArgs args)
		{
			m_bShowOnPos = !m_bShowOnPos;
			SetValue (m_dCurrValue, m_sCurrValue);
		}

		/// <summary>
		/// Replaces the three drawable IDs, like SetMode does, so whichever of the two is called
		/// last decides the icons; false gives the same set as UpDown mode.
		/// </summary>
		public bool ElevationFromSurface {
			set {
				if (value) {
					m_iIDNegative = Resource.Drawable.ic_stakeDownRefSurface;
					m_iIDPositive = Resource.Drawable.ic_stakeUpRefSurface;
					m_iIDZero = Resource.Drawable.ic_stakeOnZRefSurface;
				}
				else	{
					m_iIDNegative = Resource.Drawable.ic_stakeDown;
					m_iIDPositive = Resource.Drawable.ic_stakeUp;
					m_iIDZero = Resource.Drawable.ic_stakeOnZ;

				}
			}
		}

		/// <summary>
		/// Updates m_sCurrValue so a later SetValue with the same text skips rewriting the label;
		/// m_iCurrID is untouched, so the old arrow is still loaded while hidden.
		/// </summary>
		public void SetTexts(string sTitle,string sValue)
		{
			m_labelTitle.Text = sTitle;
			m_sCurrValue = sValue;
			m_label.Text = sValue;
			m_labelTitle.Visibility = Android.Views.ViewStates.Visible;
			m_image.Visibility = Android.Views.ViewStates.Invisible;
		}

	}
}
