/*
 * Builds a horizontal toolbar of image or text buttons, separators, a title and optionally a
 * subtitle on top of the ToolBar base. SetActionBarLayout must be called before the bar shows
 * anything. It creates the left button and the title views that Title, Subtitle and the
 * SetLeftButton* methods later change, and those members do nothing while the fields are still
 * null. Every button made here, whichever public method asks for it, is built by DoAddButton.
 * DoAddButton picks an icon from the ActionBarButton value, sizes the button in dp, registers it
 * through AddItem and adds it with an optional separator. Later changes reach a button by its
 * position through GetButtonView.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using MIRITIA.Core;
using TalnoNo;

namespace MIRITIA.Components.UI
{
	public class ActionBar : ToolBar
	{
		/// <summary>
		/// Set only by SetActionBarLayout and null until then, which the SetLeftButton* methods
		/// check before use.
		/// </summary>
		private ImageButton m_btnLeft;
		private TextView m_Title;
		/// <summary>
		/// Created only by layout_DefaultWithSubtitle; with other layouts it stays null.
		/// </summary>
		private TextView m_Subtitle;
		
		public ActionBar (Context context) : base(context)
		{
			this.InitControl (context);
		}
		public ActionBar (Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			this.InitControl (context);
		}
		
		/// <summary>
		/// Used when the runtime wraps an existing Java view; unlike the other two constructors it
		/// skips InitControl.
		/// </summary>
		public ActionBar (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
                : base(javaReference, transfer)
		{
		}
		
		public override void InitControl (Android.Content.Context context)
		{
			base.InitControl (context);
		}
		
		/// <summary>
		/// Appends the views for the chosen layout to whatever the bar already holds, and an
		/// unlisted value adds nothing. The left button is 80 dp wide, and the title takes the
		/// remaining width through width 0 with weight 1.
		/// </summary>
		public void SetActionBarLayout(ActionBarLayout layout)
		{
			switch (layout) {
			    case ActionBarLayout.layout_Default: {
				    // A None button with no image and no text becomes an empty ImageButton. It is
				    // made non-clickable, so taps on it are ignored, and SetLeftButtonIcon can
				    // give it an image later.
				    m_btnLeft = DoAddButton(ActionBarButton.None, 0, 0, "", false, SeparatorType.After, 80) as ImageButton;
				    m_btnLeft.Clickable = false;
				    m_Title = new TextView(this.Context, null, TalnoNo.Resource.Attribute.actionbar_TextStyle);
				    m_Title.LayoutParameters = new LinearLayout.LayoutParams(0, LayoutParams.MatchParent, 1.0f);
				    m_Title.Text = "";
				    this.AddView(m_Title);
				    break;
			    }
			    case ActionBarLayout.layout_BackOK: {
					// Here the left button keeps its click listener and shows the back icon.
					m_btnLeft = DoAddButton(ActionBarButton.Back, 0, 0, "", true, SeparatorType.After, 80) as ImageButton;
				    m_Title = new TextView(this.Context, null, TalnoNo.Resource.Attribute.actionbar_TextStyle);
				    m_Title.LayoutParameters = new LinearLayout.LayoutParams(0, LayoutParams.MatchParent, 1.0f);
				    m_Title.Text = "";
				    this.AddView(m_Title);
					// Width 0 makes DoAddButton give the OK button weight 1, so it shares the
					// leftover width equally with the title.
					DoAddButton(ActionBarButton.OK, 0, 0, "", true, SeparatorType.Before, 0);
					break;
				}
				case ActionBarLayout.layout_DefaultWithSubtitle: {
				    bool landScape = MIRITIA.Core.Utils.IsLandscape(this.Context);
				    // This one lp1 object ends up on both text views. In landscape it gives each
				    // width 0 and weight 1, so title and subtitle split the row equally.
				    LinearLayout.LayoutParams lp1 = new LinearLayout.LayoutParams(0, LayoutParams.MatchParent, 1.0f);
					
					m_btnLeft = DoAddButton(ActionBarButton.None, 0, 0, "", false, SeparatorType.After, 80) as ImageButton;
				    m_btnLeft.Clickable = false;
				    
				    LinearLayout panel = new LinearLayout(this.Context);
					panel.MotionEventSplittingEnabled = false;
					if (MIRITIA.Core.Utils.IsLandscape(this.Context))
					{
					    panel.LayoutParameters = new LinearLayout.LayoutParams(0, LayoutParams.MatchParent, 1.0f);
					}
					else
					{
					    // In portrait the panel stacks the title over the subtitle, so lp1 is
					    // replaced with full width and a weighted height.
					    panel.Orientation = Android.Widget.Orientation.Vertical;
					    panel.LayoutParameters = new LinearLayout.LayoutParams(0, LayoutParams.MatchParent, 1.0f);
						
						lp1 = new LinearLayout.LayoutParams(LayoutParams.MatchParent, 0, 1.0f);
					}
					m_Title = new TextView(this.Context, null, TalnoNo.Resource.Attribute.actionbar_TextStyle);
					m_Title.LayoutParameters = lp1;
				    m_Title.Text = "";
				    m_Subtitle = new TextView(this.Context, null, TalnoNo.Resource.Attribute.actionbar_TextStyle);
					if (MIRITIA.Core.Utils.IsLandscape(this.Context))
					{
					    m_Subtitle.SetTextAppearance(this.Context, Common.StyleManager.NormalFontSmall);
					}
					else
					{
						m_Subtitle.SetTextAppearance(this.Context, Common.StyleManager.NormalFontXSmall);
					    // m_Title already holds this same lp1 object, so this also changes the
					    // title's height to WrapContent.
					    lp1.Height = LayoutParams.WrapContent;
					}
				    m_Subtitle.LayoutParameters = lp1;
				    m_Subtitle.Text = "";
				    m_Subtitle.SetTextColor(Android.Graphics.Color.White);
				    if (MIRITIA.Core.Utils.IsLandscape(this.Context))
					{
				        // Right alignment applies only in landscape, where the subtitle sits
				        // beside the title.
				        m_Subtitle.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
					}
					panel.AddView(m_Title);
					panel.AddView(m_Subtitle);
				    this.AddView(panel);
					break;
				}
			    default:
				    break;
			}
		}
		
		/// <summary>
		/// Reads as an empty string and ignores writes until SetActionBarLayout has created the
		/// title view.
		/// </summary>
		public string Title {
			get { 
				if (m_Title != null)
					return m_Title.Text; 
				return "";
			} 
			set {
				if (m_Title != null)
					m_Title.Text = value; 
			}
		}

		public string Subtitle {
			get { 
				if (m_Subtitle != null)
					return m_Subtitle.Text; 
				return "";
			} 
			set {
				if (m_Subtitle != null)
					m_Subtitle.Text = value; 
			}
		}
        #region AddButton
        /// <summary>
        /// Creates one button, registers it with AddItem and adds it to the bar, plus a separator
        /// when showSeparator is set. Non-empty text yields a Button with the icon as a compound
        /// drawable; otherwise an ImageButton shows only the icon. For None, id_imageLeft supplies
        /// the icon, other types map to fixed drawables, and an unmapped type leaves the id at 0.
        /// The chosen id is stored in Tag.
        /// </summary>
        private View DoAddButton(ActionBarButton type, int id_imageLeft, int id_imageRight, string text, bool showSeparator, SeparatorType separatorType, int width)
        {
            // Separator
            ImageView sep = new ImageView(this.Context, null, TalnoNo.Resource.Attribute.actionbar_SeparatorStyle);
            sep.LayoutParameters = new ViewGroup.LayoutParams(LayoutParams.WrapContent, LayoutParams.MatchParent);

            int imageResId = 0;
            if (type == ActionBarButton.None)
            {
                if (id_imageLeft != 0)
                    imageResId = id_imageLeft;
            }
            else if (type == ActionBarButton.Back)
                imageResId = Resource.Drawable.ic_back;
            else if (type == ActionBarButton.Option)
                imageResId = Resource.Drawable.ic_menu_more;
            else if (type == ActionBarButton.OK)
                imageResId = Resource.Drawable.ic_confirm;
            else if (type == ActionBarButton.Next)
                imageResId = Resource.Drawable.ic_next;
			else if (type == ActionBarButton.List)
				imageResId = Resource.Drawable.ic_list;
			else if (type == ActionBarButton.Maps)
				imageResId = Resource.Drawable.ic_map;
			else if (type == ActionBarButton.Calendar)
				imageResId = Resource.Drawable.ic_calendar;
			else if (type == ActionBarButton.Gallery)
				imageResId = Resource.Drawable.ic_carousel;

            View actionButton = null;

            // width is in dp, so 80 becomes 80 dp converted to pixels for the screen density. A
            // width of 0 leaves w at 0, and the weight of 1 set below lets the button fill
            // leftover space.
            int w = (int)this.Resources.GetDimension(Resource.Dimension.actionbar_ButtonWidth);
            if (width != 0)
                w = DimensionConverter.convertDpToPixel(width, this.Resources.DisplayMetrics);
            else
                w = width;
            
            LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(w, LayoutParams.MatchParent);
            if (w == 0)
                lp.Weight = 1.0f;

            // Button
            if (text != null && text != "")
            {
				actionButton = new Button(this.Context, null, TalnoNo.Resource.Attribute.actionbar_ButtonStyle);
                actionButton.LayoutParameters = lp;
                (actionButton as Button).Text = text;
                (actionButton as Button).Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
                // Clicks go to the bar itself, which is the listener for every button it creates.
                actionButton.SetOnClickListener(this);
                actionButton.Tag = imageResId;
                if (text.Length > 0)
                    (actionButton as Button).CompoundDrawablePadding = DimensionConverter.convertDpToPixel(12, this.Resources.DisplayMetrics);

                // Landscape puts the icon left of the text and id_imageRight on its right.
                // Portrait does the same only when both icons are set; otherwise the icon sits
                // above the text.
                if (MIRITIA.Core.Utils.IsLandscape(this.Context) == true)
                {
                    actionButton.SetPadding(8, 4, 8, 0);
                    (actionButton as Button).SetCompoundDrawablesWithIntrinsicBounds(imageResId, 0, id_imageRight, 0);
                }
                else
                {
                    actionButton.SetPadding(8, 4, 8, 0);
                    if (imageResId != 0 && id_imageRight != 0)
                        (actionButton as Button).SetCompoundDrawablesWithIntrinsicBounds(imageResId, 0, id_imageRight, 0);
                    else
                        (actionButton as Button).SetCompoundDrawablesWithIntrinsicBounds(0, imageResId, 0, 0);
                }
            }
            else
            {
                actionButton = new ImageButton(this.Context, null, TalnoNo.Resource.Attribute.actionbar_ButtonStyle);

                ImageButton img = actionButton as ImageButton;
                img.LayoutParameters = lp;
                img.SetScaleType(ImageView.ScaleType.Center);
                actionButton.SetPadding(8, 0, 8, 0);
                actionButton.SetOnClickListener(this);
                img.SetImageResource(imageResId);
                actionButton.Tag = imageResId;
            }

            if (actionButton != null)
            {
                AddItem(actionButton);

                // The separator goes ahead of the button in child order for Before and after it
                // for After; when showSeparator is false it is created but never added.
                if (showSeparator && separatorType == SeparatorType.Before)
                    this.AddView(sep);
                this.AddView(actionButton);
                if (showSeparator && separatorType == SeparatorType.After)
                    this.AddView(sep);
            }

            return actionButton;
        }

        /// <summary>
        /// All three public helpers pass SeparatorType.Before, so a shown separator precedes the
        /// new button; the default width of 80 is in dp.
        /// </summary>
        public View AddButton(ActionBarButton type, string text = "", bool showSeparator = true, int width = 80)
        {
            return DoAddButton(type, 0, 0, text, showSeparator, SeparatorType.Before, width);
        }

        /// <summary>
        /// This overload has no default width; passing 0 gives a weighted button that fills
        /// leftover space.
        /// </summary>
        public View AddButton(int iconLeft, int iconRight, string text, bool showSeparator, int width)
        {
            return DoAddButton(ActionBarButton.None, iconLeft, iconRight, text, showSeparator, SeparatorType.Before, width);
        }

        /// <summary>
        /// Builds the same button as AddButton with an image id but does not return the view.
        /// </summary>
        public void AddButtonWithImage(int id_image, string text = "", bool showSeparator = true, int width = 80)
        {
            DoAddButton(ActionBarButton.None, id_image, 0, text, showSeparator, SeparatorType.Before, width);
        }
        
        /// <summary>
        /// Maps only Back, Option, OK and Next; any other type leaves imgOption at 0, and the
        /// current icon is kept.
        /// </summary>
        public void SetLeftButtonIcon(ActionBarButton type)
        {
	        if (m_btnLeft != null)
	        {
				int imgOption = 0;
				
				if (type == ActionBarButton.Back)
					imgOption = Resource.Drawable.ic_back;
	            else if (type == ActionBarButton.Option)
	                imgOption = Resource.Drawable.ic_menu_more;
				else if (type == ActionBarButton.OK)
					imgOption = Resource.Drawable.ic_confirm;
				else if (type == ActionBarButton.Next)
					imgOption = Resource.Drawable.ic_next;
				
	            if (imgOption != 0)
	                m_btnLeft.SetImageResource(imgOption);
			}	
		}

		public void SetLeftButtonIcon(int id_image)
		{
	        if (m_btnLeft != null)
	        {
	            m_btnLeft.SetImageResource(id_image);
			}	
		}
		
		public void SetLeftButtonIcon(Drawable icon)
		{
	        if (m_btnLeft != null && icon != null)
	        {
	            m_btnLeft.SetImageDrawable(icon);
			}	
		}

        /// <summary>
        /// width is applied in pixels as given, unlike the dp value DoAddButton takes. The cast
        /// holds because DoAddButton gives every button LinearLayout.LayoutParams, and reassigning
        /// them followed by RequestLayout makes the new width take effect.
        /// </summary>
        public void SetLeftButtonWidth(int width)
        {
            if (m_btnLeft != null)
            {
                LinearLayout.LayoutParams lp = (LinearLayout.LayoutParams)m_btnLeft.LayoutParameters;
                lp.Width = width;
                m_btnLeft.LayoutParameters = lp;
                m_btnLeft.RequestLayout();
                m_btnLeft.Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// position is whatever GetButtonView accepts. Only a view whose type is exactly Button
        /// gets the text, so image buttons are left as they are.
        /// </summary>
        public void SetButtonText(int position, string text)
        {
            View view = this.GetButtonView(position);
            if (view.GetType() == typeof(Button))
            {
                (view as Button).Text = text;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Types without a mapped drawable, None included, return defaultImage unchanged.
        /// </summary>
        private int GetImageResource(ActionBarButton type, int defaultImage)
        {
            int imageResId = defaultImage;
            if (type == ActionBarButton.Back)
                imageResId = Resource.Drawable.ic_back;
            else if (type == ActionBarButton.Option)
                imageResId = Resource.Drawable.ic_menu_more;
            else if (type == ActionBarButton.OK)
                imageResId = Resource.Drawable.ic_confirm;
            else if (type == ActionBarButton.Next)
                imageResId = Resource.Drawable.ic_next;
            else if (type == ActionBarButton.List)
                imageResId = Resource.Drawable.ic_list;
            else if (type == ActionBarButton.Maps)
                imageResId = Resource.Drawable.ic_map;
            else if (type == ActionBarButton.Calendar)
                imageResId = Resource.Drawable.ic_calendar;
            else if (type == ActionBarButton.Gallery)
                imageResId = Resource.Drawable.ic_carousel;
            return imageResId;
        }
        /// <summary>
        /// For a Button the new id is also written to Tag, as DoAddButton does. Landscape puts the
        /// icon on the left and portrait on top, and any right icon is dropped. Any other view is
        /// treated as an ImageButton.
        /// </summary>
        public void SetIconButton(int position, int imageResource)
        {
            View view = this.GetButtonView(position);
            if (view != null && view.GetType() == typeof(Button))
            {
                view.Tag = imageResource;
                if (MIRITIA.Core.Utils.IsLandscape(this.Context) == true)
                    (view as Button).SetCompoundDrawablesWithIntrinsicBounds(imageResource, 0, 0, 0);
                else
                    (view as Button).SetCompoundDrawablesWithIntrinsicBounds(0, imageResource, 0, 0);
            }
            else
            {
                (view as ImageButton).SetImageResource(imageResource);
            }
        }
        /// <summary>
        /// Passes 0 as the default, so a type without a mapped drawable sets resource id 0.
        /// </summary>
        public void SetIconButton(int position, ActionBarButton type)
        {
            int imageResId = GetImageResource(type, 0);
            SetIconButton(position, imageResId);
        }
	}
}
