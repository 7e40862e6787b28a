/*
 * Unpacks byte buffers into bit arrays with the most significant bit of each byte first, and reads
 * bit fields out of them as unsigned or two's-complement integers. setBits builds the array.
 * BitsToUInt16, BitsToLong and their Complement forms copy iCount bits starting at iStart and hand
 * them to private converters that treat index 0 as the most significant bit. The int and long
 * paths work the same way and differ only in result width.
 */
using System.Collections;
using Android.Runtime;

namespace MIRITIA.Core
{
	public class Bits
	{
		//----------------------
		// Common
		//----------------------
		public static BitArray setBits(byte[] bytes, int iStart, int bufferlength)
		{
			// The result holds bufferlength*8 bits. Bit 0 of the array is the top bit of
			// bytes[iStart].
			BitArray bits = new BitArray(bufferlength * 8);
			int index = 0;

			for (int i = iStart; i < iStart + bufferlength; i++)
			{
				BitArray bits_tmp = rollByteToBits(bytes[i]);

				for (int j = 0; j < 8; j++)
				{
					bits[index] = bits_tmp[j];
					index++;
				}
			}
			return bits;
		}
		public static int BitsToUInt16(BitArray bits, int iStart, int iCount)
		{
			BitArray bits_tmp = new BitArray(iCount);

			for (int i = iStart; i < iStart + iCount; i++)
			{
				bits_tmp[i - iStart] = bits[i];
			}
			return Bits.bitsToUInt(bits_tmp);
		}
		public static int BitsToUInt16Complement(BitArray bits, int iStart, int iCount)
		{
			BitArray bits_tmp = new BitArray(iCount);

			for (int i = iStart; i < iStart + iCount; i++)
			{
				bits_tmp[i - iStart] = bits[i];
			}
			return Bits.bitsTwoComplement(bits_tmp);
		}
		private static int bitsToUInt(BitArray bits)
		{
			// Walks from the last index, the least significant, toward index 0, doubling the place
			// value at each step. For bits 1,0,1 the sum is 1+4=5.
			int inx = 0;
			int bitValue = 1;
			for (int i = bits.Length - 1; i >= 0; i--)
			{
				if (bits[i])
					inx += bitValue;
				bitValue *= 2;
			}
			return inx;
		}
		private static int bitsTwoComplement(BitArray bits)
		{
			int inx;
			// Index 0 is the sign bit. When it is set, the value is minus one minus the inverted
			// bits: 1,1,0 inverts to 0,0,1 = 1, giving -(1+1) = -2.
			if (!bits[0])
			{
				inx = Bits.bitsToUInt(bits);
			}
			else
			{
				BitArray bits_tmp = new BitArray(bits.Length);
				for (int i = 0; i < bits.Length; i++)
				{
					bits_tmp[i] = !bits[i];
				}
				inx = -(Bits.bitsToUInt(bits_tmp) + 1);
			}
			return inx;
		}
		//----------------------
		// Long
		//----------------------
		public static long BitsToLong(BitArray bits, int iStart, int iCount)
		{
			BitArray bits_tmp = new BitArray(iCount);

			for (int i = iStart; i < iStart + iCount; i++)
			{
				bits_tmp[i - iStart] = bits[i];
			}
			return Bits.bitsToLong(bits_tmp);
		}
		public static long BitsToLongComplement(BitArray bits, int iStart, int iCount)
		{
			BitArray bits_tmp = new BitArray(iCount);

			for (int i = iStart; i < iStart + iCount; i++)
			{
				bits_tmp[i - iStart] = bits[i];
			}
			return Bits.bitsToLongComplement(bits_tmp);
		}
		private static long bitsToLong(BitArray bits)
		{
			long inx = 0L;
			long bitValue = 1L;
			for (int i = bits.Length - 1; i >= 0; i--)
			{
				if (bits[i])
					inx += bitValue;
				bitValue *= 2L;
			}
			return inx;
		}
		private static long bitsToLongComplement(BitArray bits)
		{
			long inx;
			if (!bits[0])
			{
				inx = Bits.bitsToLong(bits);
			}
			else
			{
				BitArray bits_tmp = new BitArray(bits.Length);
				for (int i = 0; i < bits.Length; i++)
				{
					bits_tmp[i] = !bits[i];
				}
				inx = -(Bits.bitsToLong(bits_tmp) + 1L);
			}
			return inx;
		}
		//----------------------
		// In BitArray
		//----------------------
		private static BitArray rollByteToBits(int inx)
		{
			BitArray array = new BitArray(8);
			// Fills from index 7 down with the remainders of repeated halving, so index 0 ends up
			// holding bit 7 of the value. For example, 5 becomes 0,0,0,0,0,1,0,1. Only the low
			// eight bits of inx are kept.
			for (int i = 7; i > -1; i--)
			{
				array[i] = inx % 2 == 1;
				inx /= 2;
			}
			return array;
		}
	}
}
