// Stand-in for the libaums Java class AbstractUsbFile, which the binding lacks: the base of the
// FAT32 files and directories.
using Java.Nio;

namespace Com.Github.Pelsanex.Libaums.FS
{
	/// <summary>
	/// Declares every member of IUsbFile as abstract over a Java.Lang.Object base, so a concrete
	/// file or directory class must supply all of them. It adds no fields and no logic of its own.
	/// Reads and writes take a long offset and a Java.Nio ByteBuffer.
	/// </summary>
	public abstract class AbstractUsbFile : Java.Lang.Object, IUsbFile
	{
		public abstract bool IsDirectory { get; }
		public abstract bool IsRoot { get; }
		public abstract long Length { get; set; }
		public abstract string Name { get; set; }
		public abstract IUsbFile Parent { get; }
		public abstract void Close ();
		public abstract IUsbFile CreateDirectory (string p0);
		public abstract IUsbFile CreateFile (string p0);
		public abstract long CreatedAt ();
		public abstract void Delete ();
		public abstract void Flush ();
		public abstract long LastAccessed ();
		public abstract long LastModified ();
		public abstract string [] List ();
		public abstract IUsbFile [] ListFiles ();
		public abstract void MoveTo (IUsbFile p0);
		public abstract void Read (long p0, ByteBuffer p1);
		public abstract IUsbFile Search (string p0);
		public abstract void Write (long p0, ByteBuffer p1);
	}
}
