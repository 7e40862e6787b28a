using System;

namespace MIRITIA.GMaps.WMS
{
    /// <summary>
    /// A WMS layer: its server's Url (for an offline layer, the path of its archive), the layer,
    /// the projection (CRS) asked for, the server's user and password, and whether it is shown.
    /// </summary>
    public class TWMSMap_Server
    {
        public String Name;
        public String Url;
        public String User;
        public String Password;
        public String LayerName;
        public bool Visible;
        public String CRS;

        public TWMSMap_Server(string name, string url, string user, string password, string layer, bool visible, string crs)
        {
            Name = name;
            Url = url;
            User = user;
            Password = password;
            LayerName = layer;
            Visible = visible;
            CRS = crs;
        }
    }
}
