using System.Text;

namespace XPAD.MAP
{
    /// <summary>
    /// The change stamp of the job's map settings, which the stakeout screens keep on resume and
    /// compare to tell whether their map view must be set up again. No writer keeps it: each read
    /// compares the settings (online or offline map, WMS servers) with those seen at the previous
    /// read and steps the stamp when they differ, so it only grows.
    /// </summary>
    public partial class TMapsManager
    {
        private string seenSettings;
        private long changeStamp;

        public long ChangedTicks
        {
            get
            {
                string settings = DescribeSettings();
                if (settings != seenSettings)
                {
                    seenSettings = settings;
                    changeStamp++;
                }
                return changeStamp;
            }
        }
        public long UpdateTicks { get { return ChangedTicks; } }
        public long TimeStamp { get { return ChangedTicks; } }
        public long CurrentProject { get { return ChangedTicks; } }
        public int Version { get { return (int)ChangedTicks; } }

        private string DescribeSettings()
        {
            StringBuilder text = new StringBuilder();
            text.Append(OnlineMode).Append('|').Append((int)MapOnline).Append('|').Append(MapOnffline);
            foreach (System.Collections.Generic.List<TWMS> list in new[] { WMSOnlineList, WMSOfflineList })
            {
                text.Append('#');
                if (list != null)
                    foreach (TWMS wms in list)
                        text.Append('|').Append(wms.Name).Append(',').Append(wms.Url).Append(',').Append(wms.LayerName).Append(',').Append(wms.Visible);
            }
            return text.ToString();
        }
    }
}
