/*
 * Copies bundled Android asset files into same-named folders under the app data folder.
 * CopyDefaultSoundFiles walks the given asset folder names, creates each matching directory if it
 * is missing, then hands the pair to copyDefaultFiles, which lists that asset folder and copies
 * the files that pass a name filter. Any exception ends all remaining copies without being
 * reported.
 */
using System;
using System.IO;

using Surveying;


namespace XPAD.Misc
{
    public class Sound
    {
        public Sound() { }
        public static void CopyDefaultSoundFiles(string[] paths)
        {
            try
            {
                string part = "";
                string folder = "";
                // Start index and step come from the resource table, so which entries of paths are
                // used depends on those values.
                for (int n = ResourceIds.GetInt(281309); n < paths.Length; n += ResourceIds.GetInt(281313))
                {
                    part = paths[n];
                    // Creates app folder
                    folder = System.IO.Path.Combine(MainActivity.AppDataFolder, part);

                    if (!System.IO.Directory.Exists(folder))
                        System.IO.Directory.CreateDirectory(folder);

                    // Copies default files on internal memory
                    copyDefaultFiles(part, folder);
                }
            }
            catch { }
        }
        static void copyDefaultFiles(string assetFolder, string destFolder)
        {
            string[] files = MainActivity.AppActivity.Assets.List(assetFolder);
            for (int i = ResourceIds.GetInt(281317); i < files.Length; i += ResourceIds.GetInt(281325))
            {
                // Only files whose name contains the string-table entry at a position above the
                // looked-up bound are copied.
                if (files[i].IndexOf(StringTable.GetString2(3642)) > ResourceIds.GetInt(281321))
                {
                    // The asset path is the folder name, a string-table separator and the file
                    // name.
                    using (Stream input = MainActivity.AppActivity.Resources.Assets.Open(assetFolder + StringTable.GetString2(966) + files[i]))
                    {
                        // File.Create replaces an existing file, so each run overwrites earlier
                        // copies.
                        using (FileStream output = System.IO.File.Create(System.IO.Path.Combine(destFolder, files[i])))
                        {
                            input.CopyTo(output);
                        }
                    }
                }
            }
        }
    }
}
