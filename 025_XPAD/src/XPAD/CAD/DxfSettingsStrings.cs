namespace XPAD.CAD
{
    /// <summary>
    /// The captions of the CAD settings pages' switches: entries of the settings screen's form in
    /// the language file (Strings), after the entries the screen itself reads (0 to 16).
    /// </summary>
    public enum DxfCADType
    {
        ThreeD = 17,
        WithFileHelper = 18,
        MixPointStationsInsideBlock = 19,
        UseApproximatedThetaLieboDist = 20,
        MonoColor = 21,
        StylusSizeMM = 22,
        AddOnlyPointsInPoliline = 23
    }

    /// <inheritdoc cref="DxfCADType"/>
    public enum DxfPointsType
    {
        SingleCodesPoints = 24,
        MultipleCodePoints = 25,
        PointTextHide = 26,
        DuplicateNumberPoints = 27,
        DuplicateCoodPointsLayer = 28
    }
}
