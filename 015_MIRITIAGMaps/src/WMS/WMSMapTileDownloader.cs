/*
 * Downloads map tiles over HTTP or HTTPS as an osmdroid tile module. GetTileLoader hands the base
 * class a WMSTileLoader, which asks the online tile source for the tile URL, opens the connection
 * and adds Basic authentication for WMS sources that have credentials. It then reads the whole
 * response into memory, saves it to the file system cache when one is set, and decodes it into a
 * Drawable. Every failure, from no network to a non-200 status or an exception, yields null
 * instead of throwing. SetTileSource keeps only online sources, and each loader captures the
 * source that is current when it is created.
 */
using System;
using System.Text;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Javax.Net.Ssl;
using Osmdroid.TileProvider;
using Osmdroid.TileProvider.Constants;
using Osmdroid.TileProvider.Modules;
using Osmdroid.TileProvider.TileSource;
using Osmdroid.TileProvider.Util;
using Osmdroid.Util;


namespace MIRITIA.GMaps.WMS
{
    /// <summary>
    /// This is a simple downloader for Map Tiles
    /// </summary>
    public class WMSMapTileDownloader : MapTileModuleProviderBase
    {

        /// <summary>
        /// Optional; when it is null, downloaded tiles are decoded but never saved.
        /// </summary>
        internal IFilesystemCache mFilesystemCache;

        internal OnlineTileSourceBase mTileSource;
        /// <summary>
        /// Optional; when it is null, the loader skips the connectivity test and always tries the
        /// download.
        /// </summary>
        internal INetworkAvailablityCheck mNetworkAvailablityCheck;

        /// <summary>
        /// All three constructors pass the same download thread count and 40 to the base, then go
        /// through Init; the shorter overloads leave the cache and the network check null.
        /// </summary>
        public WMSMapTileDownloader(ITileSource pTileSource) :
                base(OpenStreetMapTileProviderConstants.NumberOfTileDownloadThreads, 40)
        {
            Init(pTileSource, null, null);
        }

        public WMSMapTileDownloader(ITileSource pTileSource, IFilesystemCache pFilesystemCache) :
                base(OpenStreetMapTileProviderConstants.NumberOfTileDownloadThreads, 40)
        {
            Init(pTileSource, pFilesystemCache, null);
        }

        public WMSMapTileDownloader(ITileSource pTileSource, IFilesystemCache pFilesystemCache, INetworkAvailablityCheck pNetworkAvailablityCheck) :
                base(OpenStreetMapTileProviderConstants.NumberOfTileDownloadThreads, 40)
        {
            Init(pTileSource, pFilesystemCache, pNetworkAvailablityCheck);
        }

        private void Init(ITileSource pTileSource, IFilesystemCache pFilesystemCache, INetworkAvailablityCheck pNetworkAvailablityCheck)
        {
            this.mFilesystemCache = pFilesystemCache;
            this.mNetworkAvailablityCheck = pNetworkAvailablityCheck;
            SetTileSource(pTileSource);
        }
        public ITileSource getTileSource()
        {
            return mTileSource;
        }

        protected override String Name
        {
            get
            {
                return "WMS Online Tile Download Provider";
            }
        }

        protected override String ThreadGroupName
        {
            get
            {
                return "downloader";
            }
        }

        protected override Java.Lang.IRunnable GetTileLoader()
        {
            // The loader receives the current mTileSource here, so a later SetTileSource changes
            // what this module reports but not what an existing loader fetches.
            return new WMSTileLoader(this, mTileSource);
        }

        public override bool UsesDataConnection
        {
            get
            {
                return true;
            }
        }

        public override int MinimumZoomLevel
        {
            get
            {
                // Without an online source, the zoom range falls back to 0 through 22.
                if (mTileSource == null)
                    return 0;
                return mTileSource.MinimumZoomLevel;
            }
        }

        public override int MaximumZoomLevel
        {
            get
            {
                if (mTileSource == null)
                    return 22;
                return mTileSource.MaximumZoomLevel;
            }
        }

        public override void SetTileSource(ITileSource tileSource)
        {
            // Any source that is not an OnlineTileSourceBase clears the field. LoadTile then
            // returns null for every tile, and the zoom limits use their fallbacks.
            if (tileSource is OnlineTileSourceBase)
                mTileSource = (OnlineTileSourceBase)tileSource;
            else
                mTileSource = null;
        }

