/*
 * Draws a plain coloured line that splits content, either horizontally or vertically. Settings
 * come from the code constructor's arguments or from XML attributes, and InitControl turns them
 * into LinearLayout parameters and a background colour. OnMeasure then fixes the line's thickness
 * to exactly the set size, while the other axis follows the parent.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Util;

namespace MIRITIA.Components.UI
{
    public class Separator : View
    {
        /// <summary>
        /// The values match the XML type attribute: 0 reads as orizontal and 1 as vertical, because
        /// InitControl casts the stored integer straight to this enum.
        /// </summary>
        public enum SeparatorOriantation
        {
            orizontal,
            vertical,
        };

        /// <summary>The tag that a menu's separator line carries (the share screen's menus), set
        /// apart from the items' positions (0 upward).</summary>
        public enum SeparatorTag
        {
            MenuSeparator = -1
        }

        /// <summary>
        /// These defaults apply to the one-argument constructor and to any XML attribute left
        /// unset: a horizontal white line one pixel thick with no top margin.
        /// </summary>
        private SeparatorOriantation m_orientation = SeparatorOriantation.orizontal;
        private int m_marginTop = 0;
        private int m_size = 1;
        private Color m_color = Color.White;

        public Separator(Context context) : base(context) { InitControl(context, null); }    
        public Separator(Context context, SeparatorOriantation orientation, int size, Color color, int marginTop) : base(context) {
            m_size = size;
            m_color = color;      
            m_orientation = orientation;
            m_marginTop = marginTop;
            InitControl(context, null); 
        }
        public Separator(Context context, IAttributeSet attrs) : base(context, attrs) { InitControl(context, attrs); }
        public Separator(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { InitControl(context, attrs); }

        private void InitControl(Context context, IAttributeSet attrs)
        {
            if (attrs != null)
            {
                // Only the XML path reads styled attributes, and it reads no top margin, so views
                // built from layouts keep m_marginTop at 0.
                var styleAttrs = context.ObtainStyledAttributes(attrs, TalnoNo.Resource.Styleable.Separator);
                m_orientation = (SeparatorOriantation)styleAttrs.GetInt(TalnoNo.Resource.Styleable.Separator_type, 0);
                m_color = styleAttrs.GetColor(TalnoNo.Resource.Styleable.Separator_color, (int)Color.White);
                m_size = styleAttrs.GetInt(TalnoNo.Resource.Styleable.Separator_size, 1);
                styleAttrs.Recycle();
            }

            LinearLayout.LayoutParams lp;
            if (m_orientation == SeparatorOriantation.orizontal)
            {
                lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            }
            else
            {
                lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.MatchParent);
            }
            lp.SetMargins(0, m_marginTop, 0, 0);
            this.LayoutParameters = lp;
            
            SetBackgroundColor(m_color);
        }
  
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {      
            // For example, a horizontal separator with size 2 is measured with an exact height
            // spec of 2 pixels, while the parent's width spec passes through unchanged; a vertical
            // one swaps the axes.
            if (m_orientation == SeparatorOriantation.orizontal)
            {
                base.OnMeasure(widthMeasureSpec, MeasureSpec.MakeMeasureSpec(m_size, MeasureSpecMode.Exactly));
            }
            else
            {
                base.OnMeasure(MeasureSpec.MakeMeasureSpec(m_size, MeasureSpecMode.Exactly), heightMeasureSpec);
            }
        }
    }
}
