/*
 * Checks, for each of five saved GSI and PRJ export types, that opening the GSI export screen and
 * tapping OK leaves that type in the app settings. The setting belongs to the process-wide main
 * screen, so the test keeps the earlier value and puts it back in finally, whatever the outcome.
 */
using System.IO;
using MIRITIA.ImportExport;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The GSI export screen preselects the saved export type, so confirming it keeps that type.</summary>
    [Collection("AppHost")]
    public class ExportGSITests
    {
        [Theory]
        [InlineData(TImportExportASCIIData.ExportPointsGSI8)]
        [InlineData(TImportExportASCIIData.ExportPointsGSI16)]
        [InlineData(TImportExportASCIIData.ExportPointsGSI)]
        [InlineData(TImportExportASCIIData.ExportPointsPRJZHD)]
        [InlineData(TImportExportASCIIData.ExportPointsPRJZEXT)]
        public void ConfirmingKeepsTheSavedType(TImportExportASCIIData saved)
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var settings = XPAD.MainActivity.AppActivity.AppSettings.GSIExport;
            // Kept so other tests in the collection see the original export type.
            var old = settings.DataType;
            settings.DataType = saved;
            try
            {
                var host = new Launcher.AppHost(TextWriter.Null);
                host.Load(typeof(XPAD.MainActivity).Assembly.Location);
                host.Start(typeof(XPAD.ImportExport.ExportGSIActivity));
                host.Do("tap ic_ok");
                Assert.Equal(saved, settings.DataType);
            }
            finally
            {
                settings.DataType = old;
            }
        }
    }
}
