/*
 * Holds the numeric record-type codes that the exporters compare with each measurement-book
 * entry's method; 302, 303 and 306 select their GPS, distance-distance and TPS branches.
 */
using Android.Widget;
using MIRITIA.Core;
using Android.Content;
using System.Resources;
using Android.App;

namespace MIRITIA.ImportExport
{
    class ImportExport
    {
        public const short RECTYPE_FBMEASUREGPS = 302;
        public const short RECTYPE_FBMEASUREGPS_DISTDIST = 303;
        public const short RECTYPE_FBMEASUREGPS_ALIGNOFF = 304;
        public const short RECTYPE_FBNOTE = 305;
        public const short RECTYPE_FBMEASURETPS = 306;
        public const short RECTYPE_FBMEASUREMONITORTPS = 309;
        public const short RECTYPE_FBTPSSETUP = 312;
    }
}
