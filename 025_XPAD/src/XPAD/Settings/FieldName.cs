namespace XPAD
{
    /// <summary>
    /// The positions of the scanner and XLive settings pages' texts in SettingsActivity's language
    /// form (SettingsActivity.Strings).
    /// </summary>
    public enum FieldName
    {
        CadNome,
        CadRicerca,
        SettingParametersRadius,
        ScanSettingPrefixScanCenterName,
        ScanSettingPrefixTargetCenterName,
        ScanSettingsControlPanel,
        SettingScanRadiusChanged,
        SettingScanRadiusChangedConfirm,
        SettingScanRadiusChangedInformation,
        SettingXLiveTopoPointTitle,
        SettingXLiveTopoPointExport,
        SettingXLiveTopoPointImport,
        SettingXLiveRoverPositionSend,
        SettingXLiveRoverPositionReceived,
        SettingXLiveCloudServiceTitle,
        SettingXLiveLocalCSVExport,
        SettingXLiveLocalCSVRelease,
        SettingXLiveCloudServiceSelect,
        SettingXLiveCloudNotSelected,
    }
}
