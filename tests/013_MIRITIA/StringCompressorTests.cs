/*
 * Round-trips a long, highly repetitive text through StringCompressor, checks that it packs to
 * under half its length, and checks that an empty input decompresses to an empty string.
 */
using System.Text;
using MIRITIA.Core;
using Xunit;

namespace Surveying.Tests.Core
{
    public class StringCompressorTests
    {
        [Fact]
        public void RoundTrip_LongAndEmpty()
        {
            var sb = new StringBuilder();
            for (int i = 0; i < 20000; i++)
                sb.Append("P").Append(i).Append(";é;").Append(i * 7919 % 1000).Append('\n');
            string text = sb.ToString();
            string packed = StringCompressor.CompressString(text);
            Assert.True(packed.Length < text.Length / 2);
            Assert.Equal(text, StringCompressor.DecompressString(packed));
            Assert.Equal("", StringCompressor.DecompressString(""));
        }
    }
}
