// Resource ids that the map screens (src/XPAD/MAP) use and that the shipped Resource designer files
// lack. Android's resource tool would give them values; these are given in a range of their own
// (entries from 0xF001 of each type), apart from those of Resource.Added.cs and the other folders.
namespace XPAD
{
	public partial class Resource
	{
		public partial class Color
		{
			public const int highlight_back = 2136403969;
			public const int window_back_color = 2136403970;
		}
		public partial class Drawable
		{
			public const int boton_delete = 2136076289;
			public const int icon_maps = 2136076290;
			public const int seleccion_map = 2136076291;
			public const int sin_selec_map = 2136076292;
		}
	}

	/// <summary>The offline maps page's images and row backgrounds.</summary>
	public static class RESOURCE
	{
		public const int BOTON_DELETE = Resource.Drawable.boton_delete;
		public const int ICON_MAPS = Resource.Drawable.icon_maps;
		public const int SELECCION_MAP = Resource.Drawable.seleccion_map;
		public const int SIN_SELEC_MAP = Resource.Drawable.sin_selec_map;
		public const int HIGHLIGHT_BACK = Resource.Color.highlight_back;
		public const int WINDOW_BACK_COLOR = Resource.Color.window_back_color;
	}
}
