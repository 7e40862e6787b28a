using System;

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using TalnoNo;

namespace MIRITIA.Components.UI
{
	/// <summary>
	/// Bottom toolbar built on ToolBar; buttons are created in code, laid out by weight along the
	/// bar's orientation, and tracked in m_Items by order of addition.
	/// </summary>
	public class BottomBar : ToolBar
	{
		public  BottomBar(Context context):base(context)
		{ 
			InitControl (context);
		}
		public BottomBar(Context context, IAttributeSet attrs)
			:base(context,attrs)
		{
			InitControl (context);
		}

        public BottomBar(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer) { }

		private bool m_OneRow;
		private int m_ButtonBackIndex=-1;
		public override void InitControl(Context context)
		{
			base.InitControl (context);
		}
        /// <summary>
        /// Thêm button vào BottomBar
        /// </summary>
        /// <param name="type">Loại button</param>
		public void AddButton(BottomBarButton type)
		{
            DoAddButton(type, 0, "", ViewStates.Visible, 0);
		}
        /// <summary>
        /// Thêm button vào BottomBar
        /// </summary>
        /// <param name="type">Loại button</param>
        /// <param name="weight">trọng số</param>
        public void AddButton(BottomBarButton type, int weight)
        {
            DoAddButton(type, 0, "", ViewStates.Visible, weight);
        }
        /// <summary>
        /// Thêm button vào BottomBar
        /// </summary>
        /// <param name="type">Loại button</param>
        /// <param name="text">Chuỗi hiển thị dưới image button</param>
        public void AddButton(BottomBarButton type, string text)
        {
            DoAddButton(type, 0, text, ViewStates.Visible, 0);
        }
        /// <summary>
        /// Thêm button vào Bottombar
        /// </summary>
        /// <param name="id_image">id image resource</param>
        public void AddButton(int id_image)
        {
            DoAddButton(BottomBarButton.None, id_image, "", ViewStates.Visible, 0);
        }
        /// <summary>
        /// Thêm button vào Bottombar
        /// </summary>
        /// <param name="id_image">id image resource</param>
        /// <param name="weight">Trọng số</param>
        public void AddButton(int id_image, int weight)
        {
            DoAddButton(BottomBarButton.None, id_image, "", ViewStates.Visible, weight);
        }
        /// <summary>
        /// Thêm button vào Bottombar
        /// </summary>
        /// <param name="type">Loại button</param>
        /// <param name="text">Chuỗi hiển thị dưới image button</param>
        /// <param name="weight">Trọng số</param>
        public void AddButton(BottomBarButton type, string text, int weight)
        {
            DoAddButton(type, 0, text, ViewStates.Visible, weight);
        }
        /// <summary>
        /// Thêm button vào BottomBar
        /// </summary>
        /// <param name="type">loại button</param>
        /// <param name="text">Chuỗi hiển thị dưới image button</param>
        /// <param name="visible">Thuộc tính hiển thị</param>
        public void AddButton(BottomBarButton type, string text,ViewStates visible)
        {
            DoAddButton(type, 0, text, visible, 0);
        }
        /// <summary>
        /// Thêm button vào BottomBar
        /// </summary>
        /// <param name="type">loại button</param>
        /// <param name="text">Chuỗi hiển thị dưới image button</param>
        /// <param name="visible">Thuộc tính hiển thị</param>
        /// <param name="weight">Trọng số</param>
        public void AddButton(BottomBarButton type, string text, ViewStates visible,int weight)
        {
            DoAddButton(type, 0, text, visible, weight);
        }
        /// <summary>
        /// Thêm button vào Bottombar
        /// </summary>
        /// <param name="id_image">id image resource</param>
        /// <param name="text">Chuỗi hiển thị dưới image button</param>
        /// <param name="weight">Trọng số</param>
        /// <summary>The weight of a button that shares the bar equally with the others (0 counts as 1).</summary>
        public const int VP = 0;

        public void AddButtonWithImage(int id_image, string text = "", ViewStates visible = ViewStates.Visible, int weight = 0)
        {
            DoAddButton(BottomBarButton.None, id_image, text, visible, weight);
        }

