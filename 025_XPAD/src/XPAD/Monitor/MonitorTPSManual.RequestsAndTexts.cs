using XPAD.TPS;

namespace XPAD
{
    public partial class MainActivity
    {
        /// <summary>Request code with which the hand-run monitor screen opens the target picker.</summary>
        public const int ACT_EDITDIST = 1;

        /// <summary>
        /// The pieces of the text the hand-run monitor screen shows while it waits for a hand aim:
        /// label, point, measure number and face. Nothing in the source gives their text: the
        /// separators are plain spaces, face 1 is named F1 and the cancel text is left empty.
        /// </summary>
        public static class ResultsFormFile
        {
            public const string FF_PARAM = " ";
            public const string FF_POINTID = " ";
            public const string FF_FACE1 = "F1";
            public const string FF_CANCELMEAS = "";
        }
    }
}

namespace XPAD.Monitor
{
    /// <summary>
    /// The reflector height request of the hand-run monitor screen: the request code of the
    /// screens it opens to set the target (robotic or mechanical setup, the height keyboard) and
    /// the extra that hands the current height to them.
    /// </summary>
    public static class TPSReflectorHeight
    {
        public const string PARAM_HEIGHT = TPSSelectTarget.PARAM_TARGETHEIGHT;
        public const int REQ_TARGET = 2;
    }
}
