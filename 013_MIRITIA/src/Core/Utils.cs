/*
 * Static helpers for an Android app that cover connectivity checks, screen and device traits,
 * storage paths, escaping of ACAD names, zipping files and locating USB storage. Most take a
 * Context and query system services or resources on each call; none keeps state between calls.
 * CheckUsb first probes fixed mount names under "storage", then any other non-internal folder
 * there, and finally asks the USB mass-storage library for attached devices. Several methods catch
 * exceptions and return false instead.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;

using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.Net.Wifi;
using Android.Runtime;
using Android.Hardware;
using Android.Hardware.Usb;
using Android.OS;
using Android.Util;
using Android.Views;

using Com.Github.Pelsanex.Libaums;
using Com.Github.Pelsanex.Libaums.FS;
using Com.Github.Pelsanex.Libaums.FS.Fat32;
using Com.Github.Pelsanex.Libaums.Partition;

using Java.IO;
using Java.Util.Zip;

using PelneDor;

using Environment = Android.OS.Environment;

namespace MIRITIA.Core
{
    public class Utils
    {
        /// <summary>
        /// Returns true for any connected network that is not Wi-Fi. On Wi-Fi it also needs a link
        /// speed above 3. Any exception yields false.
        /// </summary>
        public static bool CheckInternet(Context context)
        {
            try
            {
                ConnectivityManager connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);

                if (connectivityManager.ActiveNetworkInfo != null && connectivityManager.ActiveNetworkInfo.IsConnected)
                {
                    if (connectivityManager.ActiveNetworkInfo.Type == ConnectivityType.Wifi)
                    {
                        WifiManager wifi = (WifiManager)context.GetSystemService(Context.WifiService);

                        WifiInfo wifiInfo = wifi.ConnectionInfo;

                        if (wifiInfo != null)
                        {
                            // A missing WifiInfo counts as no usable connection.
                            return wifiInfo.LinkSpeed > 3;
                        }

                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Tests that the server can be reached and that the credentials work by issuing a passive
        /// directory listing. Any exception, such as an FTP error reply or a network failure,
        /// returns false.
        /// </summary>
        public static bool CheckFTPConnection(string urlFTP, string userID, string psw)
        {
            bool bRet = false;

            try
            {
                if (urlFTP.ToUpper().IndexOf("FTP://") < 0)
                {
                    urlFTP = "ftp://" + urlFTP;
                }

                // Adds a trailing slash so the request lists the directory itself.
                if (urlFTP.LastIndexOf("/") != (urlFTP.Length - 1))
                {
                    urlFTP = urlFTP + "/";
                }

                FtpWebRequest reqFTP = (FtpWebRequest)WebRequest.Create(urlFTP);

                reqFTP.Credentials = new NetworkCredential(userID, psw);
                reqFTP.Method = WebRequestMethods.Ftp.ListDirectory;

                reqFTP.UsePassive = true;
                reqFTP.UseBinary = true;
                reqFTP.KeepAlive = false;

                // Only whether the call succeeds matters; the response content is not read.
                reqFTP.GetResponse();

                bRet = true;

            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        // returns true if the user device is a tablet
        public static bool IsTablet(Context context)
        {
            // Masks out the screen-size bits and treats large and extra-large layouts as tablets.
            return (context.Resources.Configuration.ScreenLayout &
                ScreenLayout.SizeMask) >= ScreenLayout.SizeLarge;
        }

        // returns true if the screen orientation is landscape
        public static bool IsLandscape(Context context)
        {
            return context.Resources.Configuration.Orientation == Orientation.Landscape;
        }

        // returns true if the display is a high resolution Retina like display
        public static bool IsHighResolution(DisplayMetrics metrics)
        {
            // Density 1.0 is the baseline, so any denser display counts as high resolution.
            return metrics.Density > 1.0f;
        }

        // returns true if the user device has a camera
        public static bool HasCamera(Context context)
        {
            if (context.PackageManager.HasSystemFeature("android.hardware.camera"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps the display density to a fixed status-bar height in pixels. Densities not listed,
        /// such as 480 dpi, fall back to 25.
        /// </summary>
        public static int GetStatusBarHeight(DisplayMetrics metrics)
        {
            int h = 25;

            // Device detection code / hack for measuring status bar height

            int dpi = (int)(metrics.Density * 160.0f);

            switch (dpi)
            {
                case 160:
                    h = 25;
                    break;

                case 120:
                    h = 19;
                    break;

                case 240:
                    h = 38;
                    break;

                case 320:
                    h = 50;
                    break;

                default:
                    h = 25;
                    break;
            }
            return h;
        }

        public static SurfaceOrientation GetSurfaceOrientation(Context context)
        {
            IWindowManager windowManager = context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            Display display = windowManager.DefaultDisplay;
            return display.Rotation;
        }

        /// <summary>
        /// Infers the device's natural orientation from the current rotation and configuration. An
        /// unrotated or upside-down screen that is landscape, or a quarter-turned screen that is
        /// portrait, means the natural orientation is landscape; every other case gives portrait.
        /// For example, Rotation90 showing portrait gives Landscape.
        /// </summary>
        public static Android.Content.Res.Orientation GetDeviceDefaultOrientation(Context context)
        {
            IWindowManager windowManager = context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            Android.Content.Res.Configuration config = context.Resources.Configuration;
            SurfaceOrientation iRotation = windowManager.DefaultDisplay.Rotation;

            if (((iRotation == SurfaceOrientation.Rotation0 || iRotation == SurfaceOrientation.Rotation180) &&
                config.Orientation == Android.Content.Res.Orientation.Landscape) ||
                ((iRotation == SurfaceOrientation.Rotation90 || iRotation == SurfaceOrientation.Rotation270) &&
                config.Orientation == Android.Content.Res.Orientation.Portrait))
            {
                return Android.Content.Res.Orientation.Landscape;
            }
            return Android.Content.Res.Orientation.Portrait;
        }

        public static bool IsSDCardMounted()
        {
            // Only the exact state "mounted" counts, so storage mounted read-only gives false.
            return Environment.ExternalStorageState.Equals("mounted");
        }

        /// <summary>
        /// Builds the path from the external storage root plus the app's library_name string
        /// resource, and creates the folder if it is missing so callers can write to it directly.
        /// </summary>
        public static String GetDataPath(Context context)
        {
            string sLibraryName = context.Resources.GetString(Resource.String.library_name);
            string sDataPath = Environment.ExternalStorageDirectory.Path + "/" + sLibraryName;

            if (!System.IO.Directory.Exists(sDataPath))
            {
                System.IO.Directory.CreateDirectory(sDataPath);
            }

            return sDataPath;
        }

        /// <summary>
        /// Replaces spaces, dots, slashes, asterisks and colons with underscores and keeps the
        /// case, so "A.B/C" becomes "A_B_C".
        /// </summary>
        public static string CorrectACADName(string sName)
        {
            sName = sName.Replace(' ', '_');
            sName = sName.Replace('.', '_');
            sName = sName.Replace('/', '_');
            sName = sName.Replace('*', '_');
            sName = sName.Replace(':', '_');
            return sName;
        }

        /// <summary>
        /// Same replacements as CorrectACADName, except that commas are replaced instead of
        /// slashes. The result is then passed through Common.StringToUnicodeString.
        /// </summary>
        public static string ACADNameToString(string sLayer)
        {
            sLayer = sLayer.Replace(' ', '_');
            sLayer = sLayer.Replace('.', '_');
            sLayer = sLayer.Replace(',', '_');
            sLayer = sLayer.Replace('*', '_');
            sLayer = sLayer.Replace(':', '_');
            return Common.StringToUnicodeString(sLayer);
        }

        public static string StringToACADName(string sValue)
        {
            sValue = sValue.ToUpper();
            sValue = sValue.Replace(' ', '_');
            sValue = sValue.Replace('|', '_');

            int iPosUC = sValue.IndexOf(@"\U+");

            while (iPosUC >= 0)
            {
                // Reads exactly four hex digits after the marker. A shorter tail or a non-hex
                // digit throws.
                string sValueUC = sValue.Substring(iPosUC + 3, 4);
                int iValueUC = Convert.ToInt32(sValueUC, 16);
                sValue = sValue.Substring(0, iPosUC) + (char)iValueUC + sValue.Substring(iPosUC + 3 + 4);
                iPosUC = sValue.IndexOf(@"\U+");
            }
            
            return sValue;
        }

        /// <summary>
        /// Collects only the files directly inside sPath, not those in subfolders, and hands them
        /// to ZipFile.
        /// </summary>
        public static bool ZipFolder(String sPath, String zipFile)
        {
            String[] file = System.IO.Directory.GetFiles(sPath);

            ArrayList al = new ArrayList();

            for (int i = 0; i < file.Length; i++)
            {
                al.Add(file[i]);
            }

            return ZipFile(al, zipFile);
        }

        /// <summary>
        /// Writes each existing path as one entry and skips missing paths. Any exception returns
        /// false.
        /// </summary>
        public static bool ZipFile(ArrayList file, String zipFile)
        {
            bool bRet = false;
            try
            {
                const int bufferSize = 1024;

                byte[] buf = new byte[bufferSize];

                String sFileName = "";

                // Create truncates any existing file, so no stale tail bytes remain after the
                // new archive.
                System.IO.FileStream dest = new System.IO.FileStream(zipFile, System.IO.FileMode.Create);
                ZipOutputStream outStream = new ZipOutputStream(dest);

                for (int i = 0; i < file.Count; i++)
                {
                    if (System.IO.File.Exists((string)file[i]))
                    {
                        Java.IO.InputStream inStream = new Java.IO.FileInputStream((string)file[i]);

                        string sPath = (string)file[i];

                        sFileName = System.IO.Path.GetFileName(sPath);

                        // For a path containing "//" after its first character, the entry name is
                        // made relative by removing the zip file's folder plus "//". Otherwise
                        // only the file name is kept. For example, zipFile "/d/out.zip" with file
                        // "/d//sub/a.txt" gives the entry "sub/a.txt".
                        if (sPath.IndexOf("//") > 0)
                        {
                            string sPath2 = System.IO.Path.GetDirectoryName(zipFile) + "//";
                            sFileName = sPath.Replace(sPath2, "");
                        }

                        ZipEntry zipEntry = new ZipEntry(sFileName);
                        outStream.PutNextEntry(zipEntry);

                        int len;

                        // Read returns -1 at end of file, so the greater-than-zero test ends the
                        // loop. Each chunk of up to 1024 bytes is written as read.
                        while ((len = inStream.Read(buf)) > 0)
                        {
                            outStream.Write(buf, 0, len);
                        }

                        outStream.CloseEntry();

                        inStream.Close();
                    }
                }

                // Closing the zip stream finishes the archive. An exception before this point
                // makes the method return false.
                outStream.Close();

                bRet = true;

            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Requires both the general location feature and the GPS feature.
        /// </summary>
        public static bool GPSHardwareExists(Context context)
        {
            return context.PackageManager.HasSystemFeature(PackageManager.FeatureLocation)
                    && context.PackageManager.HasSystemFeature(PackageManager.FeatureLocationGps);
        }

        /// <summary>
        /// Returns true with sUSBPath set to the first folder that can be listed, or true with an
        /// empty path when only a library-detected mass-storage device exists. Otherwise it returns
        /// false, with sUSBPath left at the last path tried.
        /// </summary>
        public static bool CheckUsb(Context context, out string sUSBPath)
        {
            const string SDCARD = "SDCARD";

            bool bRet = true;

            sUSBPath = "";

            string[] USBLetters = new string[] { "usb0", "usb1", "usbdrive1", "usbcard1" };

            foreach (string sUsbId in USBLetters)
            {
                // The combined paths are relative, such as "storage/usb0", so they resolve against
                // the process's current directory.
                sUSBPath = System.IO.Path.Combine("storage", sUsbId);

                System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(sUSBPath);

                try
                {
                    // Listing subfolders serves as the test that the folder exists and can be
                    // read. Any exception moves on to the next name.
                    System.IO.DirectoryInfo[] directories = dir.GetDirectories();
                    bRet = true;
                }
                catch
                {
                    bRet = false;
                    continue;
                }
                // Stops at the first name that can be listed.
                break;
            }

            if (!bRet)
            {
                System.IO.DirectoryInfo dirStorage = new System.IO.DirectoryInfo("storage");

                // Unlike the probes above, this listing is not inside a try, so a storage folder
                // that cannot be read throws out of CheckUsb.
                System.IO.DirectoryInfo[] dirStoraDis = dirStorage.GetDirectories();

                if (dirStoraDis.Length > 0)
                {
                    foreach (System.IO.DirectoryInfo directory in dirStoraDis)
                    {
                        // Skips self, emulated and any name containing SDCARD, ignoring case, so
                        // only other mounted folders are tried.
                        if (directory.Exists &&
                            directory.Name.ToUpper() != "SELF" &&
                            directory.Name.ToUpper() != "EMULATED" &&
                            !directory.Name.ToUpper().Contains(SDCARD))
                        {
                            sUSBPath = System.IO.Path.Combine("storage", directory.Name);

                            try
                            {
                                dirStorage = new System.IO.DirectoryInfo(sUSBPath);
                                dirStoraDis = dirStorage.GetDirectories();
                                bRet = true;
                            }
                            catch
                            {
                                bRet = false;
                                continue;
                            }
                            break;
                        }
                    }
                }


                // As a last resort, the library is asked for mass-storage devices, but only where
                // UsbStorage.AllowUSBConnection permits. A hit returns true with an empty path.
                if (!bRet && UsbStorage.AllowUSBConnection)
                {
                    UsbManager usbManager = (UsbManager)context.GetSystemService(Context.UsbService);

                    UsbMassStorageDevice[] devices = UsbMassStorageDevice.GetMassStorageDevices(context);

                    if (devices.Length > 0)
                    {
                        bRet = true;
                        sUSBPath = "";
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Case-insensitive prefix test for USB mount folders under storage, with or without a
        /// leading slash. For example, "/storage/usbcard1/x" matches.
        /// </summary>
        public static bool IsUsbPath(string sPath)
        {
            return
                sPath.ToUpper().StartsWith(System.IO.Path.Combine("STORAGE", "USB")) ||
                sPath.ToUpper().StartsWith(System.IO.Path.Combine("/STORAGE", "USB")) ||
                sPath.ToUpper().StartsWith(System.IO.Path.Combine("STORAGE", "USBDRIVE")) ||
                sPath.ToUpper().StartsWith(System.IO.Path.Combine("/STORAGE", "USBDRIVE")) ||
                sPath.ToUpper().StartsWith(System.IO.Path.Combine("STORAGE", "USBCARD")) ||
                sPath.ToUpper().StartsWith(System.IO.Path.Combine("/STORAGE", "USBCARD"));
        }

        /// <summary>
        /// Identifies specific rugged devices from the upper-cased Build manufacturer, model,
        /// device and brand values, checked in order. The first match wins, and any other device
        /// gets the generic value.
        /// </summary>
        public static TControllerModel ControllerModel
        {
            get
            {
                // Nautiz X8
                if (Build.Manufacturer.ToUpper() == "HHG")
                {
                    if (Build.Model.ToUpper() == "NAUTIZ X8" || Build.Model.ToUpper() == "ZENIUS8")
                    {
                        return TControllerModel.NautizX8;
                    }
                }

                // Geotab Pro
                if (Build.Device.ToUpper() == "EVODROID_R7V2")
                {
                    return TControllerModel.GeoTabPro;
                }

                // Algiz RT7
                if (Build.Brand.ToUpper() == "HANDHELD" && Build.Device.ToUpper() == "ALGIZRT7")
                {
                    return TControllerModel.AlgizRT7;
                }

                // Panasonic Toughbook
                if (Build.Manufacturer.ToUpper() == "PANASONIC" && Build.Model.ToUpper() == "FZ-B2D")
                {
                    return TControllerModel.Panasonic_FZB2D;
                }

                return TControllerModel.AndroidDevie;
            }
        }

        /// <summary>
        /// A successful package lookup counts as installed. Only NameNotFoundException is caught,
        /// so any other failure propagates to the caller.
        /// </summary>
        public static bool AppInstalled(PackageManager pm, string uri)
        {
            try
            {
                pm.GetPackageInfo(uri, PackageInfoFlags.Activities);
                return true;
            }
            catch (PackageManager.NameNotFoundException)
            { }

            return false;
        }
    }
}
