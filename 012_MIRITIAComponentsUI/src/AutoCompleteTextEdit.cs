/*
 * An autocomplete text field that starts as sentence-capitalized text, lets one registered
 * listener swallow the Back key before the soft keyboard sees it, and can be switched into an
 * all-capitals mode. All three constructors run InitControl.
 */
using System;
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Text;
using Android.Views;
using MIRITIA.Core;

namespace MIRITIA.Components.UI
{
	public class AutoCompleteTextEdit : AutoCompleteTextView
	{
		private String m_Caption = "";
		private bool m_UpperCase;
		private bool m_NumericInput;
		private InputTypes m_inputType;

		public interface IOnBackButtonListener
		{
			bool OnBackButton();
		}

		public AutoCompleteTextEdit(Context context) : base(context)
		{
			InitControl();
		}

		public AutoCompleteTextEdit(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			InitControl();
		}

		public AutoCompleteTextEdit(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			InitControl();
		}

		private void InitControl()
		{
			this.Gravity = GravityFlags.CenterVertical;
			this.SetIncludeFontPadding(false);
			this.FocusableInTouchMode = true;
			this.InputType = InputTypes.ClassText | InputTypes.TextFlagCapSentences;

			m_inputType = InputType;

			ClearFocus();
		}

		/// <summary>
		/// This is a single slot, so registering again replaces the previous listener.
		/// </summary>
		private IOnBackButtonListener m_BackButtonListener;

		public void RegisterBackButtonListener(IOnBackButtonListener listener)
		{
			m_BackButtonListener = listener;
		}

		public void UnRegisterBackButtonListener()
		{
			m_BackButtonListener = null;
		}

		/// <summary>
		/// The event is consumed only on Back key release, when a listener exists and returns true.
		/// A key-down, any other key or a false result goes to the base handler.
		/// </summary>
		public override bool OnKeyPreIme(Keycode keyCode, KeyEvent e)
		{

			if (
				e.Action == KeyEventActions.Up && 
				keyCode == Keycode.Back &&
				m_BackButtonListener != null &&
				m_BackButtonListener.OnBackButton()
				)
				return true;
			else
				return base.OnKeyPreIme(keyCode, e);
		}

		/// <summary>
		/// SetFilters replaces any filters already installed. The last line uppercases text typed
		/// before the switch.
		/// </summary>
		public void SetUpperCaseEdit()
		{
			m_UpperCase = true;
			InputType = InputTypes.Null;
			InputType = InputTypes.ClassText | InputTypes.TextFlagCapCharacters;
			this.SetFilters(new IInputFilter[] {new InputFilterAllCaps()} );
			Text = Text.ToUpper();
		}

		public bool UpperCase
		{
			get 
			{ 
				return m_UpperCase;
			}
		}
	}
}
