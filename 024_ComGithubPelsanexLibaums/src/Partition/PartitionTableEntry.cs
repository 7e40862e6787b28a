// Stand-in for the libaums Java class PartitionTableEntry, which the binding lacks: one entry of
// a partition table.
namespace Com.Github.Pelsanex.Libaums.Partition
{
	public class PartitionTableEntry : Java.Lang.Object
	{
		public PartitionTableEntry (int partitionType, int logicalBlockAddress, int totalNumberOfSectors)
		{
			PartitionType = partitionType;
			LogicalBlockAddress = logicalBlockAddress;
			TotalNumberOfSectors = totalNumberOfSectors;
		}

		public int PartitionType { get; }
		public int LogicalBlockAddress { get; }
		public int TotalNumberOfSectors { get; }
	}
}
