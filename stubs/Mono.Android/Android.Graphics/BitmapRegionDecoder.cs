// Stand-in for the Android platform: BitmapRegionDecoder and BitmapFactory.Options. No image is
// decoded: a region gives a blank bitmap of the region's size over the sample size.
using System;

namespace Android.Graphics
{
    public sealed partial class BitmapRegionDecoder : Java.Lang.Object
    {
        BitmapRegionDecoder() { }
        /// <summary>
        /// Width and Height stay 0 here; Android gives the image's size.
        /// </summary>
        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool IsRecycled { get; private set; }
        public static BitmapRegionDecoder NewInstance(string pathName, bool isShareable)
        {
            if (!System.IO.File.Exists(pathName)) throw new Java.IO.IOException(pathName);
            return new BitmapRegionDecoder();
        }
        public static BitmapRegionDecoder NewInstance(System.IO.Stream stream, bool isShareable)
        {
            if (stream == null) throw new Java.IO.IOException("stream");
            return new BitmapRegionDecoder();
        }
        /// <summary>
        /// Decodes even after Recycle and for any rectangle here; Android throws on a recycled
        /// decoder or a rect outside the image.
        /// </summary>
        public Bitmap DecodeRegion(Rect rect, BitmapFactory.Options options)
        {
            int sample = Math.Max(1, options?.InSampleSize ?? 1);
            return Bitmap.CreateBitmap(Math.Max(1, rect.Width() / sample), Math.Max(1, rect.Height() / sample), Bitmap.Config.Argb8888);
        }
        public void Recycle() => IsRecycled = true;
    }

    public partial class BitmapFactory : Java.Lang.Object
    {
        public partial class Options : Java.Lang.Object
        {
            public bool InPurgeable;
            public bool InScaled = true;
            public bool InJustDecodeBounds;
            public bool InMutable;
            public int InSampleSize = 1;
            public Bitmap.Config InPreferredConfig = Bitmap.Config.Argb8888;
            public int OutWidth;
            public int OutHeight;
        }
    }

    public sealed partial class Bitmap
    {
        public Bitmap Copy(Config config, bool isMutable)
        {
            var b = CreateBitmap(Width, Height, config);
            for (int y = 0; y < Height; y++) for (int x = 0; x < Width; x++) b.SetPixel(x, y, GetPixel(x, y));
            return b;
        }
    }
}
