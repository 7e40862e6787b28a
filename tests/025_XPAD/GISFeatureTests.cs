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
            Assert.True(feature.FindAttribute(7u, out GISAttribute byId));
            Assert.Equal(12.5, byId.Value);
            Assert.False(feature.FindAttribute("Girth", out GISAttribute none));
            Assert.Null(none);
            Assert.False(feature.FindAttribute(8u, out none));
            Assert.Null(none);
        }
    }
}
