using System.IO;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The line-work screen's template: saved from the template screen, then loaded back as the job's active line works.</summary>
    [Collection("AppHost")]
    public class LineWorkTemplateTests
    {
        [Fact]
        public void ASavedTemplateIsLoadedBackAsTheActiveLineWorks()
        {
            var doc = JobDocumentSetup.NewDocument();
            doc.Survey = new XPAD.Survey.SurveyDocument(doc, "job");
            XPAD.MainActivity.AppActivity.Document = doc;
            var line = doc.LineWorkManager.AddLineWork(new PolylineEntity { Label = "F1", IsSplineFit = true });
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            string template = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "tpl1.tpl");
            File.Delete(template); // an earlier run's template would be asked about, not saved

            JobDocumentSetup.InStorageRoot(() =>
            {
                host.Start(typeof(XPAD.Survey.dlgLineWork));
                foreach (var input in new[] { "tap ic_add", "pick 0", "tap save", "type edtJobName tpl1", "tap ic_ok" })
                    host.Do(input);
            });

            Assert.True(File.Exists(template));
            var loaded = Assert.Single(doc.LineWorkManager.ActiveLineworks);
            Assert.NotSame(line, loaded);
            Assert.Equal("F1", loaded.Code);
        }
    }
}