        /// <summary>
        /// Removes every button and space, so the bar can be built again for another mode.
        /// </summary>
        public void Clear()
        {
            m_Items.Clear();
            m_ButtonBackIndex = -1;
            this.RemoveAllViews();
        }

        /// <summary>
        /// Shared path for every AddButton overload; a zero weight is treated as 1, so buttons
        /// added without a weight share the bar equally.
        /// </summary>
        void DoAddButton(BottomBarButton type,int id_image, string text, ViewStates visible, int weight)
        {
            LayoutParams param=null;
            // The size along the bar's axis is 0 so that the weight alone decides how much room
            // each button gets.
            if(Orientation ==Orientation.Horizontal)
                param = new LayoutParams(0, LayoutParams.MatchParent);
            else
                param = new LayoutParams(LayoutParams.MatchParent,0);
            if(weight==0)
                param.Weight = 1;
            else 
                param.Weight = weight;

            // A known type maps to a built-in icon; a custom id_image is used only when the type
            // has no icon of its own, such as None. The result may be 0, meaning no icon.
            int img=GetImageResource(type,id_image);
            View view=null;
            // A non-empty caption gives a Button with the icon as a compound drawable; a null or
            // empty caption gives an ImageButton that shows only the icon.
            if (text != null && text != "")
            {
                view = new Button(Context, null, Resource.Attribute.bottombar_ButtonStyle);
                view.LayoutParameters = param;
                ((Button)view).Text = text;
                ((Button)view).Gravity = GravityFlags.Center;
                view.SetOnClickListener(this);
                // The resource id is kept in Tag so the icon can be set again later when the
                // button is re-enabled or the layout changes.
                view.Tag = img;
            
                if (m_OneRow)
                {
                    
                    // In one-row mode the icon sits to the left of the text. The right padding is
                    // widened by the icon width to balance the icon, for example a 32 px icon
                    // gives 12 px on the left and 40 px on the right.
                    if (img > 0)
                    {
                        Android.Graphics.Drawables.Drawable drawable = Resources.GetDrawable(img);
                        int ImageWidth = drawable.IntrinsicWidth;
                        view.SetPadding(12, 0, 8 + ImageWidth, 0);
                        ((Button)view).SetCompoundDrawablesWithIntrinsicBounds(img, 0, 0, 0);
                    }
                }
                else
                {
                    // In landscape on a horizontal bar the icon goes left of the text; in a
                    // vertical bar or in portrait it goes above the text.
                    if (MIRITIA.Core.Utils.IsLandscape(Context))
                    {
                        if (Orientation == Orientation.Horizontal)
                        {
                            ((Button)view).Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                            ((Button)view).SetCompoundDrawablesWithIntrinsicBounds(img, 0, 0, 0);
                        }
                        else
                        {
                            view.SetPadding(2, 8, 2, 8);
                            ((Button)view).SetCompoundDrawablesWithIntrinsicBounds(0, img, 0, 0);
                        }
                    }
                    else
                    {
                        view.SetPadding(8, 2, 8, 0);
                        ((Button)view).SetCompoundDrawablesWithIntrinsicBounds(0, img, 0, 0);
                    }

                }
            }
			else
            {
				view = new ImageButton(Context, null, Resource.Attribute.bottombar_ButtonStyle);
                view.LayoutParameters = param;
                ((ImageView)view).SetScaleType(ImageView.ScaleType.Center);
				view.SetPadding(8, 0, 8,0);
                view.SetOnClickListener(this);
				((ImageButton)view).SetImageResource(img);
                view.Tag=img;
            }
			
			if (view!=null)
			{
				// A Space button is added to the view tree but not to m_Items, so it takes room
				// without shifting the positions used by SetButtonEnabled and the other
				// by-position setters.
				if (type == BottomBarButton.Space)
				{
					view.Visibility = ViewStates.Invisible;
					view.Clickable = false;
					// The "space" tag is what SetSpaceVisibility searches for; only the first view
					// found with this tag is affected.
					view.Tag="space";
				}
				else
				{
					AddItem(view);
					// Recorded only after AddItem, so the index matches the back button's place in
					// m_Items.
					if(type==BottomBarButton.Back)
						m_ButtonBackIndex=m_Items.Count-1;
				}
				// This line runs after the Space branch, so the visible argument also overrides
				// the Invisible state set for a space.
				view.Visibility=visible;
				this.AddView(view);						
			}
        }

