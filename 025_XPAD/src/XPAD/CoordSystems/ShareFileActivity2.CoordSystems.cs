namespace XPAD.ImportExport
{
    public partial class ShareFileActivity2
    {
        // The share's extras that the coordinate systems screen passes (whether the cloud is
        // offered, the collaborative recipient) and reads back from the result (the cloud service).
        public const string EXTRA_SHARE_FILE_SHOW_CLOUD = "_showCloud";
        public const string EXTRA_SHARE_FILE_DESTINATARY_XLIVINGID = "_destinataryXLivingID";
        public const string EXTRA_SHARE_FILE_CLOUD_SERVICE = "_cloudService";
    }
}
