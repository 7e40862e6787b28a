/*
 * Builds a button input panel. After the base panel setup, a LinearLayout wrapper is added to
 * m_panel_root, and a Button styled by bottombar_ButtonStyle is placed inside it as m_EditInput.
 * The wrapper is sized from the panel's edit width in horizontal layout, or the full width
 * otherwise. The button fills the wrapper's width at the app bar height. Button exposes that
 * control, and SetButtonBackgroundColor paints the wrapper rather than the button itself.
 */
using System;
using Android.Widget;
using Android.Util;
using Android.Content.Res;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.App;
using Android.OS;
using Android.Views;
using MIRITIA.Core;
using TalnoNo;

namespace MIRITIA.Components.UI
{
    public class PanelButtonInput : PanelInput
    {
        private LinearLayout m_BtnBackground;

        public PanelButtonInput(Context context) : base(context)
        {
        }
        public PanelButtonInput(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);

            m_BtnBackground = new LinearLayout(context);

            // With no configured edit width this stays 0 px, so in a horizontal layout the wrapper
            // has no width unless a weight gives it space.
            int iWidthpx = 0;
            if (m_EditWidth != "")
            {
                iWidthpx = DimensionConverter.stringToDimensionPixelSize(m_EditWidth, this.Resources.DisplayMetrics);
            }
            
            LinearLayout.LayoutParams e;
            if (m_layouttype == PanelInputLayout.horizontal)
            {
                e = new LinearLayout.LayoutParams(iWidthpx, ViewGroup.LayoutParams.WrapContent);
            }
            else
            {
                e = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            }
            if (m_EditWeight != 0)
            {
                e.Weight = m_EditWeight;
            }

            m_BtnBackground.LayoutParameters = e;
            m_panel_root.AddView(m_BtnBackground);

            // Assigned unconditionally, so any editor the base left in m_EditInput is replaced;
            // the Button property casts this field back.
            m_EditInput = new Button(context, null, Resource.Attribute.bottombar_ButtonStyle);           
            m_EditInput.Tag = "tag";
            ((Button)m_EditInput).Gravity = Android.Views.GravityFlags.Center;

            e = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,
                context.Resources.GetDimensionPixelSize(Resource.Dimension.appbar_height));
            m_EditInput.LayoutParameters = e;

            m_BtnBackground.AddView(m_EditInput);
        }

        public Button Button
        {
            get { return (Button)m_EditInput; }
        }
        public void SetButtonBackgroundColor(Android.Graphics.Drawables.Drawable background)
        {
            m_BtnBackground.SetBackgroundDrawable(background);
        }
    }
}
