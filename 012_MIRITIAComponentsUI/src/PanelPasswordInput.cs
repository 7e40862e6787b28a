/*
 * Password input panel: it runs the base setup, then, if m_EditInput is still null, makes a
 * PasswordEdit the editor, tags it and hands it to SetEditInput.
 */
using Android.Util;
using Android.Content;
using Android.Views;
using Android.Content.Res;
using Android.Text;

namespace MIRITIA.Components.UI
{
    public class PanelPasswordInput : PanelInput
    {
        public PanelPasswordInput(Context context) : base(context)
        {
        }
        public PanelPasswordInput(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);

            if (null == m_EditInput)
            {
                m_EditInput = new PasswordEdit(context);
                m_EditInput.Tag = "tag";
                SetEditInput(context);
            }

        }

        public PasswordEdit EditComponent
        {
            // Direct cast of m_EditInput, so a non-PasswordEdit editor left by the base throws
            // InvalidCastException here.
            get { return (PasswordEdit)m_EditInput; }
        }
    }
}
