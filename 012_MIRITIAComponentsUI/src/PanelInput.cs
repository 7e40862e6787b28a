/*
 * Builds Android form rows that pair a caption label with one input view, plus a separator line.
 * PanelInput inflates a horizontal or vertical row layout, reads styling from XML attributes,
 * creates the separator, and exposes caption, visibility and enabled state. Each subclass
 * overrides InitControl, calls the base first, then creates its editor in m_EditInput and hands it
 * to SetEditInput or SetEditInputBase, which sizes it and appends it to the panel_row container.
 * Every constructor calls the virtual InitControl, so a subclass override runs during base
 * construction, before the subclass constructor body. The typed component properties cast
 * m_EditInput back to the concrete editor each subclass created.
 */
namespace MIRITIA.Components.UI
{
	using System;
	using MIRITIA.Core;
	using Android.App;
	using Android.Content;
	using Android.Content.Res;
	using Android.OS;
	using Android.Runtime;
	using Android.Util;
	using Android.Views;
	using Android.Widget;
	using MIRITIA.Components;
	using TalnoNo;
	using Android.Graphics;
	using Android.Text;

	/// <summary>
	/// Abstract base for caption-plus-editor rows. Subclasses supply the editor; this class owns
	/// the caption TextView, the inflated root and row containers, and the separator.
	/// </summary>
	public abstract class PanelInput : LinearLayout
	{
		#region "Variables"
		/// <summary>
		/// Stays true when the panel is built from code without attributes.
		/// </summary>
		private bool m_ShowCaption = true;
		private TextView m_lbCaption = null;
		private LinearLayout m_root = null;
		protected LinearLayout m_panel_root = null;
		private string m_Caption = "";
		protected PanelInputLayout m_layouttype;
		/// <summary>
		/// Left false when built from code without attributes, so the separator starts Gone; the
		/// XML attribute defaults to true.
		/// </summary>
		private bool m_ShowSeparator;
		protected bool m_CaptionCentered = false;
		/// <summary>
		/// Width string converted to pixels in SetEditInputBase. With "0dp" and weight 1, a
		/// horizontal editor gets width 0 and takes the row's leftover space by weight.
		/// </summary>
		protected string m_EditWidth = "0dp";
		/// <summary>
		/// When attributes are present, the editweight default becomes 0 instead of this 1.
		/// </summary>
		protected float m_EditWeight = 1;
		protected View m_EditInput = null;
		protected Separator m_Separator = null;
		/// <summary>
		/// Pixel margin, truncated from the dimension resource or the separatormargintop attribute.
		/// </summary>
		private int m_SeparatorMarginTop = 0;
		private Separator.SeparatorOriantation m_Sep_orientation;
		/// <summary>
		/// Gray applies only without attributes; the attribute path defaults to white.
		/// </summary>
		private Color m_Sep_color = Color.Gray;
		private int m_Sep_size = 1;
		/// <summary>
		/// Style resource ids; 0 when no style was given.
		/// </summary>
		protected int m_EditStyle;
		protected int m_CaptionStyle;

		#endregion

		#region "Constructor"
		/// <summary>
		/// Every constructor routes into the virtual InitControl, so a subclass override runs here,
		/// inside the base constructor.
		/// </summary>
		public PanelInput(Context context) : base(context)
		{
			this.InitControl(context, null);
		}

		public PanelInput(Context context, PanelInputLayout layout) : base(context)
		{
			// Set before InitControl because InitControl switches on it to choose the layout to
			// inflate. The Context-only constructor leaves it at the enum's default value.
			m_layouttype = layout;
			this.InitControl(context, null);
		}
		
		/// <summary>
		/// Used by XML inflation; the attribute set overrides the layout type and the styling
		/// fields.
		/// </summary>
		public PanelInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			this.InitControl(context, attrs);
		}
		#endregion


