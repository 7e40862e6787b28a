/*
 * Slope input panel: after base setup it always creates an UpDownSlopeEdit as the editor, tags it
 * and passes it to SetEditInput, replacing any editor the base assigned.
 */
using Android.Util;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Content.Res;
using Android.Text;

namespace MIRITIA.Components.UI
{
    public class PanelUpDownSlopeInput : PanelInput
    {

        public PanelUpDownSlopeInput(Context context) : base(context)
        {
        }
        public PanelUpDownSlopeInput(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);

            m_EditInput = new UpDownSlopeEdit(context);
            m_EditInput.Tag = "tag";
            SetEditInput(context);
        }

        public UpDownSlopeEdit EditComponent
        {
            // Cast of m_EditInput, which InitControl sets to an UpDownSlopeEdit.
            get { return (UpDownSlopeEdit)m_EditInput; }
        }
    }
}