        private class WMSTileLoader : TileLoader
        {

            private WMSMapTileDownloader mMapTileModuleProviderBase;
            private OnlineTileSourceBase mTileSource;

            public WMSTileLoader(WMSMapTileDownloader MapTileModuleProviderBase, OnlineTileSourceBase TileSource) :base (MapTileModuleProviderBase)
            {
                mMapTileModuleProviderBase = MapTileModuleProviderBase;
                mTileSource = TileSource;
            }

            public override Drawable LoadTile(MapTileRequestState pState)
            {
                if (mTileSource == null)
                    return null;
                Java.IO.InputStream inputStream = null;
                System.IO.MemoryStream dataStream = null;
                MapTile tile = pState.MapTile;

                try
                {
                    {
                        // A missing checker counts as network available; only a checker that is
                        // present and reports no network stops the request.
                        if (mMapTileModuleProviderBase.mNetworkAvailablityCheck != null
                            && !mMapTileModuleProviderBase.mNetworkAvailablityCheck.NetworkAvailable)
                        {
                            return null;
                        }

                        String tileURLString = mTileSource.GetTileURLString(tile);

                        if (TextUtils.IsEmpty(tileURLString))
                            return null;

                        var url = new Java.Net.URL(tileURLString);

                        Java.Net.HttpURLConnection conn;

                        // The scheme is lower-cased before comparing, so HTTPS and https both take
                        // this branch, which gets its socket factory from TWMSManger.
                        if( url.Protocol.ToLower().Equals("https")){
                            SSLSocketFactory socketFactory = TWMSManger.DisableSSLCertificateChecking();
                            conn = (HttpsURLConnection)url.OpenConnection();
                            ((HttpsURLConnection)conn).SSLSocketFactory = socketFactory;
                        } else
                            conn = (Java.Net.HttpURLConnection)url.OpenConnection();

                        //Base autentication Header
                        if (mTileSource is WMSTileSource)
                        {
                            String username = ((WMSTileSource)mTileSource).User;
                            String password = ((WMSTileSource)mTileSource).Password;
                            // Both credentials must be non-empty for the header to be added. A
                            // null User or Password makes Length throw, and the general catch
                            // turns that into a null tile. For user u and password p, the header
                            // is Basic dTpw, the Base64 of the ASCII bytes of u:p.
                            if (username.Length > 0 && password.Length > 0)
                            {
                                var authString = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(username + ":" + password));
                                conn.AddRequestProperty("Authorization", authString);
                            };
                        };

                        conn.Connect();
                        // Any final status other than 200 returns no tile.
                        if (conn.ResponseCode != Java.Net.HttpStatus.Ok)
                            return null;
                        inputStream = new Java.IO.BufferedInputStream(conn.InputStream);
                        
                        dataStream = new System.IO.MemoryStream();
                        int bufferSize = 2048;
                        int bytesRead = 0;
                        byte[] buffer = new byte[bufferSize];

                        // Java's Read returns -1 at end of stream, which ends the loop, so the
                        // whole body is copied into memory in chunks of up to 2048 bytes.
                        while ((bytesRead = inputStream.Read(buffer, 0, bufferSize)) > 0)
                        {
                            dataStream.Write(buffer, 0, bytesRead);
                        }
                        dataStream.Flush();
                        // The cache reads the tile from the stream's position, so it starts at the first byte.
                        dataStream.Position = 0;

                        if (mMapTileModuleProviderBase.mFilesystemCache != null)
                        {
                            mMapTileModuleProviderBase.mFilesystemCache.SaveFile(mTileSource, tile, dataStream);
                            // Rewound again so that decoding starts at the first byte, whatever
                            // position SaveFile left the stream at.
                            dataStream.Position = 0;
                        }

                        // The Drawable is fully built before the finally block closes both
                        // streams.
                        Drawable drawable = mTileSource.GetDrawable(dataStream);

                        return drawable;

                    }
                }
                catch (Java.Net.UnknownHostException)
                {
                }
                catch (Java.IO.FileNotFoundException)
                {
                }
                catch (Java.IO.IOException)
                {
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (dataStream != null)
                        dataStream.Close();
                    if (inputStream != null)
                        inputStream.Close();
                }

                // Reached only through one of the catch blocks, because every path through the try
                // returns; all exceptions, not only network ones, end here as null.
                return null;
            }
        }
    }
}
