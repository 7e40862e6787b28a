/*
 * Shows a grid of colour swatches in an alert dialog and reports the picked colour as an index
 * into a fixed palette table. The constructor builds the swatch list by turning chosen table
 * indices into opaque ARGB ints. ShowDialogColor inflates the layout, binds a ColorAdapter over
 * that list and highlights the swatch for the current index. A grid click maps the swatch back to
 * a table index, closes the dialog and raises OnSelectedColor. Color2ARGB and ColorToCADColor
 * convert in opposite directions by setting and clearing the alpha byte, so they must stay in step
 * with the table's alpha-free entries.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.Content;

using Android.Widget;
using Android.Views;
using Android.OS;
using Android.Graphics;
using Android.Graphics.Drawables;
using MIRITIA.Core;
using TalnoNo;

namespace MIRITIA.Components.UI
{
	public class ColorDialog
	{
		/// <summary>
		/// Handlers receive a palette table index, not an ARGB value.
		/// </summary>
		public delegate void EventHandler_SelectedColor(int color);
		public event EventHandler_SelectedColor OnSelectedColor;	// Evento para resultado dialogo.
		// Colors from CAD.
		private static int[] CADColors = new int[]{
			0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x0000FF, 0xFF00FF, 0x000000, 0x414141, 0x808080, 0xFF0000, 0xFFAAAA, 0xBD0000, 0xBD7E7E, 0x810000, 0x815656, 0x680000, 0x684545, 0x4F0000, 0x4F3535, 0xFF3F00, 0xFFBFAA, 0xBD2E00, 0xBD8D7E, 0x811F00, 0x816056, 0x681900, 0x684E45, 0x4F1300, 0x4F3B35, 0xFF7F00, 0xFFD4AA, 0xBD5E00, 0xBD9D7E, 0x814000, 0x816B56, 0x683400, 0x685645, 0x4F2700, 0x4F4235, 0xFFBF00, 0xFFEAAA, 0xBD8D00, 0xBDAD7E, 0x816000, 0x817656, 0x684E00, 0x685F45, 0x4F3B00, 0x4F4935,
			0xFFFF00, 0xFFFFAA, 0xBDBD00, 0xBDBD7E, 0x818100, 0x818156, 0x686800, 0x686845, 0x4F4F00, 0x4F4F35, 0xBFFF00, 0xEAFFAA, 0x8DBD00, 0xADBD7E, 0x608100, 0x768156, 0x4E6800, 0x5F6845, 0x3B4F00, 0x494F35, 0x7FFF00, 0xD4FFAA, 0x5EBD00, 0x9DBD7E, 0x408100, 0x6B8156, 0x346800, 0x566845, 0x274F00, 0x424F35, 0x3FFF00, 0xBFFFAA, 0x2EBD00, 0x8DBD7E, 0x1F8100, 0x608156, 0x196800, 0x4E6845, 0x134F00, 0x3B4F35,	0x00FF00, 0xAAFFAA, 0x00BD00, 0x7EBD7E, 0x008100, 0x568156, 0x006800, 0x456845, 0x004F00, 0x354F35, 0x00FF3F, 0xAAFFBF, 0x00BD2E, 0x7EBD8D, 0x00811F, 0x568160, 0x006819, 0x45684E, 0x004F13, 0x354F3B, 0x00FF7F, 0xAAFFD4, 0x00BD5E, 0x7EBD9D, 0x008140, 0x56816B, 0x006834, 0x456856, 0x004F27, 0x354F42, 0x00FFBF, 0xAAFFEA, 0x00BD8D, 0x7EBDAD, 0x008160, 0x568176, 0x00684E, 0x45685F, 0x004F3B, 0x354F49,
			0x00FFFF, 0xAAFFFF, 0x00BDBD, 0x7EBDBD, 0x008181, 0x568181, 0x006868, 0x456868, 0x004F4F, 0x354F4F, 0x00BFFF, 0xAAEAFF, 0x008DBD, 0x7EADBD, 0x006081, 0x567681, 0x004E68, 0x455F68, 0x003B4F, 0x35494F, 0x007FFF, 0xAAD4FF, 0x005EBD, 0x7E9DBD, 0x004081, 0x566B81, 0x003468, 0x455668, 0x00274F, 0x35424F, 0x003FFF, 0xAABFFF, 0x002EBD, 0x7E8DBD, 0x001F81, 0x566081, 0x001968, 0x454E68, 0x00134F, 0x353B4F,
			0x0000FF, 0xAAAAFF, 0x0000BD, 0x7E7EBD, 0x000081, 0x565681, 0x000068, 0x454568, 0x00004F, 0x35354F, 0x3F00FF, 0xBFAAFF, 0x2E00BD, 0x8D7EBD, 0x1F0081, 0x605681, 0x190068, 0x4E4568, 0x13004F, 0x3B354F, 0x7F00FF, 0xD4AAFF, 0x5E00BD, 0x9D7EBD, 0x400081, 0x6B5681, 0x340068, 0x564568, 0x27004F, 0x42354F, 0xBF00FF, 0xEAAAFF, 0x8D00BD, 0xAD7EBD, 0x600081, 0x765681, 0x4E0068, 0x5F4568, 0x3B004F, 0x49354F,
			0xFF00FF, 0xFFAAFF, 0xBD00BD, 0xBD7EBD, 0x810081, 0x815681, 0x680068, 0x684568, 0x4F004F, 0x4F354F, 0xFF00BF, 0xFFAAEA, 0xBD008D, 0xBD7EAD, 0x810060, 0x815676, 0x68004E, 0x68455F, 0x4F003B, 0x4F3549, 0xFF007F, 0xFFAAD4, 0xBD005E, 0xBD7E9D, 0x810040, 0x81566B, 0x680034, 0x684556, 0x4F0027, 0x4F3542, 0xFF003F, 0xFFAABF, 0xBD002E, 0xBD7E8D, 0x81001F, 0x815660, 0x680019, 0x68454E, 0x4F0013, 0x4F353B,
			0x333333, 0x505050, 0x696969, 0x828282, 0xBEBEBE, 0x000000, 0xFFFFFF};
		/// <summary>
		/// Serves the swatch list to the GridView, using each position as its item id. The list is
		/// the dialog's own colors list, passed by reference.
		/// </summary>
		public class ColorAdapter : BaseAdapter
		{
			private Activity m_activity;
			/// <summary>
			/// Holds a palette index; any value below 0 means no swatch is highlighted.
			/// </summary>
			public int SelectedColor;
			List<int> objects;
			/// <summary>
			/// Resource id of the drawable drawn behind the highlighted swatch as its border.
			/// </summary>
			private int m_idSelectionColor;
			public ColorAdapter(Activity activity, List<int> objects, int selectionColor)
			{
				m_activity = activity;
				this.objects = objects;
				m_idSelectionColor = selectionColor;
			}
			public override long GetItemId(int position)
			{
				return position;
			}
			public override int Count
			{
				get { return objects.Count; }
			}
			/// <summary>
			/// The int is wrapped in a Java object for the Android adapter API, and GetView unwraps
			/// it with its cast.
			/// </summary>
			public override Java.Lang.Object GetItem(int position)
			{
				return objects[position];
			}
			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				int color = (int)GetItem(position);
				Color c = new Color(color);

				// Views are recycled. Only a freshly inflated view gets its row height; a recycled
				// view keeps the layout parameters it got when it was first inflated.
				if (convertView == null)
				{
					//create row if needed
					// Infla el layout vista seleccionada.
					convertView = m_activity.LayoutInflater.Inflate(Resource.Layout.DialogColorsItem, parent, false);
					int cellHeight = m_activity.Resources.GetDimensionPixelSize(Resource.Dimension.grid_dialogcolor_cellheight);
					convertView.LayoutParameters = new AbsListView.LayoutParams(AbsListView.LayoutParams.MatchParent, cellHeight);
				}

				TextView color_text = convertView.FindViewById<TextView>(Resource.Id.lbcolor);
				color_text.Gravity = GravityFlags.Center;
				color_text.SetBackgroundColor(c);
				// Highlights the view when it is selected or when its colour equals the palette
				// entry at SelectedColor. The else branch must reset the background, because a
				// recycled view may still carry the border from another position.
				if(convertView.Selected || ((SelectedColor > -1) && color == Color2ARGB(SelectedColor))) // Item seleccionado, poner borde.
                {
					convertView.SetBackgroundResource(m_idSelectionColor);
				}
				else
					convertView.SetBackgroundResource (Android.Resource.Color.Transparent);
				return convertView;
			}
		}
		private Activity m_activity;
		/// <summary>
		/// Palette index of the current choice, seeded by ShowDialogColor and overwritten on click.
		/// </summary>
		int m_SelectedColor;
		ColorAdapter m_colorAdapter;
		/// <summary>
		/// Opaque ARGB values in grid order; the adapter reads this same list.
		/// </summary>
		List<int> colors;
		AlertDialog m_ColorDialog;
		Drawable m_GridSelector;
		int m_idSelectionColor;

		public ColorDialog(Activity activity, Drawable gridSelctor, int selectionColor)
		{
			Components.SetStrings();
			m_activity = activity;
			m_GridSelector = gridSelctor;
			m_idSelectionColor = selectionColor;
			OnSelectedColor = null;
			// Lista de colores para pintar.
			colors = new List<int>();
			// Swatches are added by palette index, and the order of these calls is the order of
			// the grid. Each index must lie within the table, or Color2ARGB throws
			// IndexOutOfRangeException.
			colors.Add(Color2ARGB(0));
			colors.Add(Color2ARGB(13));
				
			colors.Add(Color2ARGB(1));
			colors.Add(Color2ARGB(51));
				
			colors.Add(Color2ARGB(2));
			colors.Add(Color2ARGB(93));
				
			colors.Add(Color2ARGB(3));
			colors.Add(Color2ARGB(133));
				
			colors.Add(Color2ARGB(4));
			colors.Add(Color2ARGB(171));
				
			colors.Add(Color2ARGB(5));
			colors.Add(Color2ARGB(213));

			colors.Add(Color2ARGB(6));

			colors.Add(Color2ARGB(7));

			colors.Add(Color2ARGB(8));

			colors.Add(Color2ARGB(255));
		}

		/// <summary>
		/// Table entries have no alpha byte, so the Color would be fully transparent; forcing A to
		/// 255 makes it opaque. For example, 0x123456 becomes 0xFF123456, which is negative as a
		/// signed int. An index outside the table throws.
		/// </summary>
		public static int Color2ARGB(int iColor)
		{
			Color c =  new Color(CADColors[iColor]);
			c.A = 255;
			return c.ToArgb();
		}
		/// <summary>
		/// Reverses Color2ARGB. Clearing alpha turns 0xFF123456 back into 0x00123456, so the value
		/// can be looked up in the table.
		/// </summary>
		int ColorToCADColor(int iColor)
		{
			Color c =  new Color(iColor);
			c.A = 0;
			return c.ToArgb();
		}
		/// <summary>
		/// layerColor is a palette index. Each call builds a new view, adapter and dialog, so only
		/// m_SelectedColor carries over from an earlier showing.
		/// </summary>
		public void ShowDialogColor(short layerColor)
		{
			m_SelectedColor = layerColor; // Seleccionar el actual del CAD.
			AlertDialog.Builder builder = new AlertDialog.Builder(new ContextThemeWrapper(m_activity, Common.StyleManager.Dialog_Style));
			// Icono del dialogo
			builder.SetIcon(Android.Resource.Drawable.IcDialogInfo);
			builder.SetTitle(Components.strList[26]);
			// Layout
			View view = m_activity.LayoutInflater.Inflate(Resource.Layout.DialogColors, null);
			GridView gridView = view.FindViewById<GridView>(Resource.Id.gridView1);
			m_colorAdapter = new ColorAdapter(m_activity, colors, m_idSelectionColor);
			m_colorAdapter.SelectedColor = m_SelectedColor;
			gridView.Adapter = m_colorAdapter;
			gridView.Selector = m_GridSelector;
			// The handler is attached to this call's new GridView only, so handlers do not pile up
			// across calls.
			gridView.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(gridItemClick);
			builder.SetView(view);
			// The empty handler leaves the button with only the dialog's built-in dismissal.
			builder.SetNeutralButton(Components.strList[32], (s, o) => {});
			m_ColorDialog = builder.Create();
			m_ColorDialog.Show();
			// Runs after Show, once the dialog has created its title view; the platform's
			// alertTitle id is looked up by name.
			int titleId = m_activity.Resources.GetIdentifier("alertTitle", "id", "android");
			TextView txtTitle = (TextView)m_ColorDialog.FindViewById<TextView>(titleId);
			txtTitle.SetTextAppearance(m_activity, Common.StyleManager.DialogTitle_Style);
			Messages.SetDialogButtonStyle(m_ColorDialog);
		}
		void gridItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			if(e.Position >= 0 && e.Position < colors.Count)
			{
				// IndexOf returns the first match, so when a colour value occurs more than once in
				// the table the earliest index is reported. It returns -1 when there is no match.
				m_SelectedColor = CADColors.ToList().IndexOf(ColorToCADColor(colors[e.Position]));
				e.View.Selected = true;
				m_ColorDialog.Dismiss();
				// The event fires after the dialog is dismissed, and only for a found index with
				// at least one subscriber.
				if(m_SelectedColor > -1 && OnSelectedColor != null)
				{
					OnSelectedColor(m_SelectedColor);
				}
			}
		}

	}
}
