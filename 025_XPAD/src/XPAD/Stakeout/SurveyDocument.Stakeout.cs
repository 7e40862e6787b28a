namespace XPAD.Survey
{
    public partial class SurveyDocument
    {
        /// <summary>
        /// Orients the station again on its backsight, at which the instrument is aimed: the
        /// correction becomes the backsight's direction less the horizontal angle read now, as the
        /// station setup computes it, and the setup is stored.
        /// </summary>
        public void ApplyCorrectionToStation()
        {
            MIRITIA.Instruments.TPS.TPSInstrument instrument = MainActivity.AppActivity.TpsInstrument;
            if (instrument == null || !instrument.CurrentHA.IsValue)
                return;
            OwnerDocument.TpsConfig.CorrectionAngle = OwnerDocument.TpsConfig.BSDirection - instrument.CurrentHA.Value;
            OwnerDocument.TpsConfig.Save(OwnerDocument.Database);
        }
    }
}
