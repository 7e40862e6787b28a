/*
 * Input panel backed by a PFTextEdit: base initialization runs first, and only if it produced no
 * editor is a PFTextEdit created, tagged "tag" and passed to SetEditInput.
 */
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Content.Res;
using Android.Text;

namespace MIRITIA.Components.UI
{
    public class PanelPFInput : PanelInput
    {
        public PanelPFInput(Context context) : base(context)
        {
        }
        public PanelPFInput(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);

            if (null == m_EditInput)
            {
                m_EditInput = new PFTextEdit(context);
                m_EditInput.Tag = "tag";
                SetEditInput(context);
            }

        }

        public PFTextEdit EditComponent
        {
            // If the base already held an editor that is not a PFTextEdit, this cast throws
            // InvalidCastException.
            get { return (PFTextEdit)m_EditInput; }
        }
    }
}