		protected virtual void InitControl(Context context, IAttributeSet attrs)
		{
			// GetDimension returns pixels as a float. The value is truncated here and reused as
			// the default for the separatormargintop attribute.
			float sep_marginTop = Resources.GetDimension(Resource.Dimension.default_separator_margintop);
			m_SeparatorMarginTop = (int)sep_marginTop;

			if (attrs != null)
			{
				// Each read falls back to the given default when the attribute is absent.
				// GetString returns null for missing string attributes such as editwidth and
				// caption.
				TypedArray array = context.ObtainStyledAttributes(attrs, Resource.Styleable.PanelInput);

				m_ShowCaption = array.GetBoolean(Resource.Styleable.PanelInput_showcaption, true);
				m_EditWidth = array.GetString(Resource.Styleable.PanelInput_editwidth);
				m_EditWeight = array.GetFloat(Resource.Styleable.PanelInput_editweight, 0);
				m_layouttype = (PanelInputLayout)array.GetInt(Resource.Styleable.PanelInput_layouttype, 0);
				m_Caption = array.GetString(Resource.Styleable.PanelInput_caption);
				m_CaptionStyle = array.GetResourceId(Resource.Styleable.PanelInput_captionstyle, 0);
				m_CaptionCentered = array.GetBoolean(Resource.Styleable.PanelInput_captioncentered, false);
				m_EditStyle = array.GetResourceId(Resource.Styleable.PanelInput_editstyle, 0);
				m_ShowSeparator = array.GetBoolean(Resource.Styleable.PanelInput_separator, true);
				m_SeparatorMarginTop = (int)array.GetDimension(Resource.Styleable.PanelInput_separatormargintop, sep_marginTop);
				m_Sep_orientation = (Separator.SeparatorOriantation)array.GetInt(Resource.Styleable.PanelInput_separatortype, 0);
				m_Sep_color = array.GetColor(Resource.Styleable.PanelInput_separatorcolor, (int)Color.White);
				m_Sep_size = array.GetInt(Resource.Styleable.PanelInput_separatorsize, 1);

				// Recycle hands the TypedArray back to the framework, so it must not be read after
				// this.
				array.Recycle();
			}

			// Picks the row layout. The vertical branch clears width and weight, so
			// SetEditInputBase gives the editor MatchParent width and no weight.
			switch (m_layouttype)
			{
				case PanelInputLayout.horizontal:
					LayoutInflater.From(context).Inflate(Resource.Layout.PanelInput, this, true);
					break;
				case PanelInputLayout.vertical:
					m_EditWidth = "";
					m_EditWeight = 0;
					LayoutInflater.From(context).Inflate(Resource.Layout.PanelInput_vertical, this, true); 
					break;
			}

			// These ids must exist in both inflated layouts; the rest of the class relies on the
			// three views found here.
			m_lbCaption = FindViewById<TextView>(Resource.Id.lbCaption);
			m_root = FindViewById<LinearLayout>(Resource.Id.root);
			m_panel_root = FindViewById<LinearLayout>(Resource.Id.panel_row);

			m_lbCaption.Text = m_Caption;
			// A style id of 0 is passed through when no captionstyle was given.
			m_lbCaption.SetTextAppearance(context, m_CaptionStyle);

			if (m_ShowCaption == true)
				m_lbCaption.Visibility = ViewStates.Visible;
			else
				m_lbCaption.Visibility = ViewStates.Gone;

			if (m_CaptionCentered == true)
				m_lbCaption.Gravity = GravityFlags.Center;

            // Lets a long caption wrap onto several lines.
            m_lbCaption.SetSingleLine(false);

			//Separator
			m_Separator = new Separator(context, m_Sep_orientation, m_Sep_size, m_Sep_color, m_SeparatorMarginTop);
            
            if (m_ShowSeparator == true)
                m_Separator.Visibility = ViewStates.Visible;
            else
                m_Separator.Visibility = ViewStates.Gone;

			if (m_Separator != null)
				m_root.AddView(m_Separator);
		}

