// Stand-in for the Android platform: java.util.zip.ZipOutputStream and ZipEntry over
// System.IO.Compression (a real zip archive is written).
using System.IO;
using System.IO.Compression;

namespace Java.Util.Zip
{
    public partial class ZipEntry : Java.Lang.Object
    {
        public ZipEntry(string name) { Name = name; }
        public string Name { get; }
    }

    public partial class ZipOutputStream : Java.IO.OutputStream
    {
        readonly ZipArchive archive;
        Stream entry;

        public ZipOutputStream(Stream output) { archive = new ZipArchive(output, ZipArchiveMode.Create); }

        public void PutNextEntry(ZipEntry e)
        {
            CloseEntry();
            entry = archive.CreateEntry(e.Name).Open();
        }

        public void CloseEntry()
        {
            entry?.Dispose();
            entry = null;
        }

        /// <summary>
        /// Writing before PutNextEntry throws NullReferenceException here, where Java throws
        /// ZipException.
        /// </summary>
        public override void Write(int b) => entry.WriteByte((byte)b);
        public override void Write(byte[] b, int off, int len) => entry.Write(b, off, len);
        public override void Close()
        {
            CloseEntry();
            archive.Dispose();
        }
    }
}
