/*
 * Downloads the tiles that cover the map's visible area over a range of zoom levels and stores
 * them in SQLite files for offline use. Execute accepts only an online tile source, packs its
 * arguments into Java strings and runs DoCreateOfflineMap on a ProgressDialogTask with completion
 * and cancel callbacks. The cancel callback sets m_bAbort, which the download loops poll. The base
 * map and each enabled WMS layer are written one after another by WriteMapToSqliteFile. Each write
 * fills a temporary cache.db through SqlTileWriter and then moves it to the map's file name; only
 * the base map is recorded in the offline map settings.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Locations;
using Java.Net;
using Osmdroid.Util;
using Osmdroid.Views;
using Osmdroid.Views.Overlay;
using Osmdroid.TileProvider;
using Osmdroid.TileProvider.TileSource;
using Osmdroid.TileProvider.Constants;
using Osmdroid.TileProvider.Modules;
using MIRITIA.Core;
using MIRITIA.Dialogs;

namespace MIRITIA.GMaps
{
    public class TCreateOfflineMap
    {

        #region Variables and Properties
        private OsmMapViewer m_MapViewer;
        /// <summary>
        /// Set by the cancel callback, reset by Execute, polled between tiles and layers, and
        /// passed to the viewer on completion.
        /// </summary>
        private bool m_bAbort;

        #endregion

        #region Setup
        public TCreateOfflineMap(OsmMapViewer MapViewer)
        {
            m_MapViewer = MapViewer;
            m_bAbort = false;
        }

        #endregion

        #region Public Functions
        /// <summary>
        /// The arguments travel as Java strings because the task takes that type; for example, zoom
        /// 12 to 15 with layers becomes "12", "15" and "True", which DoCreateOfflineMap converts
        /// back.
        /// </summary>
        public void Execute(string sName, int iZoomMin, int iZoomMax, bool bCreateWMS)
        {
            if (m_MapViewer.MapFragment.Map.TileProvider.TileSource is OnlineTileSourceBase)
            {
                Java.Lang.String[] oParams = new Java.Lang.String[4];
                oParams[0] = new Java.Lang.String(sName);
                oParams[1] = new Java.Lang.String(iZoomMin.ToString());
                oParams[2] = new Java.Lang.String(iZoomMax.ToString());
                oParams[3] = new Java.Lang.String(bCreateWMS.ToString());
                // Reset before each run so that a cancel from an earlier run does not stop this
                // one.
                m_bAbort = false;
                new ProgressDialogTask(m_MapViewer.MapFragment.Map.Context, OsmMapViewer.strList[17], OsmMapViewer.strList[18]+"...", DoCreateOfflineMap, DoCreateOfflineMapComplete, true, DoCreateOfflineMapCancel).Execute(oParams);
            }
            else
            {
                Messages.MessageWarningOK(m_MapViewer.MapFragment.Map.Context, OsmMapViewer.strList[9], OsmMapViewer.strList[19]);
            }
        }


        /// <summary>
        /// Do create offline map
        /// </summary>
        private bool DoCreateOfflineMap(ProgressDialogTaskUpdateProgressProc procUpdateProgress, params Java.Lang.String[] @params)
        {
          try
          {
            // Called with false before writing; both the normal path and the exception path call
            // it again with true.
            OsmMapViewer.ChangeMapFolder(false);
            String sName = @params[0].ToString();
            int iZoomMin = Convert.ToInt32(@params[1].ToString());
            int iZoomMax = Convert.ToInt32(@params[2].ToString());
            Boolean bCreateWMS = Convert.ToBoolean(@params[3].ToString());

            // The box is read once and passed to every file, so the base map and the layers cover
            // the same tiles.
            int iLatSouthE6 = m_MapViewer.MapFragment.Map.BoundingBox.LatSouthE6;
            int iLonEastE6 = m_MapViewer.MapFragment.Map.BoundingBox.LonEastE6;
            int iLatNorthE6 = m_MapViewer.MapFragment.Map.BoundingBox.LatNorthE6;
            int iLonWestE6 = m_MapViewer.MapFragment.Map.BoundingBox.LonWestE6;
            int iTilesOnError = 0;

            //WRITE BASE MAP TILE
            OnlineTileSourceBase tileSource = (OnlineTileSourceBase)m_MapViewer.MapFragment.Map.TileProvider.TileSource;
            // Only the base map passes true for bUpdateFileSettings, so only it is registered in
            // the offline map list.
            iTilesOnError = WriteMapToSqliteFile(tileSource, OpenStreetMapTileProviderConstants.BasePath.AbsolutePath, sName, iZoomMin, iZoomMax, iLatSouthE6, iLonEastE6, iLatNorthE6, iLonWestE6, procUpdateProgress, true);

            //WRITE WMS TILES
            if (!m_bAbort)
            {
                if (bCreateWMS)
                {
                    String sWMSFolderPath = System.IO.Path.Combine(OpenStreetMapTileProviderConstants.BasePath.AbsolutePath, "WMS");
                    if (!Directory.Exists(sWMSFolderPath))
                    {
                        Directory.CreateDirectory(sWMSFolderPath);
                    }

                    for (int i = 0; i < m_MapViewer.MapFragment.m_lstWMSOverlay.Count; i++)
                    {
                        // A cancel stops before the next layer starts; the layer already being
                        // written stops at its next tile.
                        if (m_bAbort)
                            break;

                        if (m_MapViewer.MapFragment.m_lstWMSOverlay[i].Enabled)
                        {
                            OnlineTileSourceBase tileSourceWMS = (OnlineTileSourceBase)m_MapViewer.MapFragment.m_lstWMSOverlay[i].TileProvider.TileSource;
                            // Each layer adds its failed tiles to iTilesOnError, so the result
                            // covers the base map and every layer written.
                            // Layer files are named after the map, "_", and the layer's tile
                            // source name.
                            iTilesOnError += WriteMapToSqliteFile(tileSourceWMS, sWMSFolderPath, sName + "_" + tileSourceWMS.Name(), iZoomMin, iZoomMax, iLatSouthE6, iLonEastE6, iLatNorthE6, iLonWestE6, procUpdateProgress, false);
                        }
                    }
                }
            }
            OsmMapViewer.ChangeMapFolder(true);
            // True only when no file written had failed tiles; a cancelled run can still
            // return true, so the complete handler also gets m_bAbort.
            return iTilesOnError == 0;
          }
          catch (Exception E)
          {
            // On any exception the folder switch is undone and false is returned; the complete
            // handler still receives m_bAbort.
            OsmMapViewer.ChangeMapFolder(true);
            return false;
          }
        }

        /// <summary>
        /// Returns the number of tiles that failed. Every source is written to the same temporary
        /// file, so calls must not overlap.
        /// </summary>
        private int WriteMapToSqliteFile(OnlineTileSourceBase tileSource, String sPath, String sMapName, int iZoomMin, int iZoomMax, int iLatSouthE6, int iLonEastE6, int iLatNorthE6, int iLonWestE6, ProgressDialogTaskUpdateProgressProc procUpdateProgress, Boolean bUpdateFileSettings = true)
        {
            Int32 iTiles = 0;
            Int32 iTilesOnError = 0;
            // The progress total comes from the map's current bounding box, across all zoom levels
            // of this one file.
            Int32 iTilesToGenerate = PossibleTilesInArea(m_MapViewer.MapFragment.Map.BoundingBox, iZoomMin, iZoomMax);

            //CreateSQLite File on Temp
            String sFilePath = System.IO.Path.Combine(OpenStreetMapTileProviderConstants.BasePath.AbsolutePath, "cache.db");
            // An old temporary file is deleted first, so tiles from an earlier run cannot mix into
            // this one.
            if (File.Exists(sFilePath)) { File.Delete(sFilePath); }

            //Write Tiles on CreatedSQLiteFile
            SqlTileWriter sqlTileWriter = new SqlTileWriter();
            for (int zoom = iZoomMin; zoom <= iZoomMax; zoom++)
            {
                // The south-east corner gives the largest tile X and Y and the north-west corner
                // the smallest, since tile Y grows southward; the loops run from p2 up to p1.
                Point p1 = GetMapTileFromCoordinates(iLatSouthE6 * 1e-6, iLonEastE6 * 1e-6, zoom);
                Point p2 = GetMapTileFromCoordinates(iLatNorthE6 * 1e-6, iLonWestE6 * 1e-6, zoom);

                // tileMax is 2^zoom; at zoom 3 it is 8. Tile indices are reduced modulo tileMax
                // with MyMath.Mod before the tile is built.
                int tileMax = 1 << zoom;
                for (int ty = p2.Y; ty <= p1.Y; ty++)
                {
                    // After a cancel, both loops break on every row, so the remaining zoom levels
                    // pass without fetching anything.
                    if (m_bAbort)
                        break;
                    for (int tx = p2.X; tx <= p1.X; tx++)
                    {
                        if (m_bAbort)
                            break;
                        Int32 modulo_Y = MyMath.Mod(ty, tileMax);
                        Int32 modulo_X = MyMath.Mod(tx, tileMax);
                        Osmdroid.TileProvider.MapTile mapTile = new MapTile(zoom, modulo_X, modulo_Y);
                        Boolean bOk = WriteTile(sqlTileWriter, tileSource, mapTile);
                        if (!bOk)
                        {
                            iTilesOnError += 1;
                        }
                        iTiles += 1;
                        // Failed tiles count toward progress as well; for example, 50 of 200 tiles
                        // reports 25.
                        procUpdateProgress((int)(100 * ((double)iTiles / (double)iTilesToGenerate)));
                    }
                }
            }
            // The writer is disposed before the file is moved.
            sqlTileWriter.Dispose();

            // On success, any existing file with the target name is replaced.
            if (!m_bAbort)
            {
                //Renames the CreatedSQLiteFile in order to reflect the new MapName
                String sF = System.IO.Path.Combine(sPath, sMapName + ".sqlite");
                if (File.Exists(sF)) { File.Delete(sF); }
                File.Move(sFilePath, sF);

                //Update OmsMaps
                if (bUpdateFileSettings)
                {
                    SaveOffLineMap(sMapName, iZoomMin, iZoomMax, iLatSouthE6, iLonEastE6, iLatNorthE6, iLonWestE6);
                }
            }
            else
            {
                // On cancel, the temporary file is removed, so no partial map is left or
                // registered.
                if (File.Exists(sFilePath)) { File.Delete(sFilePath); }
            }
            return iTilesOnError;
        }

        private void DoCreateOfflineMapComplete(Boolean result)
        {
            m_MapViewer.DoCreateOfflineMapComplete(result, m_bAbort);
        }

        private void DoCreateOfflineMapCancel()
        {
            m_bAbort = true;
        }


        /// <summary>
        /// Loads the settings, updates the entry with the same name or appends a new one, then
        /// saves. The source provider recorded is the viewer's current online map.
        /// </summary>
        private void SaveOffLineMap(String sMapName, Int32 iZoomMin, Int32 iZoomMax, Int32 iLatSouthE6, Int32 iLonEastE6, Int32 iLatNorthE6, Int32 iLonWestE6)
        {
            TOsmMapOfflineManager lstOffLineMaps = new TOsmMapOfflineManager(OsmMapViewer.MAP_SETTINGS_PATH);
            TOsmMapOffline omMap = lstOffLineMaps.FindMap(sMapName);

            if (omMap != null)
            {
                omMap.SourceProvider = m_MapViewer.CurrentMapOnline;
                omMap.ZoomMin = iZoomMin;
                omMap.ZoomMax = iZoomMax;
                omMap.LatNorthE6 = iLatNorthE6;
                omMap.LonEastE6 = iLonEastE6;
                omMap.LatSouthE6 = iLatSouthE6;
                omMap.LonWestE6 = iLonWestE6;

                Int32 iPos = lstOffLineMaps.OffLineMaps.IndexOf(omMap);
                lstOffLineMaps.OffLineMaps[iPos] = omMap;
            }
            else
            {
                lstOffLineMaps.OffLineMaps.Add(new TOsmMapOffline(sMapName, m_MapViewer.CurrentMapOnline, iZoomMin, iZoomMax, iLatSouthE6, iLonEastE6, iLatNorthE6, iLonWestE6));
            }
            lstOffLineMaps.SaveOfflineMaps();
        }


        /// <summary>
        /// Sums the tile rectangle at each zoom level; for example, X 10 to 12 and Y 20 to 21 gives
        /// 3 × 2 = 6 tiles for that level.
        /// </summary>
        public static Int32 PossibleTilesInArea(BoundingBoxE6 bb, Int32 zoomMin, Int32 zoomMax)
        {
            Int32 iTilesToCreate = 0;
            for (int i = zoomMin; i <= zoomMax; i++)
            {
                Point p1 = GetMapTileFromCoordinates(bb.LatSouthE6 * 1e-6, bb.LonEastE6 * 1e-6, i);
                Point p2 = GetMapTileFromCoordinates(bb.LatNorthE6 * 1e-6, bb.LonWestE6 * 1e-6, i);

                Int32 iTilesToCreate_Y = (p1.Y - p2.Y) + 1;
                Int32 iTilesToCreate_X = (p1.X - p2.X) + 1;
                Int32 iTotal = iTilesToCreate_X * iTilesToCreate_Y;

                iTilesToCreate += iTotal;
            }
            return iTilesToCreate;
        }

        #endregion

        #region Private Functions
        /// <summary>
        /// Fetches one tile over HTTP and saves it through the writer. It returns false for a null
        /// tile, any status other than 200, or any exception.
        /// </summary>
        private Boolean WriteTile(SqlTileWriter writer, OnlineTileSourceBase tileSource, MapTile tile)
        {
            Boolean bResult = false;

            if (tile == null)
                return false;

            Stream inputstream = null;
            MemoryStream outputstream = null;
            HttpURLConnection c = null;
            try
            {
                //Open Connection to the tile source
                String sUrl = tileSource.GetTileURLString(tile);
                URL url = new URL(sUrl);
                c = (HttpURLConnection)url.OpenConnection();
                if ((Int32)c.ResponseCode != 200)
                {
                    return false;
                }

                //Get Content
                inputstream = c.InputStream;
                outputstream = new MemoryStream();
                // The body is copied in 8 KB chunks into memory before saving.
                int bufferSize = 1024 * 8;
                int bytesRead = 0;
                byte[] buffer = new byte[bufferSize];
                while ((bytesRead = inputstream.Read(buffer, 0, bufferSize)) > 0)
                {
                    outputstream.Write(buffer, 0, bytesRead);
                }
                // The stream is rewound so that SaveFile reads the tile from its first byte.
                outputstream.Position = 0;

                //Save Tile into Sqlite file
                writer.SaveFile(tileSource, tile, outputstream);

                if (inputstream != null) { inputstream.Close(); }
                if (outputstream != null) { outputstream.Close(); }
                if (c != null)
                {
                    c.Disconnect();
                    c = null;
                }
                bResult = true;
            }
            catch (Exception E)
            {
            }
            return bResult;
        }


        /// <summary>
        /// Uses the standard Web Mercator tile formula. For example, latitude 0 and longitude 0 at
        /// zoom 1 give X = floor(180 / 360 × 2) = 1 and Y = floor((1 − 0) / 2 × 2) = 1, so the tile
        /// is (1, 1).
        /// </summary>
        private static Point GetMapTileFromCoordinates(double aLat, double aLon, Int32 zoom)
        {
            int iYtile = (int)Math.Floor((1 - Math.Log(Math.Tan(aLat * Math.PI / 180) + 1 / Math.Cos(aLat * Math.PI / 180)) / Math.PI) / 2 * (1 << zoom));
            int iXtile = (int)Math.Floor((aLon + 180) / 360 * (1 << zoom));
            return new Point(iXtile, iYtile);
        }



        #endregion


    }



}
