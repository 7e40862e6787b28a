/*
 * Drives OpenFileActivity through a host activity. It builds a private storage tree under the
 * temporary folder, writes files with set write times, and checks that the dialog lists only the
 * files matching its filter, newest first. It then checks that the clicked path is returned to the
 * caller. The test changes the process's current directory and an environment variable, and
 * restores both in finally.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Widget;
using MIRITIA.FileDialogs;
using Xunit;

namespace Surveying.Tests.FileDialogs
{
    /// <summary>
    /// The test belongs to the Settings collection, so xunit never runs it alongside the other
    /// tests of that collection.
    /// </summary>
    [Collection("Settings")]
    public class FileDialogTests
    {
        /// <summary>A screen that starts another for a result and keeps its answer.</summary>
        internal class Caller : Activity
        {
            public Result Code; public Intent Data;
            protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) { Code = resultCode; Data = data; }
        }

        [Fact]
        public void OpenFile_ListsStorageFilesByFilterNewestFirstAndHandsBackThePickedOne()
        {
            // A device of its own: storage root from the setting, and the process's folder at its root, as Android's "/".
            string root = Path.Combine(Path.GetTempPath(), "storage" + Guid.NewGuid().ToString("N")), cwd = Directory.GetCurrentDirectory();
            // The previous value is kept so that finally can put it back.
            string oldRoot = System.Environment.GetEnvironmentVariable("SURVEYING_STORAGE");
            Directory.CreateDirectory(Path.Combine(root, "storage", "emulated"));
            System.Environment.SetEnvironmentVariable("SURVEYING_STORAGE", root);
            Directory.SetCurrentDirectory(root);
            try
            {
                string sdcard = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                // Of the three .csv files, b.csv has the newest write time; d.txt is newer still
                // but does not match the filter.
                foreach (var (name, day) in new[] { ("a.csv", 2), ("b.csv", 3), ("c.csv", 1), ("d.txt", 4) })
                {
                    File.WriteAllText(Path.Combine(sdcard, name), name);
                    File.SetLastWriteTime(Path.Combine(sdcard, name), new DateTime(2020, 1, day));
                }
                var caller = new Caller();
                var intent = new Intent(caller, typeof(OpenFileActivity));
                intent.PutExtra(OpenFileActivity.PARAM_FILTER, "CSV|*.csv|");
                var dialog = (OpenFileActivity)ActivityHost.Start(caller, intent, 7);
                ListView list = dialog.m_lwFiles;
                // Waits up to 500 × 10 ms, about 5 s, for the list to get its adapter, running
                // pending looper work on each pass.
                for (int i = 0; i < 500 && list.Adapter == null; i++) { Android.OS.Looper.RunPending(); System.Threading.Thread.Sleep(10); }

                Assert.Equal(3, list.Count);
                // Row 0 is the newest matching file, b.csv.
                list.PerformItemClick(list.GetChildAt(0), 0, 0);
                Android.OS.Looper.RunPending(); // the close, and the result, run after the click's handler
                Assert.Equal(Result.Ok, caller.Code);
                Assert.Equal(Path.Combine(sdcard, "b.csv"), caller.Data.GetStringExtra(OpenFileActivity.PARAM_SELECTED_FILE));
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
                System.Environment.SetEnvironmentVariable("SURVEYING_STORAGE", oldRoot);
                Directory.Delete(root, true);
            }
        }
    }
}
