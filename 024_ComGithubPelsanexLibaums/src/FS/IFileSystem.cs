using Android.Runtime;

namespace Com.Github.Pelsanex.Libaums.FS {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='FileSystem']"
	[Register ("com/github/pelsanex/libaums/fs/FileSystem", "", "Com.Github.Pelsanex.Libaums.FS.IFileSystemInvoker")]
	public partial interface IFileSystem : global::Android.Runtime.IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='FileSystem']/method[@name='getCapacity' and count(parameter)=0]"
		long Capacity {
			// Capacity, free and occupied space are bound with signature ()J, a Java long, so the
			// values map to C# long and sizes beyond 2^31 bytes do not overflow.
			[Register ("getCapacity", "()J", "GetGetCapacityHandler:Com.Github.Pelsanex.Libaums.FS.IFileSystemInvoker, USBStorage")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='FileSystem']/method[@name='getChunkSize' and count(parameter)=0]"
		int ChunkSize {
			// Bound to getChunkSize with signature ()I, so the chunk size arrives as a 32-bit int
			// while the capacity and space figures beside it are 64-bit longs.
			[Register ("getChunkSize", "()I", "GetGetChunkSizeHandler:Com.Github.Pelsanex.Libaums.FS.IFileSystemInvoker, USBStorage")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='FileSystem']/method[@name='getFreeSpace' and count(parameter)=0]"
		long FreeSpace {
			// The string after the comma names the invoker handler "GetGetFreeSpaceHandler" in the
			// USBStorage assembly; that handler must exist under exactly this name or the binding
			// fails when a Java subclass is registered.
			[Register ("getFreeSpace", "()J", "GetGetFreeSpaceHandler:Com.Github.Pelsanex.Libaums.FS.IFileSystemInvoker, USBStorage")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='FileSystem']/method[@name='getOccupiedSpace' and count(parameter)=0]"
		long OccupiedSpace {
			[Register ("getOccupiedSpace", "()J", "GetGetOccupiedSpaceHandler:Com.Github.Pelsanex.Libaums.FS.IFileSystemInvoker, USBStorage")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='FileSystem']/method[@name='getRootDirectory' and count(parameter)=0]"
		global::Com.Github.Pelsanex.Libaums.FS.IUsbFile RootDirectory {
			// The root directory comes back through the UsbFile type, so it is reached by the same
			// IUsbFile members used for every other entry in the tree.
			[Register ("getRootDirectory", "()Lcom/github/pelsanex/libaums/fs/UsbFile;", "GetGetRootDirectoryHandler:Com.Github.Pelsanex.Libaums.FS.IFileSystemInvoker, USBStorage")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='FileSystem']/method[@name='getVolumeLabel' and count(parameter)=0]"
		string VolumeLabel {
			// Signature ()Ljava/lang/String; returns a Java String that is marshalled to a C#
			// string.
			[Register ("getVolumeLabel", "()Ljava/lang/String;", "GetGetVolumeLabelHandler:Com.Github.Pelsanex.Libaums.FS.IFileSystemInvoker, USBStorage")]
			get;
		}

	}
}
