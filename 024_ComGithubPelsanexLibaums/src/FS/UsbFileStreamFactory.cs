// Stand-in for the libaums Java class UsbFileStreamFactory, which the binding lacks: streams over
// a UsbFile. The output stream buffers one chunk of the file system and writes it at the file's
// running offset.
using System;
using Java.Nio;

namespace Com.Github.Pelsanex.Libaums.FS
{
	public static class UsbFileStreamFactory
	{
		public static Java.IO.OutputStream CreateBufferedOutputStream (IUsbFile file, IFileSystem fs)
		{
			return new UsbFileOutputStream (file, Math.Max (fs.ChunkSize, 1));
		}

		sealed class UsbFileOutputStream : Java.IO.OutputStream
		{
			readonly IUsbFile file;
			readonly byte [] buffer;
			int count;
			long offset;

			public UsbFileOutputStream (IUsbFile file, int size)
			{
				this.file = file;
				buffer = new byte [size];
			}

			public override void Write (int b)
			{
				buffer [count++] = (byte) b;
				if (count == buffer.Length)
					Flush ();
			}

			public override void Flush ()
			{
				if (count == 0)
					return;
				byte [] chunk = new byte [count];
				Array.Copy (buffer, chunk, count);
				file.Write (offset, ByteBuffer.Wrap (chunk));
				offset += count;
				count = 0;
			}

			public override void Close ()
			{
				Flush ();
				file.Flush ();
			}
		}
	}
}
