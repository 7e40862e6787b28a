/*
 * Installs a localization package, which is a zip archive, by extracting its entries into
 * MainActivity.AppDataFolder inside a ProgressDialogTask. It can also pull a package's icon out of
 * the archive and write it beside the zip. InstallPackageLocalization stores the option strings,
 * package path and deletion callback in static fields, then starts the task with ProcessTask as
 * the work step and ProcessTaskComplete as the finishing step, which reads those fields back. A
 * second call before the first completes replaces the path and callback the first would read.
 * SelectInstallPackageLocalization opens the picker activity whose result supplies the package
 * path.
 */
using System;
using System.IO;
using Path = System.IO.Path;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Runtime;
using Android.Views;
using Android.Util;
using Android.Graphics.Drawables;
using Android.Hardware;
using Android.Locations;

using XPAD.Document;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Dialogs;

using Java.IO;


using Android.Content.PM;
using static Android.Content.Res.Resources;


namespace XPAD.Misc
{
    public class PackageLocalization
    {

        /// <summary>
        /// Receives the installed package path after a successful install.
        /// </summary>
        public delegate void DeletePackageLocalization(string fileName);

        /// <summary>
        /// Localized option strings loaded by InstallPackageLocalization: indices 0 and 1 label the
        /// progress dialog, and 3 and 5 are the success and failure toasts.
        /// </summary>
        public static string[] strList = null;
        /// <summary>
        /// Package path and callback handed from InstallPackageLocalization to ProcessTaskComplete;
        /// both are reset once the completion handler has used them or the task has failed.
        /// </summary>
        static string packageFile = "";
        static DeletePackageLocalization deleteProc = null;

        /// <summary>
        /// The chosen package path comes back in the result Intent under
        /// SelectInstallPackageLocalizationActivity.PARAM_PACKAGEFILE, delivered to the caller's
        /// OnActivityResult with requestCode.
        /// </summary>
        public static void SelectInstallPackageLocalization(Activity context, int requestCode)
        {
            Intent intent = new Intent(context, typeof(SelectInstallPackageLocalizationActivity));
            context.StartActivityForResult(intent, requestCode);
        }

        /// <summary>
        /// Writes the archive's icon beside it: for /x/it.zip, any file entry whose name contains
        /// "it.png" is copied to /x/it.png, and if several entries match, the last one written
        /// wins.
        /// </summary>
        public static void GetPackageIcon(string filePackage)
        {
            StreamReader sr = new StreamReader(filePackage);
            Java.Util.Zip.ZipInputStream istream = new Java.Util.Zip.ZipInputStream(sr.BaseStream);

            for (Java.Util.Zip.ZipEntry entry = istream.NextEntry; entry != null; entry = istream.NextEntry)
            {
                if (!entry.IsDirectory)
                {
                    if (entry.Name.IndexOf(Path.GetFileNameWithoutExtension(filePackage) + ".png") >= 0)
                    {
                        Java.IO.OutputStream output = new Java.IO.FileOutputStream(Path.ChangeExtension(filePackage, ".png"));
                        int step = 1024;
                        int length = 0;
                        byte[] buffer = new byte[step];
                        // ZipInputStream.Read returns only the current entry's bytes, so the loop
                        // ends at the end of the matching entry, not the archive.
                        while ((length = istream.Read(buffer, 0, step)) > 0)
                        {
                            output.Write(buffer, 0, length);
                        }
                        output.Flush();
                        output.Close();
                    }
                }
                istream.CloseEntry();
            }

            istream.Close();

            sr.Close();
        }

        public static void InstallPackageLocalization(Context context, string filePackage, DeletePackageLocalization deleteProc)
        {
           
            strList = MIRITIA.LanguageManager.LoadStrings("PackageLocalizationOptions");
            PackageLocalization.packageFile = filePackage;
            PackageLocalization.deleteProc = deleteProc;

            Java.Lang.String[] parameters = { new Java.Lang.String(filePackage) };


            // The package path travels as the task parameter, and ProcessTaskComplete receives the
            // bool that ProcessTask returns.
            new ProgressDialogTask(context, strList[0], strList[1], ProcessTask, ProcessTaskComplete, false).Execute(parameters);

        }

