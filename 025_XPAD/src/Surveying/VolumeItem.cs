/*
 * Holds one report row: a title, a subtitle, a priority number and two display flags. Every
 * constructor passes its values to Initialize. Any value the caller leaves out is read from
 * ResourceIds, and a nonzero int from there counts as true for a flag.
 */
namespace Surveying
{
    internal class VolumeItem : Java.Lang.Object
    {
        public string Title;
        public string Subtitle;
        public int Priority;
        public bool IsRightAligned;
        public bool IsHighlighted;

        public VolumeItem()
        {
            // The parameterless form starts with an empty title and subtitle. The alignment,
            // priority and highlight defaults each come from their own ResourceIds lookup.
            Initialize("", ResourceIds.GetInt(279733) != 0, "", ResourceIds.GetInt(279737), ResourceIds.GetInt(279741) != 0);
        }

        public VolumeItem(string title, bool isRightAligned, string subtitle, int priority, bool isHighlighted)
        {
            Initialize(title, isRightAligned, subtitle, priority, isHighlighted);
        }

        public VolumeItem(string title, bool isRightAligned, string subtitle)
        {
            Initialize(title, isRightAligned, subtitle, ResourceIds.GetInt(279745), ResourceIds.GetInt(279749) != 0);
        }

        public VolumeItem(string title, bool isRightAligned, string subtitle, bool isHighlighted)
        {
            Initialize(title, isRightAligned, subtitle, ResourceIds.GetInt(279753), isHighlighted);
        }

        private void Initialize(string title, bool isRightAligned, string subtitle, int priority, bool isHighlighted)
        {
            Title = title;
            IsRightAligned = isRightAligned;
            Subtitle = subtitle;
            Priority = priority;
            IsHighlighted = isHighlighted;
        }
    }
}
