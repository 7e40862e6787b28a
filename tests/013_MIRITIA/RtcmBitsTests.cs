using System.Collections;
using MIRITIA.Core;
using Xunit;

namespace Surveying.Tests.Core
{
    public class RtcmBitsTests
    {
        // An RTCM 3 frame header (preamble 0xD3, 6 reserved bits, 10-bit length 19) followed by
        // the start of a message 1005: 12-bit type, 12-bit station id 2003.
        static readonly byte[] Frame = { 0xD3, 0x00, 0x13, 0x3E, 0xD7, 0xD3, 0x02, 0x02, 0x98 };

        [Fact]
        public void Fields_ReadMostSignificantBitFirst()
        {
            BitArray bits = Bits.setBits(Frame, 0, Frame.Length);
            Assert.Equal(0xD3, Bits.BitsToUInt16(bits, 0, 8));
            Assert.Equal(19, Bits.BitsToUInt16(bits, 14, 10));
            Assert.Equal(1005, Bits.BitsToUInt16(bits, 24, 12));
            Assert.Equal(2003, Bits.BitsToUInt16(bits, 36, 12));

            BitArray tail = Bits.setBits(Frame, 3, 2);
            Assert.Equal(0x3ED7, Bits.BitsToUInt16(tail, 0, 16));
        }

        [Fact]
        public void SignedFields_TwosComplement()
        {
            BitArray bits = Bits.setBits(new byte[] { 0xFF, 0xFE, 0x7F, 0xFF }, 0, 4);
            Assert.Equal(-2, Bits.BitsToUInt16Complement(bits, 0, 16));
            Assert.Equal(32767, Bits.BitsToUInt16Complement(bits, 16, 16));

            // A 38-bit ECEF coordinate of -1 (all ones) and the largest positive 38-bit value.
            BitArray neg = Bits.setBits(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFC }, 0, 5);
            Assert.Equal(-1L, Bits.BitsToLongComplement(neg, 0, 38));
            BitArray pos = Bits.setBits(new byte[] { 0x7F, 0xFF, 0xFF, 0xFF, 0xFC }, 0, 5);
            Assert.Equal((1L << 37) - 1, Bits.BitsToLongComplement(pos, 0, 38));
            Assert.Equal((1L << 38) - 1, Bits.BitsToLong(neg, 0, 38));
        }
    }
}
