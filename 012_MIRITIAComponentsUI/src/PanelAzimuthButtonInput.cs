/*
 * A PanelInput whose InitControl override, after the base setup, places an AzimuthEditButton in
 * the inherited m_EditInput field and hands it to SetEditInput; EditComponent returns that same
 * object typed.
 */
using Android.Content;
using Android.Util;

namespace MIRITIA.Components.UI
{
    public class PanelAzimuthButtonInput : PanelInput
    {
        public PanelAzimuthButtonInput(Context context) : base(context)
        {

        }
        public PanelAzimuthButtonInput(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {

        }

        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);

            m_EditInput = new AzimuthEditButton(context);

            m_EditInput.Tag = "tag";
            SetEditInput(context);
        }

        public AzimuthEditButton EditComponent
        {
            get
            {
                // The cast succeeds only while m_EditInput still holds an AzimuthEditButton; a
                // null field yields null, and any other type throws InvalidCastException.
                return (AzimuthEditButton)m_EditInput;
            }
        }
    }
}
