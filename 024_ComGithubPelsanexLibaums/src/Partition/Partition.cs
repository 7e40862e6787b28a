// Stand-in for the libaums Java class Partition, which the binding lacks: a partition of a
// device and the file system on it.
using Com.Github.Pelsanex.Libaums.FS;

namespace Com.Github.Pelsanex.Libaums.Partition
{
	public class Partition : Java.Lang.Object
	{
		public Partition (IFileSystem fileSystem)
		{
			FileSystem = fileSystem;
		}

		public IFileSystem FileSystem { get; }
	}
}
