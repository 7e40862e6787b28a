namespace MIRITIA.GMaps
{
    /// <summary>
    /// Positions in OsmMapViewer.strList of the texts dlgCreateOfflineMap and dlgWMSServer show (see SetStrings).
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
        // The WMS server dialog (dlgWMSServer).
        WMSServer_New = 3,
        WMSServer_Edit = 4,
        WMSServer_Param = 5,
        WMSServer_Name = 6,
        WMSServer_Url = 7,
        WMSServer_Layer = 8,
        Msg_WMSUrlEmpty = 11,
        Msg_WMSLayerEmpty = 12,
        WMSServer_User = 29,
        WMSServer_Password = 30,
        WMSServer_Projection = 33,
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
