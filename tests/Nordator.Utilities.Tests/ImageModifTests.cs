/*
 * Checks ImageModif's pixel edits and resizing on small solid-colour bitmaps. Pixel fills a 3×2
 * bitmap with one colour, and Rgb reads one pixel back as an R, G, B array, so each edit can be
 * compared against worked numbers. The fast and the Safe forms of invert, brighten and greyscale
 * run on the same input and must give the same results. The second test shows that the fast forms
 * return false and leave pixels untouched for a 32-bit ARGB bitmap, and that negative brightening
 * clamps at 0 in both forms.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class ImageModifTests
    {
        private static Bitmap Pixel(Color c, PixelFormat format = PixelFormat.Format24bppRgb)
        {
            var bmp = new Bitmap(3, 2, format);
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    bmp.SetPixel(x, y, c);
            return bmp;
        }

        /// <summary>
        /// Defaults to the bottom-right pixel (2,1), the last one written, so an edit that stopped
        /// early would show here.
        /// </summary>
        private static int[] Rgb(Bitmap bmp, int x = 2, int y = 1)
        {
            var c = bmp.GetPixel(x, y);
            return new int[] { c.R, c.G, c.B };
        }

        [Fact]
        public void U50_InvertBrightenGreyAndResize()
        {
            using (var bmp = Pixel(Color.FromArgb(10, 100, 250)))
            {
                Assert.True(ImageModif.Invert(bmp));
                // Inverting subtracts each channel from 255: 10 becomes 245, 100 becomes 155 and
                // 250 becomes 5.
                Assert.Equal(new[] { 245, 155, 5 }, Rgb(bmp));
                Assert.True(ImageModif.Brighten(bmp, 20));
                // Adding 20 gives 265, 175 and 25; red is clamped to 255.
                Assert.Equal(new[] { 255, 175, 25 }, Rgb(bmp));
                Assert.True(ImageModif.GreyScale(bmp));
                // All three channels become the same grey, 181 for the input 255, 175, 25.
                Assert.Equal(new[] { 181, 181, 181 }, Rgb(bmp));
            }
            using (var bmp = Pixel(Color.FromArgb(10, 100, 250)))
            {
                Assert.True(ImageModif.InvertSafe(bmp));
                Assert.Equal(new[] { 245, 155, 5 }, Rgb(bmp));
                Assert.True(ImageModif.BrightenSafe(bmp, 20));
                Assert.Equal(new[] { 255, 175, 25 }, Rgb(bmp));
                Assert.True(ImageModif.GreyScaleSafe(bmp));
                Assert.Equal(new[] { 181, 181, 181 }, Rgb(bmp));
            }
            using (var img = new Bitmap(200, 100))
            using (var resized = ImageModif.ResizeImage(img, new Size(50, 50)))
            using (var stretched = ImageModif.StrechImage(img, new Size(50, 50)))
            {
                // Resizing keeps the 2:1 aspect ratio, so a 200×100 image fitted into 50×50
                // becomes 50×25. Stretching fills the whole 50×50.
                Assert.Equal(new Size(50, 25), resized.Size);
                Assert.Equal(new Size(50, 50), stretched.Size);
            }
        }

        [Fact]
        public void U50_UnsafeFormsRefuseOtherPixelFormatsAndBothFormsClampAtZero()
        {
            using (var bmp = Pixel(Color.FromArgb(10, 100, 250), PixelFormat.Format32bppArgb))
            {
                Assert.False(ImageModif.Invert(bmp));
                Assert.False(ImageModif.Brighten(bmp, 10));
                Assert.False(ImageModif.GreyScale(bmp));
                Assert.Equal(new[] { 10, 100, 250 }, Rgb(bmp));
            }
            using (var bmp = Pixel(Color.FromArgb(10, 100, 250)))
            using (var safe = Pixel(Color.FromArgb(10, 100, 250)))
            {
                ImageModif.Brighten(bmp, -50);
                ImageModif.BrightenSafe(safe, -50);
                // Subtracting 50 from 10, 100 and 250 gives -40, 50 and 200; red is clamped to 0.
                Assert.Equal(new[] { 0, 50, 200 }, Rgb(bmp));
                Assert.Equal(Rgb(bmp), Rgb(safe));
            }
        }
    }
}
