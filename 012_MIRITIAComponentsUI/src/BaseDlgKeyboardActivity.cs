/*
 * Hosts a full-screen editing dialog for one input field. A caller first stores a prompt and the
 * field to edit with SetDlgKeyboard, then starts the activity, which reads those static values in
 * OnCreate and OnPostCreate. CreateEditInput builds a private editor of a matching type and copies
 * the field's limits, format settings, filters and text into it. It also fills the bottom bar with
 * Back, keyboard-toggle, Undo and OK buttons. OK or the Enter/Done key runs CloseOK, which writes
 * text or a value back by type; the Back button, the editor's back listener and CloseOK each
 * finish the activity and then call AfterShowKeyboard on the field.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Android.Text;
using Android.Views.InputMethods;
using Android.Content;
using MIRITIA.Core;
using TalnoNo;

namespace MIRITIA.Components.UI
{
	/// <summary>
	/// The empty label is replaced at runtime: OnCreate puts the prompt given to SetDlgKeyboard
	/// into the app bar title.
	/// </summary>
	[Activity(Label = "")]
	public class BaseDlgKeyboardActivity : BaseActivity, ToolBar.IOnBarListener, TextEdit.IOnBackButtonListener, TextView.IOnEditorActionListener
	{
		/// <summary>
		/// Bar positions reported to OnBarItemClicked; they follow the order of the first four
		/// buttons CreateEditInput adds: Back, keyboard toggle, Undo, OK.
		/// </summary>
		private const short BTN_BACK = 0;
		private const short BTN_KEYPAD = 1;
		private const short BTN_UNDO = 2;
		private const short BTN_OK = 3;

		/// <summary>
		/// Field being edited and the dialog title, static so SetDlgKeyboard can set them before
		/// any activity instance exists; the shown code never clears them, so they persist until
		/// the next SetDlgKeyboard call.
		/// </summary>
		private static EditText m_EditOwner = null;
		private static string m_Prompt = "";

		/// <summary>
		/// True from OnCreate until OnDestroy.
		/// </summary>
		public static bool Active = false;

		/// <summary>
		/// Private editor created in CreateEditInput to mirror m_EditOwner; stays null when the
		/// owner is null or its exact type has no matching branch.
		/// </summary>
		private EditText m_KeyEditInput;
		private IconButton btnDistanceUnits;
		/// <summary>
		/// Unit last picked with the units button; static, so it carries over to later openings of
		/// the dialog.
		/// </summary>
		private static DistanceUnits m_LastDistanceUnits = 0;
		/// <summary>
		/// Cycle index 0 to 3 (meters, feet, US feet, inch) that the next units-button click
		/// applies.
		/// </summary>
		private int m_RotateUnit = 0;
		/// <summary>
		/// True while the toggle has set a text keyboard, false while it has set the signed-number
		/// keyboard.
		/// </summary>
		private bool m_bKeyAlpha = true;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			Active = true;

			SetContentView(Resource.Layout.dlgKeyboard);

			// m_Prompt is read here, so SetDlgKeyboard must have run before the activity was
			// started.
			this.AppBar.Title = m_Prompt;
			this.AppBar.SetAppIconVisibility(false);

			// On a NautizX8 in landscape the app bar, and with it the prompt title, is hidden.
			if ((MIRITIA.Core.Utils.ControllerModel == TControllerModel.NautizX8) && (MIRITIA.Core.Utils.IsLandscape(this)))
				this.AppBar.Visibility = ViewStates.Gone;
		}

		protected override void OnResume()
		{
			base.OnResume();

			// AdjustResize shrinks the window when the soft keyboard opens, so the editor and
			// bottom bar stay above it.
			Window.SetSoftInputMode(SoftInput.AdjustResize);
		}

		public void OnBarItemClicked(ToolBar sender, int position)
		{
			if (sender == this.BottomBar)
			{
				switch (position)
				{
					case BTN_BACK:
						// Finish only schedules the close, so the lines below still run and the
						// owner is told through AfterShowKeyboard.
						SetResult(Result.Canceled);
						this.Finish();

						if (m_EditOwner != null)
							((TextEdit)m_EditOwner).AfterShowKeyboard();

						break;

					case BTN_KEYPAD:
						// The icon shows the keyboard the next tap switches to: ic_keynum while
						// text input is active, ic_keyalpha while numeric input is active.
						m_bKeyAlpha = !m_bKeyAlpha;
						if (m_bKeyAlpha)
						{
							this.BottomBar.SetIconButton(BTN_KEYPAD, Resource.Drawable.ic_keynum);
							m_KeyEditInput.InputType = InputTypes.ClassText | InputTypes.TextFlagCapSentences;
						}
						else
						{
							this.BottomBar.SetIconButton(BTN_KEYPAD, Resource.Drawable.ic_keyalpha);
							m_KeyEditInput.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagSigned;
						}
						break;

					case BTN_UNDO:
						if (m_KeyEditInput == null)
							break;
						// Undo discards the edits by reloading the owner's text, which nothing has
						// changed yet because only CloseOK writes back.
						m_KeyEditInput.Text = "";
						m_KeyEditInput.Append(m_EditOwner.Text);
						break;

					case BTN_OK:
						CloseOK();
						break;
				}
			}
		}

		/// <summary>
		/// Called by the private editor through RegisterBackButtonListener; it cancels exactly like
		/// the Back bar button.
		/// </summary>
		public bool OnBackButton()
		{
			SetResult(Result.Canceled);
			this.Finish();

			if (m_EditOwner != null)
				((TextEdit)m_EditOwner).AfterShowKeyboard();

			return true;
		}

		public bool OnEditorAction(TextView v, [GeneratedEnum] ImeAction actionId, KeyEvent e)
		{
			// Accepts either the IME Done action or an Enter key event; the event is null when the
			// call comes from an IME action, hence the null check. Other actions return false and
			// are left to default handling.
			if (actionId == ImeAction.Done || (e != null && (e.KeyCode == Keycode.Enter || e.KeyCode == Keycode.NumpadEnter)))
			{
				CloseOK();

				return true;
			}

			return false;
		}
		protected override void OnPostCreate(Bundle savedInstanceState)
		{
			// CreateEditInput runs here, after OnCreate has set the content view, so FindViewById
			// can find panelEdit and the up/down buttons.
			base.OnPostCreate(savedInstanceState);

			CreateEditInput();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			Active = false;
		}

		#region Custom Methods
		/// <summary>
		/// Must be called before the activity starts; OnCreate and OnPostCreate read these values.
		/// </summary>
		public static void SetDlgKeyboard(string prompt, EditText edit)
		{
			m_Prompt = prompt;
			m_EditOwner = edit;
		}

		/// <summary>
		/// Builds the bottom bar, then the private editor. The keyboard toggle is added in every
		/// branch, even when hidden, so Undo and OK keep positions 2 and 3.
		/// </summary>
		private void CreateEditInput()
		{
			this.BottomBar.AddButton(BottomBarButton.Back, 1);

			// Text-like owners get a visible toggle whose starting state follows NumericInput: a
			// numeric owner starts on the number keyboard (m_bKeyAlpha false) with an ic_keyalpha
			// icon offering the switch back.
			if ((m_EditOwner != null) && ((m_EditOwner.GetType() == typeof(TextEdit)) ||
				 (m_EditOwner.GetType() == typeof(EditText)) ||
				 (m_EditOwner.GetType() == typeof(TextEditButton)) ||
				 (m_EditOwner.GetType() == typeof(MemoEdit)) ||
				 (m_EditOwner.GetType() == typeof(PasswordEdit)) ||
				 (m_EditOwner.GetType() == typeof(PFTextEdit)) ||
				 (m_EditOwner.GetType() == typeof(EmailEdit))))
			{
				m_bKeyAlpha = ((TextEdit)m_EditOwner).NumericInput ? false : true;
				if (((TextEdit)m_EditOwner).NumericInput)
					this.BottomBar.AddButtonWithImage(Resource.Drawable.ic_keyalpha, "", ViewStates.Visible, 1);
				else
					this.BottomBar.AddButtonWithImage(Resource.Drawable.ic_keynum, "", ViewStates.Visible, 1);
				this.BottomBar.AddButton(BottomBarButton.Undo, 1);
				this.BottomBar.AddButton(BottomBarButton.OK, 2);
			}
			else if (m_EditOwner is DistanceEdit)
			{
				// Fractional-feet distances start on the number keyboard with a visible toggle;
				// other distance types keep the toggle hidden.
				if (((DistanceEdit)m_EditOwner).DistanceType == DistanceUnits.duFeetFractional || ((DistanceEdit)m_EditOwner).DistanceType == DistanceUnits.duUSFeetFractional)
				{
					m_bKeyAlpha = false;
					this.BottomBar.AddButtonWithImage(Resource.Drawable.ic_keyalpha, "", ViewStates.Visible, 1);
				}
				else
					this.BottomBar.AddButtonWithImage(Resource.Drawable.ic_keynum, "", ViewStates.Gone, 1);
				this.BottomBar.AddButton(BottomBarButton.Undo, 1);
				this.BottomBar.AddButton(BottomBarButton.OK, 1);
			}
			else
			{
				// The hidden toggle still occupies position 1, so BTN_UNDO and BTN_OK still match
				// the buttons after it.
				this.BottomBar.AddButtonWithImage(Resource.Drawable.ic_keynum, "", ViewStates.Gone, 1);
				this.BottomBar.AddButton(BottomBarButton.Undo, 1);
				this.BottomBar.AddButton(BottomBarButton.OK, 1);
			}
			this.BottomBar.RegisterBarListener(this);

			//Editor del Campo
			if (m_EditOwner != null)
			{
				LinearLayout panelEdit = FindViewById<LinearLayout>(Resource.Id.panelEdit);
				ImageButton btnUp = FindViewById<ImageButton>(Resource.Id.btnUp);
				ImageButton btnDown = FindViewById<ImageButton>(Resource.Id.btnDown);

				// setup the layout parameters for buttons... available space is splithow equally with default buttons
				LinearLayout.LayoutParams paramsBtn = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent);
				paramsBtn.Weight = 1;
				paramsBtn.SetMargins(12 ,0, 0, 0);

				// The units button is built for every non-null owner, but Set_btnDistanceUnits
				// shows it only for distance editors.
				btnDistanceUnits = new IconButton(this, null, Resource.Attribute.bottombar_ButtonStyle);
				btnDistanceUnits.SetBackgroundColor(this.Resources.GetColor(Resource.Color.back_color_darkgray));
				btnDistanceUnits.SetPadding(4, 4, 4, 4);
				btnDistanceUnits.Gravity = GravityFlags.Center;
				btnDistanceUnits.LayoutParameters = paramsBtn;
				btnDistanceUnits.Click += btnDistanceUnits_Click;

				// The units button is appended now; the editor is inserted later at index 0, so it
				// ends up before this button.
				panelEdit.AddView(btnDistanceUnits);

				btnUp.Click += ButtonUpClick;
				btnDown.Click += ButtonDownClick;

				// The editor type mirrors the owner's exact type, not subclasses: button and
				// up/down variants map to their base editor, and station owners get a plain
				// TextEdit whose text CloseOK parses. Unlisted owner types leave m_KeyEditInput
				// null, so no editor is shown.
				if ((m_EditOwner.GetType() == typeof(TextEdit)) ||
					 (m_EditOwner.GetType() == typeof(EditText)) ||
					 (m_EditOwner.GetType() == typeof(TextEditButton)))
					m_KeyEditInput = new TextEdit(this);
				else if (m_EditOwner.GetType() == typeof(MemoEdit))
					m_KeyEditInput = new MemoEdit(this);
				else if ((m_EditOwner.GetType() == typeof(IntegerEdit)) || (m_EditOwner.GetType() == typeof(UpDownIntegerEdit)) || (m_EditOwner.GetType() == typeof(IntegerEditButton)))
					m_KeyEditInput = new IntegerEdit(this);
				else if ((m_EditOwner.GetType() == typeof(DoubleEdit)) || (m_EditOwner.GetType() == typeof(UpDownDoubleEdit)) || (m_EditOwner.GetType() == typeof(DoubleEditButton)))
					m_KeyEditInput = new DoubleEdit(this);
				else if (m_EditOwner.GetType() == typeof(DistanceEdit))
					m_KeyEditInput = new DistanceEdit(this);
				else if (m_EditOwner.GetType() == typeof(AreaEdit))
					m_KeyEditInput = new AreaEdit(this);
				else if (m_EditOwner.GetType() == typeof(AzimuthEdit))
					m_KeyEditInput = new AzimuthEdit(this);
				else if (m_EditOwner.GetType() == typeof(AngleEdit))
					m_KeyEditInput = new AngleEdit(this);
				else if (m_EditOwner.GetType() == typeof(LatLongEdit))
					m_KeyEditInput = new LatLongEdit(this);
				else if (m_EditOwner.GetType() == typeof(PhoneEdit))
					m_KeyEditInput = new PhoneEdit(this);
				else if (m_EditOwner.GetType() == typeof(PFTextEdit))
					m_KeyEditInput = new PFTextEdit(this);
				else if (m_EditOwner.GetType() == typeof(AzimuthEditButton))
					m_KeyEditInput = new AzimuthEdit(this);
				else if (m_EditOwner.GetType() == typeof(DistanceEditButton))
					m_KeyEditInput = new DistanceEdit(this);
				else if (m_EditOwner.GetType() == typeof(UpDownAzimuthEdit))
					m_KeyEditInput = new AzimuthEdit(this);
				else if (m_EditOwner.GetType() == typeof(UpDownDistanceEdit))
					m_KeyEditInput = new DistanceEdit(this);
				else if (m_EditOwner.GetType() == typeof(PasswordEdit))
					m_KeyEditInput = new PasswordEdit(this);
				else if (m_EditOwner.GetType() == typeof(EmailEdit))
					m_KeyEditInput = new EmailEdit(this);
				else if ((m_EditOwner.GetType() == typeof(SlopeEdit)) || (m_EditOwner.GetType() == typeof(UpDownSlopeEdit)))
					m_KeyEditInput = new SlopeEdit(this);
				else if ((m_EditOwner.GetType() == typeof(StationEdit)) || (m_EditOwner.GetType() == typeof(UpDownStationEdit)))
					m_KeyEditInput = new TextEdit(this);

				if (m_KeyEditInput != null)
				{
					// Numeric owners show the step buttons and pass their range limits and check
					// flags, so the editor works with the same range settings.
					if ((m_EditOwner.GetType() == typeof(IntegerEdit)) ||
						 (m_EditOwner.GetType() == typeof(DoubleEdit)) ||
						 (m_EditOwner.GetType() == typeof(UpDownIntegerEdit)) ||
						 (m_EditOwner.GetType() == typeof(UpDownDoubleEdit)) ||
						 (m_EditOwner.GetType() == typeof(DistanceEdit)) ||
						 (m_EditOwner.GetType() == typeof(DistanceEditButton)) ||
						 (m_EditOwner.GetType() == typeof(AreaEdit)) ||
						 (m_EditOwner.GetType() == typeof(UpDownDistanceEdit)) ||
						 (m_EditOwner.GetType() == typeof(IntegerEditButton)) ||
						 (m_EditOwner.GetType() == typeof(DoubleEditButton)))
					{
						btnUp.Visibility = ViewStates.Visible;
						btnDown.Visibility = ViewStates.Visible;

						if ((m_EditOwner.GetType() == typeof(IntegerEdit)) || (m_EditOwner.GetType() == typeof(UpDownIntegerEdit)) || (m_EditOwner.GetType() == typeof(IntegerEditButton)))
						{
							((IntegerEdit)m_KeyEditInput).MinValue = ((IntegerEdit)m_EditOwner).MinValue;
							((IntegerEdit)m_KeyEditInput).MaxValue = ((IntegerEdit)m_EditOwner).MaxValue;
							((IntegerEdit)m_KeyEditInput).CheckMinValue = ((IntegerEdit)m_EditOwner).CheckMinValue;
							((IntegerEdit)m_KeyEditInput).CheckMaxValue = ((IntegerEdit)m_EditOwner).CheckMaxValue;
						}
						else
						{
							((DoubleEdit)m_KeyEditInput).MinValue = ((DoubleEdit)m_EditOwner).MinValue;
							((DoubleEdit)m_KeyEditInput).MaxValue = ((DoubleEdit)m_EditOwner).MaxValue;
							((DoubleEdit)m_KeyEditInput).CheckMinValue = ((DoubleEdit)m_EditOwner).CheckMinValue;
							((DoubleEdit)m_KeyEditInput).CheckMaxValue = ((DoubleEdit)m_EditOwner).CheckMaxValue;
							((DoubleEdit)m_KeyEditInput).DecDigits = ((DoubleEdit)m_EditOwner).DecDigits;

							// Distance owners also pass their unit type and whether a blank field
							// is accepted.
							if ((m_EditOwner.GetType() == typeof(DistanceEdit)) || (m_EditOwner.GetType() == typeof(DistanceEditButton)) || (m_EditOwner.GetType() == typeof(UpDownDistanceEdit)))
							{
								((DistanceEdit)m_KeyEditInput).DistanceType = ((DistanceEdit)m_EditOwner).DistanceType;
								((DistanceEdit)m_KeyEditInput).AcceptBlankField = ((DistanceEdit)m_EditOwner).AcceptBlankField;
							}
							else if (m_EditOwner.GetType() == typeof(AreaEdit))
							{
								((AreaEdit)m_KeyEditInput).AcceptBlankField = ((AreaEdit)m_EditOwner).AcceptBlankField;
							}
						}
					}
					else if ((m_EditOwner.GetType() == typeof(AzimuthEdit)) || (m_EditOwner.GetType() == typeof(AzimuthEditButton)) || (m_EditOwner.GetType() == typeof(UpDownAzimuthEdit)))
					{
						((AzimuthEdit)m_KeyEditInput).AngleDirection = ((AzimuthEdit)m_EditOwner).AngleDirection;
						((AzimuthEdit)m_KeyEditInput).AngleType = ((AzimuthEdit)m_EditOwner).AngleType;
						((AzimuthEdit)m_KeyEditInput).DecDigits = ((AzimuthEdit)m_EditOwner).DecDigits;
					}
					else if (m_EditOwner.GetType() == typeof(AngleEdit))
					{
						((AngleEdit)m_KeyEditInput).AngleDirection = ((AngleEdit)m_EditOwner).AngleDirection;
						((AngleEdit)m_KeyEditInput).AngleType = ((AngleEdit)m_EditOwner).AngleType;
						((AngleEdit)m_KeyEditInput).DecDigits = ((AngleEdit)m_EditOwner).DecDigits;
					}
					else if ((m_EditOwner.GetType() == typeof(SlopeEdit)) || (m_EditOwner.GetType() == typeof(UpDownSlopeEdit)))
					{
						btnUp.Visibility = ViewStates.Visible;
						btnDown.Visibility = ViewStates.Visible;

						((SlopeEdit)m_KeyEditInput).SlopeType = ((SlopeEdit)m_EditOwner).SlopeType;
						((SlopeEdit)m_KeyEditInput).DecDigits = ((SlopeEdit)m_EditOwner).DecDigits;
						((SlopeEdit)m_KeyEditInput).MinValue = ((SlopeEdit)m_EditOwner).MinValue;
						((SlopeEdit)m_KeyEditInput).MaxValue = ((SlopeEdit)m_EditOwner).MaxValue;
						((SlopeEdit)m_KeyEditInput).CheckMinValue = ((SlopeEdit)m_EditOwner).CheckMinValue;
						((SlopeEdit)m_KeyEditInput).CheckMaxValue = ((SlopeEdit)m_EditOwner).CheckMaxValue;
					}
					else if (!((m_EditOwner.GetType() == typeof(StationEdit)) || (m_EditOwner.GetType() == typeof(UpDownStationEdit))))
					{
						// LatLong owners pass angle format and the latitude flag; all other
						// remaining owners, such as plain text, hide the step buttons.
						if (m_EditOwner.GetType() == typeof(LatLongEdit))
						{
							((LatLongEdit)m_KeyEditInput).AngleType = ((LatLongEdit)m_EditOwner).AngleType;
							((LatLongEdit)m_KeyEditInput).DecDigits = ((LatLongEdit)m_EditOwner).DecDigits;
							((LatLongEdit)m_KeyEditInput).LatitudeInput = ((LatLongEdit)m_EditOwner).LatitudeInput;
						}
						else
						{
							btnUp.Visibility = ViewStates.Gone;
							btnDown.Visibility = ViewStates.Gone;
						}
					}
					// setting the flag to false so changes in the text will not generate keystrokes
					((TextEdit)m_KeyEditInput).ShowDlgKeyboard = false;
					((TextEdit)m_KeyEditInput).RegisterBackButtonListener(this);

					m_KeyEditInput.SetOnEditorActionListener(this);

					// setup the layout parameters for m_KeyEditInput... available space is splithow equally with default buttons
					LinearLayout.LayoutParams keyParams = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent);
					// Width 0 with weight 3 against the units button's weight 1 gives the editor
					// three times that button's share of the row.
					keyParams.Weight = 3;
					m_KeyEditInput.LayoutParameters = keyParams;
					m_KeyEditInput.Tag = "tag";

					// Filters are copied before the owner's text is assigned below, so that text
					// goes through them too.
					SetInputFilter();

					if (((TextEdit)m_EditOwner).UpperCase)
						((TextEdit)m_KeyEditInput).SetUpperCaseEdit();

					// Keeps multi-line editing only when the editor's input type already carries
					// the multi-line flag.
					if ((m_KeyEditInput.InputType & InputTypes.TextFlagMultiLine) == InputTypes.TextFlagMultiLine)
						m_KeyEditInput.SetSingleLine(false);
					else
						m_KeyEditInput.SetSingleLine(true);

					// A NumericInput owner overrides whatever input type the editor set, giving a
					// signed decimal number keyboard.
					if (((TextEdit)m_EditOwner).NumericInput)
						m_KeyEditInput.InputType = global::Android.Text.InputTypes.ClassNumber | global::Android.Text.InputTypes.NumberFlagDecimal | global::Android.Text.InputTypes.NumberFlagSigned;

					if (m_KeyEditInput.GetType() == typeof(PasswordEdit))
						m_KeyEditInput.TransformationMethod = (global::Android.Text.Method.PasswordTransformationMethod.Instance);

					// first we show text in the field....
					((TextView)m_KeyEditInput).Text = ((TextView)m_EditOwner).Text;

					// then if this is a LatLongEdit we set the select part to which we want to edit....
					if (m_EditOwner.GetType() == typeof(LatLongEdit))
						((LatLongEdit)m_KeyEditInput).Value = ((LatLongEdit)m_EditOwner).Value;
					else if (m_EditOwner.GetType() == typeof(AngleEdit))
						((AngleEdit)m_KeyEditInput).Value = ((AngleEdit)m_EditOwner).Value;

					panelEdit.AddView(m_KeyEditInput, 0);
					// PFTextEdit editors keep their default cursor; all others start with the
					// whole text selected, so typing replaces it.
					if (m_EditOwner.GetType() != typeof(PFTextEdit))
						m_KeyEditInput.SelectAll();
					m_KeyEditInput.RequestFocus();
				}
			}
			else
			{
				this.BottomBar.AddButton(BottomBarButton.Back, 1);
				this.BottomBar.AddButton(BottomBarButton.Undo, 1);
				this.BottomBar.AddButton(BottomBarButton.OK, 1);
				// then we register the listener of the buttons...
				this.BottomBar.RegisterBarListener(this);
			}
			// Runs for every owner type. It reads m_KeyEditInput's type when the input box
			// exists.
			Set_btnDistanceUnits();
		}

		/// <summary>
		/// Shows the units button only when the editor is exactly a DistanceEdit, labels it with
		/// the current unit, and picks the first unit a click applies. The enum value is used
		/// directly as the 0 to 3 cycle index: if the editor already uses the last-picked unit the
		/// cycle starts one past it, otherwise at that unit.
		/// </summary>
		private void Set_btnDistanceUnits()
		{
			if ((m_KeyEditInput != null) && (m_KeyEditInput.GetType() == typeof(DistanceEdit)))
			{
				btnDistanceUnits.Visibility = ViewStates.Visible;
				btnDistanceUnits.Text = Maths.DistanceUnitToString(((DistanceEdit)m_KeyEditInput).DistanceType);

				if (((DistanceEdit)m_KeyEditInput).DistanceType == m_LastDistanceUnits)
					m_RotateUnit = (int)(m_LastDistanceUnits + 1);
				else
					m_RotateUnit = (int)m_LastDistanceUnits;
			}
			else if (btnDistanceUnits != null)
			{
				btnDistanceUnits.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Applies the unit at m_RotateUnit, remembers it in the static m_LastDistanceUnits, and
		/// advances the index with wraparound: at 3 it applies inch and moves to 0, so the next
		/// click gives meters. Only the button label and the text suffix change; the editor's
		/// DistanceType is not assigned here.
		/// </summary>
		private void btnDistanceUnits_Click(object sender, System.EventArgs e)
		{
			string s = "";

			// Brings back into range an index past 3, such as one set by Set_btnDistanceUnits as
			// last unit plus one.
			if (m_RotateUnit > 3)
				m_RotateUnit = 0;

			switch (m_RotateUnit)
			{
				case 0:
					s = Maths.DistanceUnitToString(DistanceUnits.duMeters);
					m_LastDistanceUnits = DistanceUnits.duMeters;
					break;
				case 1:
					s = Maths.DistanceUnitToString(DistanceUnits.duFeet);
					m_LastDistanceUnits = DistanceUnits.duFeet;
					break;
				case 2:
					s = Maths.DistanceUnitToString(DistanceUnits.duUSFeet);
					m_LastDistanceUnits = DistanceUnits.duUSFeet;
					break;
				case 3:
					s = Maths.DistanceUnitToString(DistanceUnits.duInch);
					m_LastDistanceUnits = DistanceUnits.duInch;
					break;
			}

			btnDistanceUnits.Text = s;

			// Unit markers are stripped as plain substrings and the new unit's string is appended,
			// e.g. "12.5ft" becomes "12.5" followed by that string.
			s = m_KeyEditInput.Text;
			s = s.Replace("m", "");
			s = s.Replace("if", "");
			s = s.Replace("ft", "");
			s = s.Replace("in", "");
			s += Maths.DistanceUnitToString(m_LastDistanceUnits);

			m_KeyEditInput.Text = s;
			m_KeyEditInput.SelectAll();

			m_RotateUnit++;
			if (m_RotateUnit > 3)
				m_RotateUnit = 0;
		}

		/// <summary>
		/// Copies the owner's input filters to the editor; a null or empty array leaves the
		/// editor's own filters, and any exception is swallowed so editing goes on without them.
		/// </summary>
		private void SetInputFilter()
		{
			try
			{
				IInputFilter[] filters = m_EditOwner.GetFilters();

				if ((filters != null) && (filters.Length > 0))
					m_KeyEditInput.SetFilters(filters);
			}
			catch
			{ }
		}

		/// <summary>
		/// Writes the edit back by the editor's exact type: text editors copy Text (uppercased when
		/// the owner is UpperCase), and numeric and angle editors copy Value. Station owners have
		/// their TextEdit text parsed with Maths.StringToStation using the owner's StationType. The
		/// result is then set to Ok and the owner gets AfterShowKeyboard.
		/// </summary>
		private void CloseOK()
		{
			if (m_KeyEditInput != null)
				m_KeyEditInput.ClearFocus();

			if (m_KeyEditInput == null)
			{
				// No input box was built for this owner, so nothing is written back.
			}
			else if (((m_KeyEditInput.GetType() == typeof(TextEdit)) && !(m_EditOwner is StationEdit)) ||
				 (m_KeyEditInput.GetType() == typeof(EditText)) ||
				 (m_KeyEditInput.GetType() == typeof(TextEditButton)) ||
				 (m_KeyEditInput.GetType() == typeof(PhoneEdit)) ||
				 (m_KeyEditInput.GetType() == typeof(PFTextEdit)) ||
				 (m_KeyEditInput.GetType() == typeof(PasswordEdit)) ||
				 (m_KeyEditInput.GetType() == typeof(EmailEdit)) ||
				 (m_KeyEditInput.GetType() == typeof(MemoEdit)))
			{
				if (((TextEdit)m_EditOwner).UpperCase)
					m_EditOwner.Text = m_KeyEditInput.Text.ToUpper();
				else
					m_EditOwner.Text = m_KeyEditInput.Text;
			}
			else if ((m_KeyEditInput.GetType() == typeof(IntegerEdit)) || (m_KeyEditInput.GetType() == typeof(UpDownIntegerEdit)) || (m_KeyEditInput.GetType() == typeof(IntegerEditButton)))
			{
				((IntegerEdit)m_EditOwner).Value = ((IntegerEdit)m_KeyEditInput).Value;
			}
			else if ((m_KeyEditInput.GetType() == typeof(DoubleEdit)) ||
						(m_KeyEditInput.GetType() == typeof(DistanceEdit)) ||
						(m_KeyEditInput.GetType() == typeof(AreaEdit)) ||
						(m_KeyEditInput.GetType() == typeof(UpDownDoubleEdit)) ||
						(m_KeyEditInput.GetType() == typeof(UpDownDistanceEdit)) ||
						(m_KeyEditInput.GetType() == typeof(DoubleEditButton)))
			{
				if ((m_KeyEditInput.GetType() == typeof(DistanceEdit)) || (m_KeyEditInput.GetType() == typeof(DistanceEditButton)) || (m_KeyEditInput.GetType() == typeof(UpDownDistanceEdit)))
				{
					// For an accepted blank field the value is still copied, then the owner's text
					// is cleared so it shows empty rather than a number.
					if (((DistanceEdit)m_KeyEditInput).AcceptBlankField && ((DistanceEdit)m_KeyEditInput).IsBlankField)
					{
						((DoubleEdit)m_EditOwner).Value = ((DoubleEdit)m_KeyEditInput).Value;
						((DoubleEdit)m_EditOwner).Text = "";
					}
					else
						((DoubleEdit)m_EditOwner).Value = ((DoubleEdit)m_KeyEditInput).Value;
				}
				else if (m_KeyEditInput.GetType() == typeof(AreaEdit))
				{
					if (((AreaEdit)m_KeyEditInput).AcceptBlankField && ((AreaEdit)m_KeyEditInput).IsBlankField)
					{
						((DoubleEdit)m_EditOwner).Value = ((DoubleEdit)m_KeyEditInput).Value;
						((DoubleEdit)m_EditOwner).Text = "";
					}
					else
						((DoubleEdit)m_EditOwner).Value = ((DoubleEdit)m_KeyEditInput).Value;
				}
				else
					((DoubleEdit)m_EditOwner).Value = ((DoubleEdit)m_KeyEditInput).Value;
			}
			else if (m_KeyEditInput.GetType() == typeof(LatLongEdit))
			{
				((LatLongEdit)m_EditOwner).Value = ((LatLongEdit)m_KeyEditInput).Value;
			}
			else if (m_KeyEditInput.GetType() == typeof(AngleEdit))
			{
				((AngleEdit)m_EditOwner).Value = ((AngleEdit)m_KeyEditInput).Value;
			}
			else if ((m_KeyEditInput.GetType() == typeof(AzimuthEdit)) || (m_KeyEditInput.GetType() == typeof(AzimuthEditButton)) || (m_KeyEditInput.GetType() == typeof(UpDownAzimuthEdit)))
			{
				((AzimuthEdit)m_EditOwner).Value = ((AzimuthEdit)m_KeyEditInput).Value;
			}
			else if (m_KeyEditInput.GetType() == typeof(SlopeEdit))
			{
				((SlopeEdit)m_EditOwner).Value = ((SlopeEdit)m_KeyEditInput).Value;
			}
			else if (m_EditOwner is StationEdit)
			{
				// The left-side flag returned by the parser is not used.
				bool bIsLeft = false;
				((StationEdit)m_EditOwner).Value = Maths.StringToStation(((TextView)m_KeyEditInput).Text.ToString(), ((StationEdit)m_EditOwner).StationType, out bIsLeft);
			}

			this.SetResult(Result.Ok);
			this.Finish();

			if (m_EditOwner != null)
				((TextEdit)m_EditOwner).AfterShowKeyboard();
		}

		/// <summary>
		/// Steps the editor's value up by its own StepIncrease, e.g. 10 with a step of 0.5 becomes
		/// 10.5. Distance, area and azimuth-button types are handled through DoubleEdit casts;
		/// types not listed are left unchanged.
		/// </summary>
		private void ButtonUpClick(Object sender, EventArgs e)
		{
			if (m_KeyEditInput.GetType() == typeof(IntegerEdit) || (m_KeyEditInput.GetType() == typeof(UpDownIntegerEdit)) || (m_KeyEditInput.GetType() == typeof(IntegerEditButton)))
				((IntegerEdit)m_KeyEditInput).Value = ((IntegerEdit)m_KeyEditInput).Value + ((IntegerEdit)m_KeyEditInput).StepIncrease;
			else if (m_KeyEditInput.GetType() == typeof(DoubleEdit) ||
					   m_KeyEditInput.GetType() == typeof(DistanceEdit) ||
						m_KeyEditInput.GetType() == typeof(DistanceEditButton) ||
						m_KeyEditInput.GetType() == typeof(AreaEdit) ||
						m_KeyEditInput.GetType() == typeof(UpDownDoubleEdit) ||
						m_KeyEditInput.GetType() == typeof(UpDownDistanceEdit) ||
						m_KeyEditInput.GetType() == typeof(DoubleEditButton) ||
						m_KeyEditInput.GetType() == typeof(AzimuthEditButton) ||
						(m_KeyEditInput.GetType() == typeof(UpDownAzimuthEdit)))
				((DoubleEdit)m_KeyEditInput).Value = ((DoubleEdit)m_KeyEditInput).Value + ((DoubleEdit)m_KeyEditInput).StepIncrease;
			else if ((m_KeyEditInput.GetType() == typeof(SlopeEdit)) || (m_KeyEditInput.GetType() == typeof(UpDownSlopeEdit)))
				((SlopeEdit)m_KeyEditInput).Value = ((SlopeEdit)m_KeyEditInput).Value + ((SlopeEdit)m_KeyEditInput).StepIncrease;
		}

		/// <summary>
		/// Mirror of ButtonUpClick that subtracts StepIncrease: 10 with a step of 0.5 becomes 9.5.
		/// </summary>
		private void ButtonDownClick(Object sender, EventArgs e)
		{
			if (m_KeyEditInput.GetType() == typeof(IntegerEdit) || (m_KeyEditInput.GetType() == typeof(UpDownIntegerEdit)) || (m_KeyEditInput.GetType() == typeof(IntegerEditButton)))
				((IntegerEdit)m_KeyEditInput).Value = ((IntegerEdit)m_KeyEditInput).Value - ((IntegerEdit)m_KeyEditInput).StepIncrease;
			else if
					 (m_KeyEditInput.GetType() == typeof(DoubleEdit) ||
					  m_KeyEditInput.GetType() == typeof(DistanceEdit) ||
					  m_KeyEditInput.GetType() == typeof(DistanceEditButton) ||
					  m_KeyEditInput.GetType() == typeof(AreaEdit) ||
					  m_KeyEditInput.GetType() == typeof(UpDownDoubleEdit) ||
					  m_KeyEditInput.GetType() == typeof(UpDownDistanceEdit) ||
					  m_KeyEditInput.GetType() == typeof(DoubleEditButton) ||
					  m_KeyEditInput.GetType() == typeof(AzimuthEditButton) ||
					  (m_KeyEditInput.GetType() == typeof(UpDownAzimuthEdit)))
				((DoubleEdit)m_KeyEditInput).Value = ((DoubleEdit)m_KeyEditInput).Value - ((DoubleEdit)m_KeyEditInput).StepIncrease;
			else if ((m_KeyEditInput.GetType() == typeof(SlopeEdit)) || (m_KeyEditInput.GetType() == typeof(UpDownSlopeEdit)))
				((SlopeEdit)m_KeyEditInput).Value = ((SlopeEdit)m_KeyEditInput).Value - ((SlopeEdit)m_KeyEditInput).StepIncrease;
		}
		#endregion
	}
}
