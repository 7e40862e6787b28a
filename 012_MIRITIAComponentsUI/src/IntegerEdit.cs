/*
 * Numeric edit boxes on top of TextEdit. IntegerEdit and DoubleEdit keep a committed number that
 * is parsed from the text, clamped to optional bounds and written back as formatted text.
 * DistanceEdit, AreaEdit and StationEdit reuse DoubleEdit's bounds and storage, but they parse and
 * format through MIRITIA.Core.Maths helpers that take a unit argument. Every class sets its
 * defaults in InitControl, which TextEdit's constructors call. While the control is focused, Value
 * reparses the live text; otherwise it returns the number committed by CalcValue when focus was
 * lost, and a commit that reports failure pulls focus back.
 */
using System;
using Android.Text;
using Android.Views;
using Android.Graphics;
using Android.Content;
using Android.Util;

namespace MIRITIA.Components.UI
{ 
  /// <summary>
  /// Signed integer entry; the committed number lives in m_Value and the Value setter mirrors it
  /// into Text.
  /// </summary>
  public class IntegerEdit : TextEdit
	{
    #region Propertis
		/// <summary>
		/// Committed number; Value returns it only while the control is not focused.
		/// </summary>
		protected int m_Value;
		/// <summary>
		/// Bounds take effect only when the matching check flag is set; both the setter and the
		/// parsing clamp against them.
		/// </summary>
		protected int m_MinValue = 0;
		/// <summary>
		/// With the default of 0, turning on CheckMaxValue without also setting MaxValue caps every
		/// positive entry at 0.
		/// </summary>
		protected int m_MaxValue = 0;
		protected int m_StepIncrease = 1;
		protected Boolean m_CheckMin = false;
		protected Boolean m_CheckMax = false; 
    #endregion
		
