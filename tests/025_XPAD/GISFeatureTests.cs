/*
 * Checks GIS feature attribute lookup by name in any case and by unsigned id. A miss returns false
 * and a null attribute. The second class checks the feature editor: opened by intent on the second
 * feature, it must refuse a rename to the first feature's name and leave both names unchanged.
 */
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using XPAD.GIS;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>A GIS feature's attribute looked up by name (in any case) and by id.</summary>
    public class GISFeatureTests
    {
        [Fact]
        public void FindAttribute_ByNameAnyCase_AndById_MissingGivesNull()
        {
            var feature = new GISFeature { ID = 4, Name = "Tree" };
            var height = new GISAttribute { ID = 7, Name = "Height", Type = GISAttributeType.cReal, Value = 12.5 };
            var species = new GISAttribute { ID = 9, Name = "Species", Value = "oak" };
            feature.Attributes.Add(height);
            feature.Attributes.Add(species);

            Assert.True(feature.FindAttribute("sPeCiEs", out GISAttribute byName));
            Assert.Same(species, byName);
            Assert.Equal("oak", byName.Value);
            // The u suffix matches the id overload's unsigned parameter type.
            Assert.True(feature.FindAttribute(7u, out GISAttribute byId));
            Assert.Equal(12.5, byId.Value);
            Assert.False(feature.FindAttribute("Girth", out GISAttribute none));
            Assert.Null(none);
            // An id that falls between the two stored ids still misses, and the out value is set
            // back to null.
            Assert.False(feature.FindAttribute(8u, out none));
            Assert.Null(none);
        }
    }

    /// <summary>The feature editor: an edited feature renamed to another feature's name is refused.</summary>
    [Collection("AppHost")]
    public class GISFeatureEditorTests
    {
        [Fact]
        public void AFeatureRenamedToAnotherFeaturesNameIsNotSaved()
        {
            var doc = JobDocumentSetup.NewDocument();
            // The new document is set on the main activity before the editor starts, since the
            // features it checks are in this document's GIS library.
            XPAD.MainActivity.AppActivity.Document = doc;
            doc.LibraryGIS.Features.Add(new GISFeature { ID = 1, Name = "Tree" });
            doc.LibraryGIS.Features.Add(new GISFeature { ID = 2, Name = "Pole" });
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            // The caller activity records the result code the editor returns.
            var caller = new Surveying.Tests.FileDialogs.FileDialogTests.Caller();
            var intent = new Intent(caller, typeof(dlgEditGISFeature));
            intent.PutExtra(dlgEditGISFeature.PARAM_GISFEATURE_NEW, false);
            // Not a new feature: index 1 is "Pole", the second one added, so typing "Tree"
            // collides with the first feature.
            intent.PutExtra(dlgEditGISFeature.PARAM_GISFEATURE_INDEX, 1);
            ActivityHost.Start(caller, intent, 1);
            foreach (var input in new[] { "type GISFeatureName Tree", "tap ic_action_feature_save" })
                host.Do(input);

            // The result must not be Ok, and the stored names must stay as they were.
            Assert.NotEqual(Result.Ok, caller.Code);
            Assert.Equal(new[] { "Tree", "Pole" }, doc.LibraryGIS.Features.Select(f => f.Name));
        }
    }
}
