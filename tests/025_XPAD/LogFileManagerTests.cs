/*
 * Checks that the receiver's log file screen deletes from the receiver's memory only the files
 * checked in its list. A Receiver subclass of GPS_Nmea reports two files and records every delete
 * and download asked of it. It is set as the app's GPS for the test and cleared in finally. The
 * test reads the screen's private adapter by reflection and waits for both rows, then checks the
 * second, confirms the delete and waits for that row to go.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.GPS;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The receiver's log file screen (XPAD.Survey.LogFileManager).</summary>
    [Collection("AppHost")]
    public class LogFileManagerTests
    {
        /// <summary>A receiver whose memory holds two log files; it keeps what is asked of them.</summary>
        class Receiver : GPS_Nmea
        {
            /// <summary>
            /// Names passed to DeleteLogFile and DownloadLogFile, in call order, for the assertions
            /// to compare.
            /// </summary>
            public readonly List<string> Deleted = new List<string>(), Downloaded = new List<string>();
            public Receiver() : base(Android.App.Application.Context, new InstrumentProfileGPS(true) { IDInstrument = 5 }, new BubblePosition(), false) { }
            /// <summary>
            /// Always lists a.dat then b.dat, whatever bRinex is, so row 0 is a.dat and row 1 is
            /// b.dat.
            /// </summary>
            public override void GetLogFilesList(ArrayList lst, bool bRinex) { lst.Add(new LogFileData("a.dat", "1", "")); lst.Add(new LogFileData("b.dat", "1", "")); }
            /// <summary>
            /// Records the name and reports success, without touching any file.
            /// </summary>
            public override bool DeleteLogFile(string sLogFile, bool bRinex) { Deleted.Add(sLogFile); return true; }
            public override bool DownloadLogFile(string sLogFile, string sPath, bool bRinex) { Downloaded.Add(sLogFile); return true; }
        }

        [Fact]
        public void DeleteInMemory_DeletesTheCheckedFiles()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var receiver = new Receiver();
            // The screen reaches the receiver through the app's Gps, so it is set before the
            // screen starts.
            XPAD.MainActivity.AppActivity.Gps = receiver;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            try
            {
                var screen = (XPAD.Survey.LogFileManager)host.Start(typeof(XPAD.Survey.LogFileManager));
                var adapter = (AdvanceListViewAdapter)typeof(XPAD.Survey.LogFileManager).GetField("m_Adapter", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);
                // The list is filled in the background: up to 500 rounds of pending looper work
                // and 10 ms sleeps until both files are listed.
                for (int i = 0; i < 500 && adapter.Count < 2; i++) { Android.OS.Looper.RunPending(); System.Threading.Thread.Sleep(10); }
                adapter.SetMultiSelectMode();
                // Row 1 is b.dat, so only that name should reach DeleteLogFile.
                adapter.SetCheckedItem(1, true);

                // The bar's fourth button asks to delete the checked files in the receiver's memory; Yes confirms.
                screen.OnBarItemClicked(screen.BottomBar, 3);
                host.Do("press positive");
                // The same bounded wait, this time until the deleted row has left the list.
                for (int i = 0; i < 500 && adapter.Count > 1; i++) { Android.OS.Looper.RunPending(); System.Threading.Thread.Sleep(10); }

                Assert.Equal(new[] { "b.dat" }, receiver.Deleted);
                // Only one row remains after the delete.
                Assert.Equal(1, adapter.Count);
            }
            finally { XPAD.MainActivity.AppActivity.Gps = null; }
        }
    }
}
