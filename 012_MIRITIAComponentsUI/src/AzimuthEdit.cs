/*
 * Edits an azimuth as text like an angle editor, but normalizes the stored and returned value
 * through Maths.AdjustAngle, and through RadToTopoRad for the east-counterclockwise direction.
 * m_bDeltaAngle is passed to every parse and format call, so subclasses can change how text is
 * read and written. On gaining focus the text is parsed, reformatted and, for DMS, rewritten in
 * input form and selected. On losing focus it is parsed and committed, and focus is requested back
 * when parsing fails.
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
	public class AzimuthEdit: TextEdit {
		protected double		m_Value;
		protected int			m_DecDigits;
		protected AngleDirection m_ADir;
		protected AngleType		m_AType;
        protected bool			m_bSimpleValue;
        /// <summary>
        /// Passed as the delta flag to StringToAngle and AngleToString; it is false here, and
        /// LatLongEdit sets it to true.
        /// </summary>
        protected bool          m_bDeltaAngle;
        /// <summary>
        /// Re-entry guard for OnFocusChanged: any call that arrives while it is true returns
        /// without doing anything, and it is cleared once the outer call finishes.
        /// </summary>
        private bool bFocus;

		public AzimuthEdit(Context context): base(context) {
		}
		public AzimuthEdit(Context context, IAttributeSet attrs) : base(context, attrs) {
		}
		public AzimuthEdit(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
		}
		
		protected override void InitControl() {
			base.InitControl();
			m_Value = 0;
			m_DecDigits = 4;
			m_ADir = AngleDirection.adNorthClockwise;
			m_AType = AngleType.atDegreeDMS;
            m_bSimpleValue = false;
            Gravity = GravityFlags.CenterVertical | GravityFlags.Right;
            InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagSigned | Android.Text.InputTypes.NumberFlagDecimal;
            SetLenght(25);
            SetSelectAllOnFocus(true);
            m_bDeltaAngle = false;
        }
		
		public AngleType AngleType {
			get { return m_AType; }
			set { m_AType = value;}
		}
		public AngleDirection AngleDirection {
			get { return m_ADir; }
			set { m_ADir = value;}
		}
		
		public virtual double Value {
            get 
            {
                double dAngle;
                if (IsFocused)
                {
                    dAngle = CalcValueBase();
                }
                else
                    dAngle = m_Value;

                // The direction conversion and AdjustAngle are applied on every read: to the live
                // parse while focused, and to the stored m_Value otherwise.
                if (m_ADir == AngleDirection.adEastCounterclockwise)
                {
                    return Maths.AdjustAngle(Maths.RadToTopoRad(dAngle), AngleType.atRadians);
                }
                else
                    return Maths.AdjustAngle(dAngle, AngleType.atRadians);
            }
            set 
            {
                // Stores the converted, normalized value; the text is then built from that stored
                // value, not from the raw argument.
                if (m_ADir == AngleDirection.adEastCounterclockwise)
                {
                    m_Value = Maths.AdjustAngle(Maths.RadToTopoRad(value), AngleType.atRadians);
                }
                else
                    m_Value = Maths.AdjustAngle(value, AngleType.atRadians);

                m_bSimpleValue = false;
                Text = Maths.AngleToString(m_Value, m_AType, m_ADir, m_DecDigits, m_bDeltaAngle, true);
             }
		}		
		public int DecDigits{
            get { return m_DecDigits; }
            set
            {
                m_DecDigits = value;
                m_bSimpleValue = false;
                Text = Maths.AngleToString(m_Value, m_AType, m_ADir, m_DecDigits, m_bDeltaAngle, true);
            }
		}
        private static string IntegerChars = "+-0123456789" + Common.DecimalSeparator;

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            return (IntegerChars.IndexOf((char)e.UnicodeChar) >= 0 || keyCode == Keycode.Del || keyCode == Keycode.Home) && base.OnKeyDown(keyCode, e);
        } 

		/// <summary>
		/// Parses the current text without committing it. The error flag is not checked, so callers
		/// get whatever StringToAngle returns.
		/// </summary>
		protected double CalcValueBase() {
			string s = Text.Trim();
            if (m_AType == AngleType.atDegreeDMS && m_bSimpleValue)
            {
                s = Maths.FormatInputAngle(s);
            }
            bool bError;

			double dAngle = Maths.StringToAngle(s, m_AType, m_ADir, m_bDeltaAngle, out bError);
			return dAngle;
		}
		
		/// <summary>
		/// Virtual so LatLongEdit can add hemisphere-letter handling. On success it stores the
		/// angle, clears m_bSimpleValue and rewrites the text; on error it changes nothing and
		/// returns false.
		/// </summary>
		protected virtual bool CalcValue() {
			string s = Text.Trim();
            if (m_AType == AngleType.atDegreeDMS && m_bSimpleValue)
            {
                s = Maths.FormatInputAngle(s);
            }
            bool bError;

			double dAngle = Maths.StringToAngle(s, m_AType, m_ADir, m_bDeltaAngle, out bError);
			if (!bError) {
				m_Value = dAngle;
                m_bSimpleValue = false;
                Text = Maths.AngleToString(dAngle, m_AType, m_ADir, m_DecDigits, m_bDeltaAngle, true);
				return true;
			}
			return false;
		}

        protected override void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            if (!bFocus)
            {
                bFocus = true;
                if (gainFocus)
                {
                    base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                    // Parsing on entry normalizes the text before the input form is shown. If it
                    // fails, the text stays as it was and nothing is selected.
                    bool bOk = CalcValue();
                    if (bOk)
                    {
                        if (m_AType == AngleType.atDegreeDMS)
                        {
                            m_bSimpleValue = true;
                            Text = Maths.AngleToString(m_Value, AngleType.atDegreeDMSInput, m_ADir, m_DecDigits, m_bDeltaAngle, false);
                        }
                        SelectAll();
                    }
                }
                else
                {
                    try
                    {
                        bool bOk = CalcValue();
                        if (bOk)
                        {
                            base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                        }
                        else
                        {
                            // The base focus-loss handler runs only after a successful parse;
                            // otherwise focus is requested back and the unparsed text stays in the
                            // field.
                            RequestFocus();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // An exception is only logged: the base handler is not called and focus is
                        // not requested back.
                        Android.Util.Log.Debug("TextEdit", "ERROR: " + ex.Message);                  
                    }
                }
                bFocus = false;
            }
        }
	}
}
