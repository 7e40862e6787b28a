using Xunit;

namespace Surveying.Tests.Core
{
    public class StandInTests
    {
        [Fact]
        public void JavaStringKeepsItsText() => Assert.Equal("abc", new Java.Lang.String("abc").ToString());
    }
}
