/*
 * A numeric field for slopes that caches a value and shows it through Maths.SlopeToString. It
 * parses typed text back with Maths.StringToSlope and clamps the result to the inherited min and
 * max limits when those checks are on. While the field has focus, Value reads straight from the
 * text; otherwise it returns the cached m_Value. Leaving the field commits the text through
 * CalcValue, and unparsable text keeps the focus in the field.
 */
using System;
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Text;
using Android.Views;
using Android.Graphics;
using MIRITIA.Core;

namespace MIRITIA.Components.UI
{
	public class SlopeEdit : DoubleEdit
	{
		private SlopeType m_SlopeType;
		private bool m_bAcceptBlankField;

		public SlopeEdit(Context context) : base(context)
		{
		}

		public SlopeEdit(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public SlopeEdit(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
		}

		/// <summary>
		/// Defaults are value 0, three decimals, percent type and a step of 0.01, which
		/// UpDownSlopeEdit uses.
		/// </summary>
		protected override void InitControl()
		{
			base.InitControl();

			m_Value = 0.0;
			m_DecDigits = 3;
			m_SlopeType = SlopeType.stPercent;
			m_StepIncrease = 0.01;

			this.SetSelectAllOnFocus(true);
		}

		/// <summary>
		/// Setting the type keeps m_Value as it is and only redraws the text in the new type.
		/// </summary>
		public SlopeType SlopeType
		{ 
			get
			{
				return m_SlopeType;
			}
			set
			{
				m_SlopeType = value;

				this.Text = Maths.SlopeToString(m_Value, m_SlopeType, m_DecDigits, true);
			}
		}

		public bool AcceptBlankField
		{
			get { return m_bAcceptBlankField; }
			set { m_bAcceptBlankField = value; }
		}

		public bool IsBlankField
		{
			get 
			{ 
				return Text.Trim().Length == 0;
			}
		}

		/// <summary>
		/// Setter example: with m_CheckMax on and m_MaxValue at 0.5, assigning 0.8 stores 0.5. The
		/// text is rewritten on every assignment.
		/// </summary>
		public override double Value
		{
			get
			{
				if (IsFocused)
				{
					return CalcValueBase();
				}
				else
				{
					return m_Value;
				}
			}
			set
			{
				if (m_CheckMin && (value < m_MinValue))
				{
					m_Value = m_MinValue;
				}
				else if (m_CheckMax && (value > m_MaxValue))
				{
					m_Value = m_MaxValue;
				}
				else
				{
					m_Value = value;
				}

				this.Text = Maths.SlopeToString(m_Value, m_SlopeType, m_DecDigits, true);
			}
		}

		public override int DecDigits
		{
			get { return m_DecDigits; }
			set 
			{ 
				m_DecDigits = value;

				this.Text = Maths.SlopeToString(m_Value, m_SlopeType, m_DecDigits, true);
			}
		}

		/// <summary>
		/// Does the same parse and clamp as CalcValue but changes nothing. A bad format yields 0.0.
		/// </summary>
		private double CalcValueBase()
		{
			String sValue = this.Text.Trim();

			bool bBadFormat;
			double dValue = Maths.StringToSlope(sValue, m_SlopeType, out bBadFormat);
			if (!bBadFormat)
			{
				if (m_CheckMin && (dValue < m_MinValue))
				{
					dValue = m_MinValue;
				}
				else if (m_CheckMax && (dValue > m_MaxValue))
				{
					dValue = m_MaxValue;
				}

				return dValue;
			}
			else
			{
				return 0.0;
			}
		}

		/// <summary>
		/// On a bad format it returns false and leaves both m_Value and the text untouched.
		/// </summary>
		protected override bool CalcValue()
		{
			String sValue = this.Text.Trim();

			bool bBadFormat;
			double dValue = Maths.StringToSlope(sValue, m_SlopeType, out bBadFormat);
			if (!bBadFormat)
			{
				if (m_CheckMin && (dValue < m_MinValue))
				{
					dValue = m_MinValue;
				}
				else if (m_CheckMax && (dValue > m_MaxValue))
				{
					dValue = m_MaxValue;
				}

				m_Value = dValue;

				Text = Maths.SlopeToString(dValue, m_SlopeType, m_DecDigits, true);

				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// When blank is accepted and the text is blank, losing focus does nothing, not even the
		/// base call. Otherwise the base handler runs only after a successful commit. A failed
		/// parse or an exception calls RequestFocus instead.
		/// </summary>
		protected override void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
		{
			if (gainFocus)
			{
				base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);

				if (CalcValue())
				{
					this.SelectAll();
				}
			}
			else
			{
				try
				{
					if (!m_bAcceptBlankField || Text.Trim().Length > 0)
					{
						if (CalcValue())
						{
							base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
						}
						else
						{
							this.RequestFocus();
						}
					}
				}
				catch
				{
					this.RequestFocus();
				}
			}
		}
	}
}
