namespace Surveying
{
    /// <summary>
    /// The RTCM 3.1 mount point state that MainActivity's RTCM check reads: a mount point is
    /// taken as defined once the coordinate system has received RTCM 3.1 transformation data from it.
    /// </summary>
    public partial class CoordinateLocalizer
    {
        public XPAD.AppPreferences.RTCM31MountPointStatus MountPoint
        {
            get
            {
                return ActiveCoordSystem.RTCM31Data ? XPAD.AppPreferences.RTCM31MountPointStatus.STDefined
                                                    : XPAD.AppPreferences.RTCM31MountPointStatus.STNoDefined;
            }
        }
    }
}
