namespace XPAD.Cogo
{
    /// <summary>The GPS inverse's bottom-bar buttons by the positions they are added at.</summary>
    public partial class COGO_InversaGPS
    {
        private enum SNButton { BtButton0 = 0, BtButton1, BtButton2, BtButton3, BtButton4, BtButton5 }

        /// <summary>The point the GPS survey measured last (ApplySelectedPoint), whose name the
        /// parameter page's point fields take after a measure.</summary>
        internal XPAD.Survey.TTopoPoint MeasureData;
    }
}
