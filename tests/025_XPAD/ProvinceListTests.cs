using System;
using Android.App;
using XPAD.Catasto;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The cadastral provinces list (DBProvince): a province is listed as downloaded or not by its download date.</summary>
    [Collection("AppHost")]
    public class ProvinceListTests
    {
        [Fact]
        public void ClearedDownload_ListsTheProvinceAsNotDownloaded()
        {
            Android.Content.Res.AssetManager.Install(typeof(XPAD.MainActivity).Assembly);   // the table comes from the app's Province.sql
            var db = new DBProvince(new Activity());
            int id = new Random().Next(100000, 900000);
            db.WritableDatabase.ExecSQL("INSERT INTO Province (ID, CODICE, Nome, Sigla) VALUES (?, ?, ?, ?)",
                new Java.Lang.Object[] { id, "X" + id, "Prova", "ZZ" });
            // The reader of the script that made the table is left to the collector; it goes now, so a later install can rewrite the file.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            db.SetUpdate(ProvinceArchType.MISURE, id, new DateTime(2020, 5, 4));
            Assert.Contains(db.GetProvince(ProvinceArchType.MISURE, true), p => p.id == id);

            db.SetNullUpdate(ProvinceArchType.MISURE, id);
            Assert.DoesNotContain(db.GetProvince(ProvinceArchType.MISURE, true), p => p.id == id);
            Assert.Contains(db.GetProvince(ProvinceArchType.MISURE, false), p => p.id == id);
        }
    }
}
