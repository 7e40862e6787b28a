/*
 * Hosts an upper-case edit-with-button control for entering a survey code and keeps
 * m_enteredSurveyCode in step with it. Typing looks the text up in the document's code library.
 * Pressing the button starts the SelectSurveyCode activity, and its result comes back through
 * SelectSurveyCodeCompleteProc, which is registered on the hosting BaseActivity just before launch
 * and unregistered when the result has been handled. Both paths raise OnSelectedSurveyCode, and a
 * pick flagged as a quick code also raises OnQuickCode. A custom keyboard request opens a keyboard
 * activity filled with every code in the library.
 */
using System;


using Android.Graphics;
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.OS;
using Android.Text;

using Android.Content.Res;

using MIRITIA.Components.UI;

using Java.Lang;
using Java.IO;

namespace XPAD.Survey {
	//=======================================================================================
	public class PanelCodesInput: PanelInput {
		//-------------------------------------------------------------------------------------
		//	Static Fields
		//-------------------------------------------------------------------------------------
		public static bool NumericCodes;

		//=======================================================================================
		//	Instance Fields
		//-------------------------------------------------------------------------------------
		char[] m_SepChars = new char[] { '-', '/', '|' };
		/// <summary>
		/// Must be an activity derived from BaseActivity, because OpenSelectSurveyCode and
		/// SelectSurveyCodeCompleteProc cast it to both types.
		/// </summary>
		Context m_context;
		/// <summary>
		/// The code the edit text currently stands for, as set by a selection, the
		/// SurveyCodeSelected setter, or the library lookup in OnCodesEditChanged.
		/// </summary>
		SurveyCode m_enteredSurveyCode = null;
		/// <summary>
		/// Reset at the start of every selection result, so a cancelled or empty selection reports
		/// no quick code.
		/// </summary>
		bool m_bIsQuickCode = false;

		/// <summary>
		/// Every raise of this event passes a null sender, so subscribers read the code through
		/// SurveyCodeSelected.
		/// </summary>
		EventHandler m_OnSelectedSurveyCode = null;
		public event EventHandler OnSelectedSurveyCode {
			add { m_OnSelectedSurveyCode += value; }
			remove { m_OnSelectedSurveyCode -= value; }
		}

		EventHandler m_OnQuickCode = null;
		public event EventHandler OnQuickCode {
			add { m_OnQuickCode += value; }
			remove { m_OnQuickCode -= value; }
		}

		//-------------------------------------------------------------------------------------
		//	Constructor
		//-------------------------------------------------------------------------------------
		public PanelCodesInput(Context context): base(context) {
		}

		//---------------------------------------------------------------------------------
		public PanelCodesInput(Context context, IAttributeSet attrs): base(context, attrs) {
		}

		//---------------------------------------------------------------------------------
		protected override void InitControl(Context context, IAttributeSet attrs) {
			base.InitControl(context, attrs);
			
			// Kept for the activity casts and for launching the selection activity.
			m_context = context;
			m_enteredSurveyCode = null;
			m_OnSelectedSurveyCode = null;
			m_bIsQuickCode = false;

			// The tag uses the same key as the intent extra that carries the selected code.
			m_EditInput = new TextEditButton(context);
			m_EditInput.Tag = SelectSurveyCode.PARAM_SELECTED_SURVCODE;
			((TextEditButton) m_EditInput).UseLargeButton = true;
			((TextEditButton) m_EditInput).OnEditButtonClick += new EventHandler(OnEditCodesClick);
			((TextEditButton) m_EditInput).AfterTextChanged += new EventHandler<AfterTextChangedEventArgs>(OnCodesEditChanged);
			((TextEdit) (TextEditButton) m_EditInput).NumericInput = NumericCodes;
			((TextEdit) (TextEditButton) m_EditInput).SetUpperCaseEdit();
			((TextEdit) (TextEditButton) m_EditInput).OnShowCustomKeyboard += new ShowCustomKeyboard_EventHandler(PanelCodesInput_OnShowCustomKeyboard);

			// Called only after the edit is fully configured, since the base class takes
			// m_EditInput from here.
			base.SetEditInput(context);
		}

		//-------------------------------------------------------------------------------------
		private void PanelCodesInput_OnShowCustomKeyboard(TextEdit sender, string sKey, EventHandler OnClose) {
			// Opens only one keyboard activity at a time; the code strings are copied into an
			// array in library order before it starts.
			if (!BaseDlgSurvCodeKeyboardActivity.Active) {
				string[] codeList = new string[MainActivity.AppActivity.Document.CodeLibrary.CodesList.Count];
				for (int i = 0; i < MainActivity.AppActivity.Document.CodeLibrary.CodesList.Count; i++)
					codeList[i] = MainActivity.AppActivity.Document.CodeLibrary.CodesList[i].Code;
				BaseDlgSurvCodeKeyboardActivity.SetDlgKeyboard(sKey, (EditText) sender, codeList);
				// The caller's close callback runs before the new activity is launched.
				if (OnClose != null)
					OnClose(sender, EventArgs.Empty);
				Intent intent = new Intent(Context, typeof(BaseDlgSurvCodeKeyboardActivity));
				Context.StartActivity(intent);
			}
		}

		//-------------------------------------------------------------------------------------
		//	Event Handlers
		//-------------------------------------------------------------------------------------
		private void OnEditCodesClick(object sender, EventArgs e) {
			OpenSelectSurveyCode();
		}

