namespace XPAD.Survey
{
    public partial class ParcelActivity
    {
        /// <summary>The positions of the parcel screen's texts in the strings it loads from the language file (CellLabels).</summary>
        internal enum Strings
        {
            ABAR_PARCEL_TITLE = 0,
            FRM_PARCEL_LBL_NAME = 1,
            FRM_PARCEL_LBL_AREA = 2,
            FRM_PARCEL_LBL_PERIMETER = 3,
            FRM_PARCEL_LBL_LATOV = 4,
            FRM_PARCEL_CBO_COL_READ = 5,
            FRM_PARCEL_CBO_COL_YELLOW = 6,
            FRM_PARCEL_CBO_TYPE_USER = 7,
            FRM_PARCEL_CBO_TYPE_VIGN = 8,
            FRM_PARCEL_CBO_TYPE_COR = 9,
            FRM_PARCEL_ERR = 10,
        }
    }
}
