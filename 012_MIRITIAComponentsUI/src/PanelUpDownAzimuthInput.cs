/*
 * A PanelInput whose InitControl override, after the base setup, places an UpDownAzimuthEdit in
 * the inherited m_EditInput field and hands it to SetEditInput; EditComponent returns that same
 * object typed.
 */
using Android.Content;
using Android.Util;

namespace MIRITIA.Components.UI
{
    public class PanelUpDownAzimuthInput : PanelInput
    {
        public PanelUpDownAzimuthInput(Context context) : base(context)
        {

        }
        public PanelUpDownAzimuthInput(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {

        }

        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);

            m_EditInput = new UpDownAzimuthEdit(context);

            m_EditInput.Tag = "tag";
            SetEditInput(context);
        }

        public UpDownAzimuthEdit EditComponent
        {
            get
            {
                // The cast succeeds only while m_EditInput still holds an UpDownAzimuthEdit; a
                // null field yields null, and any other type throws InvalidCastException.
                return (UpDownAzimuthEdit)m_EditInput;
            }
        }
    }
}
