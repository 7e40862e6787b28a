/*
 * Holds one row of the sites list. A row is either a site folder, with its directory and stored
 * GPS position, or a message row with two text lines. It derives from Java.Lang.Object, so it can
 * be passed to Android APIs that take Java objects.
 */
using System.IO;
using MIRITIA.Core;
using XPAD.Document;

namespace Surveying
{
    internal class SiteEntry : Java.Lang.Object
    {
        public GPSPosition Position;

        public SiteEntry()
        {
            Info = null;
            Type = DirectoryDataType.Folder;
        }

        public SiteEntry(DirectoryDataType type, DirectoryInfo info, GPSPosition position)
        {
            Type = type;
            Info = info;
            Position = position;
        }

        /// <summary>
        /// Message rows leave Info unset, so callers must check Type before they read Info.
        /// </summary>
        public SiteEntry(DirectoryDataType type, string message1, string message2)
        {
            Type = type;
            Message1 = message1;
            Message2 = message2;
        }

        public DirectoryDataType Type { get; set; }

        public DirectoryInfo Info { get; set; }

        public string Message1 { get; set; }

        public string Message2 { get; set; }
    }
}
