/*
 * A read-only text field that shows a colour chosen by index and reports taps through
 * OnEditButtonClick. InitControl makes the field read-only, installs the field itself as click and
 * touch listener and puts an edit icon at the right end. A tap on that icon, or any click while
 * the field is read-only and enabled, raises the event. Assigning the Color property looks the
 * index up in CADColors and paints the background opaque.
 */
using System;
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Graphics;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using TalnoNo;

namespace MIRITIA.Components.UI
{
	public class ColorEditButton : TextEdit, View.IOnTouchListener, View.IOnClickListener
	{
		/// <summary>
		/// Raised with EventArgs.Empty, and only after a check that it has subscribers.
		/// </summary>
		public event EventHandler OnEditButtonClick; 

		/// <summary>
		/// Lookup table indexed by the Color property through CADColor2ARGB. The position of an
		/// entry is its index.
		/// </summary>
		private int[] CADColors = {
									  16711680, 16776960, 65280, 65535, 255, 16711935, 0, 4276545,	8421504, 
									  16711680, 16755370, 12386304,	12418686, 8454144, 8476246, 6815744, 6833477, 5177344, 5190965, 
									  16727808, 16760746, 12398080,	12422526, 8462080, 8478806, 6822144, 6835781, 5182208, 5192501, 
									  16744192, 16766122, 12410368,	12426622, 8470528, 8481622, 6829056, 6837829, 5187328, 5194293,
									  16760576, 16771754, 12422400,	12430718, 8478720, 8484438, 6835712, 6840133, 5192448, 5196085,
									  16776960, 16777130, 12434688,	12434814, 8487168, 8487254, 6842368, 6842437, 5197568, 5197621,
									  12582656, 15400874, 9288960, 11386238, 6324480, 7766358, 5138432, 6252613, 3886848, 4804405, 
									  8388352, 13959082, 6208768, 10337662, 4227328, 7045462, 3434496, 5662789, 2576128, 4345653, 
									  4194048, 12582826, 3063040, 9289086, 2064640, 6324566, 1665024, 5138501, 1265408, 3886901,
									  65280, 11206570, 48384, 8306046, 33024, 5669206, 26624, 4548677, 20224, 3493685, 
									  65343, 11206591, 48430, 8306061, 33055, 5669216, 26649, 4548686, 20243, 3493691,
									  65407, 11206612, 48478, 8306077, 33088, 5669227, 26676, 4548694, 20263, 3493698,
									  65471, 11206634, 48525, 8306093, 33120, 5669238, 26702, 4548703, 20283, 3493705,
									  65535, 11206655, 48573, 8306109, 33153, 5669249, 26728, 4548712, 20303, 3493711,
									  49151, 11201279, 36285, 8302013, 24705, 5666433, 20072, 4546408, 15183, 3492175,
									  32767, 11195647, 24253, 8297917, 16513, 5663617, 13416, 4544104, 10063, 3490383,
									  16383, 11190271, 11965, 8293821, 8065, 5660801, 6504, 4542056, 4943, 3488591,
									  255, 11184895, 189, 8289981, 129, 5658241, 104, 4539752, 79, 3487055, 
									  4129023, 12561151, 3014845, 9273021, 2031745, 6313601, 1638504, 5129576, 1245263, 3880271,
									  8323327, 13937407, 6160573, 10321597, 4194433, 7034497, 3407976, 5653864, 2555983, 4339023,
									  12517631, 15379199, 9240765, 11370173, 6291585, 7755393, 5111912, 6243688, 3866703, 4797775,
									  16711935, 16755455, 12386493, 12418749, 8454273, 8476289, 6815848, 6833512, 5177423, 5190991, 
									  16711871, 16755434,	12386445, 12418733, 8454240, 8476278, 6815822, 6833503, 5177403,	5190985, 
									  16711807, 16755412,	12386398, 12418717, 8454208, 8476267, 6815796, 6833494, 5177383,	5190978, 
									  16711743, 16755391,	12386350, 12418701, 8454175, 8476256, 6815769, 6833486, 5177363,	5190971, 
									  3355443, 5263440, 6908265, 8553090, 12500670, 0, 16777215
								  };

		private List<int> colors;
		protected Drawable m_drawableRight;

		/// <summary>
		/// An index into CADColors, not an ARGB value.
		/// </summary>
		private short m_colorValue;

		public ColorEditButton(Context context) : base(context)
		{
		}

