/*
 * Shows a non-cancelable dialog of QuickAction items as a checklist and reports the checked items
 * as one OR-ed bit mask. Initial checks come from flags: an item starts checked when all of its
 * Tag bits are in flags. Check state lives in static fields shared by the click handler and
 * OptionListAdapter, so each new dialog replaces the state of the previous one. The confirming
 * button ORs the Tags of checked positions and passes the result to the callback.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.App;
using MIRITIA.Core;
using Java.Interop;
using TalnoNo;

namespace MIRITIA.Components.UI
{
	public class OptionDialog
	{
		/// <summary>
		/// result is the bitwise OR of the Tags of every checked item, or 0 when none is checked.
		/// </summary>
		public delegate void DialogOptionMenuListItemClick(int result);

		/// <summary>
		/// Maps row position to checked. It is recreated per dialog and read by both ListItemClick
		/// and GetView.
		/// </summary>
		private static SparseBooleanArray m_CheckIdState;
		/// <summary>
		/// Held statically so the static click handler can reach the adapter's context.
		/// </summary>
		static OptionListAdapter m_adapter = null;

		/// <summary>
		/// Resolves the single button label from strList[iButtonText] and passes an empty second
		/// label, which selects the one neutral button layout.
		/// </summary>
		static void DoDialogOptionMenuList(Context context, String title, List<QuickAction> items, int flags, bool centerMenuItem, bool showIcon, int menuItemHeight, DialogOptionMenuListItemClick proc, int iButtonText = 5)
		{
			DoDialogOptionMenuList(context, title, items, flags, centerMenuItem, showIcon, menuItemHeight, proc, Components.strList[iButtonText], "");
		}

		static void DoDialogOptionMenuList(Context context, String title, List<QuickAction> items, int flags, bool centerMenuItem, bool showIcon, int menuItemHeight, DialogOptionMenuListItemClick proc, string sTxtButton1, string sTxtButton2 ) {
			m_CheckIdState = new SparseBooleanArray();

			AlertDialog.Builder builder = new AlertDialog.Builder(new ContextThemeWrapper(context, Common.StyleManager.DialogMenu_Style));
			builder.SetTitle(title);

			// With flags 6: Tag 4 gives 4&6=4, so it starts checked; Tag 1 gives 0, so it starts
			// unchecked. A Tag of 0 always starts checked.
			for (int i=0; i < items.Count; i++)
			{
				if ((items[i].Tag & flags) == items[i].Tag)
					m_CheckIdState.Put(i, true);
			}

			LayoutInflater inflater = LayoutInflater.From(context); 
			var view = inflater.Inflate(Resource.Layout.OptionMenu, null); 
			builder.SetView(view); 

			// Back press and outside touches do not close the dialog; only its buttons do.
			builder.SetCancelable(false);
			ListView listView = view.FindViewById<ListView>(Resource.Id.lwOptions); 

			m_adapter = new OptionListAdapter(context, listView, centerMenuItem, showIcon, items, menuItemHeight);
			listView.Adapter = m_adapter; 
			listView.ItemClick += ListItemClick; 
			// Two buttons appear only when both labels are non-empty; otherwise a single neutral
			// button uses sTxtButton1.
			if (sTxtButton1.Length > 0 && sTxtButton2.Length > 0)
			{
				// Example: checked items with Tags 2 and 4 give flag 6.
				builder.SetPositiveButton(sTxtButton1, (s, o) =>
				{
					int flag = 0;
					for (int i = 0; i < items.Count; i++)
					{
						if (m_CheckIdState.Get(i))
						{
							flag |= (int)items[i].Tag;
						}
					}
					if (proc != null)
						proc(flag);

				});

				// Closes without calling proc, so the edits are discarded.
				builder.SetNegativeButton(sTxtButton2, (s, o) =>
					{
					}); 
			} else {
				builder.SetNeutralButton(sTxtButton1, (s, o) => {
					int flag = 0;
					for (int i = 0; i < items.Count; i++)
					{
						if (m_CheckIdState.Get(i))
						{
							flag |= (int)items[i].Tag;
						}
					}
					if (proc != null)
						proc(flag);
				});
			}

			AlertDialog dialog = builder.Create();
			dialog.Show();

			int dividerID = dialog.Context.Resources.GetIdentifier("alertTitle", "id", "android");

			dialog.FindViewById<TextView>(dividerID).
				SetTextAppearance(dialog.Context, Common.StyleManager.DialogTitle_Style);

			Messages.SetDialogButtonStyle(dialog);
		}

		/// <summary>
		/// Toggles the state for the clicked row, then restyles that visible row directly instead
		/// of rebinding the list; GetView reads the same state, so rows drawn later agree.
		/// </summary>
		static void ListItemClick(object sender, AdapterView.ItemClickEventArgs e) 
		{ 
			bool isCheck = m_CheckIdState.Get(e.Position);

			SetCheckedItem(e.Position, !isCheck);

			if (e.View != null)
			{
				TextView menuTextView = e.View.FindViewById<TextView>(Resource.Id.menu_text);
				ImageView img = e.View.FindViewById<ImageView>(Resource.Id.imgCheck);
				// isCheck holds the state before the toggle, so false here means the row is now
				// checked.
				if (!isCheck)
				{
					menuTextView.SetTextAppearance(m_adapter.m_context, Common.StyleManager.TextChecked_Style);
					// The construction application style uses a different "on" image; the "off"
					// image is shared.
					if (Common.StyleManager.Application_Style == ApplicationStyle.asConstruction)
					{
						img.SetImageResource(Resource.Drawable.ic_on_b);
					}
					else
					{
						img.SetImageResource(Resource.Drawable.ic_on);
					}
				}
				else
				{
					menuTextView.SetTextAppearance(m_adapter.m_context, Common.StyleManager.TextUnChecked_Style);
					img.SetImageResource(Resource.Drawable.ic_off);
				}
			} 
		} 

		private static void SetCheckedItem(int position, bool value)
		{
			m_CheckIdState.Put(position, value);
		}

		/// <summary>
		/// The public entry points call SetStrings before strList is read for the button label;
		/// this overload fixes the row height at 48 px.
		/// </summary>
		public static void DialogOptionMenuList(Context context, String title, List<QuickAction> items, int flags, bool centerMenuItem, bool showIcon, DialogOptionMenuListItemClick proc, int iTextButton = 5)
		{
			Components.SetStrings();
			DoDialogOptionMenuList(context, title, items, flags, centerMenuItem, showIcon, 48, proc, iTextButton);
		}

		public static void DialogOptionMenuList(Context context, String title, List<QuickAction> items, int flags, bool centerMenuItem, bool showIcon, int menuItemHeight, DialogOptionMenuListItemClick proc, int iTextButton = 5)
		{
			Components.SetStrings();
			DoDialogOptionMenuList(context, title, items, flags, centerMenuItem, showIcon, menuItemHeight, proc, iTextButton);
		}

		/// <summary>
		/// Two non-empty labels give positive and negative buttons; an empty second label falls
		/// back to one neutral button.
		/// </summary>
		public static void DialogOptionMenuList(Context context, String title, List<QuickAction> items, int flags, bool centerMenuItem, bool showIcon, int menuItemHeight, DialogOptionMenuListItemClick proc, string sTxtButton1, string sTxtButton2)
		{
			Components.SetStrings();
			DoDialogOptionMenuList(context, title, items, flags, centerMenuItem, showIcon, menuItemHeight, proc, sTxtButton1, sTxtButton2);
		}



		private class OptionListAdapter : BaseAdapter<QuickAction>
		{
			/// <summary>
			/// Internal so that OptionDialog.ListItemClick can read it through m_adapter.
			/// </summary>
			internal Context m_context;
			private List<QuickAction> items;
			private bool m_centerMenuItem;
			private bool m_showIcon;
			private int m_menuItemHeight;
			private ListView m_listView;

			public OptionListAdapter(Context context, ListView listView, bool centerMenuItem, bool showIcon, List<QuickAction> objects, int menuItemHeight) 
			{
				m_context = context;
				m_listView = listView;
				items = objects;
				m_centerMenuItem = centerMenuItem;
				m_showIcon = showIcon;
				m_menuItemHeight = menuItemHeight;
			}


			public override long GetItemId(int position) 
			{
				return position;
			}

			public override QuickAction this[int position] 
			{
				get { return items[position]; }
			}

			public override int Count 
			{
				get { return items.Count; }
			}

			/// <summary>
			/// Binds a checklist row; reuses convertView and resets the height and padding each
			/// time.
			/// </summary>
			public override View GetView(int position, View convertView, ViewGroup parent) 
			{
				View row; 

				if (convertView == null)
					row = LayoutInflater.From(m_context).Inflate(Resource.Layout.OptionMenu_Item, parent, false) as LinearLayout; 
				else
					row = convertView; 

				var styledAttributes = m_context.Theme.ObtainStyledAttributes(Common.StyleManager.DialogMenu_Style,
					new int[] { Resource.Attribute.MenuItemTextstyle });
				int iStyleMenuText = styledAttributes.GetResourceId(0, 0);

				row.LayoutParameters.Height = m_menuItemHeight;
				row.SetPadding(8, 0, 8, 0);

				QuickAction quickAction = this[position];
				ImageView menuIcon = row.FindViewById<ImageView>(Resource.Id.menu_ico);
				TextView menuTextView = row.FindViewById<TextView>(Resource.Id.menu_text);
				ImageView img = row.FindViewById<ImageView>(Resource.Id.imgCheck);

				if (m_showIcon)
				{
					menuIcon.SetBackgroundDrawable(quickAction.Icon);
				}
				else
				{
					menuIcon.Visibility = ViewStates.Gone;
					LinearLayout.LayoutParams ll = (LinearLayout.LayoutParams)menuTextView.LayoutParameters;
					ll.SetMargins(0, 0, 0, 0);
				}

				// Reads the shared static state, so rows rebound after scrolling show the current
				// check instead of the initial flags.
				if (OptionDialog.m_CheckIdState.Get(position))
				{
					menuTextView.SetTextAppearance(m_context, Common.StyleManager.TextChecked_Style);
					if (Common.StyleManager.Application_Style == ApplicationStyle.asConstruction)
					{
						img.SetImageResource(Resource.Drawable.ic_on_b);
					}
					else
					{
						img.SetImageResource(Resource.Drawable.ic_on);
					}
				}
				else
				{
					menuTextView.SetTextAppearance(m_context, Common.StyleManager.TextUnChecked_Style);
					img.SetImageResource(Resource.Drawable.ic_off);
				}


				menuTextView.Text = quickAction.Title;

				if (m_centerMenuItem)
				{
					menuTextView.Gravity = GravityFlags.Center;
				}

				// Releases the styled attributes after the text style id has been read.
				styledAttributes.Recycle();

				return row;
			}
		}

	}
}
