/*
 * Builds a menu row by inflating a fixed layout into this LinearLayout and caching its icon, main
 * text, two sub-texts and trailing arrow. Every constructor ends in InitControl. It reads the
 * optional XML attributes, applies visibility and text styles, then calls SetMenuItemType to show
 * or hide the sub-texts for the row type. After that, the public properties write straight to the
 * cached child views, and changing Type runs SetMenuItemType again so the layout follows the new
 * type. The row can also carry an arbitrary Object for the caller's own use.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.Res;
using Android.Text;
using Android.Util;

using TalnoNo;

namespace MIRITIA.Components.UI
{
    public class MenuItem : LinearLayout
    {
        #region Protected Members

        protected ImageView m_MenuIco;
        protected TextView m_MenuText;
        protected TextView m_MenuSubText1;
        protected TextView m_MenuSubText2;
        protected ImageView m_MenuIcoNext;


        protected LinearLayout pnlText;

        /// <summary>
        /// Icon from the XML icon attribute; it is null when no attributes are given or the
        /// attribute is absent.
        /// </summary>
        Drawable m_Ico;

        bool m_ShowIco = true;
        bool m_ShowText = true;
        string m_Text = "";

        bool m_ShowNextButton = true;
        /// <summary>
        /// Style resource for the main text; it stays 0 when no attributes are read.
        /// </summary>
        int m_TextStyle;
        bool m_centered;
        #endregion
        /// <summary>
        /// Decides which sub-text lines are visible; SetMenuItemType applies it.
        /// </summary>
        MenuItemType m_MenuType = MenuItemType.Default;
        object m_object = null;
        #region Constructor
        public MenuItem(Context context)
            : base(context)
        {
            InitControl(context, null, MenuItemType.Default);
        }
        public MenuItem(Context context, MenuItemType type)
            : base(context)
        {
            InitControl(context, null, type);
        }
	
        public MenuItem(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            InitControl(context, attrs, MenuItemType.Default);
        }
        /// <summary>
        /// Inflate attaches the Menu_Item views as children of this row, so it must run before any
        /// FindViewById call can find them.
        /// </summary>
        protected void InitControl(Context context, IAttributeSet attrs, MenuItemType type)
        {
            LayoutInflater.From(context).Inflate(Resource.Layout.Menu_Item, this);
            m_MenuType = type;
            m_MenuIco = FindViewById<ImageView>(Resource.Id.menu_ico);
            m_MenuText = FindViewById<TextView>(Resource.Id.menu_text);
            m_MenuSubText1 = FindViewById<TextView>(Resource.Id.menu_subtext1);
            m_MenuSubText2 = FindViewById<TextView>(Resource.Id.menu_subtext2);
            m_MenuIcoNext = FindViewById<ImageView>(Resource.Id.menu_iconext);

            pnlText = FindViewById<LinearLayout>(Resource.Id.pnlText);


            if (attrs != null)
            {

                // Values come from the styleable Menu set. Where an attribute is absent, the
                // defaults keep the icon and text visible.
                TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.Menu);
                m_ShowIco = a.GetBoolean(Resource.Styleable.Menu_showicon, true);
                m_Ico = a.GetDrawable(Resource.Styleable.Menu_icon);
                m_ShowText = a.GetBoolean(Resource.Styleable.Menu_showtext, true);
                m_Text = a.GetString(Resource.Styleable.Menu_text);
                m_TextStyle = a.GetResourceId(Resource.Styleable.Menu_textstyle, 0);
                // GetString returns null for a missing text attribute, so the value is set to an
                // empty string before the TextView gets it.
                if (m_Text == null) m_Text = "";


                // The TypedArray is recycled only after every value has been read from it.
                a.Recycle();
            }

            // A hidden icon is Gone and gives up its space, while a hidden main text is Invisible
            // and keeps its space in the row.
            if (m_ShowIco)
                m_MenuIco.Visibility = ViewStates.Visible;
            else
                m_MenuIco.Visibility = ViewStates.Gone;

            if (m_Ico != null)
            {
                // The icon is set as the ImageView background, not as its image source;
                // SetMenuIcon does the same.
                m_MenuIco.SetBackgroundDrawable(m_Ico);
            }

            if (m_ShowText)
                m_MenuText.Visibility = ViewStates.Visible;
            else
                m_MenuText.Visibility = ViewStates.Invisible;

            m_MenuText.Text = m_Text;
            m_MenuText.SetTextAppearance(context, m_TextStyle);

            if (m_ShowNextButton)
                this.m_MenuIcoNext.Visibility = ViewStates.Visible;
            else
                this.m_MenuIcoNext.Visibility = ViewStates.Gone;

            // Must come after the FindViewById calls, because it changes the visibility of the
            // sub-text views.
            SetMenuItemType();

            m_MenuSubText1.SetTextAppearance(context, Core.Common.StyleManager.NormalFontSmall);
            m_MenuSubText2.SetTextAppearance(context, Core.Common.StyleManager.NormalFontSmall);



        }
        /// <summary>
        /// Maps the type to sub-text visibility: Default hides both, TwoLine shows only SubText1,
        /// and ThreeLine shows both. Visible sub-texts may wrap. Switching back to a simpler type
        /// hides lines but leaves their single-line setting off.
        /// </summary>
        private void SetMenuItemType()
        {
            switch (m_MenuType)
            {
                case MenuItemType.Default:
                    m_MenuSubText1.Visibility  = ViewStates.Gone;
                    m_MenuSubText2.Visibility = ViewStates.Gone;
                    break;
                case MenuItemType.TwoLine:
                    m_MenuSubText1.Visibility = ViewStates.Visible;
                    m_MenuSubText2.Visibility = ViewStates.Gone;
                    m_MenuSubText1.SetSingleLine(false);
                    break;
                case MenuItemType.ThreeLine:
                    m_MenuSubText1.Visibility = ViewStates.Visible;
                    m_MenuSubText2.Visibility = ViewStates.Visible;
                    m_MenuSubText1.SetSingleLine(false);
                    m_MenuSubText2.SetSingleLine(false);
                    break;
            }
            // SetPadding takes pixels, so the text panel gets 8 px on every side whatever the
            // screen density.
            pnlText.SetPadding(8, 8, 8, 8);
        }
        #endregion

        #region Public Properties
        public string Text
        {
            get 
            {
                // The null checks cover a layout that lacks the matching id: reads then return ""
                // and writes are dropped.
                if (m_MenuText != null)
                    return m_MenuText.Text;
                else
                    return "";
            }
            set 
            {
                if (m_MenuText != null)
                    m_MenuText.Text = value;
            }
        }
        public string SubText1
        {
            get 
            {
                if (m_MenuSubText1 != null)
                    return m_MenuSubText1.Text;
                else
                    return "";
            }
            set 
            {
                if (m_MenuSubText1 != null)
                    m_MenuSubText1.Text = value;
            }
        }
        /// <summary>
        /// Write-only. The Spannable buffer type keeps the spans on the text, such as those from
        /// parsed HTML.
        /// </summary>
        public ISpanned SubHTMLText1
        {

            set
            {
                if (m_MenuSubText1 != null)
                    m_MenuSubText1.SetText(value, TextView.BufferType.Spannable);
            }
        }
        public string SubText2
        {
            get 
            {
                if (m_MenuSubText2 != null)
                    return m_MenuSubText2.Text;
                else
                    return "";
            }
            set 
            {
                if (m_MenuSubText2 != null)
                    m_MenuSubText2.Text = value;
            }
        }
        public ISpanned SubHTMLText2
        {

            set
            {
                if (m_MenuSubText2 != null)
                    m_MenuSubText2.SetText(value, TextView.BufferType.Spannable);
            }
        }
        public MenuItemType Type
        {
            get 
            {
                return m_MenuType;
            }
            set 
            {
                // The layout is applied again only when the type actually changes, so assigning
                // the current type does nothing.
                if (m_MenuType != value)
                {
                        m_MenuType = value;
                        SetMenuItemType();
                }
            }
        }
        public ImageView MenuIcon
        {
            get
            {
                return m_MenuIco;
            }
        }
        public ImageView NextIcon
        {
            get
            {
                return m_MenuIcoNext;
            }
        }
        public void SetMenuIcon(int resId)
        {
            if (m_MenuIco != null)
            {
                m_MenuIco.SetBackgroundResource(resId);
            }
        }
        /// <summary>
        /// True centers the main text in both directions; false aligns it left and centers it
        /// vertically. Unlike Text, this setter does not check for a missing view.
        /// </summary>
        public bool Centerd
        {
            get 
            {
                return m_centered;
            }
            set 
            {
                this.m_centered = value;
                if (m_centered)
                {
                    m_MenuText.Gravity = GravityFlags.Center;
                }
                else
                {
                    m_MenuText.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                }
            }
        }

        /// <summary>
        /// Caller-owned payload; the row itself never reads it.
        /// </summary>
        public  object Object
        {
            get
            {
                return m_object;
            }
            set
            {
                m_object = value;
            }
        }


        /// <summary>
        /// Restyles the main text after creation and replaces the style applied in InitControl.
        /// </summary>
        public void SetTextApparance(int styleId)
        {
            this.m_MenuText.SetTextAppearance(this.Context, styleId);
        }
        public void SetSubText1Apparance(int styleId)
        {
            this.m_MenuSubText1.SetTextAppearance(this.Context, styleId);
        }
        public void SetSubText2Apparance(int styleId)
        {
            this.m_MenuSubText2.SetTextAppearance(this.Context, styleId);
        }
        #endregion
        
        
    }
}
