/*
 * Checks the cadastral fiducial points archive in a fresh temporary folder. Two points are
 * inserted straight into tbTaf with SQL. They are then looked up by name prefix through a cursor,
 * and by distance from a GPS position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using MIRITIA.Core;
using XPAD.Catasto;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The cadastral fiducial points archive (DBTaf): a point stored in it is found by its name and by position.</summary>
    public class FiducialArchiveTests
    {
        [Fact]
        public void StoredPoint_IsFoundByNamePrefix_AndOnlyItNearItsPosition()
        {
            string dir = Path.Combine(Path.GetTempPath(), "taf-" + Guid.NewGuid().ToString("N"));
            var archive = new DBTaf(new Activity(), true, dir, "MI");
            const string insert = "INSERT INTO tbTaf (CODICE_COMUNE, FOGLIO, PF, NORD, EST, LAT, LNG) VALUES (?, ?, ?, ?, ?, ?, ?)";
            // Values are given in column order. As the asserts show, NORD becomes Position.Y and
            // EST becomes Position.X.
            archive.WritableDatabase.ExecSQL(insert, new Java.Lang.Object[] { "F205", 12, "PF01/0120/F205", 5035000.5, 1515000.25, 0.7925, 0.1602 });
            archive.WritableDatabase.ExecSQL(insert, new Java.Lang.Object[] { "F205", 12, "PF02/0120/F205", 5036000.0, 1516000.0, 0.7935, 0.1612 });

            var byName = archive.GetPF("PF01");
            Assert.True(byName.MoveToFirst());
            TPFData pf = DBTaf.GetPFDataFromCursor(byName);
            Assert.Equal("PF01/0120/F205", pf.Nome);
            Assert.Equal(5035000.5, pf.Position.Y);
            Assert.Equal(1515000.25, pf.Position.X);
            Assert.False(pf.Position.Z.IsValue);      // the archive's 999.9: no height
            Assert.True(pf.bGPSPosition);
            // "PF0" is a prefix of both names, so both rows come back.
            Assert.Equal(2, archive.GetPF("PF0").Count);

            var near = new List<TPFData>();
            // The position equals PF01's stored LAT and LNG values, so that point lies at distance
            // zero from it.
            var position = new GPSPosition { Latitude = 0.7925, Longitude = 0.1602 };
            archive.GetPF(near, position, 500);        // 500 m: the other point lies some 6 km away
            Assert.Single(near);
            Assert.Equal("PF01/0120/F205", near[0].Nome);
        }
    }
}
