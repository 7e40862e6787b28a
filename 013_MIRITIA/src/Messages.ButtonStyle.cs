using Android.App;
using Android.Content;
using Android.Widget;

namespace MIRITIA
{
	public partial class Messages
	{
		/// <summary>
		/// Gives the shown dialog's buttons the program's look: the button selection background
		/// and the button text style of Core.Common.StyleManager, each only when set (non-zero).
		/// </summary>
		public static void SetDialogButtonStyle(AlertDialog dialog)
		{
			int[] buttons = { (int)DialogButtonType.Positive, (int)DialogButtonType.Negative, (int)DialogButtonType.Neutral };
			foreach (int which in buttons)
			{
				Button button = dialog.GetButton(which);
				if (button == null)
					continue;
				if (Core.Common.StyleManager.Dialog_ButtonSelectionStyle != 0)
					button.SetBackgroundResource(Core.Common.StyleManager.Dialog_ButtonSelectionStyle);
				if (Core.Common.StyleManager.ButtonStyle != 0)
					button.SetTextAppearance(dialog.Context, Core.Common.StyleManager.ButtonStyle);
			}
		}
	}
}
