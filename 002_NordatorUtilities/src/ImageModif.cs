/*
 * Edits bitmaps in place and builds resized copies. Invert, Brighten and GreyScale lock the pixel
 * buffer and walk it with raw pointers; they accept only 24-bit RGB bitmaps and return false for
 * any other format. The Safe variants do the same colour math through GetPixel and SetPixel on any
 * format those calls allow, and always return true. ResizeImage computes a scale and hands the
 * target size to StrechImage, which draws into a new bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Nordator.Utilities
{
    public static unsafe class ImageModif
    {
        public static bool Invert(Bitmap _bmp)
        {
            if (_bmp.PixelFormat != PixelFormat.Format24bppRgb) return false;
            // GDI+ still lies to us - the return format is BGR, NOT RGB.
            BitmapData bmData = _bmp.LockBits(new Rectangle(0, 0, _bmp.Width, _bmp.Height),
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            int stride = bmData.Stride;
            byte* PixelPtr = (byte*)bmData.Scan0;
            // Rows are padded to a multiple of 4 bytes; nOffset is that padding, skipped after
            // each row. A 5-pixel row has 15 data bytes and stride 16, so nOffset is 1.
            int nOffset = stride - _bmp.Width * 3;

            int nWidth = _bmp.Width * 3;
            for (int y = 0; y < _bmp.Height; ++y)
            {
                // Every data byte is inverted on its own, so channel order does not matter here.
                for (int x = 0; x < nWidth; ++x)
                {
                    *PixelPtr = (byte)(255 - *PixelPtr);
                    ++PixelPtr;
                }
                PixelPtr += nOffset;
            }

            // The edits reach the bitmap's pixels when the buffer is unlocked.
            _bmp.UnlockBits(bmData);
            return true;
        }
        public static bool Brighten(Bitmap _bmp, int step)
        {
            if (_bmp.PixelFormat != PixelFormat.Format24bppRgb) return false;
            // GDI+ still lies to us - the return format is BGR, NOT RGB.
            BitmapData bmData = _bmp.LockBits(new Rectangle(0, 0, _bmp.Width, _bmp.Height),
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            int stride = bmData.Stride;
            int nVal;
            byte* PixelPtr = (byte*)bmData.Scan0;
            int nOffset = stride - _bmp.Width * 3;
            int nWidth = _bmp.Width * 3;
            for (int y = 0; y < _bmp.Height; ++y)
            {
                for (int x = 0; x < nWidth; ++x)
                {
                    // Each channel is shifted and clamped: 250 + 10 gives 255 and 5 - 10 gives 0.
                    nVal = (int)(*PixelPtr) + step;
                    if (nVal < 0) nVal = 0;
                    if (nVal > 255) nVal = 255;
                    *PixelPtr = (byte)nVal;
                    ++PixelPtr;
                }
                PixelPtr += nOffset;
            }
            _bmp.UnlockBits(bmData);
            return true;
        }
        public static bool GreyScale(Bitmap _bmp)
        {
            if (_bmp.PixelFormat != PixelFormat.Format24bppRgb) return false;
            // GDI+ still lies to us - the return format is BGR, NOT RGB.
            BitmapData bmData = _bmp.LockBits(new Rectangle(0, 0, _bmp.Width, _bmp.Height),
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            int stride = bmData.Stride;
            byte* PixelPtr = (byte*)bmData.Scan0;
            int nOffset = stride - _bmp.Width * 3;
            byte red, green, blue;
            for (int y = 0; y < _bmp.Height; ++y)
            {
                for (int x = 0; x < _bmp.Width; ++x)
                {
                    // Example: red 200, green 100, blue 50 gives 59.8 + 58.7 + 5.7 = 124.2, stored
                    // as 124 in all three bytes.
                    blue = PixelPtr[0];
                    green = PixelPtr[1];
                    red = PixelPtr[2];
                    // The weights sum to 1, so the result never exceeds 255 and the byte cast only
                    // drops the fraction.
                    PixelPtr[0] = PixelPtr[1] = PixelPtr[2] = (byte)
                        (0.299 * red + 0.587 * green + 0.114 * blue);

                    PixelPtr += 3;
                }
                PixelPtr += nOffset;
            }
            _bmp.UnlockBits(bmData);
            return true;
        }

        public static bool InvertSafe(Bitmap _bmp)
        {
            {
                Color clr;
                for (int x = 0; x < _bmp.Width; ++x)
                {
                    for (int y = 0; y < _bmp.Height; ++y)
                    {
                        clr = _bmp.GetPixel(x, y);
                        // Color.FromArgb with three values makes the pixel fully opaque, so any
                        // alpha is lost; SetPixel throws for indexed pixel formats.
                        _bmp.SetPixel(x, y, Color.FromArgb(255 - clr.R,
                            255 - clr.G, 255 - clr.B));
                    }
                }
            }
            return true;
        }
        public static bool BrightenSafe(Bitmap _bmp, int step)
        {
            // Limits step to ±255, beyond which every channel would clamp to 0 or 255 anyway.
            if (step < -255) step = -255;
            if (step > 255) step = 255;
            {
                Color clr;
                for (int x = 0; x < _bmp.Width; ++x)
                {
                    for (int y = 0; y < _bmp.Height; ++y)
                    {
                        clr = _bmp.GetPixel(x, y);
                        int r = clr.R + step, g = clr.G + step, b = clr.B + step;
                        if (r < 0) r = 0;
                        if (r > 255) r = 255;
                        if (g < 0) g = 0;
                        if (g > 255) g = 255;
                        if (b < 0) b = 0;
                        if (b > 255) b = 255;
                        _bmp.SetPixel(x, y, Color.FromArgb(
                            (byte)r, (byte)g, (byte)b));
                    }
                }
            }
            return true;
        }
        public static bool GreyScaleSafe(Bitmap _bmp)
        {
            {
                Color clr;
                byte p;
                for (int x = 0; x < _bmp.Width; ++x)
                {
                    for (int y = 0; y < _bmp.Height; ++y)
                    {
                        clr = _bmp.GetPixel(x, y);
                        // Uses the same weights as GreyScale; alpha again becomes opaque.
                        p = (byte)(clr.R * 0.299 + clr.G * 0.587 + 0.114 * clr.B);
                        _bmp.SetPixel(x, y, Color.FromArgb(p, p, p));
                    }
                }
            }
            return true;
        }




        /// <summary>
        /// Resize an image while maintening aspectration.
        /// </summary>
        public static Image ResizeImage(Image img, Size size)
        {
            // The smaller ratio makes the image fit inside the box: 400×200 into 100×100 gives
            // ratios 0.25 and 0.5, so zoom 0.25 and a 100×50 result.
            float ratioX = (float)size.Width / (float)img.Width;
            float ratioY = (float)size.Height / (float)img.Height;
            return ResizeImage(img, Math.Min(ratioX, ratioY));
        }

        /// <summary>
        /// Resize an image (maintain aspectration).
        /// </summary>
        public static Image ResizeImage(Image img, float zoom)
        {
            // Sizes are truncated; a zoom small enough to give 0 makes the Bitmap constructor in
            // StrechImage throw.
            int newwidth = (int)(img.Width * zoom);
            int newheight = (int)(img.Height * zoom);
            return StrechImage(img, new Size(newwidth, newheight));
        }

        /// <summary>
        /// Resize an image (change dimensions).
        /// </summary>
        public static Image StrechImage(Image img, Size size)
        {
            // A new bitmap defaults to 32-bit ARGB, so the pointer-based methods above return
            // false on the result. The caller owns the result, and img is not disposed.
            Bitmap bmp = new Bitmap(size.Width, size.Height);
            using (Graphics graphics = Graphics.FromImage(bmp))
            {
                // Draws the whole source scaled to the target size, ignoring aspect ratio, with
                // bicubic sampling.
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(img, 0, 0, size.Width, size.Height);
            }
            return bmp;
        }
    }
}
