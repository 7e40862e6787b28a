/*
 * Shows a vertical list of MenuItem rows inside an inner LinearLayout and tracks which rows are
 * selected, either one at a time or several when MultiSelect is true. Each row's Tag holds its
 * index in m_Items. Clicks go through ItemClick to UpdateSelectedItem, which changes the selection
 * state and then redraws every row's icon to match. Separators are added to the layout only, not
 * to m_Items, so indexes count rows alone. OnItemClick then receives the clicked row with its new
 * and previous indexes.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.App;
using Android.Graphics;
using Java.Lang;
using System.Collections.Generic;
using TalnoNo;
using MIRITIA.Core;

namespace MIRITIA.Components.UI
{
	public class RadioGroupMenu : LinearLayout
	{
		Context m_context;
		LinearLayout m_root;
		/// <summary>
		/// Rows in the order added; a row's index here equals the int in its Tag.
		/// </summary>
		List<MenuItem> m_Items;
		/// <summary>
		/// Single-select index, -1 for none; clicks in multi-select mode leave it unchanged.
		/// </summary>
		int m_SelectedItemIndex=-1;
		/// <summary>
		/// Selected state per row index; an index never stored reads as false.
		/// </summary>
		SparseBooleanArray m_SelectIdState;
		bool m_MultiSelect;

		public event EventHandler_RadioGroupItemClick OnItemClick;

		public RadioGroupMenu(Context context) : base(context)
		{
			InitControl (context, null);
		}

		public RadioGroupMenu(Context context, IAttributeSet attrs) : base( context, attrs)
		{
			InitControl (context, attrs);
		}

		protected void InitControl(Context context, IAttributeSet attrs)
		{
			OnItemClick = null;
			m_SelectIdState = new SparseBooleanArray();

			m_context = context;
			m_Items = new List<MenuItem>();


			m_root = new LinearLayout(context);
			m_root.LayoutParameters = new LinearLayout.LayoutParams (LayoutParams.MatchParent, LayoutParams.WrapContent);
			m_root.Orientation = Android.Widget.Orientation.Vertical;
			this.AddView (m_root);


		}

		public void AddItem(MenuItem item)
		{
			item.Tag = m_Items.Count;
			item.Click += ItemClick;
			m_Items.Add (item);
			m_root.AddView (m_Items [m_Items.Count - 1]);
		}


		public void AddItem(MenuItem item, bool separator, Color separatorColor)
		{
			item.Tag = m_Items.Count;
			item.Click += ItemClick;
			m_Items.Add (item);
			m_root.AddView (m_Items [m_Items.Count - 1]);
			if (separator)
			{
				Separator sep = new Separator (m_context, Separator.SeparatorOriantation.orizontal, 1, separatorColor, 0);
				sep.Tag = new Java.Lang.String ("sepMenu");
				m_root.AddView (sep);
			}
		}


		public MenuItem AddItem(string caption, bool separator,  Color separatorColor, int backgroundSelection)
		{
			return DoAddItem (caption, "", "", separator, separatorColor, backgroundSelection);
		}

		public MenuItem AddItem(string caption, string subCaption, bool separator,  Color separatorColor, int backgroundSelection)
		{
			return DoAddItem (caption, subCaption, "", separator, separatorColor, backgroundSelection);
		}

		public MenuItem AddItem(string caption, string subCaption, string subCaption2,  bool separator,  Color separatorColor, int backgroundSelection)
		{
			return DoAddItem (caption, subCaption, subCaption2, separator, separatorColor, backgroundSelection);
		}

		/// <summary>
		/// An item with no selection background, shown or hidden from the start; a hidden item
		/// still takes its index, so the indexes of the items after it stay the same.
		/// </summary>
		public MenuItem AddItem(string caption, string subCaption, bool separator,  Color separatorColor, ViewStates visibility)
		{
			MenuItem item = DoAddItem (caption, subCaption, "", separator, separatorColor, 0);
			item.Visibility = visibility;
			return item;
		}

		private MenuItem DoAddItem(string caption, string subCaption, string subCaption2, bool separator, Color separatorColor, int backgroundSelection)
		{
			MenuItem item;

			// The row type comes from which captions are non-blank: both sub-captions give three
			// lines, only the first gives two, and a second sub-caption without a first gives one
			// line. Both strings are trimmed, so null throws.
			if (subCaption.Trim ().Length > 0 && subCaption2.Trim().Length > 0)
			{
				item = new MenuItem (m_context, MenuItemType.ThreeLine);
			}
			else if (subCaption.Trim ().Length > 0)
			{
				item = new MenuItem (m_context, MenuItemType.TwoLine);
			}
			else
			{
				item = new MenuItem (m_context);
			}


			item.Text = caption;
			item.SubText1 = subCaption;
			item.SubText2 = subCaption2;

			item.SetTextApparance (MIRITIA.Core.Common.StyleManager.BoldFontLarge);

			item.Tag = m_Items.Count;
			item.Clickable = true;

			// Every row starts with the empty selection icon; FillItem swaps it when the row is
			// selected.
			item.MenuIcon.SetImageDrawable (Resources.GetDrawable (Resource.Drawable.ic_current_empty));


			// Multi-line rows size to their content; single-line rows use the fixed
			// menuItem_height dimension.
			if (item.Type == MenuItemType.TwoLine || item.Type == MenuItemType.ThreeLine)
			{
				item.LayoutParameters = new LinearLayout.LayoutParams (
					LayoutParams.MatchParent,
					LayoutParams.WrapContent);
			}
			else
			{
				item.LayoutParameters = new LinearLayout.LayoutParams (
					LayoutParams.MatchParent,
					Resources.GetDimensionPixelSize (Resource.Dimension.menuItem_height));
			}
			item.SetVerticalGravity (GravityFlags.Center);

			// A backgroundSelection of 0 leaves the row without a background drawable.
			item.SetBackgroundResource (backgroundSelection);
			item.Click += ItemClick;
			item.SetPadding (4, 0, 8, 0);

			item.NextIcon.Visibility = ViewStates.Gone;
			m_Items.Add (item);

			m_root.AddView (m_Items [m_Items.Count - 1]);
	
			if (separator)
			{
				Separator sep = new Separator (m_context, Separator.SeparatorOriantation.orizontal, 1, separatorColor, 0);
				sep.Tag = new Java.Lang.String ("sepMenu");
				m_root.AddView (sep);
			}
			return item;
		}



		/// <summary>
		/// prev is read before the update, so handlers see the old single-select index; in
		/// multi-select mode it is whatever index was last set in single mode, or -1.
		/// </summary>
		private void ItemClick(object sender, EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			int cur = (int)item.Tag;
			int prev = m_SelectedItemIndex;

			UpdateSelectedItem (cur);

			if (OnItemClick != null)
			{
				OnItemClick (item,cur, prev );
			}
		}

		/// <summary>
		/// In single mode the old selection is cleared even when index is out of range, so setting
		/// -1 deselects. The icons are redrawn in every case.
		/// </summary>
		private void UpdateSelectedItem(int index)
		{
			if (!MultiSelect)
			{
				m_SelectIdState.Clear ();
				m_SelectedItemIndex = -1;
			}

			if (index >= 0 && index < m_Items.Count)
			{
				if (MultiSelect)
				{
					// Multi-select toggles the clicked row and leaves the others as they are.
					bool value = m_SelectIdState.Get (index);
					m_SelectIdState.Put (index, !value);
				}
				else
				{
					m_SelectedItemIndex = index;
					m_SelectIdState.Put (index, true);

				}
			}

			FillItem ();
		}

		private void FillItem ()
		{
			MenuItem item;
			for (int i = 0; i < m_Items.Count; i++)
			{
				item = m_Items [i];

				if (m_SelectIdState.Get (i) == true)
				{
					item.MenuIcon.SetImageDrawable (Resources.GetDrawable (Resource.Drawable.ic_current));
				}
				else
				{
					item.MenuIcon.SetImageDrawable (Resources.GetDrawable (Resource.Drawable.ic_current_empty));
				}
			}
		}

		/// <summary>
		/// Removes every row and separator and clears the selection; MultiSelect and OnItemClick
		/// keep their values.
		/// </summary>
		public void Clear()
		{
			m_SelectIdState.Clear ();
			m_SelectedItemIndex = -1;

			m_Items.Clear ();

			m_root.RemoveViews (0, m_root.ChildCount);
		}

		/// <summary>
		/// Acts only in multi-select mode with an index in range, and redraws just that row's icon;
		/// in single mode the call does nothing, and the SelectedItemIndex setter changes the
		/// selection instead.
		/// </summary>
		public void SetSelectItem(int index, bool value)
		{
			if (index >= 0 && index < m_Items.Count)
			{
				if (MultiSelect)
				{
					m_SelectIdState.Put (index, value);
					MenuItem item = m_Items [index]; 
					if (value == true)
					{
						item.MenuIcon.SetImageDrawable (Resources.GetDrawable (Resource.Drawable.ic_current));
					}
					else
					{
						item.MenuIcon.SetImageDrawable (Resources.GetDrawable (Resource.Drawable.ic_current_empty));
					}
				}

			}
		}

		public bool MultiSelect
		{
			get{return m_MultiSelect;}
			set{ m_MultiSelect = value;}
		}

		public int SelectedItemIndex
		{
			// Reads -1 in multi-select mode, where IsSelected gives each row's state.
			get{ if (m_MultiSelect)
					{
						return -1;
					}
					else
					{
					return m_SelectedItemIndex;
					}
			}
			// Setting goes through UpdateSelectedItem, so in multi-select mode it toggles that
			// row; it raises no OnItemClick.
			set{ UpdateSelectedItem (value);}

		}

		public int Count
		{
			get{ if (m_Items != null)
				{
					return m_Items.Count;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Reads the stored state in either mode; an out-of-range index returns false.
		/// </summary>
		public bool IsSelected(int index)
		{
			return m_SelectIdState.Get (index);
		}

		public List<MenuItem> Items
		{
			get{ return m_Items;}
		}
	}
}
