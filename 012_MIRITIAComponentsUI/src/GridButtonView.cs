/*
 * Builds a grid of tappable buttons: ButtonGridItem holds each button's text, image, state and
 * colour, ButtonGridList is the list a GridAdapter shows, and GridButtonView is the GridView that
 * sizes the cells. On measure, GridButtonView computes the cell size and pushes it into its
 * adapter, which must be a GridAdapter; GetView then uses that size for each cell's layout. A tap
 * on a cell goes first to the adapter's click handler, which toggles the check state and recolours
 * the cell. It then goes to DoItemClick on the grid, which drops taps that come within 500 ms of
 * the previous one before raising ItemClick.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using TalnoNo;
using MIRITIA.Core;
using Android.OS;

namespace MIRITIA.Components.UI
{
	/// <summary>
	/// Plain data for one grid button; the adapter reads these values each time it builds a cell
	/// and on each touch or click.
	/// </summary>
	public class ButtonGridItem : Java.Lang.Object
	{
		private int m_IDImage;
		private string m_Text;
		private bool m_Enabled;
		private bool m_Visible;
		private bool m_Checked;
		private int m_ResourceColor;
		private ButtonGridType m_ButtonType;
		private object m_tag;

		public ButtonGridItem(){
			Reset ();
		}

		void Reset()
		{
			m_IDImage  = 0;
			m_Text = "";
			m_Enabled = true;
			m_Visible = true;
			m_Checked = false;
			m_ResourceColor = 0;
			m_ButtonType =  ButtonGridType.Button;
			m_tag = null;
		}


		public int Image
		{
			get { return m_IDImage;}
			set { m_IDImage = value;}
		}

		public string Text
		{
			get { return m_Text;}
			set {m_Text = value;}
		}

		public bool Enabled
		{
			get { return m_Enabled;}
			set { m_Enabled = value;}
		}

		public bool Visible
		{
			get { return m_Visible;}
			set { m_Visible = value;}
		}

		public bool Checked
		{
			get { return m_Checked;}
			// Writes are ignored unless ButtonType is CheckedButton, so ButtonType must be set
			// first; a new item has type Button.
			set
			{ 
				if (m_ButtonType == ButtonGridType.CheckedButton)
				{
					m_Checked = value;
				}
			}
		}

		/// <summary>
		/// Drawable resource used as the cell background when the item is checked or disabled; 0
		/// makes the adapter use its own checked background.
		/// </summary>
		public int ResourceColor
		{
			get { return m_ResourceColor;}
			set { m_ResourceColor = value;}
		}

		public ButtonGridType ButtonType
		{
			get { return m_ButtonType;}
			set { m_ButtonType = value;}
		}

		public object Tag
		{
			get { return m_tag;}
			set { m_tag = value;}
		}
	}

	public class ButtonGridList : System.Collections.Generic.List<ButtonGridItem>
	{
		public ButtonGridList() 
		{
			
		}
	}

	public class GridButtonView : GridView
	{
		/// <summary>
		/// Columns and rows used to split the measured size into cells; both start at 3.
		/// </summary>
		private int m_NCol = 3;
		private int m_NRow = 3;
		/// <summary>
		/// Only used in portrait: false makes cells square from the width, true also fits the row
		/// count into the height.
		/// </summary>
		public bool AutoSize;
		public int  CellWidth;
		public int  CellHeight;
		private int m_HSpacing;
		private int m_VSpacing;

		/// <summary>
		/// Uptime in ms of the last tap DoItemClick saw; the starting 0 lets the first tap through.
		/// </summary>
		private long m_PrevTime;

		private long m_now = SystemClock.UptimeMillis (); 

		public new event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

		public GridButtonView(Context context) : base(context)
		{
			InitControl ();
		}

		public GridButtonView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			InitControl ();
		}

		public GridButtonView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			InitControl ();
		}

		void InitControl()
		{
			m_PrevTime = 0;

			m_now = SystemClock.UptimeMillis ();


			MotionEventSplittingEnabled = false;

		}

		// Ridefinizione metodo per salvare i valori 
		public new void SetHorizontalSpacing(int horizontalSpacing)
		{
			base.SetHorizontalSpacing (horizontalSpacing);
			m_HSpacing = horizontalSpacing;
		}

		// Ridefinizione metodo per salvare i valori 
		public new void SetVerticalSpacing (int verticalSpacing)
		{
			base.SetVerticalSpacing (verticalSpacing);
			m_VSpacing = verticalSpacing;
		}
		
		// Ridefinizione metodo per salvare i valori 
		public new void  SetNumColumns (int numColumns)
		{
			base.SetNumColumns(numColumns);
			m_NCol = numColumns;
			// The row count follows the column count, so a different row count must be set with
			// SetNumRows after this call.
			m_NRow = numColumns;
		}

		// Aggiunto metodo diverso dalla versione Android
		public  void SetNumRows (int numRows)
		{
			// Only stored for the cell-height calculation in OnMeasure.
			m_NRow = numRows;
		}
		// Ridefinizione metodo per restituire i valori 
		public new StretchMode StretchMode
		{
			get { return base.StretchMode; }
			set { base.StretchMode = value; }
		}
		private bool IsLandscape()
		{
			return (this.Context.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape);
		}
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int width = View.MeasureSpec.GetSize(widthMeasureSpec);
			int height = View.MeasureSpec.GetSize(heightMeasureSpec);

			if (IsLandscape())
			{
				// Each cell gets its share of the size minus half the spacing for each of the n+1
				// gaps; e.g. width 1080, 3 columns, spacing 10: 1080/3 - 4*5 = 340. The spacing is
				// halved with integer division, so an odd spacing loses a pixel.
				CellHeight = height / m_NRow - (m_NRow + 1) * (m_VSpacing / 2);
				CellWidth = width / m_NCol - (m_NCol + 1) * (m_HSpacing / 2);
			}
			else
			{
				if (!AutoSize)
				{
					// Portrait without AutoSize gives square cells sized from the width alone.
					CellWidth = width / m_NCol - (m_NCol + 1) * (m_HSpacing / 2);
					CellHeight =CellWidth;
				}
				else
				{
					CellHeight = height / m_NRow - (m_NRow + 1) * (m_VSpacing / 2);
					CellWidth = width / m_NCol - (m_NCol + 1) * (m_HSpacing / 2);
				}
			}
			((GridAdapter)Adapter).CellHeight = CellHeight;
			((GridAdapter)Adapter).CellWidth = CellWidth;

			if (((GridAdapter)Adapter).CellHeight != CellHeight)
			{
				((GridAdapter)Adapter).NotifyDataSetInvalidated();
			}


			// Runs after the cell sizes are stored in the adapter, which is cast to GridAdapter
			// above, so a GridAdapter must be set before the grid is measured; cells built after
			// this use the new sizes.
			base.OnMeasure (widthMeasureSpec, heightMeasureSpec);
		}

		public void DoItemClick(View v, int position)
		{
			// The args carry no parent and use the view's Id as the row id; when ItemClick has no
			// handler, nothing happens and the timestamp is left as it was.
			AdapterView.ItemClickEventArgs args = new AdapterView.ItemClickEventArgs(null, v, position, v.Id)	;

			if (ItemClick != null)
			{

				bool canClick = true;
				m_now = SystemClock.UptimeMillis();

				// A tap within 500 ms of the previous one is dropped but still moves the
				// timestamp, so fast taps keep being dropped until a 500 ms pause; e.g. taps at
				// 1000, 1300 and 1700 ms: the first raises ItemClick, the other two are dropped.
				// If the clock reads no later than m_PrevTime, the tap passes.
				if (m_now > m_PrevTime)
				{
					if ((m_now - m_PrevTime) <=500)
					{
						m_PrevTime = m_now;
						canClick = false;
					}
					else
					{
						m_PrevTime = m_now;
						canClick = true;
					}
				}


				if (canClick)
				{
					canClick = false;
					m_PrevTime = m_now;
					ItemClick (v, args);
				}
			}	
		}

		/// <summary>
		/// Cell size in pixels for numColumn cells, taken from the default display rather than from
		/// the view. In landscape it is the display height less the status, app and bottom bars and
		/// numColumn+2 spacings; in portrait it is the width less numColumn+1 spacings; either is
		/// divided by numColumn. E.g. portrait width 1080, spacing 10 px, 3 columns: (1080 - 40) /
		/// 3 = 346. A numColumn of 0 throws on the division.
		/// </summary>
		public int CalcCellHeight(Android.Content.Context context,int numColumn, int spacing)
		{
			IWindowManager w = context.GetSystemService (Context.WindowService).JavaCast<IWindowManager>();

			Display d = w.DefaultDisplay;
			int statusBarHeight = Core.Utils.GetStatusBarHeight(context.Resources.DisplayMetrics);
			int appBarHeight = Resources.GetDimensionPixelSize( Resource.Dimension.appbar_height); 
			int bottomBarHeight = Resources.GetDimensionPixelSize( Resource.Dimension.bottombar_height); 

			int iSpacing = Graphics.DPToPixel(context,spacing);

			if (MIRITIA.Core.Utils.IsLandscape(context))
			{
				return (d.Height - statusBarHeight - appBarHeight - bottomBarHeight - (iSpacing *(numColumn+2) )) / numColumn;
			}
			else
			{
				return (d.Width - (iSpacing *(numColumn+1) )) / numColumn;
			}
		}


	}

	/// <summary>
	/// Supplies the cell views for a GridButtonView from a ButtonGridList and handles each cell's
	/// touch and click itself, keeping the item position in the cell background's Tag.
	/// </summary>
	public class GridAdapter : BaseAdapter, View.IOnTouchListener
	{
		private Context m_context;
		private ButtonGridList objects;
		private int m_layout   ;
		private GridButtonView m_grid;
		private int m_BackgroundItem;
		private int m_BackgroundItemChecked;
		private int m_BackgroundItemSelection;
		private int m_TextStyle;

		private int m_cellW;
		private int m_cellH;

		/// <summary>
		/// Hold the child views of whichever cell GetView handled last; they are refilled on each
		/// call and are not tied to a position.
		/// </summary>
		ImageView Ico;
		TextView lbText;
		RelativeLayout cellbackground;

		public GridAdapter(Context context, GridButtonView grid, ButtonGridList objects, int layout)
		{
			m_context = context;
			this.objects  =  objects; 
			m_layout = layout;
			m_grid = grid;

			m_cellW = 0;
			m_cellH = 0;
			m_TextStyle = 0;
		}


		public override long GetItemId(int position)
		{
			return position;
		}

		public override int Count
		{
			get
			{
				return objects.Count;

			}
		}

		public int BackgroundItemSelection
		{
			get{ return m_BackgroundItemSelection;}
			set{ m_BackgroundItemSelection = value;}
		}

		public int BackgroundItem
		{
			get{ return m_BackgroundItem;}
			set{ m_BackgroundItem = value;}
		}

		public int BackgroundItemChecked
		{
			get{ return m_BackgroundItemChecked;}
			set{ m_BackgroundItemChecked = value;}
		}

		public int TextStyle
		{
			get{ return m_TextStyle;}
			set { m_TextStyle = value;}
		}

		public int CellHeight
		{
			get{ return m_cellH;}
			set {m_cellH = value;}
		}

		public int CellWidth
		{
			get{ return m_cellW;}
			set {m_cellW = value;}
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return objects [position];
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			ButtonGridItem item = GetItem(position) as ButtonGridItem;
			// Click and touch handlers are attached only when a cell is first inflated; a recycled
			// cell keeps them and just gets the new position in its Tag, which is how the handlers
			// find their item.
			if (convertView == null)
			{
				// The context is cast to Activity for its LayoutInflater, so the adapter must be
				// built with an Activity.
				convertView = ((Activity)m_context).LayoutInflater.Inflate(m_layout, parent, false);
				if (m_grid.StretchMode == StretchMode.StretchColumnWidth)
				{
					convertView.LayoutParameters = new AbsListView.LayoutParams( -1,
						m_cellH);
					
				}
				else
				{
					convertView.LayoutParameters = new AbsListView.LayoutParams( m_cellW,
						m_cellH);
		
				}


				Ico = convertView.FindViewById<ImageView> (Resource.Id.griditem_ico);
				lbText = convertView.FindViewById<TextView> (Resource.Id.griditem_text);
				cellbackground = convertView.FindViewById<RelativeLayout> (Resource.Id.cellbackground);
				cellbackground.Click += cellbackgroundClick;
				cellbackground.Tag = position;
				cellbackground.SetOnTouchListener(this);
			}
			else
			{
				Ico = convertView.FindViewById<ImageView> (Resource.Id.griditem_ico);
				lbText = convertView.FindViewById<TextView> (Resource.Id.griditem_text);
				cellbackground = convertView.FindViewById<RelativeLayout> (Resource.Id.cellbackground);
				cellbackground.Tag = position;
			}

			AbsListView.LayoutParams lp;
			if (m_grid.StretchMode == StretchMode.StretchColumnWidth)
			{
				lp = new AbsListView.LayoutParams( -1, m_cellH);
			}
			else
			{
				lp = new AbsListView.LayoutParams( m_cellW,m_cellH);
			}
			// With column stretching, the width is -1 (match parent) and only the height is fixed.
			// A recycled cell gets new layout params only when its height differs, so a change in
			// width alone keeps the old width.
			if (lp.Height != convertView.LayoutParameters.Height)
			{
				convertView.LayoutParameters = lp;
			}


			// A null item, or a layout without the cellbackground view, is returned without being
			// filled.
			if (item != null && cellbackground != null)
			{
				lbText.SetTextAppearance (this.m_context, m_TextStyle);
				lbText.Text = item.Text;
				Ico.SetImageResource (item.Image);

				// A checked CheckedButton and a disabled item both use the item's ResourceColor,
				// falling back to the checked background; every other item gets the normal
				// background.
				if (item.ButtonType == ButtonGridType.CheckedButton && item.Checked == true) 
				{
					if (item.ResourceColor != 0)
					{
						cellbackground.SetBackgroundResource (item.ResourceColor);
					}
					else
					{
						cellbackground.SetBackgroundResource (m_BackgroundItemChecked);
					}
				}
				else
				{
					if (item.Enabled == false)
					{
						if (item.ResourceColor != 0)
						{
							cellbackground.SetBackgroundResource (item.ResourceColor);
						}
						else
						{
							cellbackground.SetBackgroundResource (m_BackgroundItemChecked);
						}
					}
					else
					{
						cellbackground.SetBackgroundResource (m_BackgroundItem);
					}
				}
				lbText.Text = item.Text;

				convertView.FocusableInTouchMode = !item.Enabled;

				if (item.Visible ==  true)
				{
					convertView.Visibility = ViewStates.Visible;
				}
				else
				{
					// Invisible rather than Gone, so a hidden button still keeps its slot in the
					// grid.
					convertView.Visibility = ViewStates.Invisible;
				}
			}

			return convertView;
		}

		/// <summary>
		/// Returning false passes the event on to the view's own handling, so the Click still fires
		/// on Up; a disabled item returns true and so never reaches cellbackgroundClick.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			switch (e.Action)
			{
				// Down shows the pressed background; Up and Cancel restore the background for the
				// current check state.
				case MotionEventActions.Down:

					ButtonGridItem itemdown = GetItem(((int)v.Tag)) as ButtonGridItem;

					if( itemdown.Enabled==true)
					{
						v.SetBackgroundResource(this.m_BackgroundItemSelection);
						return false;
					}
					else
					{
						return true;
					}

				case MotionEventActions.Up:
				case MotionEventActions.Cancel:

					ButtonGridItem item = GetItem(((int)v.Tag)) as ButtonGridItem;

					if( item.Enabled==true)
					{
						if (item.ButtonType == ButtonGridType.CheckedButton)
						{
							
							if (item.Checked)
							{
								v.SetBackgroundResource(this.m_BackgroundItemChecked);
							}
							else
							{
								v.SetBackgroundResource(this.m_BackgroundItem);
							}
						}
						else
						{
						
							v.SetBackgroundResource(this.m_BackgroundItem);
						}
						return false;
					}
					else
					{
						return true;
					}

				default :
					return true;
			}
		}

		/// <summary>
		/// Runs after OnTouch has restored the background on Up, so the toggle and recolour here
		/// are what stays shown. It then forwards the tap to the grid, whose 500 ms filter may drop
		/// the ItemClick even though the check state has already changed.
		/// </summary>
		void cellbackgroundClick(object sender, EventArgs e)
		{
			View v = (View)sender;

			ButtonGridItem item = GetItem(((int)v.Tag)) as ButtonGridItem;

			if (item.Enabled)
			{


				if (item.ButtonType == ButtonGridType.CheckedButton)
				{
					item.Checked = !item.Checked;
				}

				if (item.ButtonType == ButtonGridType.CheckedButton && item.Checked == true)
				{
					if (item.ResourceColor != 0)
					{
						v.SetBackgroundResource (item.ResourceColor);
					}
					else
					{
						v.SetBackgroundResource (m_BackgroundItemChecked);
					}
				}
				else
				{
					v.SetBackgroundResource (m_BackgroundItem);
				}
				m_grid.DoItemClick (v, (int)v.Tag);
			}

		}

	}
}
