// Resource ids of the DAT export's GPS options page (ExportDAT_Page2Fragment) that the shipped
// Resource designer files lack; given in a range of their own (entries from 0xC801 of the type),
// apart from those of Cogo.Resource.cs and the other folders.
namespace XPAD
{
	public partial class Resource
	{
		public partial class Id
		{
			public const int panelSwitchInput_topo_points = 2136000513;
			public const int panelSwitchInput_base_tripod = 2136000514;
			public const int PanelTopoPointInput_base_tripod = 2136000515;
			public const int panelSwitchInput_station_points = 2136000516;
		}
	}
}
