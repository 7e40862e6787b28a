/*
 * Builds the widget's view from its list of quick actions. CreateContentView makes one clickable
 * vertical cell per action, with the icon over an optional title, inside a track laid out in a row
 * or a column. A tap on a cell is sent to DoQuickActionClick with that action's position in
 * m_QuickActions. The layout choices are fixed when the bar is constructed.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// QuickActionWidget that lays its actions out in a row (or a column when vertical), each an
    /// icon with its title under it when titles are shown.
    /// </summary>
    public class QuickActionBar : QuickActionWidget
    {
        private readonly bool m_Vertical;
        private readonly bool m_ShowTitles;

        /// <summary>
        /// The default is a horizontal bar with titles shown.
        /// </summary>
        public QuickActionBar(Context context) : this(context, false, true)
        {
        }

        public QuickActionBar(Context context, bool vertical, bool showTitles) : base(context)
        {
            m_Vertical = vertical;
            m_ShowTitles = showTitles;
        }

        protected override View CreateContentView()
        {
            LinearLayout track = new LinearLayout(m_Context);
            // The vertical flag changes only how the cells follow one another; each cell always
            // stacks its icon over its title.
            track.Orientation = m_Vertical ? Orientation.Vertical : Orientation.Horizontal;
            for (int i = 0; i < m_QuickActions.Count; i++)
            {
                QuickAction action = m_QuickActions[i];
                LinearLayout item = new LinearLayout(m_Context);
                item.Orientation = Orientation.Vertical;
                item.Clickable = true;
                ImageView icon = new ImageView(m_Context);
                icon.SetImageDrawable(action.Icon);
                item.AddView(icon);
                if (m_ShowTitles)
                {
                    TextView title = new TextView(m_Context);
                    title.Text = action.Title;
                    item.AddView(title);
                }
                // The copy gives each handler its own position; the for-loop variable i is a
                // single shared variable, so a lambda capturing it would see its final value,
                // m_QuickActions.Count, on every tap.
                int position = i;
                item.Click += (s, e) => DoQuickActionClick(position);
                track.AddView(item);
            }
            return track;
        }
    }
}
