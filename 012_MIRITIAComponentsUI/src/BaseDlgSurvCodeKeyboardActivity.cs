using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Android.Views.InputMethods;
using TalnoNo;

namespace MIRITIA.Components.UI
{
	/// <summary>
	/// Keyboard dialog of a survey code field: edits a copy of the owner's text, offers the job's
	/// codes as completions and writes the text back on OK. Call SetDlgKeyboard before starting it,
	/// because the prompt, the owner field and the code list are read from static fields.
	/// </summary>
	[Activity(Label = "")]
	public class BaseDlgSurvCodeKeyboardActivity : BaseActivity, ToolBar.IOnBarListener, AutoCompleteTextEdit.IOnBackButtonListener, TextView.IOnEditorActionListener
	{
		private const short BTN_BACK = 0;
		private const short BTN_UNDO = 1;
		private const short BTN_OK = 2;

		private static EditText m_EditOwner = null;
		private static string m_Prompt = "";
		private static string[] m_Codes = new string[0];

		/// <summary>
		/// True from OnCreate until OnDestroy, so callers can avoid opening a second dialog.
		/// </summary>
		public static bool Active = false;

		private AutoCompleteTextEdit m_KeyEditInput;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			Active = true;

			SetContentView(Resource.Layout.dlgSurvCodeKeyboard);

			this.AppBar.Title = m_Prompt;
			this.AppBar.SetAppIconVisibility(false);
		}

		protected override void OnPostCreate(Bundle savedInstanceState)
		{
			base.OnPostCreate(savedInstanceState);

			this.BottomBar.AddButton(BottomBarButton.Back, 1);
			this.BottomBar.AddButton(BottomBarButton.Undo, 1);
			this.BottomBar.AddButton(BottomBarButton.OK, 2);
			this.BottomBar.RegisterBarListener(this);

			m_KeyEditInput = new AutoCompleteTextEdit(this);
			m_KeyEditInput.Threshold = 1;
			m_KeyEditInput.SetAdapter(new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, m_Codes));
			m_KeyEditInput.RegisterBackButtonListener(this);
			m_KeyEditInput.SetOnEditorActionListener(this);
			m_KeyEditInput.SetSingleLine(true);
			if ((m_EditOwner is TextEdit) && ((TextEdit)m_EditOwner).UpperCase)
				m_KeyEditInput.SetUpperCaseEdit();
			if (m_EditOwner != null)
				m_KeyEditInput.Text = m_EditOwner.Text;

			LinearLayout panelEdit = FindViewById<LinearLayout>(Resource.Id.panelEdit);
			panelEdit.AddView(m_KeyEditInput, 0);
			m_KeyEditInput.SelectAll();
			m_KeyEditInput.RequestFocus();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			Active = false;
		}

		public void OnBarItemClicked(ToolBar sender, int position)
		{
			if (sender == this.BottomBar)
			{
				switch (position)
				{
					case BTN_BACK:
						OnBackButton();
						break;
					case BTN_UNDO:
						m_KeyEditInput.Text = "";
						m_KeyEditInput.Append(m_EditOwner.Text);
						break;
					case BTN_OK:
						CloseOK();
						break;
				}
			}
		}

		public bool OnBackButton()
		{
			SetResult(Result.Canceled);
			this.Finish();

			if (m_EditOwner is TextEdit)
				((TextEdit)m_EditOwner).AfterShowKeyboard();

			return true;
		}

		public bool OnEditorAction(TextView v, [GeneratedEnum] ImeAction actionId, KeyEvent e)
		{
			if (actionId == ImeAction.Done || (e != null && (e.KeyCode == Keycode.Enter || e.KeyCode == Keycode.NumpadEnter)))
			{
				CloseOK();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Must be called before the activity starts: the prompt, the field that receives the
		/// result and the codes offered as completions.
		/// </summary>
		public static void SetDlgKeyboard(string prompt, EditText edit, string[] codes)
		{
			m_Prompt = prompt;
			m_EditOwner = edit;
			m_Codes = codes ?? new string[0];
		}

		private void CloseOK()
		{
			m_KeyEditInput.ClearFocus();

			if ((m_EditOwner is TextEdit) && ((TextEdit)m_EditOwner).UpperCase)
				m_EditOwner.Text = m_KeyEditInput.Text.ToUpper();
			else
				m_EditOwner.Text = m_KeyEditInput.Text;

			this.SetResult(Result.Ok);
			this.Finish();

			if (m_EditOwner is TextEdit)
				((TextEdit)m_EditOwner).AfterShowKeyboard();
		}
	}
}
