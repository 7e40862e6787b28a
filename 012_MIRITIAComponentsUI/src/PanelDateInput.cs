/*
 * Date input panel: after base setup, a DateEdit becomes the editor only when the base left
 * m_EditInput null, and is tagged "tag" and handed to SetEditInput.
 */
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Content.Res;

namespace MIRITIA.Components.UI
{
    public class PanelDateInput : PanelInput
    {
        public PanelDateInput(Context context) : base(context)
        {
        }
        public PanelDateInput(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);

            if (null == m_EditInput)
            {
                m_EditInput = new DateEdit(context);
                m_EditInput.Tag = "tag";
                SetEditInput(context);
            }

        }

        public DateEdit EditComponent
        {
            // Direct cast, so this throws InvalidCastException if the base supplied an editor of
            // another type.
            get { return (DateEdit)m_EditInput; }
        }
    }
}