		//-------------------------------------------------------------------------------------
		//------------------------------------------------------------
		//-------------------------------------------------------------------------------------
		public void OpenSelectSurveyCode() {
			((BaseActivity) m_context).SetSelectSurveyCodeCompleteProc(SelectSurveyCodeCompleteProc);
			Intent intent = new Intent(m_context, typeof(SelectSurveyCode));
			// The current code travels to the selection activity under the same key that the
			// result is read back from.
			intent.PutExtra(SelectSurveyCode.PARAM_SELECTED_SURVCODE, m_enteredSurveyCode);
			((Android.App.Activity) m_context).StartActivityForResult(intent, BaseActivity.RC_TABLE_SELECTSURVCODE);
		}

		//------------------------------------------------------------
		public void SelectSurveyCodeCompleteProc(Android.App.Result resultCode, Intent data) {
			m_bIsQuickCode = false;
			if (resultCode == Android.App.Result.Ok) {
				if (data != null) {
					m_enteredSurveyCode = data.GetSerializableExtra(SelectSurveyCode.PARAM_SELECTED_SURVCODE) as SurveyCode;
					bool isQuickCode = data.GetBooleanExtra(SelectSurveyCode.PARAM_QUICKCODE, false);
					if (m_enteredSurveyCode != null) {
						SurveyCode survCode;
						// Stamping the library entry's last-used time is what
						// SurveyCodesUsedSortClass orders by.
						if (MainActivity.AppActivity.Document.CodeLibrary.FindCode(m_enteredSurveyCode.Code, null, out survCode))
							survCode.LastUsedDateTime = DateTime.Now.Ticks;
						((TextEditButton) m_EditInput).AfterTextChanged -= new EventHandler<AfterTextChangedEventArgs>(OnCodesEditChanged);
						// The pick is appended only when the first separator is also the last
						// character and is not at index 0. For example, "AB-" plus "CD" gives
						// "AB-CD", while "A-B-" (first separator at 1) is replaced by "CD".
						int iPos = ((TextEditButton) m_EditInput).Text.IndexOfAny(m_SepChars);
						if (iPos > 0 && iPos == ((TextEditButton) m_EditInput).Text.Length - 1)
							((TextEditButton) m_EditInput).Text += m_enteredSurveyCode.Code;
						else
							((TextEditButton) m_EditInput).Text = m_enteredSurveyCode.Code;
						((TextEditButton) m_EditInput).AfterTextChanged += new EventHandler<AfterTextChangedEventArgs>(OnCodesEditChanged);
						if (m_OnSelectedSurveyCode != null)
							m_OnSelectedSurveyCode(null, EventArgs.Empty);

						// The flag is set after OnSelectedSurveyCode has fired, so handlers of
						// that event still see false.
						m_bIsQuickCode = isQuickCode;
						if (isQuickCode && m_OnQuickCode != null) {
							m_OnQuickCode(null, EventArgs.Empty);
						}
					}
					else {
						((TextEditButton) m_EditInput).Text = "";
						if (m_OnSelectedSurveyCode != null)
							m_OnSelectedSurveyCode(null, EventArgs.Empty);
					}
				}
			}
			((BaseActivity) m_context).SetSelectSurveyCodeCompleteProc(null);
		}

		//-------------------------------------------------------------------------------------
		//-------------------------------------------------------------------------------------
		//--------------------------------------------------------------------------------------------------------
		private void OnCodesEditChanged(object sender, AfterTextChangedEventArgs e) {
			string cCode = ((TextEditButton) m_EditInput).Text;
			// Empty text clears the code. Any other text is looked up only when it differs from
			// the current code, so text set from a selection is not searched again.
			if (cCode.Length == 0) {
				m_enteredSurveyCode = null;
			}
			else if (m_enteredSurveyCode == null || cCode != m_enteredSurveyCode.Code) {
				MainActivity.AppActivity.Document.CodeLibrary.FindCode(cCode, null, out m_enteredSurveyCode);
			}
			// Raised here with null event args, unlike the other raises, which pass
			// EventArgs.Empty.
			if (m_OnSelectedSurveyCode != null)
				m_OnSelectedSurveyCode(null, null);
		}

		//-------------------------------------------------------------------------------------
		//-------------------------------------------------------------------------------------
		public void UpdateInputType() {
			// Re-applies the static NumericCodes setting after it has changed.
			if (m_EditInput != null) {
				((TextEdit) (TextEditButton) m_EditInput).NumericInput = NumericCodes;
			}
		}

		//-------------------------------------------------------------------------------------
		//	Properties
		//-------------------------------------------------------------------------------------
		public TextEditButton EditComponent {
			get { return ((TextEditButton) m_EditInput); }
		}

		//---------------------------------------------
		public SurveyCode SurveyCodeSelected {
			set {
				m_enteredSurveyCode = value;
				// Setting null clears the text but does not raise OnSelectedSurveyCode from here.
				if (m_enteredSurveyCode == null) {
					((TextEditButton) m_EditInput).Text = "";
				}
				else {
					((TextEditButton) m_EditInput).Text = m_enteredSurveyCode.Code;
					if (m_OnSelectedSurveyCode != null)
						m_OnSelectedSurveyCode(null, EventArgs.Empty);
				}
			}
			get {
				return (m_enteredSurveyCode);
			}
		}

		//---------------------------------------------
		public bool QuickCodeUsed {
			get { return m_bIsQuickCode; }
		}

	} // PanelCodesInput

} // XPAD.Survey
