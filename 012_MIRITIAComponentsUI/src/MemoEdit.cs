/*
 * Multi-line text box on TextEdit: three lines, top-left aligned, with multi-line text input.
 */
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace MIRITIA.Components.UI
{
	public class MemoEdit : TextEdit
	{
		public MemoEdit(Context context)
			: base(context)
		{
		}

		public MemoEdit(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
		}

		public MemoEdit(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
		}

        protected override void InitControl()
        {
            base.InitControl();
			Gravity = GravityFlags.Top | GravityFlags.Left;
			InputType = InputTypes.ClassText | InputTypes.TextFlagMultiLine;
			SetLines(3);
			SetSingleLine(false);
        }

		/// <summary>
		/// Re-applies the three-line, multi-line layout after the base raises OnAfterShowKeyboard.
		/// </summary>
		public override void AfterShowKeyboard()
		{
			base.AfterShowKeyboard();
			SetLines(3);
			SetSingleLine(false);
		}

    }
}
