/*
 * Checks the image and link buttons on a shown form. It covers which picture an ImageButton's
 * inner PictureBox shows for each state and when disabled, how a LinkButton colours its inner
 * Label, how clicks and DialogResult reach the form, and how SizeMode passes to the PictureBox.
 * The child PictureBox and Label are found through Controls and inspected directly.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class ButtonTests
    {
        [Fact]
        public void U74_ImageButtonShowsStatePicturesAndLinkButtonColours()
        {
            using (var form = new Form())
            using (Bitmap pOut = new Bitmap(16, 16), pHover = new Bitmap(16, 16), pClick = new Bitmap(16, 16), pDisabled = new Bitmap(16, 16))
            {
                var button = new ImageButton { PictureOut = pOut, PictureHover = pHover, PictureClick = pClick, PictureDisabled = pDisabled };
                var link = new LinkButton { Top = 40, LinkText = "Abrir", LinkColor = Color.Black, HoverLinkColor = Color.Red, PictureOut = pOut };
                form.Controls.Add(button);
                form.Controls.Add(link);
                form.Show();
                // Single() also asserts that each button holds exactly one child of that type.
                PictureBox picture = button.Controls.OfType<PictureBox>().Single();
                Label label = link.Controls.OfType<Label>().Single();
                int clicks = 0;
                button.Click += (s, e) => clicks++;
                link.Click += (s, e) => clicks += 10;

                button.State = eButtonState.HOVER;
                Assert.Same(pHover, picture.Image);
                // Clicking does not change the HOVER state.
                button.PerformClick();
                Assert.Equal(eButtonState.HOVER, button.State);
                button.Enabled = false;
                Assert.Same(pDisabled, picture.Image);
                // While disabled, setting CLICK keeps the disabled picture; re-enabling shows
                // PictureOut, not the picture for the last state set.
                button.State = eButtonState.CLICK;
                Assert.Same(pDisabled, picture.Image);
                button.Enabled = true;
                Assert.Same(pOut, picture.Image);

                link.State = eButtonState.HOVER;
                Assert.Equal(Color.Red, label.ForeColor);
                // ReadOnly overrides the hover colour with gray; turning it off brings back red
                // because State is still HOVER.
                link.ReadOnly = true;
                Assert.Equal(Color.Gray, label.ForeColor);
                link.ReadOnly = false;
                Assert.Equal(Color.Red, label.ForeColor);
                link.Text = "Fechar";
                Assert.Equal("Fechar", label.Text);
                link.PerformClick();
                // 1 from the image button plus 10 from the link gives 11, so each PerformClick
                // raised Click exactly once.
                Assert.Equal(11, clicks);
                form.Close();
            }
        }

        [Fact]
        public void U74_LinkButtonClickClosesDialogWithItsResult()
        {
            using (var form = new Form())
            using (var timer = new Timer { Interval = 300 })
            {
                var link = new LinkButton { DialogResult = DialogResult.OK };
                form.Controls.Add(link);
                form.AcceptButton = link;
                int ticks = 0;
                // The timer runs inside ShowDialog's loop: the first tick clicks the link. If that
                // did not close the form, the second tick closes it, so the test fails instead of
                // hanging.
                timer.Tick += (s, e) =>
                {
                    if (++ticks == 1) link.PerformClick();
                    else form.Close();
                };
                timer.Start();
                // The result must come from the link's DialogResult.
                Assert.Equal(DialogResult.OK, form.ShowDialog());
            }
        }

        [Fact]
        public void U74_ImageButtonSizeModeTakesTheFirstPictureAndIsWrittenOut()
        {
            using (var form = new Form())
            using (Bitmap picture = new Bitmap(16, 16))
            {
                // StretchImage with a fixed 40x40 size should make the inner PictureBox fill the
                // client area once a picture is set.
                var stretched = new ImageButton { SizeMode = PictureBoxSizeMode.StretchImage, Size = new Size(40, 40) };
                var auto = new ImageButton { SizeMode = PictureBoxSizeMode.AutoSize };
                form.Controls.Add(stretched);
                form.Controls.Add(auto);
                form.Show();

                // The picture is set after SizeMode, so the mode has to reach the PictureBox when
                // the first picture arrives.
                stretched.PictureOut = picture;
                PictureBox box = stretched.Controls.OfType<PictureBox>().Single();
                Assert.Equal(PictureBoxSizeMode.StretchImage, box.SizeMode);
                Assert.Equal(stretched.ClientSize, box.Size);
                // The designer writes out AutoSize, so the form's code sets it at run time.
                Assert.True(TypeDescriptor.GetProperties(auto)["SizeMode"].ShouldSerializeValue(auto));
                form.Close();
            }
        }
    }
}