    #region Constructor
    /// <summary>
    /// Constructors only forward; TextEdit's constructor calls InitControl, so the override below
    /// runs during base construction.
    /// </summary>
    public IntegerEdit(Android.Content.Context context) : base(context) {}
    public IntegerEdit(Android.Content.Context context, IAttributeSet attrs) : base(context,attrs) {}
    public IntegerEdit(Android.Content.Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {} 
    #endregion

    /// <summary>
    /// Calls base first so that TextEdit's text input type and centred gravity are replaced by a
    /// single right-aligned line with a signed-number keyboard; the fields are reset here as well
    /// as in their initialisers.
    /// </summary>
    protected override void InitControl()
    {
      base.InitControl();

		m_MinValue = 0;
		m_MaxValue = 0;
		m_CheckMin = false;
		m_CheckMax = false;
		m_Value = 0;
		
		SetMaxLines(1);
		Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
		
		InputType = InputTypes.ClassNumber | InputTypes.NumberFlagSigned;
		// SetLenght replaces the whole filter list with a single 25-character length filter.
		SetLenght(25);
    }

    public virtual int Value
		{
			get
			{
				// While the user is editing, the text may not be committed yet, so a focused
				// control reparses and clamps it on every read without storing the result.
				if (IsFocused)
					return CalcValueBase();
				else
					return m_Value;
			}
			set
			{
				// The minimum is tested first: with both checks on, MinValue 10 and MaxValue 100,
				// setting 5 stores 10, setting 150 stores 100 and setting 42 stores 42.
				if ((m_CheckMin) && (value < MinValue))
					m_Value = MinValue;
				else
					if ((m_CheckMax) && (value > MaxValue))
						m_Value = MaxValue;
					else
						m_Value = value;
				// Text is rewritten from the clamped number, so the display and m_Value agree
				// after every assignment.
				Text = m_Value.ToString();
			}
		}

		public Boolean CheckMinValue
		{
			get { return m_CheckMin; }
			set { m_CheckMin = value; }
		}

		public Boolean CheckMaxValue
		{
			get { return m_CheckMax; }
			set { m_CheckMax = value; }
		}

		public int MinValue
		{
			get { return m_MinValue; }
			set { m_MinValue = value; }
		}

		public int MaxValue
		{
			get { return m_MaxValue; }
			set { m_MaxValue = value; }
		}

		public int StepIncrease
		{
			get { return m_StepIncrease; }
			set { m_StepIncrease = value; }
		}

		//--------------------------------------------------------------------
		// Método para detectar la pulsación de una tecla
		//--------------------------------------------------------------------
        public override Boolean OnKeyDown(Keycode keyCode, KeyEvent e)
		{
            // Only characters in IntegerChars, Delete and Home are passed on; any other key
            // returns false without reaching TextEdit, so its KeyDown delegate is not raised for
            // them. An accepted key also needs the base handler to return true.
            return (IntegerChars.IndexOf((Char)e.UnicodeChar) >= 0 || keyCode == Keycode.Del || keyCode == Keycode.Home) && base.OnKeyDown(keyCode,e);
		}


		protected override void OnFocusChanged(Boolean gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
		{
            // Losing focus commits the text; gaining focus goes straight to TextEdit, which may
            // open the dialog keyboard.
            if (!gainFocus)
            {
                try
                {
                    // If the commit reports failure or throws, focus is pulled back through
                    // TextEdit.RequestFocus, which does not relaunch the dialog keyboard; the base
                    // focus-loss handling then does not run.
                    if (CalcValue() == false)
                        RequestFocus();
                    else
                    {
                        base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                    }
                }
                catch
                {
                    RequestFocus();
                }
            }
            else
                base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
		}

		//--------------------------------------------------------------------
		// Método para recalcular el valor según las propiedades del control
		//--------------------------------------------------------------------
		private int CalcValueBase()
		{
			// Parsing is delegated to Common.StringToInt; the result is clamped in the same
			// min-then-max order as the Value setter but is not stored.
			int r =MIRITIA.Core.Common.StringToInt(Text);
			if ((m_CheckMin) && (r < MinValue))
				r = MinValue;
			else
				if ((m_CheckMax) && (r > MaxValue))
					r = MaxValue;
			
			return r;
		}
		
		//--------------------------------------------------------------------
		// Método para recalcular el valor
		//--------------------------------------------------------------------
		virtual protected Boolean CalcValue()
		{
			// Assigning through Value clamps again and normalises Text. For example, with
			// CheckMaxValue on and MaxValue 100, text that parses to 250 leaves m_Value at 100 and
			// Text as "100". Returns true here; overrides can return false to keep focus.
			Value = CalcValueBase();
			return true;
		}
		
		/// <summary>
		/// Keys allowed by OnKeyDown: signs and digits only.
		/// </summary>
		private static string IntegerChars = "+-0123456789";

    }

	//--------------------------------------------------------------------
	// Control para la entrada de Double (decimal)
	//--------------------------------------------------------------------
	public class DoubleEdit : TextEdit
	{
		/// <summary>
		/// Decimal counterpart of IntegerEdit: it follows the same commit-on-focus-loss cycle, but
		/// the value is a Double shown with a fixed number of decimals.
		/// </summary>
		protected Double m_Value;
		/// <summary>
		/// Digit count used for display; DoubleEdit formats with m_DecDigitsStr, while the derived
		/// unit controls pass the count to Maths directly.
		/// </summary>
		protected int m_DecDigits;
		protected Double m_MinValue = 0;
		protected Double m_MaxValue = 0;
		protected Double m_StepIncrease = 1;
		protected Boolean m_CheckMin = false;
		protected Boolean m_CheckMax = false;
		/// <summary>
		/// Numeric format string "F" followed by the digit count; with DecDigits 2, an m_Value of
		/// 1.5 is shown as 1.50, using the separator from Common.nfs.nfi.
		/// </summary>
		private string m_DecDigitsStr = null;

        public DoubleEdit(Android.Content.Context context) : base(context) { }
        public DoubleEdit(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs) { }
        public DoubleEdit(Android.Content.Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        /// <summary>
        /// Same setup as IntegerEdit, plus the decimal flag on the keyboard and three decimals by
        /// default; the format string is set together with the count so the two agree.
        /// </summary>
        protected override void InitControl() 
        {
            base.InitControl();

			m_MinValue = 0;
			m_MaxValue = 0;
			m_CheckMin = false;
			m_CheckMax = false;
			m_Value = 0;
			m_DecDigits = 3;
    		m_DecDigitsStr = "F3";
    		
    		SetMaxLines(1);
    		Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
    		
    		InputType = InputTypes.ClassNumber | InputTypes.NumberFlagSigned | InputTypes.NumberFlagDecimal;
    		SetLenght(25);
        }


        public virtual int DecDigits
		{
			get 
			{
				return m_DecDigits;
			}
			set
			{
				m_DecDigits = value;
				m_DecDigitsStr = "F" + m_DecDigits.ToString(); 
				// Reformats from m_Value rather than from the current text, so an uncommitted edit
				// is overwritten with the stored number.
				Text = m_Value.ToString(m_DecDigitsStr, MIRITIA.Core.Common.nfs.nfi); 
			}
		}

		public virtual Double Value
		{
			get
			{
				// Focused reads reparse the text with Common.StringToDouble; unfocused reads
				// return the committed value.
				if (IsFocused)
					return CalcValueBase();
				else
					return m_Value;
			}
			set
			{
				if ((m_CheckMin) && (value < MinValue))
					m_Value = MinValue;
				else
					if ((m_CheckMax) && (value > MaxValue))
						m_Value = MaxValue;
					else
						m_Value = value;
				// The display uses the current format string, so Value and DecDigits produce the
				// same layout.
				Text = m_Value.ToString(m_DecDigitsStr, MIRITIA.Core.Common.nfs.nfi); 
			}
		}

		public Boolean CheckMinValue
		{
			get { return m_CheckMin; }
			set { m_CheckMin = value; }
		}

		public Boolean CheckMaxValue
		{
			get { return m_CheckMax; }
			set { m_CheckMax = value; }
		}

		public Double MinValue
		{
			get { return m_MinValue; }
			set { m_MinValue = value; }
		}

		public Double MaxValue
		{
			get { return m_MaxValue; }
			set { m_MaxValue = value; }
		}

		public Double StepIncrease
		{
			get { return m_StepIncrease; }
			set { m_StepIncrease = value; }
		}

		//--------------------------------------------------------------------
		// Método para detectar la pulsación de una tecla
		//--------------------------------------------------------------------
        public override Boolean OnKeyDown(Keycode keyCode, KeyEvent e)
		{
            // Same key filter as IntegerEdit, but this class's IntegerChars also admits the
            // decimal separator.
            return (IntegerChars.IndexOf((Char)e.UnicodeChar) >= 0 || keyCode == Keycode.Del || keyCode == Keycode.Home) && base.OnKeyDown(keyCode,e);
		}


		protected override void OnFocusChanged(Boolean gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
		{
				if (!gainFocus)
				{
					try
					{
						// As in IntegerEdit, on focus loss a failed or throwing commit refocuses
						// the control, and only a successful one reaches TextEdit.
						if (CalcValue() == false)
							RequestFocus();
                        else
                        {
                            base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                        }
					}
					catch
					{
						RequestFocus();
					}
				}
				else
					base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
		}

		//--------------------------------------------------------------------
		// Método para recalcular el valor según las propiedades del control
		//--------------------------------------------------------------------
		private Double CalcValueBase()
		{
			// Parses with Common.StringToDouble and clamps, minimum first, without storing the
			// result.
			Double r = MIRITIA.Core.Common.StringToDouble(Text);
			if ((m_CheckMin) && (r < m_MinValue))
				r = m_MinValue;
			else
				if ((m_CheckMax) && (r > MaxValue))
					r = m_MaxValue;
			
			return r;
		}
		
		//--------------------------------------------------------------------
		// Método para recalcular el valor
		//--------------------------------------------------------------------
		virtual protected Boolean CalcValue()
		{
			// Routed through the Value setter, so the stored number is clamped and the text is
			// reformatted with m_DecDigitsStr.
			Value = CalcValueBase();
			return true;
		}
		
		/// <summary>
		/// Built once when the type is initialised, from the separator Common reports at that
		/// moment.
		/// </summary>
		private static string IntegerChars = "+-0123456789" + MIRITIA.Core.Common.DecimalSeparator;
    }

	//--------------------------------------------------------------------
	// Control para la entrada de Double (decimal)
	//--------------------------------------------------------------------
	public class DistanceEdit : DoubleEdit
	{

		/// <summary>
		/// Distance entry: reuses DoubleEdit's bounds, m_Value and key filter, but parses and
		/// formats text with the Maths distance helpers in the unit held by m_DType.
		/// </summary>
		public DistanceEdit(Android.Content.Context context) : base(context) { }
        public DistanceEdit(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs) { }
        public DistanceEdit(Android.Content.Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		MIRITIA.Core.DistanceUnits m_DType;
		/// <summary>
		/// When true, a blank field skips the commit on focus loss; this is off by default here.
		/// </summary>
		private bool m_bAcceptBlankField;

        protected override void InitControl() 
        {
            base.InitControl();

			m_Value = 0;
			m_DecDigits = 3;
			m_DType = MIRITIA.Core.DistanceUnits.duMeters; 
			m_bAcceptBlankField = false;
			// Selects the whole text when focus arrives, so typing replaces the old value.
			SetSelectAllOnFocus(true);
        }

		//--------------------------------------------------------------------
		// Método para recalcular el Valor
		//--------------------------------------------------------------------
		public MIRITIA.Core.DistanceUnits DistanceType
		{
			get { return m_DType; }
			set
			{
				m_DType = value;
				// m_Value is left unchanged; only the text is regenerated for the new unit.
				Text = MIRITIA.Core.Maths.DistanceToString(m_Value, m_DType, m_DecDigits, true); 
			}
		}

        //--------------------------------------------------------------------
        // Propiedad para aceptar un campo en blanco sin poner un cero
        //--------------------------------------------------------------------
		public bool AcceptBlankField
		{
			get { return m_bAcceptBlankField; }
			set { m_bAcceptBlankField = value; }
		}

        //--------------------------------------------------------------------
        // Propiedad para saber si el campo está en blanco
        //--------------------------------------------------------------------
		public Boolean IsBlankField	{ get { return Text.Trim().Length == 0; } }

		/// <summary>
		/// Overridden so that focused reads use this class's own CalcValueBase; DoubleEdit's
		/// private one would parse with StringToDouble.
		/// </summary>
		public override Double Value
		{
			get
			{
				if (IsFocused)
					return CalcValueBase();
				else
					return m_Value;
			}
			set
			{
				if ((m_CheckMin) && (value < MinValue))
					m_Value = MinValue;
				else
					if ((m_CheckMax) && (value > MaxValue))
						m_Value = MaxValue;
					else
						m_Value = value;
				Text = MIRITIA.Core.Maths.DistanceToString(m_Value, m_DType, m_DecDigits, true); 
			}
		}

		/// <summary>
		/// m_DecDigitsStr is not updated because display formatting here goes through
		/// DistanceToString.
		/// </summary>
		public override int DecDigits
		{
			get 
			{
				return m_DecDigits;
			}
			set
			{
				m_DecDigits = value;
				Text = MIRITIA.Core.Maths.DistanceToString(m_Value, m_DType, m_DecDigits, true); 
			}
		}

		private Double CalcValueBase()
		{
			string s = Text.Trim();

			Boolean r;
			// The out flag r is treated as success when false; when it is true, the method returns
			// 0 instead of a clamped number.
			Double v = MIRITIA.Core.Maths.StringToDistance(s, m_DType, out r);
			if (r == false)
			{
				if ((m_CheckMin) && (v < m_MinValue))
					v = m_MinValue;
				else
					if ((m_CheckMax) && (v > MaxValue))
						v = m_MaxValue;

				return v;
			}
			else
				return 0;				
		}

		/// <summary>
		/// On success the clamped value is written to m_Value directly, bypassing the Value setter,
		/// and the text is reformatted. On failure the method returns false and leaves both m_Value
		/// and the text as they were.
		/// </summary>
		protected override Boolean CalcValue()
		{
			string s = Text.Trim();
			Boolean r;
			Double v = MIRITIA.Core.Maths.StringToDistance(s, m_DType, out r);
			if (r == false)
			{
				if ((m_CheckMin) && (v < m_MinValue))
					v = m_MinValue;
				else
					if ((m_CheckMax) && (v > MaxValue))
						v = m_MaxValue;

				m_Value = v;
				Text = MIRITIA.Core.Maths.DistanceToString(v, m_DType, m_DecDigits, true); 
		      	return true;
			}
			else
				return false;
		}

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

		protected override void OnFocusChanged(Boolean gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
		{
			if (gainFocus)
			{
                // The base chain runs first (DoubleEdit, then TextEdit, which may open the dialog
                // keyboard); after that the text is normalised and, if it parsed, selected.
                base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                if (CalcValue() == true)
                    SelectAll();
			}
			else
			{
				try
				{
					// The else belongs to the inner if. A blank field with AcceptBlankField on
					// runs neither the commit nor the base handler, so m_Value keeps its previous
					// number while the text stays empty.
					if (((m_bAcceptBlankField == false) || (Text.Trim().Length != 0)))
						if (CalcValue() == false)
							RequestFocus();
                        else
                        {
                            // The base here is DoubleEdit's handler, which on focus loss calls
                            // CalcValue again (this class's override) before TextEdit's handler,
                            // so the already formatted text is parsed a second time.
                            base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                        }
				}
				catch(Exception ex)
				{
          // Exceptions are only logged; focus is not reclaimed, unlike in AreaEdit and
          // StationEdit.
          Android.Util.Log.Debug("TextEdit", "ERROR: " + ex.Message);
				}
			}
		}
	
	}

	//--------------------------------------------------------------------
	// Control para la entrada de Double (decimal)
	//--------------------------------------------------------------------
	public class AreaEdit : DoubleEdit
	{

        /// <summary>
        /// Area entry built like DistanceEdit, but using the Maths area helpers and accepting a
        /// blank field by default.
        /// </summary>
        public AreaEdit(Android.Content.Context context) : base(context) { }
        public AreaEdit(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AreaEdit(Android.Content.Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		MIRITIA.Core.DistanceUnits m_DType;
		private Boolean m_bAcceptBlankField;

        protected override void InitControl()
        {
            base.InitControl();

			m_Value = 0;
			m_DecDigits = 3;
			m_DType = MIRITIA.Core.DistanceUnits.duMeters; 
			m_bAcceptBlankField = true;
			SetSelectAllOnFocus(true);
        }
	

		//--------------------------------------------------------------------
		// Método para controlar si hay autoformation
		//--------------------------------------------------------------------
		public MIRITIA.Core.DistanceUnits DistanceType 
		{ 
			get { return m_DType; } 
			set 
			{
				m_DType = value; 
				Text = MIRITIA.Core.Maths.AreaToString(m_Value, m_DType, m_DecDigits, true); 
			}
		}

        //--------------------------------------------------------------------
        // Propiedad para aceptar un campo en blanco sin poner un cero
        //--------------------------------------------------------------------
		public Boolean AcceptBlankField { get { return m_bAcceptBlankField; } set { m_bAcceptBlankField = value; } }

        //--------------------------------------------------------------------
        // Propiedad para saber si el campo está en blanco
        //--------------------------------------------------------------------
		public Boolean IsBlankField	{ get { return Text.Trim().Length == 0; } }

		public override Double Value
		{
			get
			{
				if (IsFocused)
					return CalcValueBase();
				else
					return m_Value;
			}
			set
			{
				if ((m_CheckMin) && (value < MinValue))
					m_Value = MinValue;
				else
					if ((m_CheckMax) && (value > MaxValue))
						m_Value = MaxValue;
					else
						m_Value = value;
				Text = MIRITIA.Core.Maths.AreaToString(m_Value, m_DType, m_DecDigits, true); 
			}
		}

		public override int DecDigits
		{
			get 
			{
				return m_DecDigits;
			}
			set
			{
				m_DecDigits = value;
				Text = MIRITIA.Core.Maths.AreaToString(m_Value, m_DType, m_DecDigits, true); 
			}
		}

		private Double CalcValueBase()
		{
			string s = Text.Trim();

			Boolean r;
			Double v = MIRITIA.Core.Maths.StringToArea(s, m_DType, out r);
			if (r == false)
			{
				if ((m_CheckMin) && (v < m_MinValue))
					v = m_MinValue;
				else
					if ((m_CheckMax) && (v > MaxValue))
						v = m_MaxValue;

				return v;
			}
			else
				return 0;				
		}

		protected override Boolean CalcValue()
		{
			string s = Text.Trim();
			Boolean r;
			Double v = MIRITIA.Core.Maths.StringToArea(s, m_DType, out r);
			if (r == false)
			{
				if ((m_CheckMin) && (v < m_MinValue))
					v = m_MinValue;
				else
					if ((m_CheckMax) && (v > MaxValue))
						v = m_MaxValue;

				m_Value = v;
				Text = MIRITIA.Core.Maths.AreaToString(v, m_DType, m_DecDigits, true); 
		      	return true;
			}
			else
				return false;
		}

		protected override void OnFocusChanged(Boolean gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
		{
			if (gainFocus)
			{
				base.OnFocusChanged(gainFocus,direction,previouslyFocusedRect);
                if (CalcValue() == true)
    				SelectAll();
			}
			else
			{
				try
				{
					if (((m_bAcceptBlankField == false) || (Text.Trim().Length != 0)))
						if (CalcValue() == false)
							RequestFocus();
                        else
                        {
                            base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                        }
				}
				catch
				{
					// Unlike in DistanceEdit, a commit that throws pulls focus back.
					RequestFocus();
				}

			}
		}
	
	}

	//--------------------------------------------------------------------
	// Control para la entrada de Double (decimal)
	//--------------------------------------------------------------------
	public class StationEdit : DoubleEdit
	{

        /// <summary>
        /// Station entry built like DistanceEdit; parsing uses only the station type, while
        /// formatting also uses the distance unit.
        /// </summary>
        public StationEdit(Android.Content.Context context) : base(context) { }
        public StationEdit(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs) { }
        public StationEdit(Android.Content.Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		MIRITIA.Core.StationType m_StatType;
		MIRITIA.Core.DistanceUnits m_DistanceUnits;
		private Boolean m_bAcceptBlankField;

        protected override void InitControl()
        {
            base.InitControl();

			m_Value = 0;
			m_DecDigits = 3;
			m_DistanceUnits = MIRITIA.Core.DistanceUnits.duMeters; 
			m_StatType = MIRITIA.Core.StationType.stKm; 
			m_bAcceptBlankField = true;
			SetSelectAllOnFocus(true);
        }

		//--------------------------------------------------------------------
		// Método para recalcular en base a la nueva unidad de distancia
		//--------------------------------------------------------------------
		public MIRITIA.Core.DistanceUnits DistanceType 
		{
			get { return m_DistanceUnits; } 
			set 
			{
				m_DistanceUnits = value;
				Text = MIRITIA.Core.Maths.StationToString(m_Value, m_DistanceUnits, m_StatType, m_DecDigits, true); 
			}
		}

		public MIRITIA.Core.StationType StationType
		{
			get { return m_StatType; } 
			set 
			{
				m_StatType = value;
				Text = MIRITIA.Core.Maths.StationToString(m_Value, m_DistanceUnits, m_StatType, m_DecDigits, true); 
			}
		}

        //--------------------------------------------------------------------
        // Propiedad para aceptar un campo en blanco sin poner un cero
        //--------------------------------------------------------------------
		public Boolean AcceptBlankField { get { return m_bAcceptBlankField; } set { m_bAcceptBlankField = value; } }

        //--------------------------------------------------------------------
        // Propiedad para saber si el campo está en blanco
        //--------------------------------------------------------------------
		public Boolean IsBlankField	{ get { return Text.Trim().Length == 0; } }

		public override Double Value
		{
			get
			{
				if (IsFocused)
					return CalcValueBase();
				else
					return m_Value;
			}
			set
			{
				if ((m_CheckMin) && (value < MinValue))
					m_Value = MinValue;
				else
					if ((m_CheckMax) && (value > MaxValue))
						m_Value = MaxValue;
					else
						m_Value = value;
				Text = MIRITIA.Core.Maths.StationToString(m_Value, m_DistanceUnits, m_StatType, m_DecDigits, true); 
			}
		}

		public override int DecDigits
		{
			get 
			{
				return m_DecDigits;
			}
			set
			{
				m_DecDigits = value;
				Text = MIRITIA.Core.Maths.StationToString(m_Value, m_DistanceUnits, m_StatType, m_DecDigits, true); 
			}
		}

		private Double CalcValueBase()
		{
			string s = Text.Trim();

			Boolean r;
			Double v = MIRITIA.Core.Maths.StringToStation(s, m_StatType, out r);
			if (r == false)
			{
				if ((m_CheckMin) && (v < m_MinValue))
					v = m_MinValue;
				else
					if ((m_CheckMax) && (v > MaxValue))
						v = m_MaxValue;

				return v;
			}
			else
				return 0;				
		}

		protected override Boolean CalcValue()
		{
			string s = Text.Trim();
			Boolean r;
			Double v = MIRITIA.Core.Maths.StringToStation(s, m_StatType, out r);
			if (r == false)
			{
				if ((m_CheckMin) && (v < m_MinValue))
					v = m_MinValue;
				else
					if ((m_CheckMax) && (v > MaxValue))
						v = m_MaxValue;

				m_Value = v;
				Text = MIRITIA.Core.Maths.StationToString(v, m_DistanceUnits, m_StatType, m_DecDigits, true); 
		      	return true;
			}
			else
				return false;
		}

		protected override void OnFocusChanged(Boolean gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
		{
			if (gainFocus)
			{
				base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                if (CalcValue() == true)
				    SelectAll();
			}
			else
			{
				try
				{
					if (((m_bAcceptBlankField == false) || (Text.Trim().Length != 0)))
						if (CalcValue() == false)
							RequestFocus();
                        else
                        {
                            base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                        }
				}
				catch
				{
					RequestFocus();
				}

			}
		}
	
	}



}
