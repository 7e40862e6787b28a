namespace MIRITIA.GMaps
{
    /// <summary>
    /// Positions in OsmMapViewer.strList of the texts dlgCreateOfflineMap shows (see SetStrings).
    /// </summary>
    public enum eString
    {
        Msg_Warning = 9,
        Msg_OfflineMapNameEmpty = 10,
        CreateOfflineMap = 18,
        CreateOfflineMap_Param = 20,
        CreateOfflineMap_Name = 21,
        CreateOfflineMap_ZoomMin = 22,
        CreateOfflineMap_ZoomMax = 23,
        CreateOfflineMap_TileCount = 24,
        CreateOfflineMap_WMS = 25,
        Msg_OfflineMapZommRange = 26,
        CreateOfflineMap_ExistOverwrite = 27,
        CreateOfflineMap_ExistOverwiteQuestion = 28,
        // The texts hold one message title, at Msg_Warning; questions take it too.
        Msg_Information = Msg_Warning,
    }

    /// <summary>
    /// Kind of a message, added to its title's position: every kind takes the one title there is.
    /// </summary>
    public enum eMsgTitle
    {
        eMT_Warning = 0,
        eMT_Question = 0,
    }
}
