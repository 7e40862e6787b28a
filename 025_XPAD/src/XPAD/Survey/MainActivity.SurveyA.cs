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
    }
}
