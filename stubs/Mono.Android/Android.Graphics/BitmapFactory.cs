// Stand-in for the Android platform: BitmapFactory's decoders. No image codec: a PNG, JPEG, GIF or
// BMP gives a blank bitmap of the size its header holds; bytes that are no image give null. A
// drawable resource gives a blank placeholder.
using System;
using System.IO;

namespace Android.Graphics
{
    public partial class BitmapFactory
    {
        const int PlaceholderSize = 48;

        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
            => Bitmap.CreateBitmap(PlaceholderSize, PlaceholderSize, Bitmap.Config.Argb8888);

        /// <summary>
        /// Options.InScaled is ignored here, so the placeholder keeps its size; Android scales a
        /// resource bitmap to the target density.
        /// </summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id, Options opts)
            => Sized(PlaceholderSize, PlaceholderSize, opts);

        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

        public static Bitmap DecodeFile(string pathName, Options opts)
            => File.Exists(pathName) ? DecodeByteArray(File.ReadAllBytes(pathName), 0, (int)new FileInfo(pathName).Length, opts) : null;

        public static Bitmap DecodeStream(Stream stream) => DecodeStream(stream, null, null);

        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
        {
            if (stream == null) return null;
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            return DecodeByteArray(ms.ToArray(), 0, (int)ms.Length, opts);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            int w, h;
            // An offset or length outside data throws ArgumentOutOfRangeException from the span
            // here, where Android throws ArrayIndexOutOfBoundsException.
            if (!ImageSize(new ReadOnlySpan<byte>(data, offset, length), out w, out h)) return null;
            return Sized(w, h, opts);
        }

        static Bitmap Sized(int w, int h, Options opts)
        {
            int sample = Math.Max(1, opts?.InSampleSize ?? 1);
            w = Math.Max(1, w / sample);
            h = Math.Max(1, h / sample);
            if (opts != null) { opts.OutWidth = w; opts.OutHeight = h; if (opts.InJustDecodeBounds) return null; }
            // Always Argb8888 here, whatever InPreferredConfig asks; Android can honour a config
            // such as Rgb565.
            return Bitmap.CreateBitmap(w, h, Bitmap.Config.Argb8888);
        }

        static int Be16(ReadOnlySpan<byte> d, int i) => (d[i] << 8) | d[i + 1];
        static int Be32(ReadOnlySpan<byte> d, int i) => (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];

        static bool ImageSize(ReadOnlySpan<byte> d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = Be32(d, 16); h = Be32(d, 20);
            }
            else if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
            {
                w = d[6] | (d[7] << 8); h = d[8] | (d[9] << 8);
            }
            else if (d.Length >= 26 && d[0] == 'B' && d[1] == 'M')
            {
                w = BitConverter.ToInt32(d.Slice(18, 4)); h = Math.Abs(BitConverter.ToInt32(d.Slice(22, 4)));
            }
            else if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                // JPEG: walk the segments to the frame header (SOF0..SOF15 but DHT, JPG, DAC).
                int i = 2;
                while (i + 9 < d.Length && d[i] == 0xFF)
                {
                    int marker = d[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = Be16(d, i + 5); w = Be16(d, i + 7);
                        break;
                    }
                    i += 2 + Be16(d, i + 2);
                }
            }
            // A WebP image gives null here, though Android decodes it.
            return w > 0 && h > 0;
        }
    }
}
