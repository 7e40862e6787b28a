/*
 * Holds the data for one popup menu entry: title, icon, optional thumbnail, action id, and
 * selected and sticky flags, exposed through get and set methods. Every constructor goes through
 * SetActionItem, so an item built without an id gets action id -1, and the title or icon is null
 * unless given. The selected and sticky flags start false.
 */
using System.Runtime;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;

using Android.Util;
using Android.Widget;
using Android.Views;
using Android.Views.Animations;
using MIRITIA.Core;

namespace MIRITIA.Components.UI {
	public class PopupItem
	{
		// item icon
		Drawable icon;
		/// <summary>
		/// Never set by a constructor; it stays null until SetThumb is called.
		/// </summary>
		Bitmap thumb;

		// item title
		string title;

		// item actionId
		int actionId = -1;

		// item selected state
		bool selected;

		// item sticky state (won't be dismissed)
		bool sticky;

		// buidling actionView
		internal View view;
		/// <summary>
		/// The view and separator are internal, so they are assigned from inside this assembly;
		/// ActionView returns null until view is set.
		/// </summary>
		internal View separator;

		// default ctro
		public PopupItem(){
			this.SetActionItem(-1, null, null);
		}

		// ctro for setting the fields
		public PopupItem(int actionId, string title) {
			this.SetActionItem(actionId, title, null);
		}
		public PopupItem(Drawable icon) {
			this.SetActionItem(-1, null, icon);
		}
		public PopupItem(int actionId, Drawable icon) {
			this.SetActionItem(actionId, null, icon);
		}
		public PopupItem(int actionId, string title, Drawable icon) {
			this.SetActionItem(actionId, title, icon);
		}
		/// <summary>
		/// The only place the constructors write fields. It replaces the title, icon and action id
		/// together, leaving the flags and thumbnail untouched.
		/// </summary>
		private void SetActionItem(int actionId, string title, Drawable icon) {
			this.title = title;
			this.icon = icon;
			this.actionId = actionId;
		}

		public void SetTitle(string title) {
			this.title = title;
		}

		public string GetTitle() {
			return this.title;
		}

		public void SetIcon(Drawable icon) {
			this.icon = icon;
		}

		public Drawable GetIcon() {
			return this.icon;
		}

		public void setActionId(int actionId) {
			this.actionId = actionId;
		}

		public int GetActionId() {
			return this.actionId;
		}

		public void SetSticky(bool sticky) {
			this.sticky = sticky;
		}

		public bool IsSticky() {
			return this.sticky;
		}

		public void SetSelected(bool selected) {
			this.selected = selected;
		}

		public bool IsSelected() {
			return this.selected;
		}

		public void SetThumb(Bitmap thumb) {
			this.thumb = thumb;
		}

		public Bitmap GetThumb() {
			return thumb;
		}

		public View ActionView {
			get { return view; }
		}
	}
}
