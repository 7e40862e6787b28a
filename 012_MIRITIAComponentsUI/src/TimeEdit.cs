/*
 * Shows a time of day as read-only text and lets the user change it through the platform time
 * picker dialog. InitControl turns off typing and focus and makes the view its own click listener,
 * so a tap reaches OnClick. OnClick opens a picker seeded from m_Time's hour and minute, and the
 * picker calls back OnTimeSet, which stores the new time and refreshes Text. The Time setter keeps
 * m_Time and the shown text in step the same way.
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
	public class TimeEdit : TextEdit, View.IOnClickListener, TimePickerDialog.IOnTimeSetListener
	{
		#region Variables

		protected Drawable				m_drawableRight;

		public int SelectedItemPosition;

		private int m_DialogStyle;
		private DateTime m_Time;
		private Android.App.Dialog		m_TimePickDialog;

		#endregion

		#region Constructors

		public TimeEdit(Context context) 
			: base(context) 
		{
		}

		public TimeEdit(Context context, IAttributeSet attrs) 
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

			// The view is not focusable but is clickable, so a tap goes straight to OnClick.
			Focusable = false;
			Clickable = true;

			// Set time to now
			m_Time = DateTime.Now;
			Text = m_Time.ToShortTimeString();
			
			// Set dialog style
			m_DialogStyle = Common.StyleManager.DialogPickDate_Style;
		}

		#endregion

		#region Public Properties

		public DateTime Time
		{
			set 
			{ 
				m_Time = value; 
				Text = m_Time.ToShortTimeString();
			}
			get { return m_Time; }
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
		/// Open time edit dialog
		/// </summary>
		public void OnClick(View v)
		{
			// Taps on a read-only or disabled control open nothing.
			if (!ReadOnly && Enabled)
			{
				// The final true asks for a 24-hour clock; only hour and minute can be edited.
				m_TimePickDialog = new TimePickerDialog(Context, this, m_Time.Hour, m_Time.Minute, true);
				m_TimePickDialog.Show();
			}
		}

		public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
		{
			// The picked hour and minute are put on today's date with zero seconds, so any date
			// part set earlier through Time is replaced; for example, picking 14:30 gives today at
			// 14:30:00.
			m_Time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, hourOfDay, minute, 0);
			Text = m_Time.ToShortTimeString();
		}

		#endregion
	}
}
