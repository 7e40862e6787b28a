/*
 * Binds a Java interface into .NET, where each property getter is tied by its Register attribute
 * to a Java method name and JNI signature, with IPartitionTableInvoker named as the type whose
 * handlers serve those calls.
 */
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Github.Pelsanex.Libaums.Partition {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.github.pelsanex.libaums.partition']/interface[@name='PartitionTable']"
	[Register ("com/github/pelsanex/libaums/partition/PartitionTable", "", "Com.Github.Pelsanex.Libaums.Partition.IPartitionTableInvoker")]
	public partial interface IPartitionTable : global::Android.Runtime.IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.partition']/interface[@name='PartitionTable']/method[@name='getPartitionTableEntries' and count(parameter)=0]"
		global::System.Collections.Generic.ICollection<PartitionTableEntry> PartitionTableEntries {
			// The JNI signature returns a raw java.util.Collection, which this getter exposes as a
			// typed ICollection of PartitionTableEntry.
			[Register ("getPartitionTableEntries", "()Ljava/util/Collection;", "GetGetPartitionTableEntriesHandler:Com.Github.Pelsanex.Libaums.Partition.IPartitionTableInvoker, USBStorage")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.pelsanex.libaums.partition']/interface[@name='PartitionTable']/method[@name='getSize' and count(parameter)=0]"
		int Size {
			// Signature "()I" takes no arguments and returns a Java int, matching the C# int.
			[Register ("getSize", "()I", "GetGetSizeHandler:Com.Github.Pelsanex.Libaums.Partition.IPartitionTableInvoker, USBStorage")]
			get;
		}

	}
}
