namespace XPAD.Catasto
{
    /// <summary>
    /// The archive a province's data belongs to. MISURE (the measured distances, *.misx, column
    /// DATA_UPDATE_MIS) is also named Misurate; TRACCIATI (the fiducial points, *.tafx, column
    /// DATA_UPDATE_TAF) is also named Fiduciali. DBProvince reads every value but MISURE as
    /// TRACCIATI, so Comune (the municipal archive) uses the fiducial points' date.
    /// </summary>
    public enum ProvinceArchType : short
    {
        MISURE = 0,
        TRACCIATI = 1,
        Comune = 2,
        Misurate = MISURE,
        Fiduciali = TRACCIATI,
    }

    /// <summary>What ProvinceActivity is opened for: downloading (or deleting) archives, or picking a province.</summary>
    public enum ProvinceActivityMode : short
    {
        Download = 0,
        Select = 1,
    }

    /// <summary>How the measured distances are checked (MisurateActivity.PARAM_TYPECALC).</summary>
    public enum TypePFCalc
    {
        Auto = 0,
        Sezioni = 1,
        dbRilievo = 2,
    }

    /// <summary>
    /// The fiducial points search in use on FiducialiActivity; the map plots the loaded items only
    /// for Normale. FIDUCIALE_DISTANCE (also named PF_LIST) lists the points round the receiver's
    /// position with their distance and direction.
    /// </summary>
    public enum TypeSearchPF
    {
        Normale = 0,
        FIDUCIALE_DISTANCE = 1,
    }

    /// <summary>The texts of the fiducial points list, by their place in the language form "LanguageKeys" (CatastoUtils.TranslateString).</summary>
    public enum LanguageKeys
    {
        GoToNearestPFAllUF = 0,
        EmptyListPFFiduciali = 1,
        GotoPF = 2,
        DeletePF = 3,
        Err_Error_CAP = 4,
        AreYouSureYouWantToDeleteThePF = 5,
    }
}