        /// <summary>
        /// Thêm separator 
        /// </summary>
		public void AddSeparator()
		{
			Separator separator=null;
			if (this.Orientation == Orientation.Horizontal)
				separator= new Separator(Context, Separator.SeparatorOriantation.vertical, 1, Android.Graphics.Color.Argb(255,192,192,192), 0);
			else 	
				separator= new Separator(Context, Separator.SeparatorOriantation.orizontal, 1, Android.Graphics.Color.Argb(255,192,192,192), 0);
			this.AddView(separator);
		}

		/// <summary>
		/// Returns 0 when the type has no built-in icon and no custom image is given.
		/// </summary>
		int GetImageResource (BottomBarButton type, int defaultImage)
		{
			int img = 0;
			switch (type) {
			case BottomBarButton.Back:
				img=Resource.Drawable.ic_back;
				break;
			case BottomBarButton.Add:
				img=Resource.Drawable.ic_add;
				break;
			case BottomBarButton.OK:
				img=Resource.Drawable.ic_ok;
				break;
			case BottomBarButton.Undo:
				img=Resource.Drawable.ic_undo;
				break;
			case BottomBarButton.Save:
				img=Resource.Drawable.ic_save;
				break;
			case BottomBarButton.Next:
				img=Resource.Drawable.ic_next;
				break;
			case BottomBarButton.Option:
				img=Resource.Drawable.ic_menu_more;
				break;
			case BottomBarButton.Refresh:
				img= Resource.Drawable.ic_refresh;
				break;
			case BottomBarButton.Search:
				img= Resource.Drawable.ic_search;
				break;
			case BottomBarButton.Delete:
				img= Resource.Drawable.ic_delete;
				break;
			case BottomBarButton.Share:
				img=Resource.Drawable.ic_share_w;
				break;
			case BottomBarButton.Down:
				img= Resource.Drawable.ic_edit_down_white;
				break;
			case BottomBarButton.Up:
				img= Resource.Drawable.ic_edit_up_white;
				break;
			case BottomBarButton.Select:
				img= Resource.Drawable.ic_select;
				break;
			case BottomBarButton.Edit:
				img= Resource.Drawable.ic_edit;
				break;
			case BottomBarButton.Play:
				img = Resource.Drawable.ic_play ;
				break;
			case BottomBarButton.Stop:
				img= Resource.Drawable.ic_stop ;
				break;
			case BottomBarButton.Download:
				img= Resource.Drawable.ic_download ;
				break;
			case BottomBarButton.Photo:
				img= Resource.Drawable.ic_camera_w ;
				break;
			default:
				if (defaultImage != 0)
					img= defaultImage;
				break;
			}
			return img;
		}

