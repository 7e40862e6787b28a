// Stand-in for the libaums Java classes FatFile and FatDirectory, which the binding lacks: a file
// and a directory of a FAT32 file system (only ever read from a device, and none is attached).
namespace Com.Github.Pelsanex.Libaums.FS.Fat32
{
	public abstract class FatFile : AbstractUsbFile
	{
	}

	public abstract class FatDirectory : AbstractUsbFile
	{
	}
}
