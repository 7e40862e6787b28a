/*
 * Edits a latitude or longitude on top of the azimuth editor, with the delta flag set and text
 * produced by Maths.LatLongToString according to the latitude or longitude mode. Its CalcValue
 * also accepts a leading hemisphere letter, where S or W negates the parsed value.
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
	public class LatLongEdit: AzimuthEdit {
        private bool m_bLatitude;

        public LatLongEdit(Context context): base(context) {
		}
		public LatLongEdit(Context context, IAttributeSet attrs) : base(context, attrs) {
		}
		public LatLongEdit(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
		}
		
		protected override void InitControl() {
			base.InitControl();
			m_ADir = AngleDirection.adNorthClockwise;
            m_AType = AngleType.atDegreeDMS;
            // Set through the property, so the text is rebuilt with the base formatting before
            // m_bDeltaAngle and m_bLatitude take their final values.
            DecDigits = 4;
            m_bDeltaAngle = true;
            m_bLatitude = true;
        }

        public bool LatitudeInput
        {
            get { return m_bLatitude; }
            set { m_bLatitude = value; }
        }
        public bool LongitudeInput
        {
            get { return !m_bLatitude; }
            set { m_bLatitude = !value; }
        }

		public override double Value {
			// Returns the stored value with no direction conversion and no parse of the live text,
			// even while focused.
			get { 
                double dAngle = m_Value; 
                
                return dAngle; 
            }
            set 
            {
                m_Value = value;

                m_bSimpleValue = false;
                Text = Maths.LatLongToString(m_Value, m_AType, m_DecDigits, m_bLatitude, true);
             }
		}
        

		protected override bool CalcValue()
        {
            string s = Text.Trim();
            double dAngle = 0;
            bool bError = false;
            int iSign = 1; // Positive
            if (m_AType == AngleType.atDegreeDMS && m_bSimpleValue)
            {
                s = Maths.FormatInputAngle(s);
            }
            else if (s.Length > 0)
            {
                // Checked only when the DMS input-form path is not taken. For example, "S 45"
                // gives iSign -1 and the text "45", so the parsed value is negated. A leading N or
                // E is stripped and the sign stays positive.
                if (s[0] == 'N' || s[0] == 'S' || s[0] == 'W' || s[0] == 'E')
                {
                    if (s[0] == 'S' || s[0] == 'W')
                        iSign = -1; // Negative

                    s = s.Substring(1);
                    s = s.Trim();
                }
            }
            
            dAngle = Maths.StringToAngle(s, m_AType, m_ADir, m_bDeltaAngle, out bError) * iSign;

            if (!bError)
            {
                m_Value = dAngle;
                m_bSimpleValue = false;
                Text = Maths.LatLongToString(dAngle, m_AType, m_DecDigits, m_bLatitude, true);
                return true;
            }
            return false;
        }
	}
}
