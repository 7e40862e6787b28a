/*
 * Edits an angle as text and keeps a parsed copy in m_Value, converting both ways with the Maths
 * helpers. Setting Value or DecDigits rewrites the text in display form. On gaining focus, a DMS
 * angle is rewritten in input form and m_bSimpleValue is raised, so the next parse first passes
 * the text through FormatInputAngle. On losing focus, CalcValue parses and commits the text; if
 * parsing fails or throws, the control asks for focus again instead of letting it go. Key presses
 * are limited to signs, digits, the decimal separator, Del and Home.
 */
using System;
using System.Runtime;

using MIRITIA;
using MIRITIA.Core;

using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Text;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;

using Java.Lang;

namespace MIRITIA.Components.UI
{
	public class AngleEdit: TextEdit {
		protected double		m_Value;
		protected int			m_DecDigits;
		protected AngleDirection m_ADir;
		protected AngleType		m_AType;
		/// <summary>
		/// True while the text holds the DMS input form written on focus gain; every path that
		/// writes display text resets it to false.
		/// </summary>
		protected bool			m_bSimpleValue;
		protected bool			m_bFirstTime;

		public AngleEdit(Context context): base(context) {
		}
		public AngleEdit(Context context, IAttributeSet attrs) : base(context, attrs) {
		}
		public AngleEdit(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
		}
		
		protected override void InitControl() {
			base.InitControl();
			m_Value = 0;
			m_DecDigits = 4;
			m_ADir = AngleDirection.adNorthClockwise;
			m_AType = AngleType.atDegreeDMS;
            m_bSimpleValue = false;
            m_bFirstTime = true;
            Gravity = GravityFlags.CenterVertical | GravityFlags.Right;
            InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagSigned | Android.Text.InputTypes.NumberFlagDecimal;            
            
            SetLenght(25);
		}
		
		public AngleType AngleType {
			get { return m_AType; }
			set { m_AType = value;}
		}
		public AngleDirection AngleDirection {
			get { return m_ADir; }
			set { m_ADir = value;}
		}
		
		public double Value {
            // While focused, this parses the live text without storing it or checking the error
            // flag. Otherwise it returns the value committed by the last successful CalcValue or
            // by the setter.
            get { return IsFocused ? CalcValueBase() : m_Value; }
            set 
            {
                m_Value = value;
                m_bSimpleValue = false;
                Text = Maths.AngleToString(m_Value, m_AType, m_ADir, m_DecDigits, true, true);
            }
		}		
		public int DecDigits{
            get { return m_DecDigits; }
            set
            {
                m_DecDigits = value;
                m_bSimpleValue = false;
                Text = Maths.AngleToString(m_Value, m_AType, m_ADir, m_DecDigits, true, true);
            }
		}
        /// <summary>
        /// A static initializer, so it is built once from Common.DecimalSeparator when the type is
        /// first used, and a later change to that separator is not picked up here.
        /// </summary>
        private static string IntegerChars = "+-0123456789" + Common.DecimalSeparator;

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // A key reaches the base handler only if its Unicode character is in IntegerChars or
            // it is Del or Home. Any other key returns false without the base seeing it.
            return (IntegerChars.IndexOf((char)e.UnicodeChar) >= 0 || keyCode == Keycode.Del || keyCode == Keycode.Home) && base.OnKeyDown(keyCode, e);
        }  		

		private double CalcValueBase() {
			string s = Text.Trim();
            if (m_AType == AngleType.atDegreeDMS && m_bSimpleValue)
            {
                s = Maths.FormatInputAngle(s);
            }
            bool bError;

			double dAngle = Maths.StringToAngle(s, m_AType, m_ADir, true, out bError);
			return dAngle;
		}
		
		/// <summary>
		/// Parses and commits the text. On success it stores the angle, clears the input-form flag
		/// and rewrites the text in display form. On error it leaves both value and text untouched
		/// and returns false.
		/// </summary>
		protected bool CalcValue() {
			string s = Text.Trim();
            if (m_AType == AngleType.atDegreeDMS && m_bSimpleValue)
            {
                s = Maths.FormatInputAngle(s);
            }
            bool bError;

            double dAngle = Maths.StringToAngle(s, m_AType, m_ADir, true, out bError);
            if (!bError) {
				m_Value = dAngle;
                m_bSimpleValue = false;
                Text = Maths.AngleToString(dAngle, m_AType, m_ADir, m_DecDigits, true, true);
				return true;
			}
			return false;
		}

        protected override void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            
            if (!gainFocus)
            {
                try
                {
                    // The base focus-loss handling runs only after a successful parse. A failed
                    // parse, or an exception, keeps the control focused with its text as typed.
                    if (CalcValue())
                    {
                        base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                    }
                    else
                    {
                        RequestFocus();
                    }
                }
                catch
                {
                    RequestFocus();
                }
            }
            else
            {
                base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                if (m_AType == AngleType.atDegreeDMS)
                {
                    // Decimal-degree values are edited in grades/primes/seconds form, and this
                    // text is converted back on the next parse (FormatInputAngle runs on it).
                    m_bSimpleValue = true;
                    Text = Maths.AngleToString(m_Value, AngleType.atDegreeDMSInput, m_ADir, m_DecDigits, true, false);
                }
            }
        }
	}
}