        /// <summary>
        /// Thêm separator 
        /// </summary>
        /// <param name="size">Độ rộng của separator</param>
        /// <param name="separatorColor">color của separator</param>
        public void AddSeparator(int size,Android.Graphics.Color separatorColor)
		{
            
            Separator separator = new Separator(Context, Separator.SeparatorOriantation.vertical, size, separatorColor, 0);
			this.AddView(separator);
		}
        /// <summary>
        /// Set trạng thái của button
        /// </summary>
        /// <param name="position">Vị trí của button trên bottombar(từ 0)</param>
        /// <param name="enabled">Trạng thái</param>
        public override void SetButtonEnabled (int position, bool enabled)
		{
			// Positions out of range are ignored. A disabled Button has its icon removed, and
			// enabling it restores the icon from Tag.
			if (m_Items != null && position >= 0 && position <= m_Items.Count-1) {
				View value = m_Items [position];
				if (value != null) {
					value.Enabled = enabled;
					if(!(value is Button))
					{
						// An ImageButton keeps its icon; only its enabled state changes.
					}
					else if(enabled==false)
					{
						((Button)value).SetCompoundDrawablesWithIntrinsicBounds (0, 0, 0, 0);
					}
					else
					{
						if (MIRITIA.Core.Utils.IsLandscape(Context))
                        {
							((Button)value).SetCompoundDrawablesWithIntrinsicBounds ((int)value.Tag, 0, 0, 0);	
				        }
				        else
				        {
							((Button)value).SetCompoundDrawablesWithIntrinsicBounds (0, (int)value.Tag, 0, 0);
				        }
					}
					Invalidate ();
					RequestLayout ();
				}
			}
		}
        /// <summary>
        /// Set chuỗi hiển thị dưới button
        /// </summary>
        /// <param name="position">Vị trí của button trên bottombar(từ 0)</param>
        /// <param name="text">Chuỗi</param>
        public void SetButtonText(int position, string text)
        {
            View button = GetButtonView(position);
            if (button != null)
            {
                // The exact type is compared, so subclasses of Button and ImageButtons are
                // skipped.
                if(button.GetType()== typeof(Android.Widget.Button))
                { 
                    ((Android.Widget.Button)button).Text = text;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Set background button
        /// </summary>
        /// <param name="position">Vị trí của button trên bottombar(từ 0)</param>
        /// <param name="drawable">Drawable background</param>
        public void SetButtonBackgroundDrawable(int position, Android.Graphics.Drawables.Drawable drawable)
        {
            View button = GetButtonView(position);
            if(button.GetType() == typeof(Android.Widget.Button))
            {
                button.SetBackgroundDrawable(drawable);
                Invalidate();
            }
        }
        /// <summary>
        /// Set background resource của button
        /// </summary>
        /// <param name="position">Vị trí của button trên bottombar(từ 0)</param>
        /// <param name="resid">ID của backgound,có dạng @color/xxx(backgroun dạng color) hoặc @drawable/xxx (background dạng hình)</param>
        public void SetButtonBackgroundResource(int position, int resid)
        {
            View button = GetButtonView(position);
            if (button.GetType() == typeof(Android.Widget.Button))
            {
                button.SetBackgroundResource(resid);
                Invalidate();
            }
        }
        /// <summary>
        /// Set trạng thái cho khoảng trống 
        /// </summary>
        /// <param name="visibility">Tranmg thái</param>
        public void SetSpaceVisibility(ViewStates visibility)
        {
            View space = FindViewWithTag("space");
            if (space != null)
            {
                space.Visibility = visibility;
            }
        }

        /// <summary>
        /// For a Button the new id is also written to Tag so that UpdateLayout and SetButtonEnabled
        /// reuse it.
        /// </summary>
        public void SetIconButton(int position, int imageResource)
        {
            View button = GetButtonView(position);
            if(button.GetType()==typeof(Button))
            {
                button.Tag = imageResource;
                if(MIRITIA.Core.Utils.IsLandscape(Context))
                    ((Button)button).SetCompoundDrawablesWithIntrinsicBounds(imageResource, 0, 0, 0);
                else
                    ((Button)button).SetCompoundDrawablesWithIntrinsicBounds(0, imageResource, 0, 0);
            }
            else
                ((ImageButton)button).SetImageResource(imageResource);
        }

        public void SetIconButton(int position, BottomBarButton type)
        {
            int resourceId = GetImageResource(type, 0);
            SetIconButton(position, resourceId);
        }

        /// <summary>
        /// Setting this value lays the existing buttons out again straight away.
        /// </summary>
        public bool OneRow
        {
            set
            {
                m_OneRow = value;
                UpdateLayout();
            }
            get { return m_OneRow; }
        }
        /// <summary>
        /// Only buttons with a caption are rearranged, and only when the bar is not in one-row
        /// mode. In that mode the existing layout is kept as it is.
        /// </summary>
        public void UpdateLayout()
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                if (m_Items[i].GetType() == typeof(Button))
                {
                    Button item =(Button)m_Items[i];
                    int img = (int)item.Tag;
                    if (!m_OneRow)
                    {
                        if (MIRITIA.Core.Utils.IsLandscape(Context))
                        {
                            item.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                            item.SetCompoundDrawablesWithIntrinsicBounds(img, 0, 0, 0);
                            
                        }
                        else
                        {
                            item.Gravity = GravityFlags.Center;
                            item.SetPadding(8, 2, 8, 0);
                            item.SetCompoundDrawablesWithIntrinsicBounds(0, img, 0, 0);

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gives -1 until a Back button has been added.
        /// </summary>
        public int BackButtonIndex
        {
            get { return m_ButtonBackIndex; }
        }

    }
}