		public ColorEditButton(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected override void InitControl()
		{
			base.InitControl();

			m_colorValue = 0;
			ReadOnly = true;

			this.SetOnClickListener(this);

			this.SetOnTouchListener(this);

			// Kept to read its intrinsic width for the hit test in OnTouch.
			m_drawableRight = this.Resources.GetDrawable(Resource.Drawable.ic_editbutton);

			this.SetCompoundDrawablesWithIntrinsicBounds(
				0,
				0,
				Resource.Drawable.ic_editbutton,
				0
				);



			colors = new List<int>();
			colors.Add(CADColor2ARGB(0));
			colors.Add(CADColor2ARGB(13));
			colors.Add(CADColor2ARGB(1));
			colors.Add(CADColor2ARGB(51));
			colors.Add(CADColor2ARGB(2));
			colors.Add(CADColor2ARGB(93));
			colors.Add(CADColor2ARGB(3));
			colors.Add(CADColor2ARGB(133));
			colors.Add(CADColor2ARGB(4));
			colors.Add(CADColor2ARGB(171));
			colors.Add(CADColor2ARGB(5));
			colors.Add(CADColor2ARGB(213));
			colors.Add(CADColor2ARGB(6));
			colors.Add(CADColor2ARGB(7));
			colors.Add(CADColor2ARGB(8));
			colors.Add(CADColor2ARGB(255));
		}

		/// <summary>
		/// m_IsReadOnly comes from the base class and is set by ReadOnly = true in InitControl. So
		/// by default any click on an enabled field raises OnEditButtonClick. A disabled field, or
		/// one made editable, falls through to the base click handling.
		/// </summary>
		public void OnClick(View v)
		{
			if (m_IsReadOnly && Enabled)
			{
				if (OnEditButtonClick != null)
				{
					OnEditButtonClick(this, EventArgs.Empty);
				}
			}
			else
			{
				base.OnClick(v);
			}
		}

		/// <summary>
		/// Hit test for the right icon: x runs from Width minus the icon's intrinsic width minus 5
		/// up to Width, and y runs from PaddingTop - 5 to Height - PaddingBottom + 5. For example,
		/// Width 300 and a 48-pixel icon give an x band of 247 to 300. Only Down and Up are tested;
		/// any other action restores the icon and goes on to base touch handling.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down || e.Action == MotionEventActions.Up)
			{
				int x = (int)e.GetX();
				int y = (int)e.GetY();

				if (
					m_drawableRight != null && (
													x >= (this.Width - m_drawableRight.IntrinsicWidth - 5) &&
													x <= (this.Width) &&
													y >= (this.PaddingTop - 5) &&
													y <= (this.Height - this.PaddingBottom + 5)
												)
				   )
				{
					if (e.Action == MotionEventActions.Down)
					{
						this.SetCompoundDrawablesWithIntrinsicBounds(
							0,
							0,
							Resource.Drawable.ic_editbutton,
							0
							);

					}
					else if (e.Action == MotionEventActions.Up)
					{
						this.SetCompoundDrawablesWithIntrinsicBounds(
							0,
							0,
							Resource.Drawable.ic_editbutton,
							0
							);

						if (OnEditButtonClick != null)
						{
							OnEditButtonClick(this, EventArgs.Empty);
						}
					}

					// Rewriting the action to Cancel and returning false lets Android pass the
					// event on to the view's own touch handling as a cancel. That way a tap on the
					// icon does not also act as a tap in the text.
					e.Action = MotionEventActions.Cancel;

					return false;
				}
			}
			else
			{
				this.SetCompoundDrawablesWithIntrinsicBounds(
					0,
					0,
					Resource.Drawable.ic_editbutton,
					0
					);
			}

			return base.OnTouchEvent(e);
		}

		private int ColorToCADColor(int iColor)
		{
			Color color = new Android.Graphics.Color(iColor);
			color.A = 0;

			return color.ToArgb();
		}

		/// <summary>
		/// Setting alpha to 255 makes the result always opaque. iColor must be a valid CADColors
		/// index, or the array access throws IndexOutOfRangeException.
		/// </summary>
		private int CADColor2ARGB(int iColor)
		{
			Color color = new Android.Graphics.Color(CADColors[iColor]);
			color.A = 255;

			return color.ToArgb();
		}

		/// <summary>
		/// The setter stores the index and repaints the background at once. The getter returns the
		/// stored index.
		/// </summary>
		public short Color
		{
			get { return m_colorValue; }
			set
			{
				m_colorValue = value;

				this.SetBackgroundColor(new Android.Graphics.Color(CADColor2ARGB(m_colorValue)));
			}
		}
	}
}
