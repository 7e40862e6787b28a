/*
 * Shows a date as read-only text and lets the user change it through the platform date picker
 * dialog. InitControl turns off typing and focus and makes the view its own click listener, so a
 * tap reaches OnClick. OnClick opens a picker seeded from m_Date, and the picker calls back
 * OnDateSet, which stores the chosen date and refreshes Text. The Date setter writes the same
 * field and text, which keeps m_Date and the shown text in step.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA.Core;

namespace MIRITIA.Components.UI
{
	public class DateEdit : TextEdit, View.IOnClickListener, DatePickerDialog.IOnDateSetListener
	{
		#region Variables

		protected Drawable						m_drawableRight;

		public int								SelectedItemPosition;

		private int								m_DialogStyle;
		private DateTime	                    m_Date;
		private Android.App.Dialog				m_DatePickDialog;
	
		#endregion

		#region Constructors

		public DateEdit(Context context) 
			: base(context) 
		{
		}

		public DateEdit(Context context, IAttributeSet attrs) 
			: base(context, attrs) 
		{
		}

		protected override void InitControl()
		{
			base.InitControl();

			// Show keyboard via activity
			ShowDlgKeyboard = false;

			// Remove locator
			InputType = InputTypes.Null;

			// Set drawables
			m_drawableRight = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_editbutton);
			SetCompoundDrawablesWithIntrinsicBounds(0, 0, TalnoNo.Resource.Drawable.ic_combo, 0);

			// Event handlers
			SetOnClickListener(this);
			SetCursorVisible(false);
			SetSingleLine(true);
			Ellipsize = Android.Text.TextUtils.TruncateAt.End;

			// The view is not focusable but is clickable, so a tap goes straight to OnClick
			// instead of first taking focus.
			Focusable = false;
			Clickable = true;

			// Set date to now
			m_Date = DateTime.Now;
			Text = m_Date.ToShortDateString();

			// Set dialog style
			m_DialogStyle = Common.StyleManager.DialogPickDate_Style;
		}

		#endregion

		#region Public Properties

		public DateTime Date
		{
			set 
			{
				m_Date = value; 
				Text = m_Date.ToShortDateString();
			}
			get { return m_Date; }
		}

		#endregion

		#region Public Methods

		public void SetDialogStyle(int style)
		{
			this.m_DialogStyle = style;
		}

		#endregion

		#region Protected Methods
		
		/// <summary>
		/// Skip focus
		/// </summary>
		protected override void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
		{	
		}

		/// <summary>
		/// Open date edit dialog
		/// </summary>
		public void OnClick(View v)
		{
			// Taps on a read-only or disabled control open nothing.
			if (!ReadOnly && Enabled)
			{
				// DatePickerDialog counts months from zero while DateTime counts from one, so
				// March (Month 3) is passed as 2.
				m_DatePickDialog = new DatePickerDialog(Context, this, m_Date.Year, m_Date.Month - 1, m_Date.Day);
				m_DatePickDialog.Show();
			}
		}

		/// <summary>
		/// Set date
		/// </summary>
		public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
		{
			// The picker reports a zero-based month, so 1 is added back; the stored date has
			// midnight as its time of day.
			m_Date = new DateTime(year, monthOfYear + 1, dayOfMonth);
			Text = m_Date.ToShortDateString();
		}

		#endregion
	}
}
