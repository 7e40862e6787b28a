/*
 * Online tile sources that build each tile's URL by formatting a fixed template with the zoom
 * level and the tile's X and Y. Two of them spread requests over several server subdomains,
 * picking a letter by (X + 2Y) modulo the number of letters. One also puts a map style into the
 * URL and into its base path.
 */
using Osmdroid.TileProvider.TileSource;
using Osmdroid.Util;
using Osmdroid.TileProvider;

namespace MIRITIA.GMaps.Provider
{
    public class ArcGisTileSource : OnlineTileSourceBase
	{
		private string UrlFormat = "http://services.arcgisonline.com/ArcGIS/rest/services/World_Topo_Map/MapServer/tile/{0}/{1}/{2}.png";
		/// <summary>
		/// Base arguments: source name, minimum and maximum zoom, 256-pixel tiles and the file
		/// extension.
		/// </summary>
		public ArcGisTileSource()
			: base("ArcGisMaps", 1, 22, 256, ".png", null)
		{
		}
		public override string GetTileURLString(MapTile aTile)
		{
			// This template takes zoom, then Y, then X.
			string sURL = string.Format(UrlFormat, aTile.ZoomLevel, aTile.GetY(), aTile.GetX());
			return sURL;
		}
	}
    public class OpenTopoTileSource : OnlineTileSourceBase
	{
		private string UrlServerLetters = "abc";
		private string UrlFormat = "http://{0}.tile.opentopomap.org/{1}/{2}/{3}.png";
		public OpenTopoTileSource()
			: base("OpenTopoMaps", 3, 18, 256, ".png", null)
		{
		}
		private int GetServerNum(int X, int Y, int max)
		{
			// Example: X=5, Y=3 gives 11 % 3 = 2, server letter 'c'; for non-negative tiles the
			// index stays below max.
			return (X + 2 * Y) % max;
		}

		public override string GetTileURLString(MapTile aTile)
		{
			string sURL = string.Format(UrlFormat, UrlServerLetters[GetServerNum(aTile.GetX(), aTile.GetY(), 3)], aTile.ZoomLevel, aTile.GetX(), aTile.GetY());
			return sURL;
		}
	}
    public class OviMapTileSource : OnlineTileSourceBase
	{
		private OviMapsType m_type;
		private string m_sType;
		private string UrlServerLetters = "bcde";
		private string UrlFormat = "http://{0}.maptile.maps.svc.ovi.com/maptiler/v2/maptile/newest/{1}/{2}/{3}/{4}/256/png8";
		public OviMapTileSource(OviMapsType type)
			: base("OviMaps", 1, 20, 256, ".png", null)
		{
			// The style is resolved once here, and SetStyle can change it later.
			SetStyle(type);
		}
		public void SetStyle(OviMapsType type)
		{
			// Any type other than Satellite or Hybrid uses the normal day style.
			m_type = type;
			switch (m_type)
			{
				case OviMapsType.Satellite:
					m_sType = "satellite.day";
					break;
				case OviMapsType.Hybrid:
					m_sType = "hybrid.day";
					break;
				default:
					m_sType = "normal.day";
					break;

			}
		}

		public override string PathBase()
		{
			// A style suffix keeps each style's tiles under a separate base path; the default
			// style keeps the plain base.
			string sBase = base.PathBase();
			switch (m_type)
			{
				case OviMapsType.Satellite:
					sBase = sBase + "Satellite";
					break;
				case OviMapsType.Hybrid:
					sBase = sBase + "Hybrid";
					break;
				default:
					break;
			}
			return sBase;
		}

		private int GetServerNum(int X, int Y, int max)
		{
			// With four letters, X=5, Y=3 gives 11 % 4 = 3, letter 'e'.
			return (X + 2 * Y) % max;
		}

		public override string GetTileURLString(MapTile aTile)
		{
			string sURL = string.Format(UrlFormat,
				UrlServerLetters[GetServerNum(aTile.GetX(), aTile.GetY(), 4)], m_sType, aTile.ZoomLevel, aTile.GetX(), aTile.GetY());
			return sURL;
		}
    }
    public class Topo4uTileSource : OnlineTileSourceBase
	{
		private string UrlFormat = "http://4umaps.eu/{0}/{1}/{2}.png";
		public Topo4uTileSource()
			: base("Topo4uMaps", 3, 18, 256, ".png", null)
		{
		}
		public override string GetTileURLString(MapTile aTile)
		{
			// Unlike ArcGisTileSource, this template takes zoom, X, then Y.
			string sURL = string.Format(UrlFormat, aTile.ZoomLevel, aTile.GetX(), aTile.GetY());
			return sURL;
		}
	}
}
