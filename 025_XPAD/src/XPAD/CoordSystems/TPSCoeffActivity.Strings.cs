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

    // The decimals the general page shows the scale factor and the coefficient with, and the
    // page the scale factor is edited on (the procedure page).
    internal static class CorrTpsCoeff
    {
        internal const int ScaleDecdigits = 8, CorrCoeffDecDigit = 8;
    }

    internal static class TPSCoeffActivity_Pager
    {
        internal const int GRID_SCALE_PAGE = TPSCoeffActivity.PAGE_HEADER;
    }

    public partial class TPSCoeffActivity
    {
        // The screen's language form (its class name), and its pages: the data page first, the
        // page that back returns from (to the data page) second.
        internal const string APP_NAME_TPSCOEFF = "TPSCoeffActivity";
        internal const int PAGE_DATA = 0, PAGE_HEADER = 1;

        internal enum TPSParamIndexes
        {
            TPSName = 20,
            TopoPoint = 21,
            ScaleFactor = 22,
        }
    }
}