        /// <summary>
        /// Returns false only when an exception is thrown; a null or nonexistent path returns true
        /// without extracting anything.
        /// </summary>
        static bool ProcessTask(ProgressDialogTaskUpdateProgressProc update, params Java.Lang.String[] parameters)
        {
            try
            {
                string filePackage = parameters[0].ToString();
                if (filePackage != null)
                {
                    if (System.IO.File.Exists(filePackage))
                    {
                        string filePath = "";

                        // The ZipFile is opened only to count entries for the progress bar;
                        // extraction then streams the archive separately.
                        Java.Util.Zip.ZipFile zipfile = new Java.Util.Zip.ZipFile(filePackage);
                        int size = zipfile.Size();
                        zipfile.Close();

                        int start = 1;

                        StreamReader sr = new StreamReader(filePackage);
                        Java.Util.Zip.ZipInputStream istream = new Java.Util.Zip.ZipInputStream(sr.BaseStream);

                        for (Java.Util.Zip.ZipEntry entry = istream.NextEntry; entry != null; entry = istream.NextEntry)
                        {
                            if (entry.IsDirectory)
                            {
                                // Folders whose path resolves outside AppDataFolder are not
                                // created.
                                if (IsInsideFolder(MainActivity.AppDataFolder, MainActivity.AppDataFolder + entry.Name) && !Directory.Exists(MainActivity.AppDataFolder + entry.Name))
                                {
                                    DirectoryInfo dir = Directory.CreateDirectory(MainActivity.AppDataFolder + entry.Name);
                                }
                            }
                            else
                            {
                                filePath = System.IO.Path.Combine(MainActivity.AppDataFolder, entry.Name);
                                // Extracts only files that resolve inside AppDataFolder, and skips
                                // any entry whose file name equals the package's icon name
                                // ignoring case, e.g. IT.PNG for it.zip, which GetPackageIcon
                                // writes beside the archive instead.
                                if (IsInsideFolder(MainActivity.AppDataFolder, filePath) && Path.GetFileName(Path.ChangeExtension(filePackage, ".png")).ToUpper() != Path.GetFileName(filePath).ToUpper())
                                {

                                    // Creates missing parent folders because an archive may list a
                                    // file without a separate directory entry.
                                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                                    Java.IO.OutputStream output = new Java.IO.FileOutputStream(filePath);
                                    int step = 1024;
                                    int length = 0;
                                    byte[] buffer = new byte[step];
                                    while ((length = istream.Read(buffer, 0, step)) > 0)
                                    {
                                        output.Write(buffer, 0, length);
                                    }
                                    output.Flush();
                                    output.Close();
                                }

                            }
                            istream.CloseEntry();

                            start+=1;
                            if (size > 0)
                            {
                                // Integer percentage of entries processed; start is incremented
                                // before the report, so with size 4 the first entry reports
                                // 100*2/4 = 50.
                                update((int)(100 * start / size));
                            }
                        }

                        istream.Close();

                        sr.Close();

                        update(100);

                        return true;
                    }
                }
                return true;

            }
            catch
            {
                // Clears the stored path; ProcessTaskComplete(false) then clears the callback too.
                packageFile = "";
                return false;
            }
        }

        /// <summary>
        /// Resolves both paths to full form and checks that the second lies under the first: with
        /// folder /data/app, /data/app/lang/it.txt gives true, /data/app/../x resolves to /data/x
        /// and gives false, and /data/app itself gives true through the second test.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            // An empty argument is resolved as the current directory.
            string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // The trailing separator stops /data/application from matching the root /data/app.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path);
            return full.StartsWith(root, StringComparison.Ordinal) || (full + Path.DirectorySeparatorChar) == root;
        }

        static void ProcessTaskComplete(bool success)
        {
            if (success)
            {
                // With a callback, the callback runs instead of the success toast, and the shared
                // state is cleared.
                if (deleteProc != null)
                {
                    deleteProc(packageFile);
                    packageFile = "";
                    deleteProc = null;
                }
                else
                {
                    MIRITIA.Core.Toast.MakeText(Application.Context, strList[3], ToastLength.Short).Show();
                }
            }
            else
            {
                // Failure clears the shared state and shows the strList[5] toast.
                packageFile = "";
                deleteProc = null;
                MIRITIA.Core.Toast.MakeText(Application.Context, strList[5], ToastLength.Short).Show();
            }
          
        }

    }

}
