namespace XPAD
{
    public abstract partial class FieldbookBase
    {
        /// <summary>
        /// The field book entries' types that the field book page tells apart (EntityType): a total
        /// station measure (FieldbookMeasureTPS's), a picture point (FieldbookMeasurePicPoint's 1) and
        /// a virtual point, a type no entry reports.
        /// </summary>
        public const int JOB_TOTAL_POINT = FieldbookMeasure.FieldbookMeasure_TPS;
        public const int JOB_TOTAL_POINT_MEASURED_PIC = 1;
        public const int JOB_TOTAL_POINT_VIRTUALPOINT = 2;

        /// <summary>
        /// The actions of an entry's menu on the field book page, numbered as its handler
        /// (OnPopUpMenuItemClick) takes them after the edit action's 47: delete 48, recover or
        /// delete (SaveItemAt) 49, the echo view 50, the remote pick 51 and the photo alignment 52.
        /// </summary>
        public const int JOB_POINT_DELETE = 48;
        public const int JOB_POINT_RECOVER = 49;
        public const int JOB_POINT_INFO = 50;
        public const int JOB_POINT_ZOOM = 51;
        public const int JOB_POINT_MOVE = 52;
    }
}
