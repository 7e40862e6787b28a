/*
 * Distance input panel paired with an up/down direction button. After base setup, when no editor
 * exists yet, a DistanceEdit becomes the editor and an UpDowntDirectionButton is added to
 * m_panel_root. The button's width and weight come from the buttondirectionwidth and
 * buttondirectionweight attributes of the PanelInput styleable. If the base already supplied an
 * editor, no button is created and UpDownButton stays null.
 */
using System.Text;
using Android.Util;
using Android.Content.Res;
using Android.Widget;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.App;
using Android.OS;
using Android.Views;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using TalnoNo;

namespace MIRITIA.Components.UI
{
    public class PanelUpDownDirectionInput : PanelInput
    {
        UpDowntDirectionButton btnUpDown;

        public PanelUpDownDirectionInput(Context context) : base(context)
        {
        }
        public PanelUpDownDirectionInput(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);

            if (null == m_EditInput)
            {
                m_EditInput = new DistanceEdit(context);
                m_EditInput.Tag = "tag";
                SetEditInput(context);

                // Defaults used when no attribute set is given: an empty width, which yields 0 px,
                // and a weight of 0.
                float iDown_Up_weight = 0f;
                string iWidth_b = "";
                int iWidth_down_up_control = 0;

                Android.Content.Res.TypedArray a;

                if ((attrs != null))
                {
                    a = context.ObtainStyledAttributes(attrs, Resource.Styleable.PanelInput);
                    iWidth_b = a.GetString(Resource.Styleable.PanelInput_buttondirectionwidth);
                    iDown_Up_weight = a.GetFloat(Resource.Styleable.PanelInput_buttondirectionweight, 0);
                    a.Recycle();
                }

                btnUpDown = new UpDowntDirectionButton(context);
                if (iWidth_b != "")
                {
                    iWidth_down_up_control = DimensionConverter.stringToDimensionPixelSize(iWidth_b, this.Resources.DisplayMetrics);
                }

                LinearLayout.LayoutParams nStatusbarlayout;
                if (m_layouttype == PanelInputLayout.horizontal)
                {
                    // In horizontal layout the button is sized by buttondirectionwidth; without it
                    // the width is 0 px and only a weight can give it room.
                    nStatusbarlayout = new LinearLayout.LayoutParams(iWidth_down_up_control, ViewGroup.LayoutParams.WrapContent);
                }
                else
                {
                    nStatusbarlayout = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                }
                // The applied weight is buttondirectionweight, but it is set only when the edit's
                // own weight is nonzero.
                if (m_EditWeight != 0)
                {
                    nStatusbarlayout.Weight = iDown_Up_weight;
                }
                // A 4 px left margin, in raw pixels, separating the button from whatever precedes
                // it in the panel.
                nStatusbarlayout.SetMargins(4, 0, 0, 0);
                btnUpDown.LayoutParameters = nStatusbarlayout;
                m_panel_root.AddView(btnUpDown);
            }

        }

        public DistanceEdit EditComponent
        {
            get { return (DistanceEdit)m_EditInput; }
        }
        public UpDowntDirectionButton UpDownButton
        {
            get { return btnUpDown; }
        }
    }
}
