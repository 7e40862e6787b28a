// Resource ids that the monitoring screens (src/XPAD/Monitor) use and that the shipped Resource designer
// files lack. Android's resource tool would give them values; these are given in a range of their own
// (entries from 0xB001 of each type), apart from those of Resource.Added.cs and the other folders.
namespace XPAD
{
	public partial class Resource
	{
		public partial class Dimension
		{
			public const int medium_size_quickaction = 2136256513;
		}
		public partial class Id
		{
			public const int viewpagerControl = 2135994369;
			public const int indicatorTPS = 2135994370;
		}
	}
}
