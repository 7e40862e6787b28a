/*
 * Email input panel that, once the base panel is set up, creates an EmailEdit as its editor if
 * none exists yet, tags it and registers it through SetEditInput.
 */
using Android.Util;
using Android.Content;
using Android.Views;
using Android.Content.Res;
using Android.Text;

namespace MIRITIA.Components.UI
{
    public class PanelEmailInput : PanelInput
    {
        public PanelEmailInput(Context context) : base(context)
        {
        }
        public PanelEmailInput(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);

            if (null == m_EditInput)
            {
                m_EditInput = new EmailEdit(context);
                m_EditInput.Tag = "tag";
                SetEditInput(context);
            }

        }

        public EmailEdit EditComponent
        {
            // Casts m_EditInput directly; an editor of another type set by the base makes this
            // throw InvalidCastException.
            get { return (EmailEdit)m_EditInput; }
        }
    }
}
