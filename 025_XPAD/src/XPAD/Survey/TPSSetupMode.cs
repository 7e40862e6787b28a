/*
 * Lists the kinds of setup that a total-station setup record can carry. TPSSetup writes the value
 * as a short and casts it back on load, so each number is what saved jobs hold and must stay as it
 * is. A number that no member names still loads as a plain value.
 */
namespace XPAD.Document
{
    /// <summary>How a total-station setup was made (known point, free station, resection, ...), kept as a short in the job.</summary>
    public enum TPSSetupMode
    {
        /// <summary>
        /// Reset puts a setup back to None, so a new TPSSetup starts here.
        /// </summary>
        None = 0,
        FreeStation3D = 1,
        none = 2,
        tpsStandPoint = 3,
        FS = 4,
        eTPSMeasurement = 5,
        eTPSRecollection = 6,
        eTPSMultiTraverse = 7,
        eTPSREdit = 8,
        eTPSRMultiTraverse = 9,
        eTPSMultiTraverseTh = 10,
        FreeStationKnownPlane = 11,
        KnownZ = 12,
        FreeStation = 13,
        COrientation = 14,
        OrientationZero = 15,
        BackSightOrientationZero = 16,
        FreeStationKnownZ = 17,
        FreeStationKnownHeight = 18,
        Free = 19,
        Base = 20,
        Known = 21,
        NewPoint = 22,
        RawData = 23,
        tsmKnownPoint = 24,
        tsmKnownAzimuth = 25,
        tsmResection = 26,
        tsmLocalResection = 27,
        tsmHeightTransfer = 28,
        tsmMultiplePoints = 29,
        tsmQuickSetup = 30,
    }
}