        /// <summary>
        /// Runs after XML inflation completes. A visible separator is asked to lay out and redraw
        /// so it is measured along with the inflated views.
        /// </summary>
        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            if (m_ShowSeparator == true && m_Separator != null)
            {
                m_Separator.RequestLayout();
                m_Separator.Invalidate();
            }
        }
		#region "Methods"
		/// <summary>
		/// Applies the edit style, then lays the editor out. The cast requires the editor to be an
		/// EditText. Nothing happens until both the editor and the row container exist. Panels with
		/// SwitchButton or LeftRightDirectionButton call SetEditInputBase directly and skip this
		/// step.
		/// </summary>
		protected void SetEditInput(Context context)
		{
			if (m_EditInput != null && m_panel_root != null)
			{
				((EditText)m_EditInput).SetTextAppearance(context, m_EditStyle);
				this.SetEditInputBase();
			}     
		}

		/// <summary>
		/// Sizes the editor and appends it to panel_row. It needs m_EditInput and m_panel_root set
		/// and should run once per editor: a second call adds the same view again, which Android
		/// rejects for a view that already has a parent.
		/// </summary>
		internal void SetEditInputBase()
		{
			int width = 0;
			if (m_EditWidth != "")
			{
				// Converts a dimension string such as "120dp" to pixels for the current display
				// metrics; "0dp" gives 0.
				width = DimensionConverter.stringToDimensionPixelSize(m_EditWidth, Resources.DisplayMetrics);
			}

			LinearLayout.LayoutParams layout = null;

			// Exact type test. A SwitchButton keeps its natural size, and any configured weight is
			// dropped.
			if (m_EditInput.GetType() == typeof(SwitchButton))
			{
				m_EditWeight = 0;
				layout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
			}
			else
			{
				// Horizontal rows use the pixel width; with "0dp" and weight 1 the editor fills
				// whatever the caption leaves. Vertical rows give the editor the full row width.
				if (m_layouttype == PanelInputLayout.horizontal)
					layout = new LinearLayout.LayoutParams(width, LinearLayout.LayoutParams.WrapContent);
				else
					layout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			}

			// A weight of 0 leaves the LayoutParams default, so only the pixel width counts.
			if (m_EditWeight != 0)
				layout.Weight = m_EditWeight;
			
			 // Copies the caption into text editors before the view is attached.
			 this.SetEditCaption();

			m_EditInput.LayoutParameters = layout;
			m_panel_root.AddView(m_EditInput);  
		}

		#region "Set Caption"
		/// <summary>
		/// Pushes the caption text into the editor, but only for the listed types. The comparison
		/// is by exact runtime type, so a subclass of a listed type is not matched. The cast
		/// assumes each listed type is a TextEdit.
		/// </summary>
		private void SetEditCaption(){
			if(m_EditInput != null){
				if(m_EditInput.GetType() == typeof(TextEdit) ||
					m_EditInput.GetType() == typeof(IntegerEdit) || 
					m_EditInput.GetType() == typeof(TextEditButton) ||
					m_EditInput.GetType() == typeof(DoubleEdit) ||
					m_EditInput.GetType() == typeof(DistanceEdit) ||
					m_EditInput.GetType() == typeof(DistanceEditButton) ||
					m_EditInput.GetType() == typeof(AngleEdit) ||
					m_EditInput.GetType() == typeof(AzimuthEdit) ||
					m_EditInput.GetType() == typeof(AzimuthEditButton) ||
					m_EditInput.GetType() == typeof(LatLongEdit) ||
					m_EditInput.GetType() == typeof(UpDownDoubleEdit) ||
					m_EditInput.GetType() == typeof(UpDownIntegerEdit) ||
					m_EditInput.GetType() == typeof(UpDownDistanceEdit) ||
					m_EditInput.GetType() == typeof(PhoneEdit) ||					
					m_EditInput.GetType() == typeof(PFTextEdit) ||
					m_EditInput.GetType() == typeof(AreaEdit) ||
					m_EditInput.GetType() == typeof(PasswordEdit) ||
					m_EditInput.GetType() == typeof(EmailEdit) ||
					m_EditInput.GetType() == typeof(MemoEdit) ||
					m_EditInput.GetType() == typeof(IntegerEditButton) ||
					m_EditInput.GetType() == typeof(DoubleEditButton) ||
					m_EditInput.GetType() == typeof(SlopeEdit) ||
					m_EditInput.GetType() == typeof(UpDownSlopeEdit) ||
					m_EditInput.GetType() == typeof(StationEdit)
					){
					((TextEdit)m_EditInput).Caption = m_lbCaption.Text;
				}
			}
		}
		#endregion
		/// <summary>
		/// Fixes the editor width to the drawable's intrinsic width and clears the weight so the
		/// row doesn't stretch it. It needs the LinearLayout.LayoutParams set by SetEditInputBase.
		/// A drawable without an intrinsic width reports -1, which LayoutParams reads as
		/// MatchParent.
		/// </summary>
		public void SetEditWidthFromDrawable(Android.Graphics.Drawables.Drawable resource){
			if(m_EditInput != null){
				LinearLayout.LayoutParams layout = (LinearLayout.LayoutParams)m_EditInput.LayoutParameters;
				layout.Width = resource.IntrinsicWidth;
				layout.Weight = 0;

				m_EditInput.LayoutParameters = layout;

				m_EditInput.RequestLayout();
				m_EditInput.Invalidate();
			}
		}
		
		/// <summary>
		/// Centers the caption and shifts the panel content up 8 pixels with a negative top
		/// padding. PanelLabelInput applies the same padding when captioncentered is set in XML.
		/// </summary>
		public void SetCenteredCaption(){
			m_CaptionCentered = true;
			m_lbCaption.Gravity = GravityFlags.Center;
			this.SetPadding(0, -8, 0, 0);
		}
		
		/// <summary>
		/// Stores the style so that re-enabling the panel restores this appearance.
		/// </summary>
		public void SetCaptionTextAppearance(Context context, int style){
			m_CaptionStyle = style;
			m_lbCaption.SetTextAppearance(context, style);
		}
		
		public void SetCaptionGravity(GravityFlags gravity)
		{
			m_lbCaption.Gravity = gravity;
		}

		#endregion

		#region "Properties"
		/// <summary>
		/// The setter updates the editor first, then this view. Disabling paints the caption gray;
		/// enabling re-applies m_CaptionStyle, because the gray color would otherwise stay.
		/// </summary>
		public override bool Enabled{
			get { 
				return base.Enabled; 
			}
			set { 
				if(m_EditInput != null)
					m_EditInput.Enabled = value;
				
				base.Enabled = value;
				
				if(base.Enabled == false)
					m_lbCaption.SetTextColor(Color.Gray);
				else
					m_lbCaption.SetTextAppearance(this.Context, m_CaptionStyle);
			}
		}

		/// <summary>
		/// The panel_row container that holds the editor; subclasses append extra views here.
		/// </summary>
		public LinearLayout PanelView{
			get{
				return m_panel_root;
			}
		}
		/// <summary>
		/// Setting the caption also copies it into a matching text editor through SetEditCaption.
		/// </summary>
		public string Caption
		{
			get
			{
				return m_lbCaption.Text; ;
			}
			set
			{
				m_lbCaption.Text = value;
				this.SetEditCaption();
			}
		}

        public View SeparatorLine
        {
            get {
                return this.m_Separator;
            }
        }

        public ViewStates Caption_Visibility
        {
            get
            {
                return m_lbCaption.Visibility;
            }
            set
            {
                m_lbCaption.Visibility = value;
                m_lbCaption.RequestLayout();
                m_lbCaption.Invalidate();
            }
        }

        /// <summary>
        /// Dereferences m_EditInput without a null check, so it needs a panel that created an
        /// editor.
        /// </summary>
        public ViewStates EditInput_Visibility
        {
            get
            {
                return m_EditInput.Visibility;
            }
            set
            {
                m_EditInput.Visibility = value;
                m_EditInput.RequestLayout();
                m_EditInput.Invalidate();
            }
        }

        /// <summary>
        /// Reports Invisible when there is no separator; the setter then does nothing.
        /// </summary>
        public ViewStates Separator_Visibility
        {
            get
            {
				if (m_Separator != null)
					return m_Separator.Visibility;
				else
					return ViewStates.Invisible;
            }
            set
            {
				if (m_Separator != null) 
				{
					m_Separator.Visibility = value;
					m_Separator.RequestLayout ();
					m_Separator.Invalidate ();
				}
            }
        }

        /// <summary>
        /// The getter tests the TextFlagMultiLine bit of the caption's InputType. The setter passes
        /// the value to SetSingleLine.
        /// </summary>
        public bool CaptionSingleLine
        {
            get
            {
                return ((int)m_lbCaption.InputType & (int)InputTypes.TextFlagMultiLine) == (int)InputTypes.TextFlagMultiLine;
            }
            set
            {
                m_lbCaption.SetSingleLine(value);
            }
        }
		#endregion


	}

	/// <summary>
	/// Caption plus TextEdit. This is one of the panels that also accepts an explicit
	/// PanelInputLayout.
	/// </summary>
	public class PanelTextInput : PanelInput
	{
		public PanelTextInput(Context context) : base(context)
		{
		}

		public PanelTextInput(Context context, PanelInputLayout layout) : base(context, layout)
		{
		}
		
		public PanelTextInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		

		/// <summary>
		/// Calls the base first, because the layout and panel_row must exist before SetEditInput
		/// appends the editor.
		/// </summary>
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
		

			if (m_EditInput == null)
			{
				m_EditInput = new TextEdit(context);
				m_EditInput.Tag = "tag";

				SetEditInput(context);
			}
			
		}
		#region "Properties"
		/// <summary>
		/// Casts the stored editor back to the type created in InitControl.
		/// </summary>
		public TextEdit EditComponent{
			get{
				return (TextEdit)m_EditInput;
			}
		}
		#endregion
	}

	/// <summary>
	/// Caption plus MemoEdit, built the same way as PanelTextInput.
	/// </summary>
	public class PanelMemoInput : PanelInput
	{
		public PanelMemoInput(Context context) : base(context)
		{
		}
		
		public PanelMemoInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			if (m_EditInput == null)
			{
				m_EditInput = new MemoEdit(context);
				m_EditInput.Tag = "tag";
				
				SetEditInput(context);
			}
		}
		
		#region "Methods"
		#endregion
		
		#region "Properties"
		public MemoEdit EditComponent{
			get{
				return (MemoEdit)m_EditInput;
			}
		}
		#endregion
	}

	/// <summary>
	/// Caption plus PhoneEdit; its caption is copied into the editor because PhoneEdit is in the
	/// SetEditCaption list.
	/// </summary>
	public class PanelPhoneInput : PanelInput
	{
		public PanelPhoneInput(Context context) : base(context)
		{
		}

		public PanelPhoneInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			if (m_EditInput == null)
			{
				m_EditInput = new PhoneEdit(context);
				m_EditInput.Tag = "tag";
				
				SetEditInput(context);
			}
		}
		#region "Methods"
		#endregion

		#region "Properties"		
		public PhoneEdit EditComponent{
			get{
				return (PhoneEdit)m_EditInput;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Caption plus IPEdit. IPEdit is not in the SetEditCaption list, so the caption is not copied
	/// into the editor.
	/// </summary>
	public class PanelIPInput : PanelInput
	{
		public PanelIPInput(Context context) : base(context)
		{
		}
		
		public PanelIPInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			if (m_EditInput == null)
			{
				m_EditInput = new IPEdit(context);
				m_EditInput.Tag = "tag";
				
				SetEditInput(context);
			}
		}
		#region "Methods"
		#endregion
		
		#region "Properties"		
		public IPEdit EditComponent{
			get{
				return (IPEdit)m_EditInput;
			}
		}
		#endregion
	}

	/// <summary>
	/// Caption plus IntegerEdit. This override creates the editor without a null guard; InitControl
	/// runs once, from the base constructor.
	/// </summary>
	public class PanelIntegerInput : PanelInput
	{
		public PanelIntegerInput(Context context) : base(context)
		{
		}

		public PanelIntegerInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			m_EditInput = new IntegerEdit(context);
			m_EditInput.Tag = "tag";
			
			SetEditInput(context);
		}

		#region "Methods"
		#endregion

		#region "Properties"		
		public IntegerEdit EditComponent{
			get{
				return (IntegerEdit)m_EditInput;
			}
		}
		#endregion
	}

	public class PanelIntegerButtonInput : PanelInput
	{
		public PanelIntegerButtonInput(Context context) : base(context)
		{
		}

		public PanelIntegerButtonInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			m_EditInput = new IntegerEditButton(context);
			m_EditInput.Tag = "tag";
			((IntegerEditButton)m_EditInput).Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
			
			SetEditInput(context);
		}

		#region "Methods"
		#endregion

		#region "Properties"		
		public IntegerEditButton EditComponent{
			get{
				return (IntegerEditButton)m_EditInput;
			}
		}
		#endregion
	}

	/// <summary>
	/// Caption plus DoubleEdit.
	/// </summary>
	public class PanelDoubleInput : PanelInput
	{
		public PanelDoubleInput(Context context) : base(context)
		{
		}

		public PanelDoubleInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			m_EditInput = new DoubleEdit(context);
			m_EditInput.Tag = "tag";
			
			SetEditInput(context);
		}

		#region "Methods"
		#endregion

		#region "Properties"		
		public DoubleEdit EditComponent{
			get{
				return (DoubleEdit)m_EditInput;
			}
		}
		#endregion
	}

	/// <summary>
	/// Caption plus DoubleEditButton, with the same content alignment as PanelIntegerButtonInput.
	/// </summary>
	public class PanelDoubleButtonInput : PanelInput
	{
		public PanelDoubleButtonInput(Context context) : base(context)
		{
		}

		public PanelDoubleButtonInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			m_EditInput = new DoubleEditButton(context);
			m_EditInput.Tag = "tag";
			((DoubleEditButton)m_EditInput).Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
			
			SetEditInput(context);
		}

		#region "Methods"
		#endregion

		#region "Properties"		
		public DoubleEditButton EditComponent{
			get{
				return (DoubleEditButton)m_EditInput;
			}
		}
		#endregion
	}

	/// <summary>
	/// Caption plus DistanceEdit.
	/// </summary>
	public class PanelDistanceInput : PanelInput
	{
		public PanelDistanceInput(Context context) : base(context)
		{
		}

		public PanelDistanceInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			m_EditInput = new DistanceEdit(context);
			m_EditInput.Tag = "tag";

			SetEditInput(context);
		}

		#region "Methods"
		#endregion

		#region "Properties"		
		public DistanceEdit EditComponent{
			get{
				return (DistanceEdit)m_EditInput;
			}
		}
		#endregion
	}

	/// <summary>
	/// Caption plus DistanceEditButton.
	/// </summary>
	public class PanelDistanceButtonInput : PanelInput
	{

		public PanelDistanceButtonInput(Context context) : base(context)
		{
		}

		public PanelDistanceButtonInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			m_EditInput = new DistanceEditButton(context);
			m_EditInput.Tag = "tag";

			SetEditInput(context);
		}

		#region "Methods"
		#endregion

		#region "Properties"		
		public DistanceEditButton EditComponent{
			get{
				return (DistanceEditButton)m_EditInput;
			}
		}
		#endregion
	}

	/// <summary>
	/// Caption plus UpDownDistanceEdit.
	/// </summary>
	public class PanelUpDownDistanceInput : PanelInput
	{
		public PanelUpDownDistanceInput(Context context) : base(context)
		{
		}

		public PanelUpDownDistanceInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			m_EditInput = new UpDownDistanceEdit(context);
			m_EditInput.Tag = "tag";

			SetEditInput(context);
		}
		#region "Methods"
		#endregion
		
		#region "Properties"		
		public UpDownDistanceEdit EditComponent{
			get{
				return (UpDownDistanceEdit)m_EditInput;
			}
		}
		#endregion
	}

	/// <summary>
	/// Caption plus StationEdit.
	/// </summary>
	public class PanelStationInput : PanelInput
	{
		public PanelStationInput(Context context) : base(context)
		{
		}

		public PanelStationInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			m_EditInput = new StationEdit(context);
			m_EditInput.Tag = "tag";
			
			SetEditInput(context);
		}

		#region "Methods"
		#endregion

		#region "Properties"		
		public StationEdit EditComponent{
			get{
				return (StationEdit)m_EditInput;
			}
		}
		#endregion
	}

	/// <summary>
	/// Caption plus UpDownStationEdit, a type SetEditCaption does not list, so the caption stays
	/// only on the label.
	/// </summary>
	public class PanelUpDownStationInput : PanelInput
	{
		public PanelUpDownStationInput (Context context) : base(context)
		{
		}

		public PanelUpDownStationInput (Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			m_EditInput = new UpDownStationEdit(context);
			m_EditInput.Tag = "tag";
			
			SetEditInput(context);
		}
		#region "Methods"
		#endregion
		
		#region "Properties"		
		public UpDownStationEdit EditComponent{
			get{
				return (UpDownStationEdit)m_EditInput;
			}
		}
		#endregion
	}

	/// <summary>
	/// Caption plus AreaEdit.
	/// </summary>
	public class PanelAreaInput : PanelInput
	{
		public PanelAreaInput(Context context) : base(context){
		}

		public PanelAreaInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			m_EditInput = new AreaEdit(context);
			m_EditInput.Tag = "tag";
			
			SetEditInput(context);
		}

		#region "Methods"
		#endregion

		#region "Properties"		
		public AreaEdit EditComponent{
			get{
				return (AreaEdit)m_EditInput;
			}
		}
		#endregion
	}

	/// <summary>
	/// Caption plus AngleEdit.
	/// </summary>
	public class PanelAngleEdit : PanelInput
	{
		public PanelAngleEdit(Context context) : base(context)
		{
		}
		
		public PanelAngleEdit(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			m_EditInput = new AngleEdit(context);
			m_EditInput.Tag = "tag";
			
			SetEditInput(context);
		}
		
		#region "Methods"
		#endregion
		
		#region "Properties"		
		public AngleEdit EditComponent{
			get{
				return (AngleEdit)m_EditInput;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Caption plus TextEditButton. This panel also accepts an explicit PanelInputLayout.
	/// </summary>
	public class PanelTextButtonInput : PanelInput
	{
		public PanelTextButtonInput(Context context) : base(context)
		{
		}
		public PanelTextButtonInput(Context context, PanelInputLayout layout) : base(context, layout)
		{
		}
		public PanelTextButtonInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			
			m_EditInput = new TextEditButton(context);
			m_EditInput.Tag = "tag";

			SetEditInput(context);
		}

		#region "Properties"
		public TextEditButton EditComponent{
			get{
				return (TextEditButton)m_EditInput;
			}
		}
		#endregion
	}
	/// <summary>
	/// Caption plus Combo. SetEditInput casts the Combo to EditText, and SetEditCaption does not
	/// list it.
	/// </summary>
	public class PanelComboInput : PanelInput
	{
		
		public PanelComboInput(Context context) : base(context)
		{
		}
		public PanelComboInput(Context context, PanelInputLayout layout) : base(context, layout)
		{
		}
		public PanelComboInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);

			m_EditInput = new Combo(context);
			m_EditInput.Tag = "tag";

			SetEditInput(context);
		}

		#region "Properties"
		public Combo ComboComponent{
			get{
				return (Combo)m_EditInput;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Caption plus SwitchButton. The switch is placed through SetEditInputBase directly, skipping
	/// the text appearance step, and is sized to wrap its content with no weight.
	/// </summary>
	public class PanelSwitchInput : PanelInput
	{
		
		public PanelSwitchInput(Context context) : base(context)
		{
		}
		public PanelSwitchInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			m_EditInput = new SwitchButton(context);
			m_EditInput.Tag = "tag";
			
			this.SetEditInputBase();
		}

		#region "Properties"
		public SwitchButton SwitchComponent{
			get{
				return (SwitchButton)m_EditInput;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Caption-only panel. No editor is created, so m_EditInput stays null and members that use it
	/// unchecked don't apply here.
	/// </summary>
	public class PanelLabelInput : PanelInput
	{
		public PanelLabelInput(Context context) : base(context)
		{
		}
		
		public PanelLabelInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			// Same negative top padding as SetCenteredCaption, applied when the XML asks for a
			// centered caption.
			if (m_CaptionCentered == true)
				this.SetPadding(0, -8, 0, 0);
		}

	}

	/// <summary>
	/// Caption plus UpDownIntegerEdit.
	/// </summary>
	public class PanelUpDownIntegerInput : PanelInput
	{
		public PanelUpDownIntegerInput(Context context) : base(context)
		{  
		}
		public PanelUpDownIntegerInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{  
		}
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			m_EditInput = new UpDownIntegerEdit(context);
			m_EditInput.Tag = "tag";
			
			SetEditInput(context);
		}
		#region "Methods"
		#endregion
		#region "Properties"		
		public UpDownIntegerEdit EditComponent{
			get{
				return (UpDownIntegerEdit)m_EditInput;
			}
		}
		#endregion
	}

	/// <summary>
	/// Caption plus LatLongEdit.
	/// </summary>
	public class PanelLatLongInput : PanelInput
	{
		public PanelLatLongInput(Context context) : base(context)
		{
		}

		public PanelLatLongInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			if (m_EditInput == null)
			{
				m_EditInput = new LatLongEdit(context);
				m_EditInput.Tag = "tag";
				
				SetEditInput(context);
			}       
		}
		#region "Methods"
		#endregion
		
		#region "Properties"		
		public LatLongEdit EditComponent{
			get{
				return (LatLongEdit)m_EditInput;
			}
		}
		#endregion
	}

	/// <summary>
	/// Caption plus AzimuthEdit.
	/// </summary>
	public class PanelAzimuthInput : PanelInput
	{
		public PanelAzimuthInput(Context context) :base(context)
		{

		}
		public PanelAzimuthInput(Context context, IAttributeSet attrs) :base(context, attrs)
		{

		}
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			if(m_EditInput == null ){
				m_EditInput = new AzimuthEdit(context);
				m_EditInput.Tag = "tag";
				
				SetEditInput(context);
			}
		
		}
		#region "Properties"		
		public AzimuthEdit EditComponent{
			get{
				return (AzimuthEdit)m_EditInput;
			}
		}
		#endregion
	}

	/// <summary>
	/// A LeftRightDirectionButton as the only editor, added through SetEditInputBase without the
	/// EditText styling.
	/// </summary>
	public class PanelLeftRightInput : PanelInput
	{
		#region "Constructors"
		public PanelLeftRightInput(Context context) : base(context)
		{
		}
		
		public PanelLeftRightInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);

			if (m_EditInput == null)
			{
				m_EditInput = new LeftRightDirectionButton(context);
				m_EditInput.Tag = "tag";
				
				this.SetEditInputBase();
			} 
		
		}
		#endregion
		#region "Methods"
		#endregion
		
		#region "Properties"		
		public LeftRightDirectionButton LeftRightButton{
			get{
				return (LeftRightDirectionButton)m_EditInput;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Row with a DistanceEdit followed by a separate LeftRightDirectionButton in the same
	/// panel_row.
	/// </summary>
	public class PanelLeftRightDirectionInput : PanelInput
	{
		#region "Declarations"
		/// <summary>
		/// Assigned in InitControl, which runs inside the base constructor. C# runs this
		/// initializer before the base constructor, so it does not clear that assignment.
		/// </summary>
		private LeftRightDirectionButton btnLeftRight = null;
		#endregion
		#region "Constructors"
		public PanelLeftRightDirectionInput (Context context) : base(context){
			
		}
		
		public PanelLeftRightDirectionInput(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			
		}
		protected override void InitControl(Context context, IAttributeSet attrs)
		{
			base.InitControl(context, attrs);
			
			float sep_pad = 0;
			String sep_width = "";
			int directionWidth = 0;
			
			if (m_EditInput == null)
			{
				m_EditInput = new DistanceEdit(context);
				m_EditInput.Tag = "tag";

				// Adds the DistanceEdit first, so the direction button added below lands to its
				// right.
				SetEditInput(context);
				
				if (attrs != null)
				{
					// Reads the button width string and weight from the same PanelInput styleable.
					// Without attributes, the width stays empty and the weight 0.
					TypedArray array = context.ObtainStyledAttributes(attrs, Resource.Styleable.PanelInput);
					
					sep_width = array.GetString(Resource.Styleable.PanelInput_buttondirectionwidth);
					sep_pad = array.GetFloat(Resource.Styleable.PanelInput_buttondirectionweight, 0);
					
					array.Recycle();
				}


				btnLeftRight = new LeftRightDirectionButton(context);
				
				// An empty width leaves 0 pixels, so a horizontal button then depends on weight to
				// get any width.
				if (sep_width != "" )
					directionWidth = DimensionConverter.stringToDimensionPixelSize(sep_width, Resources.DisplayMetrics);
				
				LinearLayout.LayoutParams layout = null;
				 
				if (m_layouttype == PanelInputLayout.horizontal)
					layout = new LinearLayout.LayoutParams(directionWidth, LinearLayout.LayoutParams.WrapContent);
				else
					layout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
				
				// The button weight is applied only when the editor has one. For example,
				// editweight 1 and buttondirectionweight 0.3 give the button weight 0.3; with
				// editweight 0 the button keeps only its pixel width.
				if(m_EditWeight != 0)
					layout.Weight = sep_pad;
				
				// A 4-pixel left gap between the editor and the button.
				layout.SetMargins(4, 0, 0, 0);
				
				btnLeftRight.LayoutParameters = layout;
				
				m_panel_root.AddView(btnLeftRight);   
			}
		}
		#endregion
		#region "Properties"		
		public DistanceEdit EditComponent{
			get{
				return (DistanceEdit)m_EditInput;
			}
		}
		/// <summary>
		/// The extra direction button; EditComponent returns the distance editor beside it.
		/// </summary>
		public LeftRightDirectionButton LeftRightButton{
			get{
				return btnLeftRight;
			}
		}
		#endregion
		
	}
}
