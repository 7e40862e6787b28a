using Android.Runtime;
using Com.Github.Pelsanex.Libaums.Driver;
using Com.Github.Pelsanex.Libaums.Partition;

namespace Com.Github.Pelsanex.Libaums.FS {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='FileSystemCreator']"
	[Register ("com/github/pelsanex/libaums/fs/FileSystemCreator", "", "Com.Github.Pelsanex.Libaums.FS.IFileSystemCreatorInvoker")]
	public partial interface IFileSystemCreator : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='FileSystemCreator']/method[@name='read' and count(parameter)=2 and parameter[1][@type='com.github.pelsanex.libaums.partition.PartitionTableEntry'] and parameter[2][@type='com.github.pelsanex.libaums.driver.BlockDeviceDriver']]"
		[Register ("read", "(Lcom/github/pelsanex/libaums/partition/PartitionTableEntry;Lcom/github/pelsanex/libaums/driver/BlockDeviceDriver;)Lcom/github/pelsanex/libaums/fs/FileSystem;", "GetRead_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_Handler:Com.Github.Pelsanex.Libaums.FS.IFileSystemCreatorInvoker, USBStorage")]
		global::Com.Github.Pelsanex.Libaums.FS.IFileSystem Read (global::Com.Github.Pelsanex.Libaums.Partition.PartitionTableEntry p0, global::Com.Github.Pelsanex.Libaums.Driver.IBlockDeviceDriver p1);

	}
}
