namespace XPAD
{
    public partial class MainActivity
    {
        /// <summary>
        /// The symbol that a point gets when its measure is edited without a code's style: the
        /// defaults of a new topographic point (symbol 0, size 0) in the layers' default colour.
        /// </summary>
        public PointSymbolDefaults TPointSymbol = new PointSymbolDefaults();

        public class PointSymbolDefaults
        {
            public int Default = 0;
            public short Color = Surveying.EntityLayer.DefaultColor;
            public float Size = 0f;
        }

        /// <summary>
        /// The survey mode in which a GPS measure is checked against the precision limits before it
        /// is taken: mode None, in which GPSSurvey asks the same HRMS/VRMS question.
        /// </summary>
        public static class App_Mode
        {
            public const XPAD.Survey.GPSSurveyMode Gnss = XPAD.Survey.GPSSurveyMode.None;
        }
    }
}
