namespace Surveying
{
    public partial class EntityCollection
    {
        /// <summary>
        /// Drops a deleted echo-sounder line from the drawing data, so the drawing and the map stop
        /// drawing its soundings. False when the line was not there.
        /// </summary>
        public bool RemoveESounderDepthImageFromQuickSurfaces(XPAD.Survey.ESounderLine line)
        {
            return Remove(line);
        }
    }
}
