/*
 * Describes a photographed point: its name, id, local and GPS positions, and a Frustum array. It
 * builds the photo's file path under the document's session folder and computes a point-of-view
 * position by offsetting the point with scaled Frustum entries. Both constructors set the same
 * defaults; the IntPtr one is used when a Java handle is wrapped.
 */
namespace XPAD
{
    using System;
    using Android.Runtime;
    using System.IO;
    using Java.Interop;
    using Surveying;

    public partial class PicPoint : Java.Lang.Object
    {
        public String PointName;
        public UInt32 PointID;
        public MIRITIA.Core.XYZPoint PointPos;
        public MIRITIA.Core.GPSPosition PointGPSPos;
        public Boolean FrustumCalculate;
        /// <summary>
        /// The array length comes from ResourceIds, and PointPOV indexes it with resource-supplied
        /// indices.
        /// </summary>
        public Double[] Frustum = new Double[ResourceIds.GetInt(117802)];

        public PicPoint()
        {
            PointName = ""; PointPos.Reset(); PointGPSPos.Reset(); FrustumCalculate = ResourceIds.GetInt(117798) != 0;
        }

        public PicPoint(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
            PointName = ""; PointPos.Reset(); PointGPSPos.Reset(); FrustumCalculate = ResourceIds.GetInt(117798) != 0;
        }

        public String GetPhotoUrl(CommandLineInvoker document, String sSessionName)
        {
            String puriDir = Path.Combine(document.SessionPathUrl, sSessionName);
            // Replaces one character in the name so it can be used in a file name. The result is
            // sessionPath/sSessionName/name plus a string-table suffix.
            String sname = PointName.Replace((char)ResourceIds.GetInt(117806), (char)ResourceIds.GetInt(117810));
            return Path.Combine(puriDir, sname + StringTable.GetString2(5664));
        }

        /// <summary>
        /// Each call returns a new point: every coordinate is the matching PointPos coordinate plus
        /// a resource scale times one Frustum entry. Z.IsValue comes from a resource value, not
        /// from PointPos.
        /// </summary>
        public MIRITIA.Core.XYZPoint PointPOV
        {
            get
            {
                MIRITIA.Core.XYZPoint xyzresult;
                xyzresult = new MIRITIA.Core.XYZPoint();
                xyzresult.X = PointPos.X + ResourceIds.GetDouble(117814) * Frustum[ResourceIds.GetInt(117822)];
                xyzresult.Y = PointPos.Y + ResourceIds.GetDouble(117826) * Frustum[ResourceIds.GetInt(117834)];
                xyzresult.Z.Value = PointPos.Z.Value + ResourceIds.GetDouble(117838) * Frustum[ResourceIds.GetInt(117846)];
                xyzresult.Z.IsValue = ResourceIds.GetInt(117850) != 0;
                return xyzresult;
            }
        }
    }
}
