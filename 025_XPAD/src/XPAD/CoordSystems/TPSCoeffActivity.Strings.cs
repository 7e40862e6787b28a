namespace XPAD.CoordSystems
{
    // Positions of the TPS coefficients screen's texts in its language form (LocalizedStrings),
    // under the three names its activity and its two pages use. The form's file holds none yet;
    // the numbers follow the order of the screen: the activity, the general page, the procedure
    // page.
    internal static class M
    {
        internal const int ATTENZIONE = 0, COEFFICIENTI_MODIFICATI = 1, NUOVO_CALCOLO_PUNTI = 2, PUNTI_DA_RICALCOLARE = 3,
            CONFERMA = 4, INTESTAZIONE = 5, GENERALE = 6, PROCEDURA = 7;
    }

    internal static class String_ID
    {
        internal const int str_jaDescriptionNotes = 8, str_CorrectCoordinateTPS = 9, str_AverageElevation = 10,
            str_UseScaleFactor = 11, str_ScaleFactor = 12, str_TpsCoeffCorr = 13, str_HelpTPSCoeffActivity_0 = 14,
            str_HelpTPSCoeffActivity_1 = 15, str_HelpTPSCoeffActivity_2 = 16, str_HelpTPSCoeffActivity_3 = 17,
            str_NoHasTargetSystem = 18, str_CorrectParameter = 19;
    }

    public partial class TPSCoeffActivity
    {
        internal enum TPSParamIndexes
        {
            TPSName = 20,
            TopoPoint = 21,
            ScaleFactor = 22,
        }
    }
}
