/*
 * Time input panel that lets the base panel initialize and then, only when it left no editor,
 * creates a TimeEdit, tags it "tag" and passes it to SetEditInput.
 */
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Content.Res;
using Android.Text;

namespace MIRITIA.Components.UI
{
    public class PanelTimeInput : PanelInput
    {
        public PanelTimeInput(Context context) : base(context)
        {
        }
        public PanelTimeInput(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);

            if (null == m_EditInput)
            {
                m_EditInput = new TimeEdit(context);
                m_EditInput.Tag = "tag";
                SetEditInput(context);
            }

        }

        public TimeEdit EditComponent
        {
            // Casts without checking, so an editor of another type from the base throws
            // InvalidCastException.
            get { return (TimeEdit)m_EditInput; }
        }
    }
}
