/*
 * Three two-state image buttons built on SwitchButtonBase: an on/off switch, a left/right chooser
 * and an up/down chooser. Each InitControl runs the base setup first and then loads only the
 * drawables that are still unset, picking the "_b" variants when the application style is
 * construction. It finally assigns m_Checked back to Checked. The direction classes map the
 * checked state onto named properties: checked means right or up, and unchecked means left or
 * down.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;

namespace MIRITIA.Components.UI
{
    public class SwitchButton : SwitchButtonBase
    {
        public SwitchButton(Context context)
            : base(context)
        {
            InitControl(context, null);
        }

        public SwitchButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            InitControl(context, attrs);
        }

        /// <summary>
        /// Each constructor calls this after the base constructor, passing null attrs from the
        /// code-only constructor.
        /// </summary>
        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);

            // The null check keeps any image the base setup already assigned, so only a missing
            // image gets the style-dependent default.
            if (m_ImageOn == null)
            {
                if (Core.Common.StyleManager.Application_Style == Core.ApplicationStyle.asConstruction)
                {
                    m_ImageOn = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_on_b);
                }
                else
                {
                    m_ImageOn = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_on);
                    // The disabled on-image is loaded only for the non-construction style; under
                    // the construction style it stays as the base setup left it.
                    m_ImageOnDisabled = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_on_disabled);
                }
            }

            if (m_ImageOff == null)
            {
                m_ImageOff = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_off);
            }

            // FitEnd aligns the image to the end of the view's bounds; of the three buttons, only
            // this switch sets a scale type here.
            SetScaleType(ImageView.ScaleType.FitEnd);
            // Assigning the stored field back through the property runs the Checked setter after
            // the images above have been loaded.
            Checked = m_Checked;
        }

        public Drawable Switch_ImageON { get { return m_ImageOn; } }
        public Drawable Switch_ImageOFF { get { return m_ImageOff; } }
    }

    public class LeftRightDirectionButton : SwitchButtonBase
    {
        public LeftRightDirectionButton(Context context)
            : base(context)
        {
            InitControl(context, null);
        }

        public LeftRightDirectionButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            InitControl(context, attrs);
        }

        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);

            if (m_ImageOn == null)
            {
                if (Core.Common.StyleManager.Application_Style == Core.ApplicationStyle.asConstruction)
                {
                    m_ImageOn = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_rightdir_b);
                }
                else
                {
                    m_ImageOn = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_rightdir);
                }
            }

            if (m_ImageOff == null)
            {
                if (Core.Common.StyleManager.Application_Style == Core.ApplicationStyle.asConstruction)
                {
                    m_ImageOff = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_leftdir_b);
                }
                else
                {
                    m_ImageOff = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_leftdir);
                }
            }

            Checked = m_Checked;
        }

        /// <summary>
        /// The checked (on) image stands for right, and the unchecked (off) image stands for left.
        /// </summary>
        public Drawable Switch_ImageRight { get { return m_ImageOn; } }
        public Drawable Switch_ImageLeft { get { return m_ImageOff; } }

        public bool RightDirection
        {
            get
            {
                return Checked;
            }
            set
            {
                // The guard skips the Checked setter when the direction is already set, so writing
                // the same value again does nothing.
                if (Checked != value)
                {
                    Checked = value;
                }
            }
        }

        public bool LeftDirection
        {
            get
            {
                return !Checked;
            }
            set
            {
                // LeftDirection is the inverse of Checked. With Checked true, setting
                // LeftDirection to true passes the guard and sets Checked to false; setting it to
                // false fails the guard and leaves Checked true.
                if (Checked == value)
                {
                    Checked = !value;
                }
            }
        }
    }

    public class UpDowntDirectionButton : SwitchButtonBase
    {
        public UpDowntDirectionButton(Context context)
            : base(context)
        {
            InitControl(context, null);
        }

        public UpDowntDirectionButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            InitControl(context, attrs);
        }

        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            base.InitControl(context, attrs);

            if (m_ImageOn == null)
            {
                if (Core.Common.StyleManager.Application_Style == Core.ApplicationStyle.asConstruction)
                {
                    m_ImageOn = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_updir_b);
                }
                else
                {
                    m_ImageOn = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_updir);
                }
            }

            if (m_ImageOff == null)
            {
                if (Core.Common.StyleManager.Application_Style == Core.ApplicationStyle.asConstruction)
                {
                    m_ImageOff = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_downdir_b);
                }
                else
                {
                    m_ImageOff = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_downdir);
                }
            }
            Checked = m_Checked;
        }

        /// <summary>
        /// As with the left/right button, the on image means up and the off image means down.
        /// </summary>
        public Drawable Switch_ImageUp { get { return m_ImageOn; } }
        public Drawable Switch_ImageDown { get { return m_ImageOff; } }

        public bool UpDirection
        {
            get
            {
                return Checked;
            }
            set
            {
                if (Checked != value)
                {
                    Checked = value;
                }
            }
        }

        public bool DownDirection
        {
            get
            {
                return !Checked;
            }
            set
            {
                // This follows the same inverse rule as LeftDirection: setting DownDirection to
                // true turns Checked off only when it is currently on.
                if (Checked == value)
                {
                    Checked = !value;
                }
            }
        }
    }
}
