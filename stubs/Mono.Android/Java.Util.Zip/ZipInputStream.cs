// Stand-in for the Android platform: java.util.zip.ZipInputStream and ZipFile over
// System.IO.Compression (a real zip archive is read).
using System.IO;
using System.IO.Compression;

namespace Java.Util.Zip
{
    public partial class ZipEntry
    {
        public bool IsDirectory => Name.EndsWith("/");
    }

    public partial class ZipInputStream : Java.IO.InputStream
    {
        readonly ZipArchive archive;
        int next;
        Stream entry;

        public ZipInputStream(Stream input) { archive = new ZipArchive(input, ZipArchiveMode.Read); }

        /// <summary>The next entry of the archive, positioned at its data; null after the last.</summary>
        public ZipEntry NextEntry
        {
            get
            {
                CloseEntry();
                if (next >= archive.Entries.Count)
                    return null;
                ZipArchiveEntry e = archive.Entries[next++];
                entry = e.Open();
                // The entry carries only its name, so the size, time and CRC that Java reads from
                // the archive are not set.
                return new ZipEntry(e.FullName);
            }
        }

        public void CloseEntry()
        {
            entry?.Dispose();
            entry = null;
        }

        public override int Read() => entry == null ? -1 : entry.ReadByte();

        public override int Read(byte[] b, int off, int len)
        {
            if (entry == null)
                return -1;
            int n = entry.Read(b, off, len);
            return n == 0 && len > 0 ? -1 : n;
        }

        public override void Close()
        {
            CloseEntry();
            archive.Dispose();
        }
    }

    public partial class ZipFile : Java.Lang.Object
    {
        readonly ZipArchive archive;

        public ZipFile(string name) { archive = new ZipArchive(File.OpenRead(name), ZipArchiveMode.Read); }

        public int Size() => archive.Entries.Count;

        public void Close() => archive.Dispose();
    }
}
