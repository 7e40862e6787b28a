/*
 * A single-line, left-aligned, vertically centred TextEdit whose characters are masked as they are
 * typed.
 */
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Text;
using Android.Views;
using Android.Text.Method;

namespace MIRITIA.Components.UI
{
	public class PasswordEdit : TextEdit
	{
		public PasswordEdit(Context context) : base(context)
		{
		}

		public PasswordEdit(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public PasswordEdit(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
		}

		/// <summary>
		/// The base setup runs first, so the line limit, gravity, input type and masking set here
		/// take precedence over anything it set.
		/// </summary>
		protected override void InitControl()
		{
			base.InitControl();

			this.SetMaxLines(1);
			this.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
			this.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
			// Masking comes from the transformation method; the password input variation marks the field as sensitive.
			this.TransformationMethod = PasswordTransformationMethod.Instance;
		}
	}
}
