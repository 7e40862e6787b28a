namespace XPAD.Survey
{
    public partial class RemotePointActivity
    {
        /// <summary>The names of the positions of the screen's labels in the strings it loads from the language file.</summary>
        private static class KeyLabels
        {
            public const int KeyPicPointsCount = 0;
            public const int KeyRemotePoint = 1;
            public const int KeyScanPic = 2;
            public const int KeyLocateOrientate = 3;
            public const int KeyRemotePointMeasurement = 4;
            public const int KeyPointAlreadyExists = 5;
            public const int KeyOverwriteQuestion = 6;
            public const int KeyBorrarPuntoIntentadoYaExisteSingularAPI = 7;
            public const int KeyCalculating = 8;
            public const int KeySaving = 9;
        }

        /// <summary>The positions of the screen's messages in the same strings.</summary>
        private enum msgIdx
        {
            RefPointPositionTooClose = 10,
            MsgFile = 11,
            MsgCameraCalibFile = 12,
        }
    }
}
