/*
 * Builds and shows Android AlertDialogs for information, warning, error, yes/no, text and password
 * prompts, and list choices, and reports the tapped button to caller-supplied delegates. Most
 * public methods call Core.Common.SetStrings first and then read Core.Common.strList for button
 * captions, so that call has to come before any caption is read. Each shown dialog goes through
 * the same order: build with a themed or plain context, Create, Show, look up the platform title
 * and message views and apply Core.Common.StyleManager text appearances, then call
 * SetDialogButtonStyle. Button callbacks run later, on taps, and close over locals such as the
 * edit box, the checkbox or the selected index.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Util;
using System.IO;
using System.Xml.Serialization;
using Java.IO;
using PelneDor;

namespace MIRITIA
{
	public partial class Messages
	{
		/// <summary>
		/// Button identities passed to the callbacks below; list prompts also test a combined value
		/// with bitwise AND to decide which buttons to add.
		/// </summary>
		[Flags]
		public enum DialogButton
		{
			None = 0,
			Ok = 1,
			Yes = 2,
			No = 3,
			Cancel = 4,
			Overwrite = 5,
			Rename = 6
		}

		/// <summary>
		/// Callback for plain dialogs; receives only the tapped button.
		/// </summary>
		public delegate void MessageProc(DialogButton button);
		/// <summary>
		/// Receives the tapped button and the checkbox state read at the moment of the tap.
		/// </summary>
		public delegate void MessageAskAgainProc(DialogButton button, bool askAgain);
		/// <summary>
		/// Receives the tapped button and the caller's param object handed back unchanged, so one
		/// handler can serve several dialogs.
		/// </summary>
		public delegate void MessageWithParaProc(DialogButton button, object param);
		/// <summary>
		/// Receives the tapped button and the edit box text; the text is passed for Cancel too.
		/// </summary>
		public delegate void MessagePromptTextProc(DialogButton button, string editValue);
		/// <summary>
		/// Receives the tapped button and a list index, which is either the latest tapped row or
		/// the starting index, depending on the button.
		/// </summary>
		public delegate void MessagePromptListProc(DialogButton button, int selectedItemIndex);

		/// <summary>
		/// Shows a one-button information dialog with no callback; the neutral button's handler
		/// does nothing, so tapping it only closes the dialog.
		/// </summary>
		public static void MessageInformationOK(Context context, string title, string message)
		{
			// Must run before strList is indexed; across this class strList[0] is the caption
			// paired with DialogButton.Ok.
			Core.Common.SetStrings();

			Android.App.AlertDialog.Builder alert;
			// A Dialog_Style of zero means no theme, so the builder falls back to the caller's own
			// context.
			if (Core.Common.StyleManager.Dialog_Style != 0) {
				alert = new AlertDialog.Builder (new ContextThemeWrapper (context, Core.Common.StyleManager.Dialog_Style));
			} else {
				alert = new AlertDialog.Builder (context);
			}
			alert.SetIcon (Android.Resource.Drawable.IcDialogInfo);
			alert.SetTitle (title);
			alert.SetMessage (message);
			alert.SetNeutralButton(Core.Common.strList[0], (s, o) => { return; });

			AlertDialog dialog = alert.Create();
			dialog.Show();
			// The title and message views are looked up only after Show, once the dialog has
			// installed its layout. The title id is resolved by name at runtime because it is not
			// part of the public Android.Resource.Id set.
			int titleid = context.Resources.GetIdentifier("alertTitle", "id", "android");
			dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);
			dialog.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);

			SetDialogButtonStyle(dialog);
		}

		/// <summary>
		/// The small-text theme is used only when it is requested and Dialog_Style_SmallText is
		/// nonzero. For example, UseSmallText true with Dialog_Style_SmallText 0 falls back to
		/// Dialog_Style. The same test is repeated after Show so the text views get the same style
		/// as the builder's theme.
		/// </summary>
		public static void MessageInformationOK(Context context, string title, string message, MessageProc proc, bool UseSmallText = false)
		{
			Core.Common.SetStrings();

			Android.App.AlertDialog.Builder alert;
			if (Core.Common.StyleManager.Dialog_Style != 0)
			{
				if (UseSmallText && Core.Common.StyleManager.Dialog_Style_SmallText != 0)
				{
					alert = new AlertDialog.Builder(new ContextThemeWrapper(context, Core.Common.StyleManager.Dialog_Style_SmallText));
				}
				else
				{
					alert = new AlertDialog.Builder(new ContextThemeWrapper(context, Core.Common.StyleManager.Dialog_Style));
				}
			}
			else
			{
				alert = new AlertDialog.Builder(context);
			}
			alert.SetIcon(Android.Resource.Drawable.IcDialogInfo);
			alert.SetTitle(title);
			alert.SetMessage(message);
			// proc may be null; the tap then only closes the dialog.
			alert.SetNeutralButton(Core.Common.strList[0], (s, o) => { if (proc != null) proc(DialogButton.Ok); });

			AlertDialog dialog = alert.Create();
			dialog.Show();
			int titleid = context.Resources.GetIdentifier("alertTitle", "id", "android");
			if (UseSmallText && Core.Common.StyleManager.Dialog_Style_SmallText != 0)
			{
				dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style_SmallText);
				dialog.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style_SmallText);
			}
			else
			{
				dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);
				dialog.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);
			}

			SetDialogButtonStyle(dialog);
		}

		/// <summary>
		/// Returns an unshown builder holding only an icon, title and message, and it always uses
		/// the caller's context without a theme. The caller must add buttons, Create and Show it.
		/// </summary>
		public static AlertDialog.Builder MessageInformation(Context context, string title, string message)
		{
			Core.Common.SetStrings();

			AlertDialog.Builder alert = new AlertDialog.Builder(context);

			alert.SetIcon(Android.Resource.Drawable.IcDialogInfo);
			alert.SetTitle(title);
			alert.SetMessage(message);

			return alert;
		}

		/// <summary>
		/// Uses strList[1] and strList[2] as the Yes and No captions.
		/// </summary>
		public static void MessageInformationYesNo(Context context, string title, string message, MessageProc proc)
		{
			Core.Common.SetStrings();

			DoMessageInformationYesNo(context, title, message, Core.Common.strList[1], Core.Common.strList[2], proc);
		}

		/// <summary>
		/// param is not read here; it is only returned to proc together with the tapped button.
		/// </summary>
		public static void MessageInformationYesNo(Context context, string title, string message, MessageWithParaProc proc, object param)
		{
			Core.Common.SetStrings();

			DoMessageInformationYesNoParameter(context, title, message, Core.Common.strList[1], Core.Common.strList[2], proc, param);
		}

		/// <summary>
		/// Takes the captions from the caller, so no SetStrings call is needed; UseHTML renders the
		/// message as HTML.
		/// </summary>
		public static void MessageInformationYesNo(Context context, string title, string message, string YesButtonText, string NoButtonText, MessageProc proc, bool UseHTML = false)
		{
			DoMessageInformationYesNo(context, title, message, YesButtonText, NoButtonText, proc, UseHTML);
		}

		/// <summary>
		/// Shared body of the Yes/No overloads that take no parameter. Any exception while building
		/// or showing is caught and dropped, so the caller gets neither a dialog nor an error.
		/// </summary>
		private static void DoMessageInformationYesNo(Context context, string title, string message, string YesButtonText, string NoButtonText, MessageProc proc, bool UseHTML = false)
		{
			try
			{
				Android.App.AlertDialog.Builder alert;
				if (Core.Common.StyleManager.Dialog_Style != 0)
				{
					alert = new AlertDialog.Builder(new ContextThemeWrapper(context, Core.Common.StyleManager.Dialog_Style));
				}
				else
				{
					alert = new AlertDialog.Builder(context);
				}

				// HTML mode puts the parsed message into the customAlert layout instead of calling
				// SetMessage. LinkMovementMethod makes links in the text tappable, and the text
				// view is styled before it is attached.
				if (UseHTML)
				{
					LayoutInflater inflater = LayoutInflater.From(context);
					View view = inflater.Inflate(Resource.Layout.customAlert, null);
					SpannedString text = new SpannedString(Html.FromHtml(message));
					TextView content = view.FindViewById<TextView>(Resource.Id.message);
					content.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
					content.SetText(text, TextView.BufferType.Normal);
					content.SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);

					alert.SetIcon(Android.Resource.Drawable.IcDialogInfo);
					alert.SetTitle(title);
					alert.SetView(view);
				}
				else
				{
					alert.SetIcon(Android.Resource.Drawable.IcDialogInfo);
					alert.SetTitle(title);
					alert.SetMessage(message);
				}
				alert.SetPositiveButton(YesButtonText, (IntentSender, e) =>
				{
					if (proc != null) proc(DialogButton.Yes);
				});
				alert.SetNegativeButton(NoButtonText, (IntentSender, e) =>
				{
					if (proc != null) proc(DialogButton.No);
				});

				AlertDialog dialog = alert.Create();
				dialog.Show();
				int titleid = context.Resources.GetIdentifier("alertTitle", "id", "android");
				dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);
				// In HTML mode the builder never received a message, so only plain-text mode
				// styles the platform message view.
				if (!UseHTML)
				{
					dialog.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);
				}

				SetDialogButtonStyle(dialog);
			}
			catch
			{ }
		}

		/// <summary>
		/// Follows the same flow as DoMessageInformationYesNo without the HTML option, passing
		/// param to proc along with Yes or No.
		/// </summary>
		private static void DoMessageInformationYesNoParameter(Context context, string title, string message, string YesButtonText, string NoButtonText, MessageWithParaProc proc, object param)
		{
			try
			{
				Android.App.AlertDialog.Builder alert;
				if (Core.Common.StyleManager.Dialog_Style != 0)
				{
					alert = new AlertDialog.Builder(new ContextThemeWrapper(context, Core.Common.StyleManager.Dialog_Style));
				}
				else
				{
					alert = new AlertDialog.Builder(context);
				}
				alert.SetIcon(Android.Resource.Drawable.IcDialogInfo);
				alert.SetTitle(title);
				alert.SetMessage(message);
				alert.SetPositiveButton(YesButtonText, (IntentSender, e) =>
				{
					if (proc != null) proc(DialogButton.Yes, param);
				});
				alert.SetNegativeButton(NoButtonText, (IntentSender, e) =>
				{
					if (proc != null) proc(DialogButton.No, param);
				});

				AlertDialog dialog = alert.Create();
				dialog.Show();
				int titleid = context.Resources.GetIdentifier("alertTitle", "id", "android");
				dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);
				dialog.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);

				SetDialogButtonStyle(dialog);
			}
			catch
			{ }
		}

		/// <summary>
		/// OK uses strList[0] and reports DialogButton.Ok; Cancel uses strList[3] and reports
		/// DialogButton.Cancel.
		/// </summary>
		public static void MessageInformationOkCancel(Context context, string title, string message, MessageProc proc)
		{
			Core.Common.SetStrings();

			Android.App.AlertDialog.Builder alert;
			if (Core.Common.StyleManager.Dialog_Style != 0)
			{
				alert = new AlertDialog.Builder(new ContextThemeWrapper(context, Core.Common.StyleManager.Dialog_Style));
			}
			else
			{
				alert = new AlertDialog.Builder(context);
			}
			alert.SetIcon(Android.Resource.Drawable.IcDialogInfo);
			alert.SetTitle(title);
			alert.SetMessage(message);
			alert.SetPositiveButton(Core.Common.strList[0], (IntentSender, e) =>
			{
				if (proc != null) proc(DialogButton.Ok);
			});
			alert.SetNegativeButton(Core.Common.strList[3], (IntentSender, e) =>
			{
				if (proc != null) proc(DialogButton.Cancel);
			});

			AlertDialog dialog = alert.Create();
			dialog.Show();
			int titleid = context.Resources.GetIdentifier("alertTitle", "id", "android");
			dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);
			dialog.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);

			SetDialogButtonStyle(dialog);
		}

		/// <summary>
		/// Yes/No dialog with a checkbox from the DialogWithCheck layout, placed under the
		/// builder's message. Exceptions are caught and dropped.
		/// </summary>
		public static void MessageInformationYesNo(Context context, string title, string message, string checkBoxText, MessageAskAgainProc proc)
		{
			try
			{
				Core.Common.SetStrings();

				Android.App.AlertDialog.Builder alert;
				if (Core.Common.StyleManager.Dialog_Style != 0)
				{
					alert = new AlertDialog.Builder(new ContextThemeWrapper(context, Core.Common.StyleManager.Dialog_Style));
				}
				else
				{
					alert = new AlertDialog.Builder(context);
				}

				LayoutInflater inflater = LayoutInflater.From(context);
				View view = inflater.Inflate(Resource.Layout.DialogWithCheck, null);
				CheckBox chDontShowAgain = view.FindViewById<CheckBox>(Resource.Id.checkBox);
				// The checkbox here, and the message text after Show, use fixed white 28 sp text
				// instead of a StyleManager appearance.
				chDontShowAgain.SetTextColor(Color.White);
				chDontShowAgain.SetTextSize(Android.Util.ComplexUnitType.Sp, 28);
				chDontShowAgain.Text = checkBoxText;

				alert.SetView(view);

				alert.SetIcon(Android.Resource.Drawable.IcDialogInfo);
				alert.SetTitle(title);
				alert.SetMessage(message);
				alert.SetPositiveButton(Core.Common.strList[1], (IntentSender, e) =>
				{
					// Checked is read when the button is tapped, so proc sees whatever the user
					// left in the box.
					if (proc != null) proc(DialogButton.Yes, chDontShowAgain.Checked);
				});
				alert.SetNegativeButton(Core.Common.strList[2], (IntentSender, e) =>
				{
					if (proc != null) proc(DialogButton.No, chDontShowAgain.Checked);
				});

				AlertDialog dialog = alert.Create();
				dialog.Show();
				int titleid = context.Resources.GetIdentifier("alertTitle", "id", "android");
				dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);

				TextView content = dialog.FindViewById<TextView>(Android.Resource.Id.Message);
				content.SetTextColor(Color.White);
				content.SetTextSize(Android.Util.ComplexUnitType.Sp, 28);

				SetDialogButtonStyle(dialog);
			}
			catch
			{ }
		}

		/// <summary>
		/// Returns an unshown warning builder that always wraps the context in Dialog_Style, with
		/// no zero check. Callers add buttons and show it.
		/// </summary>
		public static AlertDialog.Builder MessageWarning(Context context, string title, string message)
		{
			Core.Common.SetStrings();

			AlertDialog.Builder alert = new AlertDialog.Builder(new ContextThemeWrapper(context, Core.Common.StyleManager.Dialog_Style));

			alert.SetIcon(Android.Resource.Drawable.IcDialogAlert);
			alert.SetTitle(title);
			alert.SetMessage(message);

			return alert;
		}

		/// <summary>
		/// Builds on MessageWarning, adds a no-op OK button, and styles the title with
		/// DialogTitle_Style instead of Dialog_Style.
		/// </summary>
		public static void MessageWarningOK(Context context, string title, string message)
		{
			Core.Common.SetStrings();

			AlertDialog.Builder alert = MessageWarning(context, title, message);
			alert.SetIcon(Android.Resource.Drawable.IcDialogAlert);
			alert.SetTitle(title);
			alert.SetMessage(message);
			alert.SetNeutralButton(Core.Common.strList[0], (s, o) => { return; });

			AlertDialog dialog = alert.Create();
			dialog.Show();
			int titleid = context.Resources.GetIdentifier("alertTitle", "id", "android");
			dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, Core.Common.StyleManager.DialogTitle_Style);
			// The message view is styled only when the message has text.
			if (message.Length > 0)
			{
				dialog.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);
			}

			SetDialogButtonStyle(dialog);
		}

		/// <summary>
		/// With UseHTML the HTML custom view is built here directly; otherwise the builder comes
		/// from MessageWarning. In both cases a neutral OK button reports DialogButton.Ok to proc.
		/// </summary>
		public static void MessageWarningOK(Context context, string title, string message, MessageProc proc, bool UseHTML = false)
		{
			Core.Common.SetStrings();

			Android.App.AlertDialog.Builder alert;
			if (UseHTML)
			{
				alert = new AlertDialog.Builder(new ContextThemeWrapper(context, Core.Common.StyleManager.Dialog_Style));

				LayoutInflater inflater = LayoutInflater.From(context);
				View view = inflater.Inflate(Resource.Layout.customAlert, null);
				SpannedString text = new SpannedString(Html.FromHtml(message));
				TextView content = view.FindViewById<TextView>(Resource.Id.message);
				content.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
				content.SetText(text, TextView.BufferType.Normal);
				content.SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);

				alert.SetIcon(Android.Resource.Drawable.IcDialogAlert);
				alert.SetTitle(title);
				alert.SetView(view);
			}
			else
			{
				alert = MessageWarning(context, title, message);
				alert.SetIcon(Android.Resource.Drawable.IcDialogAlert);
				alert.SetTitle(title);
				alert.SetMessage(message);
			}
			alert.SetNeutralButton(Core.Common.strList[0], (s, o) => { if (proc != null) proc(DialogButton.Ok); });

			AlertDialog dialog = alert.Create();
			dialog.Show();
			int titleid = context.Resources.GetIdentifier("alertTitle", "id", "android");
			dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, Core.Common.StyleManager.DialogTitle_Style);
			// HTML content lives in the custom view, so the platform message view is styled only
			// for non-empty plain messages.
			if (message.Length > 0 && !UseHTML)
			{
				dialog.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);
			}

			SetDialogButtonStyle(dialog);
		}

		/// <summary>
		/// Same as the MessageProc overload, except that param is handed back with DialogButton.Ok.
		/// </summary>
		public static void MessageWarningOK(Context context, string title, string message, MessageWithParaProc proc, object param, bool UseHTML = false)
		{
			Core.Common.SetStrings();

			Android.App.AlertDialog.Builder alert;
			if (UseHTML)
			{
				alert = new AlertDialog.Builder(new ContextThemeWrapper(context, Core.Common.StyleManager.Dialog_Style));

				LayoutInflater inflater = LayoutInflater.From(context);
				View view = inflater.Inflate(Resource.Layout.customAlert, null);
				SpannedString text = new SpannedString(Html.FromHtml(message));
				TextView content = view.FindViewById<TextView>(Resource.Id.message);
				content.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
				content.SetText(text, TextView.BufferType.Normal);
				content.SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);

				alert.SetIcon(Android.Resource.Drawable.IcDialogAlert);
				alert.SetTitle(title);
				alert.SetView(view);
			}
			else
			{
				alert = MessageWarning(context, title, message);
				alert.SetIcon(Android.Resource.Drawable.IcDialogAlert);
				alert.SetTitle(title);
				alert.SetMessage(message);
			}
			alert.SetNeutralButton(Core.Common.strList[0], (s, o) => { if (proc != null) proc(DialogButton.Ok, param); });

			AlertDialog dialog = alert.Create();
			dialog.Show();
			int titleid = context.Resources.GetIdentifier("alertTitle", "id", "android");
			dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, Core.Common.StyleManager.DialogTitle_Style);
			if (message.Length > 0 && !UseHTML)
			{
				dialog.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);
			}

			SetDialogButtonStyle(dialog);
		}

		/// <summary>
		/// Warning-icon Yes/No dialog built on MessageWarning; the title uses DialogTitle_Style and
		/// the message uses Dialog_Style.
		/// </summary>
		public static void MessageWarningYesNo(Context context, string title, string message, MessageProc proc)
		{
			Core.Common.SetStrings();

			AlertDialog.Builder alert = MessageWarning(context, title, message);
			alert.SetPositiveButton(Core.Common.strList[1], (IntentSender, e) =>
			{
				if (proc != null) proc(DialogButton.Yes);
			});
			alert.SetNegativeButton(Core.Common.strList[2], (IntentSender, e) =>
			{
				if (proc != null) proc(DialogButton.No);
			});

			AlertDialog dialog = alert.Create();
			dialog.Show();
			int titleid = context.Resources.GetIdentifier("alertTitle", "id", "android");
			dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, Core.Common.StyleManager.DialogTitle_Style);
			dialog.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);

			SetDialogButtonStyle(dialog);
		}

		/// <summary>
		/// Builds an error dialog titled strList[4] with a no-op OK button but does not show it; a
		/// zero style falls back to the plain context. Showing and view styling are left to the
		/// caller because the views exist only after Show.
		/// </summary>
		private static AlertDialog CreateMessageError(Context context, string message, int style)
		{
			Core.Common.SetStrings();

			Android.App.AlertDialog.Builder alert;
			if (style != 0)
			{
				alert = new AlertDialog.Builder(new ContextThemeWrapper(context, style));
			}
			else
			{
				alert = new AlertDialog.Builder(context);
			}
			alert.SetIcon(Android.Resource.Drawable.IcDialogAlert);
			alert.SetTitle(Core.Common.strList[4]);
			alert.SetMessage(message);
			alert.SetNeutralButton(Core.Common.strList[0], (s, o) => { return; });

			return alert.Create();
		}

		/// <summary>
		/// Exceptions are caught and dropped, as in the Yes/No helpers.
		/// </summary>
		public static void MessageError(Context context, string message)
		{
			try
			{
				AlertDialog dialog = CreateMessageError(context, message, Core.Common.StyleManager.Dialog_Style);
				dialog.Show();
				int titleid = context.Resources.GetIdentifier("alertTitle", "id", "android");
				dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);
				dialog.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);

				SetDialogButtonStyle(dialog);
			}
			catch
			{ }
		}

		/// <summary>
		/// Text prompt built from message_prompt_text: a caption above an edit box prefilled with
		/// defaultValue. Both buttons pass the box's current text, so the caller has to check the
		/// button to tell OK from Cancel.
		/// </summary>
		private static AlertDialog CreateMessagePrompt_Text(Context context, string title, string editCaption, string defaultValue, int style, MessagePromptTextProc proc)
		{
			Core.Common.SetStrings();

			Android.App.AlertDialog.Builder alert;
			if (style != 0)
			{
				alert = new AlertDialog.Builder(new ContextThemeWrapper(context, style));
			}
			else
			{
				alert = new AlertDialog.Builder(context);
			}
			alert.SetTitle(title);

			LayoutInflater inflater = LayoutInflater.From(context);
			View view = inflater.Inflate(Resource.Layout.message_prompt_text, null);

			alert.SetView(view);

			TextView caption = view.FindViewById<TextView>(Resource.Id.message_prompt_caption);
			caption.Text = editCaption;
			caption.SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);

			EditText editinput = view.FindViewById<EditText>(Resource.Id.message_prompt_editinput);
			editinput.Text = defaultValue;
			// Selecting the prefilled value means the first keystroke replaces it.
			editinput.SelectAll();

			alert.SetPositiveButton(Core.Common.strList[0], (sender, e) =>
			{
				if (proc != null) proc(DialogButton.Ok, editinput.Text);
			});
			alert.SetNegativeButton(Core.Common.strList[3], (sender, e) =>
			{
				if (proc != null) proc(DialogButton.Cancel, editinput.Text);
			});

			return alert.Create();
		}

		/// <summary>
		/// Opens with an empty edit box.
		/// </summary>
		public static void MessagePrompt_Text(Context context, string title, string editCaption, MessagePromptTextProc proc)
		{
			Core.Common.SetStrings();

			AlertDialog dialog = CreateMessagePrompt_Text(context, title, editCaption, "", Core.Common.StyleManager.Dialog_Style, proc);
			//show keyboard
			dialog.Window.SetSoftInputMode(SoftInput.StateVisible);

			// The soft input mode is set on the window before Show so the keyboard opens together
			// with the dialog.
			dialog.Show();
			int titleid = context.Resources.GetIdentifier("alertTitle", "id", "android");
			dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, Core.Common.StyleManager.DialogTitle_Style);

			SetDialogButtonStyle(dialog);
		}

		/// <summary>
		/// Same as the other overload but starts with defaultValue selected in the box.
		/// </summary>
		public static void MessagePrompt_Text(Context context, string title, string editCaption, string defaultValue, MessagePromptTextProc proc)
		{
			Core.Common.SetStrings();

			AlertDialog dialog = CreateMessagePrompt_Text(context, title, editCaption, defaultValue, Core.Common.StyleManager.Dialog_Style, proc);
			//show keyboard
			dialog.Window.SetSoftInputMode(SoftInput.StateVisible);

			dialog.Show();
			int titleid = context.Resources.GetIdentifier("alertTitle", "id", "android");
			dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, Core.Common.StyleManager.DialogTitle_Style);

			SetDialogButtonStyle(dialog);
		}

		/// <summary>
		/// Uses the same layout as the text prompt, masks the edit box with
		/// PasswordTransformationMethod and has no default value. proc receives the unmasked text.
		/// </summary>
		private static AlertDialog CreateMessagePrompt_Password(Context context, string title, string editCaption, int style, MessagePromptTextProc proc)
		{
			Core.Common.SetStrings();

			Android.App.AlertDialog.Builder alert;
			if (style != 0)
			{
				alert = new AlertDialog.Builder(new ContextThemeWrapper(context, style));
			}
			else
			{
				alert = new AlertDialog.Builder(context);
			}
			alert.SetTitle(title);

			LayoutInflater inflater = LayoutInflater.From(context);
			View view = inflater.Inflate(Resource.Layout.message_prompt_text, null);

			alert.SetView(view);

			TextView caption = view.FindViewById<TextView>(Resource.Id.message_prompt_caption);
			caption.Text = editCaption;
			caption.SetTextAppearance(context, Core.Common.StyleManager.Dialog_Style);

			EditText editinput = view.FindViewById<EditText>(Resource.Id.message_prompt_editinput);
			editinput.TransformationMethod = Android.Text.Method.PasswordTransformationMethod.Instance;

			alert.SetPositiveButton(Core.Common.strList[0], (sender, e) =>
			{
				if (proc != null) proc(DialogButton.Ok, editinput.Text);
			});
			alert.SetNegativeButton(Core.Common.strList[3], (sender, e) =>
			{
				if (proc != null) proc(DialogButton.Cancel, editinput.Text);
			});

			return alert.Create();
		}

		/// <summary>
		/// Shows the password prompt with the keyboard open and the title in DialogTitle_Style.
		/// </summary>
		public static void MessagePrompt_Password(Context context, string title, string editCaption, MessagePromptTextProc proc)
		{
			Core.Common.SetStrings();

			AlertDialog dialog = CreateMessagePrompt_Password(context, title, editCaption, Core.Common.StyleManager.Dialog_Style, proc);
			//show keyboard
			dialog.Window.SetSoftInputMode(SoftInput.StateVisible);

			dialog.Show();
			int titleid = context.Resources.GetIdentifier("alertTitle", "id", "android");
			dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, Core.Common.StyleManager.DialogTitle_Style);

			SetDialogButtonStyle(dialog);
		}

		/// <summary>
		/// singleChoice is true here, so tapping a row closes the dialog and reports Ok with that
		/// row's index, even when buttons are also shown.
		/// </summary>
		public static void MessageSingleChoiceList(Context context, DialogButton buttons, string title, string[] values, int itemIndex, MessagePromptListProc proc)
		{
			MessagePrompt_List(context, buttons, title, values, itemIndex, Core.Common.StyleManager.Dialog_Style, true, false, proc);
		}

		/// <summary>
		/// checkAlignLeft selects the simple_list_item_single_choice_sx row layout instead of the
		/// default row layout.
		/// </summary>
		public static void MessageSingleChoiceList(Context context, DialogButton buttons, string title, string[] values, int itemIndex, bool checkAlignLeft, MessagePromptListProc proc)
		{
			MessagePrompt_List(context, buttons, title, values, itemIndex, Core.Common.StyleManager.Dialog_Style, true, checkAlignLeft, proc);
		}

		/// <summary>
		/// singleChoice is false: when buttons are shown, tapping a row only moves the selection
		/// until a button is pressed.
		/// </summary>
		public static void MessagePrompt_List(Context context, DialogButton buttons, string title, string[] values, int itemIndex, MessagePromptListProc proc)
		{
			MessagePrompt_List(context, buttons, title, values, itemIndex, Core.Common.StyleManager.Dialog_Style, false, false, proc);
		}

		/// <summary>
		/// Shared list dialog. The starting row comes from itemIndex, and the button set comes from
		/// bitwise tests on buttons.
		/// </summary>
		private static void MessagePrompt_List(Context context, DialogButton buttons, string title, string[] values, int itemIndex, int style, bool singleChoice, bool checkAlignLeft, MessagePromptListProc proc)
		{
			Core.Common.SetStrings();

			Android.App.AlertDialog.Builder alert = new AlertDialog.Builder(new ContextThemeWrapper(context, style));
			alert.SetTitle(title);

			// Captured by the row and positive-button handlers. It starts at itemIndex, so
			// pressing the positive button without tapping a row returns the starting choice.
			int iSelectedIndex = itemIndex;

			ArrayAdapter<String> arrayAdapter;
			if (checkAlignLeft)
			{
				arrayAdapter = new ArrayAdapter<String>(context, Resource.Layout.simple_list_item_single_choice_sx, values);
			}
			else
			{
				arrayAdapter = new ArrayAdapter<String>(context, Resource.Layout.simple_list_item_single_choice, values);
			}

			// Each tap records e.Which. With no buttons, or in single-choice mode, the dialog is
			// dismissed here and proc gets Ok with the tapped index.
			alert.SetSingleChoiceItems(arrayAdapter, itemIndex, (sender, e) =>
			{
				iSelectedIndex = e.Which;

				if (buttons == DialogButton.None || singleChoice)
				{
					((IDialogInterface)sender).Dismiss();

					if (proc != null) proc(DialogButton.Ok, iSelectedIndex);
				}
			});

			string PositiveEventCaption = "";
			string NegativeEventCaption = "";
			// The Ok caption takes precedence over Yes for the positive button, and Cancel over No
			// for the negative button. For example, with buttons = DialogButton.Cancel (4), 4 & 1
			// and 4 & 2 are both 0, so no positive button is added, while 4 & 4 == 4 adds a
			// negative button captioned strList[3].
			if ((buttons & DialogButton.Ok) == DialogButton.Ok)
			{
				PositiveEventCaption = Core.Common.strList[0];
			}
			else if ((buttons & DialogButton.Yes) == DialogButton.Yes)
			{
				PositiveEventCaption = Core.Common.strList[1];
			}

			if ((buttons & DialogButton.Cancel) == DialogButton.Cancel)
			{
				NegativeEventCaption = Core.Common.strList[3];
			}
			else if ((buttons & DialogButton.No) == DialogButton.No)
			{
				NegativeEventCaption = Core.Common.strList[2];
			}

			if ((buttons & DialogButton.Ok) == DialogButton.Ok || (buttons & DialogButton.Yes) == DialogButton.Yes)
			{
				// Reports DialogButton.Ok with the latest selection, whichever caption is shown.
				alert.SetPositiveButton(PositiveEventCaption, (sender, e) =>
				{
					if (proc != null) proc(DialogButton.Ok, iSelectedIndex);
				});
			}

			if ((buttons & DialogButton.Cancel) == DialogButton.Cancel || (buttons & DialogButton.No) == DialogButton.No)
			{
				// Reports Cancel with the original itemIndex rather than the latest tap, so a
				// caller that stores the result keeps the prior choice.
				alert.SetNegativeButton(NegativeEventCaption, (sender, e) =>
				{
					if (proc != null) proc(DialogButton.Cancel, itemIndex);
				});
			}

			AlertDialog dialog = alert.Create();
			dialog.Show();
			int titleid = context.Resources.GetIdentifier("alertTitle", "id", "android");
			TextView alerttitle = dialog.FindViewById<TextView>(titleid);
			// The title view is styled only when a title was given.
			if (title != null)
			{
				dialog.FindViewById<TextView>(titleid).SetTextAppearance(context, style);
			}

			SetDialogButtonStyle(dialog);
		}
	}
}
