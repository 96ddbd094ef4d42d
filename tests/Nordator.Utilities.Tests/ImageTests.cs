/*
 * Exercises the image viewer control, the screen-capture window, the screen and window grabs, and
 * the webcam wrapper, each on a shown form. The ImageEx test writes an 80×40 bitmap, red on the
 * left half and blue on the right, and loads it by file name. It then zooms, rotates and inverts
 * the image, saves it over the file and checks the saved pixels. The capture test places the
 * see-through window over a red form and checks the bitmap it hands back. The grab test compares
 * bitmap sizes with the desktop and with a window, and the webcam test records the status sequence
 * from start to stop.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Nordator.Utilities.Images;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class ImageTests
    {
        [Fact]
        public void U75_ImageExZoomsRotatesRecoloursAndSaves()
        {
            string file = Path.Combine(Path.GetTempPath(), "u75-picture.bmp");
            using (var bmp = new Bitmap(80, 40, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.Blue);
                    // The left 40×40 square is red and the rest blue, so rotation and inversion
                    // can be checked by colour at known points.
                    g.FillRectangle(Brushes.Red, 0, 0, 40, 40);
                }
                bmp.Save(file, ImageFormat.Bmp);
            }
            using (var form = new Form())
            {
                var viewer = new ImageEx { Picture = file };
                form.Controls.Add(viewer);
                form.Show();
                // The picture box sits inside the viewer's first child control, and its size
                // reflects the zoom and rotation.
                PictureBox picture = viewer.Controls[0].Controls.OfType<PictureBox>().Single();
                int dirty = 0;
                viewer.DirtyChanged += (s, e) => dirty++;
                Assert.Equal(80, viewer.OriginalWidth);
                Assert.True(viewer.CanModify);

                viewer.Zoom = 50;
                // Zoom 50 halves 80×40 to 40×20, and the rotation below swaps that to 20×40.
                Assert.Equal(new Size(40, 20), picture.Size);
                viewer.Rotate90();
                Assert.Equal(new Size(20, 40), picture.Size);
                viewer.Invert();
                Assert.True(viewer.IsDirty);
                Assert.True(viewer.SaveImage(false));
                Assert.False(viewer.IsDirty);
                // Only one DirtyChanged event is expected across the invert and the save, even
                // though IsDirty went true and then false.
                Assert.Equal(1, dirty);

                // Pointing the viewer at a file that does not exist leaves the picture box with no
                // image rather than throwing.
                viewer.Picture = "/no/such/picture.bmp";
                Assert.Null(picture.Image);
                form.Close();
            }
            using (var saved = new Bitmap(file))
            {
                // The saved file is the rotated full-size image, 40×80, not the zoomed view.
                Assert.Equal(new Size(40, 80), saved.Size);
                // The red left half, turned to the top by the rotation, inverts to cyan
                // (0,255,255). The blue half, now at the bottom, inverts to yellow (255,255,0).
                Assert.Equal(Color.FromArgb(0, 255, 255).ToArgb(), saved.GetPixel(20, 10).ToArgb());
                Assert.Equal(Color.FromArgb(255, 255, 0).ToArgb(), saved.GetPixel(20, 70).ToArgb());
            }
            File.Delete(file);
            // A ".txt" name maps to no image format, so the lookup throws ApplicationException.
            Assert.Throws<ApplicationException>(() => ImageEx.ImageFormatFromFileName("a.txt"));
        }

        [Fact]
        public void U53_CaptureHandsTheScreenUnderTheWindow()
        {
            using (var back = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(50, 50), Size = new Size(500, 400), BackColor = Color.Red })
            using (var capture = new frmCaptureScreenShot { Location = new Point(100, 100) })
            {
                back.Show();
                capture.Show();
                // DoEvents lets both forms paint before the capture, so the screen actually holds
                // them.
                Application.DoEvents();
                Size picture = capture.Controls.OfType<PictureBox>().Single().Size;
                Bitmap shot = null;
                capture.CaptureClick += (s, e) => shot = e.Bitmap;
                // Clicking the window's only button raises CaptureClick with the bitmap taken
                // under its picture box.
                capture.Controls.OfType<Button>().Single().PerformClick();
                Application.DoEvents();
                // Xvfb has no compositor, so the see-through picture shows black on the screen:
                // a capture from anywhere else would hold the red form or the button.
                Assert.Equal(picture, shot.Size);
                for (int x = 0; x < shot.Width; x++)
                    for (int y = 0; y < shot.Height; y++)
                        Assert.Equal(Color.Black.ToArgb(), shot.GetPixel(x, y).ToArgb());
                // The capture window hides itself after the click.
                Assert.False(capture.Visible);
                back.Close();
            }
        }

        [Fact]
        public void U51_GrabsAreTheSizeOfTheDesktopAndOfTheWindow()
        {
            using (var form = new Form { Size = new Size(300, 200) })
            {
                form.Show();
                Application.DoEvents();
                using (Bitmap desktop = PrintScreen.GrabDesktop())
                    Assert.Equal(Screen.PrimaryScreen.Bounds.Size, desktop.Size);
                using (Bitmap window = PrintScreen.GrabWindow(form.Handle, false))
                    Assert.Equal(form.Size, window.Size);
                form.Close();
            }
        }

        [Fact]
        public void U52_WebCamStartsAndStops()
        {
            using (var form = new Form())
            using (var cam = new WebCam { ContainerControl = form, TimeToCapture = 50 })
            {
                form.Show();
                // Records Status at each StatusChanged, so the order of transitions can be
                // compared.
                var states = new System.Collections.Generic.List<WebCam.WebCamStatus>();
                int frames = 0;
                cam.StatusChanged += (s, e) => states.Add(cam.Status);
                cam.ImageCaptured += (s, e) => frames++;

                cam.Start();
                Application.DoEvents();
                // Start moves through Starting to Started within one DoEvents.
                Assert.Equal(new[] { WebCam.WebCamStatus.Starting, WebCam.WebCamStatus.Started }, states.ToArray());
                cam.Stop();
                Assert.Equal(WebCam.WebCamStatus.Stopped, states.Last());
                // The form stays enabled after Stop.
                Assert.True(form.Enabled);
                form.Close();
            }
        }
    }
}
