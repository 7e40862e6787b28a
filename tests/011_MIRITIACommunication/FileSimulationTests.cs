/*
 * Tests the file-based simulated port, which replays the lines of an asset file as received data.
 * Asset writes lines into the app assets folder under a name taken from a SHA-1 of their content.
 * Identical content therefore reuses one file, and different content never collides. The replay
 * test opens the port and gathers chunks until three arrive. It then checks their order, the loop
 * back to the start and the CR line end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using MIRITIA.Communication;
using Xunit;

namespace Surveying.Tests.Communication
{
    public class FileSimulationTests
    {
        /// <summary>Installs a file among the app's assets (named after its content) and gives its asset name.</summary>
        internal static string Asset(params string[] lines)
        {
            string dir = Path.Combine(Android.OS.Environment.Root, "data", "app", "assets");
            Directory.CreateDirectory(dir);
            byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(string.Join("\n", lines)));
            // Only the first 8 hash bytes are hex-encoded, so the name is sim- plus 16 hex digits
            // plus .txt.
            string name = "sim-" + Convert.ToHexString(hash, 0, 8) + ".txt";
            File.WriteAllLines(Path.Combine(dir, name), lines);
            return name;
        }

        [Fact]
        public void ReplaysEachLineWithLineEndAndLoops()
        {
            var port = new FileSimulation(Android.App.Application.Context);
            var received = new List<string>();
            // The event is raised off the test thread, so the list is locked both when filled and
            // when read.
            port.OnReceivedData += (data, n) => { lock (received) received.Add(System.Text.Encoding.ASCII.GetString(data, 0, n)); };
            var settings = new CommSettings { PortType = PortType.File, FileSimulator = Asset("first", "second") };

            Assert.True(port.Open(settings));
            Assert.True(port.IsOpen && port.Connected);
            // Polls up to 40 times at 100 ms; a third entry proves the replay wrapped back to the
            // first line.
            for (int i = 0; i < 40 && received.Count < 3; i++)
                Thread.Sleep(100);
            port.Close();

            lock (received)
                Assert.Equal(new[] { "first", "second", "first" }, received.GetRange(0, 3).ConvertAll(l => l.Replace(MIRITIA.Core.Common.CR, "")));
            Assert.All(received, l => Assert.EndsWith(MIRITIA.Core.Common.CR, l));
            Assert.False(port.IsOpen);
        }

        [Fact]
        public void MissingAssetDoesNotOpen()
        {
            var port = new FileSimulation(Android.App.Application.Context);
            // A file absent from the assets makes Open return false and leaves the port closed.
            Assert.False(port.Open(new CommSettings { PortType = PortType.File, FileSimulator = "no-such-file.txt" }));
            Assert.False(port.IsOpen);
        }
    }
}
