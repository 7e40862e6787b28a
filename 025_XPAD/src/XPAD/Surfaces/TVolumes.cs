
namespace XPAD.Surfaces
{
    /// <summary>
    /// Class managing the document volumes
    /// </summary>
    public class TVolumes : Document.SubDocuments
    {
        public TVolumes(Surveying.CommandLineInvoker doc) : base(doc)
        {
        }

        /// <summary>
        /// On efface les triangles des volumes
        /// </summary>
        public void ClearVolumesTriangles()
        {
            // Clears every volume's triangles in place, so they must be rebuilt before volumes are
            // used again.
            for (int i = 0; i < this.Count; i++)
            {
                TVolume v = (TVolume)this[i];
                v.ClearVolumeTriangles();
            }
        }
    }
}
