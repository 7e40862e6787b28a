/*
 * A single-line TextEdit set up for email entry, left-aligned and vertically centred.
 */
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Text;
using Android.Views;
using Android.Text.Method;

namespace MIRITIA.Components.UI
{
	public class EmailEdit : TextEdit
	{
		public EmailEdit(Context context) : base(context)
		{
		}

		public EmailEdit(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public EmailEdit(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
		}

		/// <summary>
		/// The base setup runs first, so the line limit, gravity and email input type set here
		/// override anything it set.
		/// </summary>
		protected override void InitControl()
		{
			base.InitControl();

			this.SetMaxLines(1);
			this.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
			this.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
		}
	}
}
