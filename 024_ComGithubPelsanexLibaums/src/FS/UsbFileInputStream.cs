// Stand-in for the libaums Java class UsbFileInputStream, which the binding lacks: an input stream
// over a UsbFile, read at a running offset up to the file's length.
using System;
using Java.Nio;

namespace Com.Github.Pelsanex.Libaums.FS
{
	public class UsbFileInputStream : Java.IO.InputStream
	{
		readonly IUsbFile file;
		long offset;

		public UsbFileInputStream (IUsbFile file)
		{
			this.file = file;
		}

		public override int Read ()
		{
			byte [] one = new byte [1];
			return Read (one, 0, 1) < 0 ? -1 : one [0];
		}

		public override int Read (byte [] b, int off, int len)
		{
			long left = file.Length - offset;
			if (left <= 0)
				return -1;
			int n = (int) Math.Min (len, left);
			byte [] chunk = new byte [n];
			file.Read (offset, ByteBuffer.Wrap (chunk));
			Array.Copy (chunk, 0, b, off, n);
			offset += n;
			return n;
		}
	}
}
