/*
 * Extends ToolBar with a title label. InitControl inflates the titlebar layout into the bar itself
 * and keeps the lbTitle TextView it contains, and Title reads and writes that label's text.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace MIRITIA.Components.UI
{
    public class TitleBar : ToolBar
    {
        private TextView m_Title;

        public TitleBar(Context context) : base(context) { InitControl(context); }
        public TitleBar(Context context, IAttributeSet attrs) : base(context, attrs) { InitControl(context); }

        public override void InitControl(Context context)
        {
            base.InitControl(context);

            LayoutInflater inflater = LayoutInflater.From(context);
            inflater.Inflate(TalnoNo.Resource.Layout.titlebar, this);

            m_Title = FindViewById<TextView>(TalnoNo.Resource.Id.lbTitle);
        }

        public string Title
        {
            get
            {
                // If the label was not found, reads return an empty string and writes are dropped.
                if (m_Title != null)
                {
                    return m_Title.Text;
                }
                return "";
            }
            set
            {
                if (m_Title != null)
                {
                    m_Title.Text = value;
                }
            }
        }

        /// <summary>
        /// Makes the label fill the bar and centres its text vertically; it expects InitControl to
        /// have already set m_Title.
        /// </summary>
        public void UpdateLayout()
        {
            LinearLayout.LayoutParams titleBarLayoutParams = new LinearLayout.LayoutParams(
                    LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);

            m_Title.LayoutParameters = titleBarLayoutParams;
            m_Title.Gravity = GravityFlags.CenterVertical;
        }
    }
}
