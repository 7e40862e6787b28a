/*
 * Checks the monitoring sessions' text export when sessions report different points. Two reference
 * points are added to a fresh survey. One session has results for both points and the other only
 * for P1. Each line must still have the same number of tab-separated fields.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using XPAD.Monitor;
using XPAD.Monitor.CustomExport;
using XPAD.Survey;

namespace Surveying.Tests.App
{
    /// <summary>The monitoring sessions' text export: one line a session, one group of columns a monitoring point.</summary>
    [Collection("LanguageFiles")]
    public class CustomSessionASCIITests
    {
        [Fact]
        public void ASessionWithoutAPointsResultKeepsTheColumnsOfTheOtherSessions()
        {
            var doc = JobDocumentSetup.NewDocument();
            doc.Survey = new SurveyDocument(doc, "job");
            foreach (var name in new[] { "P1", "P2" })
                doc.Survey.TopoPoints.Add(new TTopoPoint { PointName = name, PointType = (TPointType)EPointType.R, Used = true });
            // Local helper that builds a session on a fixed date, with the same small
            // displacements for every named point.
            TResultReportSessionItem Session(int id, params string[] points)
            {
                var session = new TResultReportSessionItem { IDSession = id, Date = new DateTime(2024, 5, 1) };
                foreach (var p in points)
                    session.Result.Add(new TResultReportSession_PointItem { Point = p, DX = 0.001, DY = 0.002, DZ = 0.003 });
                return session;
            }
            string file = Path.Combine(Path.GetTempPath(), "sessions" + Guid.NewGuid().ToString("N") + ".txt");

            new CustomSessionASCII(new() { Session(1, "P1", "P2"), Session(2, "P1") }, file, doc).Execute();

            // Splits on the library's CR separator and drops empty entries, so a trailing
            // separator does not count as a line.
            var lines = File.ReadAllText(file).Split(MIRITIA.Core.Common.CR, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, lines.Length);
            // Session 2 has no result for P2, yet its line must have as many fields as session 1's
            // line.
            Assert.Equal(lines[1].Split('\t').Length, lines[0].Split('\t').Length);
        }
    }
}
