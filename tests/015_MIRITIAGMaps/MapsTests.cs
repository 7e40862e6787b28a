/*
 * Tests the map layer: the WMS GetMap URL that a tile source builds for one tile, the number of
 * tiles an offline area needs across a zoom range, and saving offline map entries to a folder and
 * loading them back.
 */
using System.IO;
using MIRITIA.GMaps;
using MIRITIA.GMaps.WMS;
using Osmdroid.TileProvider;
using Osmdroid.Util;
using Xunit;

namespace Surveying.Tests.Maps
{
    public class MapsTests
    {
        [Fact]
        public void WmsTileRequestAsksForTheTilesBoundingBox()
        {
            // The layer, the EPSG:4326 system and the base URL given here all appear in the
            // expected query below.
            var source = new WMSTileSource("Cadastre_ns_parcels", null, 5, 20, 256, ".png", "WMS", "ns:parcels", "EPSG:4326", true,
                                           new[] { "http://localhost/wms" }, "", "");

            // Tile x 1, y 0 at zoom 1 is the north-east quarter of the world.
            Assert.Equal("http://localhost/wms?service=WMS&request=GetMap&version=1.1.1&layers=ns:parcels&styles=&format=image/png"
                         + "&transparent=true&height=256&width=256&srs=EPSG:4326&crs=EPSG:4326&tiled=true"
                         + "&bbox=0.000000,0.000000,180.000000,85.051129",
                         source.GetTileURLString(new MapTile(1, 1, 0)));
        }

        [Fact]
        public void OfflineMapCountsTheTilesOfEveryZoom()
        {
            // One degree round (0, 0) spans 2 x 2 tiles at zoom 1 and at zoom 2.
            var box = new BoundingBoxE6(1000000, 1000000, -1000000, -1000000);
            // Four tiles at each of zooms 1 and 2 make 8.
            Assert.Equal(8, TCreateOfflineMap.PossibleTilesInArea(box, 1, 2));
        }

        [Fact]
        public void OfflineMapsAreSavedAndFoundAgainByName()
        {
            string folder = Path.Combine(Path.GetTempPath(), "offlinemaps-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var manager = new TOsmMapOfflineManager(folder);
            // The four E6 values are south, east, north and west in millionths of a degree, as the
            // read-back at the end shows.
            manager.OffLineMaps.Add(new TOsmMapOffline("Area", TOsmMapSourceProvider.OpenTopoMap, 10, 16, 45100000, 9200000, 45200000, 9100000));
            manager.SaveOfflineMaps();

            var reread = new TOsmMapOfflineManager(folder);

            // Entry 0 is the "none" placeholder, which is never saved.
            Assert.Equal(2, reread.OffLineMaps.Count);
            // The map is looked up as "AREA" although it was saved as "Area".
            TOsmMapOffline map = reread.FindMap("AREA");
            Assert.Equal(TOsmMapSourceProvider.OpenTopoMap, map.SourceProvider);
            Assert.Equal(new[] { 10, 16, 45100000, 9200000, 45200000, 9100000 },
                         new[] { map.ZoomMin, map.ZoomMax, map.LatSouthE6, map.LonEastE6, map.LatNorthE6, map.LonWestE6 });
            Directory.Delete(folder, true);
        }
    }
}
