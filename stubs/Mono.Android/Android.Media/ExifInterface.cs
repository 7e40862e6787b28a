// Stand-in for the Android platform: ExifInterface, reading the tags of a JPEG's EXIF block (IFD0's
// short and long values, e.g. the orientation).
using System;
using System.Collections.Generic;

namespace Android.Media
{
    public partial class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        public const string TagImageWidth = "ImageWidth";
        public const string TagImageLength = "ImageLength";
        public const int OrientationUndefined = 0, OrientationNormal = 1, OrientationRotate180 = 3, OrientationRotate90 = 6, OrientationRotate270 = 8;
        static readonly Dictionary<int, string> names = new Dictionary<int, string> { { 0x0112, TagOrientation }, { 0x0100, TagImageWidth }, { 0x0101, TagImageLength } };
        readonly Dictionary<string, string> tags = new Dictionary<string, string>();

        public ExifInterface(string filename)
        {
            // A null name also ends here as IOException; Android throws NullPointerException for
            // it.
            if (!System.IO.File.Exists(filename)) throw new Java.IO.IOException(filename);
            // Only the orientation, width and length in a JPEG's IFD0 are read, while Android
            // parses many more tags and image formats. A truncated block keeps whatever tags were
            // read before its end.
            try { Read(System.IO.File.ReadAllBytes(filename)); } catch (IndexOutOfRangeException) { }
        }

        void Read(byte[] b)
        {
            if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8) return;
            int p = 2;
            while (p + 4 <= b.Length && b[p] == 0xFF)
            {
                int marker = b[p + 1], len = (b[p + 2] << 8) | b[p + 3];
                if (marker == 0xE1 && b[p + 4] == 'E' && b[p + 5] == 'x' && b[p + 6] == 'i' && b[p + 7] == 'f') { Tiff(b, p + 10); return; }
                if (marker == 0xDA) return;
                p += 2 + len;
            }
        }

        void Tiff(byte[] b, int t)
        {
            bool le = b[t] == 'I';
            int U16(int o) => le ? b[t + o] | (b[t + o + 1] << 8) : (b[t + o] << 8) | b[t + o + 1];
            int U32(int o) => le ? U16(o) | (U16(o + 2) << 16) : (U16(o) << 16) | U16(o + 2);
            int ifd = U32(4), n = U16(ifd);
            for (int i = 0; i < n; i++)
            {
                int e = ifd + 2 + i * 12, tag = U16(e), type = U16(e + 2);
                if (!names.TryGetValue(tag, out var name)) continue;
                if (type == 3) tags[name] = U16(e + 8).ToString();
                else if (type == 4) tags[name] = U32(e + 8).ToString();
            }
        }

        public string GetAttribute(string tag) => tags.TryGetValue(tag, out var v) ? v : null;
        public int GetAttributeInt(string tag, int defaultValue) => int.TryParse(GetAttribute(tag), out var v) ? v : defaultValue;
    }
}
