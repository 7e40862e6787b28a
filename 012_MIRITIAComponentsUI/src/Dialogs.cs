/*
 * Shows a themed Android alert dialog that lists QuickAction items or rows from a caller's
 * adapter, and reports the picked row through a callback. The public DialogMenuList overloads fill
 * in defaults and pass to one of three private builders, which share the same steps: build the
 * dialog, show it, restyle the title view and style the buttons. When a QuickAction list is given,
 * the callback gets the picked item's Tag; with only an adapter it gets the row position.
 * MenuListAdapter draws each row with an optional icon, a subtitle and a submenu marker.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using TalnoNo;

namespace MIRITIA.Components.UI
{
	public class Dialogs
	{
		/// <summary>
		/// Receives the picked item's Tag cast to int when a QuickAction list was given, otherwise
		/// the clicked row position.
		/// </summary>
		public delegate void DialogMenuListItemClick(int selectedItemIndex);
		/// <summary>
		/// Receives the Tag as is, or the row position widened to Int64 when no list was given.
		/// </summary>
		public delegate void DialogMenuListItemInt64Click(Int64 selectedItemIndex);
		public delegate void DialogMenuListItemClickWithParam(int selectedItemIndex, object param);
		public delegate void DialogMenuListCancelClick();

		/// <summary>
		/// Builds, shows and styles the list dialog. The adapter argument takes priority; items is
		/// still used to map a click to a Tag.
		/// </summary>
		static void DoDialogMenuList(Context context, String title, List<QuickAction> items, IListAdapter adapter, bool centerMenuItem, bool showIcon, int menuItemHeight, DialogMenuListItemClick proc, DialogMenuListCancelClick procCancel)
		{
			// Runs before Components.strList is read below for the neutral button label.
			Components.SetStrings();
			// The default adapter reads items.Count, so this path needs a non-null items list.
			if (adapter == null)
			{
				adapter = new MenuListAdapter(context, centerMenuItem, showIcon, items, menuItemHeight);
			}
			AlertDialog.Builder builder = new AlertDialog.Builder(new ContextThemeWrapper(context, Core.Common.StyleManager.DialogMenu_Style));
			builder.SetTitle(title);
			// The dialog is dismissed before proc runs. For example, clicking row 2 whose Tag is 7
			// calls proc(7); without items the same click calls proc(2).
			builder.SetAdapter(adapter, (sender, e) => {
				((IDialogInterface)sender).Dismiss();
				if (proc != null)
				{
					if (items != null)
					{
						proc((int)(items[e.Which]).Tag);
						return;
					}
					else
					{
						proc(e.Which);
					}
				}
			});

			// AlertDialog buttons close the dialog; procCancel is optional and runs only if
			// supplied.
			builder.SetNeutralButton(Components.strList[4], (s, o) =>
				{
					if (procCancel != null)
						procCancel();
				});

			AlertDialog dialog = builder.Create();
			dialog.Show();

			// The title TextView is found by the platform "alertTitle" id after Show, once the
			// dialog's views exist, and is given DialogTitle_Style.
			int dividerID = dialog.Context.Resources.GetIdentifier("alertTitle", "id", "android");

			dialog.FindViewById<TextView>(dividerID).
				SetTextAppearance(dialog.Context, Core.Common.StyleManager.DialogTitle_Style);

			Messages.SetDialogButtonStyle(dialog);
		}

		/// <summary>
		/// Same steps as the overload above; param is captured by the click lambda and forwarded
		/// unchanged with every pick.
		/// </summary>
		static void DoDialogMenuList(Context context, String title, List<QuickAction> items, IListAdapter adapter, bool centerMenuItem, bool showIcon, int menuItemHeight, DialogMenuListItemClickWithParam proc, DialogMenuListCancelClick procCancel, object param)
		{
			Components.SetStrings();
			if (adapter == null)
			{
				adapter = new MenuListAdapter(context, centerMenuItem, showIcon, items, menuItemHeight);
			}
			AlertDialog.Builder builder = new AlertDialog.Builder(new ContextThemeWrapper(context, Core.Common.StyleManager.DialogMenu_Style));
			builder.SetTitle(title);
			builder.SetAdapter(adapter, (sender, e) => {
				((IDialogInterface)sender).Dismiss();
				if (proc != null)
				{
					if (items != null)
					{
						proc((int)items[e.Which].Tag, param);
						return;
					}
					else
					{
						proc(e.Which, param);
					}
				}
			});

			builder.SetNeutralButton(Components.strList[4], (s, o) =>
				{
					if (procCancel != null)
						procCancel();
				});

			AlertDialog dialog = builder.Create();
			dialog.Show();

			int dividerID = dialog.Context.Resources.GetIdentifier("alertTitle", "id", "android");

			dialog.FindViewById<TextView>(dividerID).
				SetTextAppearance(dialog.Context, Core.Common.StyleManager.DialogTitle_Style);

			Messages.SetDialogButtonStyle(dialog);
		}

		/// <summary>
		/// Int64 variant with no cancel callback; Tag values reach proc without the int cast.
		/// </summary>
		static void DoDialogMenuListInt64(Context context, String title, List<QuickAction> items, IListAdapter adapter, bool centerMenuItem, bool showIcon, int menuItemHeight, DialogMenuListItemInt64Click proc)
		{
			Components.SetStrings();

			if (adapter == null)
			{
				adapter = new MenuListAdapter(context, centerMenuItem, showIcon, items, menuItemHeight);
			}
			AlertDialog.Builder builder = new AlertDialog.Builder(new ContextThemeWrapper(context, Core.Common.StyleManager.DialogMenu_Style));
			builder.SetTitle(title);
			builder.SetAdapter(adapter, (sender, e) => {
				((IDialogInterface)sender).Dismiss();
				if (proc != null)
				{
					if (items != null)
					{
						proc(items[e.Which].Tag);
						return;
					}
					else
					{
						proc(e.Which);
					}
				}
			});

			// The empty handler still lets the button close the dialog.
			builder.SetNeutralButton(Components.strList[4], (s, o) =>
			{
				});

			AlertDialog dialog = builder.Create();
			dialog.Show();

			int dividerID = dialog.Context.Resources.GetIdentifier("alertTitle", "id", "android");

			dialog.FindViewById<TextView>(dividerID).
				SetTextAppearance(dialog.Context, Core.Common.StyleManager.DialogTitle_Style);

			Messages.SetDialogButtonStyle(dialog);
		}

		/// <summary>
		/// 48 is assigned straight to LayoutParameters.Height, so it is a pixel height, not
		/// density-independent.
		/// </summary>
		public static void DialogMenuList(Context context, String title, List<QuickAction> items, bool centerMenuItem, bool showIcon, DialogMenuListItemClick proc)
		{
			DoDialogMenuList(context, title, items, null, centerMenuItem, showIcon, 48, proc, null);
		}
		public static void DialogMenuList(Context context, String title, List<QuickAction> items, bool centerMenuItem, bool showIcon, int menuItemHeight, DialogMenuListItemClick proc)
		{
			DoDialogMenuList(context, title, items, null, centerMenuItem, showIcon, menuItemHeight, proc, null);
		}
		public static void DialogMenuList(Context context, String title, List<QuickAction> items, bool centerMenuItem, bool showIcon, int menuItemHeight, DialogMenuListItemClick proc, DialogMenuListCancelClick procCancel)
		{
			DoDialogMenuList(context, title, items, null, centerMenuItem, showIcon, menuItemHeight, proc, procCancel);
		}
		public static void DialogMenuListInt64(Context context, String title, List<QuickAction> items, bool centerMenuItem, bool showIcon, int menuItemHeight, DialogMenuListItemInt64Click proc)
		{
			DoDialogMenuListInt64(context, title, items, null, centerMenuItem, showIcon, menuItemHeight, proc);
		}
		/// <summary>
		/// items is null here, so proc receives row positions; the 0 height is never used because
		/// the caller's adapter is kept.
		/// </summary>
		public static void DialogMenuList(Context context, String title, IListAdapter adapter, DialogMenuListItemClick proc)
		{
			DoDialogMenuList(context, title, null, adapter, false, true, 0, proc, null);
		}

		public static void DialogMenuList(Context context, String title, List<QuickAction> items, bool centerMenuItem, bool showIcon, int menuItemHeight, DialogMenuListItemClickWithParam proc, object param)
		{
			DoDialogMenuList(context, title, items, null, centerMenuItem, showIcon, menuItemHeight, proc, null, param);
		}



		/// <summary>
		/// Row binder for the default list; the row id equals its position.
		/// </summary>
		private class MenuListAdapter : BaseAdapter<QuickAction>
		{
			private Context m_context;
			private List<QuickAction> items;
			private bool m_centerMenuItem;
			private bool m_showIcon;
			private int m_menuItemHeight;

			public MenuListAdapter(Context context, bool centerMenuItem, bool showIcon, List<QuickAction> objects, int menuItemHeight)
			{
				m_context = context;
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
			/// Reuses convertView when offered. Each field is set on both branches of its
			/// condition, so a reused row takes on the new item's state.
			/// </summary>
			public override View GetView(int position, View convertView, ViewGroup parent)
			{

				View row;

				if (convertView == null)
					row = LayoutInflater.From(m_context).Inflate(Resource.Layout.Menu_Item, parent, false) as LinearLayout;
				else
					row = convertView;

				// Reads the MenuItemTextstyle attribute from DialogMenu_Style; GetResourceId
				// returns 0 when the attribute is absent.
				var styledAttributes = m_context.Theme.ObtainStyledAttributes(Core.Common.StyleManager.DialogMenu_Style,
					new int[] { Resource.Attribute.MenuItemTextstyle });
				int iStyleMenuText = styledAttributes.GetResourceId(0, 0);

				// Row height and 8 px side padding are applied on every bind, so reused rows keep
				// the requested height.
				row.LayoutParameters.Height = m_menuItemHeight;
				row.SetPadding(8, 0, 8, 0);

				QuickAction quickAction = this[position];
				ImageView menuIcon = row.FindViewById<ImageView>(Resource.Id.menu_ico);
				TextView menuTextView = row.FindViewById<TextView>(Resource.Id.menu_text);
				ImageView menuIconExt = row.FindViewById<ImageView>(Resource.Id.menu_iconext);
				TextView menuTextView1 = row.FindViewById<TextView>(Resource.Id.menu_subtext1);


				// Without an icon, the text margins are zeroed so the title starts at the left
				// edge; the cast requires the text view's parent to be a LinearLayout.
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
				menuTextView.SetTextAppearance(m_context, iStyleMenuText);
				menuTextView.Text = quickAction.Title;

				// SubTitle must not be null because Length is read; an empty string hides the
				// second text line.
				if (quickAction.SubTitle.Length > 0)
				{
					menuTextView1.SetTextAppearance(m_context, Core.Common.StyleManager.NormalFontSmall);
					menuTextView1.Text = quickAction.SubTitle;
					menuTextView1.Visibility = ViewStates.Visible;
				}
				else
				{
					menuTextView1.Visibility = ViewStates.Gone;
				}

				if (m_centerMenuItem)
				{
					menuTextView.Gravity = GravityFlags.Center;
					if (quickAction.SubTitle.Length > 0)
						menuTextView1.Gravity = GravityFlags.Center;
				}

				// The extension icon marks items that open a submenu.
				if (quickAction.ExistsSubMenu)
					menuIconExt.Visibility = ViewStates.Visible;
				else
					menuIconExt.Visibility = ViewStates.Gone;

				// Returns the TypedArray once the single attribute has been read.
				styledAttributes.Recycle();

				return row;
			}
		}

	}
}
