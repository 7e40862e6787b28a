namespace XPAD
{
    public partial class PicPoint
    {
        /// <summary>
        /// The entries of Frustum (the camera frustum that the photogrammetry library's
        /// CameraFrustum gives): the view direction's X, Y and Z terms, then the aperture angle.
        /// </summary>
        public enum FrustumMatrix
        {
            HorDir,
            VertDir,
            Width,
            FocalLength,
        }
    }
}
