/*
 * Tests the dialog helpers: MessageBoxEx and CommonDialogEx results with and without a time limit,
 * the wait form's progress reporting from another thread, and CursorFactory's fallback.
 * CloseModalWith answers a modal dialog from a UI-thread timer, so the blocking Show calls return
 * during the test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Nordator.Utilities;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class DialogTests
    {
        // Closes the first modal dialog that opens with the given result.
        static Timer CloseModalWith(DialogResult result)
        {
            // A Windows Forms timer ticks on the UI thread, so it runs inside the modal dialog's
            // message loop.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog != null)
                {
                    timer.Stop();
                    // Setting DialogResult closes the modal form. The timer is stopped first so
                    // only one dialog is answered, and disposing it ends the polling if no dialog
                    // appears.
                    dialog.DialogResult = result;
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void U46_ResultsWithoutTimeoutComeBackAsDialogResultEx()
        {
            using (CloseModalWith(DialogResult.No))
                Assert.Equal(DialogResultEx.No, MessageBoxEx.Show("Save changes?", "U46", MessageBoxButtons.YesNo));
            using (var dlg = new ColorDialog())
            using (CloseModalWith(DialogResult.OK))
                Assert.Equal(DialogResultEx.OK, CommonDialogEx.ShowDialog(dlg, 0));
            // A null dialog gives None.
            Assert.Equal(DialogResultEx.None, CommonDialogEx.ShowDialog(null, 0));
        }

        [Fact]
        public void U46_DialogWithoutTimeoutAfterATimedOutOneIsNoTimeout()
        {
            // A timed box never times out on the stand-in (it installs no hooks or timers), so the
            // test sets the flag that the helper's timer sets when the time is up.
            typeof(MessageBoxEx).Assembly.GetType("Nordator.Utilities.DialogTimeoutHelper")
                .GetField("bTimeout", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            using (CloseModalWith(DialogResult.OK))
                Assert.Equal(DialogResultEx.OK | DialogResultEx.Timeout, MessageBoxEx.Show("Texto", "U46"));
            // The next box returns plain OK, so the timeout does not carry over into later boxes.
            using (CloseModalWith(DialogResult.OK))
                Assert.Equal(DialogResultEx.OK, MessageBoxEx.Show("Texto", "U46"));
            using (CloseModalWith(DialogResult.OK))
                Assert.Equal(DialogResultEx.OK, MessageBoxEx.Show("Texto", "U46", 0));
        }

        class WaitForm : frmWait
        {
            /// <summary>
            /// Exposes the form's protected progress bars for the checks.
            /// </summary>
            public ProgressBar Main { get { return pgbProgress; } }
            public ProgressBar Child { get { return pgbChild; } }
        }

        [Fact]
        public void U48_WaitFormTakesProgressFromAnotherThread()
        {
            using (var wait = new WaitForm())
            {
                IWaitDisplay display = wait;
                display.Show();
                // Every update comes from a second thread. Join and then DoEvents let work posted
                // to the UI thread run before the asserts.
                var worker = new System.Threading.Thread(() =>
                {
                    display.InfoText = "A copiar";
                    display.ShowChildProgress = true;
                    display.ResetProgress(WaitProgress.Child, 10);
                    display.SetProgress(40);
                    display.IncreaseProgress();
                    display.IncreaseProgress(WaitProgress.Child);
                    display.SetProgress(WaitProgress.Child, 50);
                });
                worker.Start();
                worker.Join();
                Application.DoEvents();

                Assert.Equal("A copiar", display.InfoText);
                // SetProgress(40) followed by one IncreaseProgress gives 41.
                Assert.Equal(41, wait.Main.Value);
                Assert.True(wait.Child.Visible);
                // The child bar is reset to maximum 10, stepped to 1 and then set to 50, which
                // ends at the maximum, 10.
                Assert.Equal(10, wait.Child.Value);
                Assert.Equal(10, wait.Child.Maximum);

                display.Close();
                // Closing hides both bars.
                Assert.False(wait.Main.Visible);
                Assert.False(wait.Child.Visible);
            }

            // The dummy display accepts the same calls with no effect, so InfoText stays null.
            IWaitDisplay dummy = new DummyWaitForm();
            dummy.Show();
            dummy.InfoText = "A copiar";
            dummy.ResetProgress(WaitProgress.Child, 10);
            dummy.SetProgress(WaitProgress.Main, 40);
            dummy.IncreaseProgress(WaitProgress.Main);
            dummy.HideProgress(WaitProgress.Child);
            dummy.Close();
            Assert.Null(dummy.InfoText);
        }

        [Fact]
        public void U48_IncreaseByNothingAtTheStartLeavesTheBarThere()
        {
            using (var wait = new WaitForm())
            {
                IWaitDisplay display = wait;
                display.Show();
                display.ResetProgress(WaitProgress.Main, 10);
                wait.IncreaseProgress(0);
                Assert.Equal(0, wait.Main.Value);
                display.SetProgress(3);
                // With maximum 10, an increase of 0 leaves 0. From 3, an increase of -5 would give
                // -2, which stays at the minimum, 0.
                wait.IncreaseProgress(-5);
                Assert.Equal(0, wait.Main.Value);
                display.Close();
            }
        }

        [Fact]
        public void U46_TimedBoxAnsweredInTimeGivesTheAnswer()
        {
            // A box with 30 as its last argument, answered in time, returns Yes without the
            // Timeout flag.
            using (CloseModalWith(DialogResult.Yes))
                Assert.Equal(DialogResultEx.Yes, MessageBoxEx.Show("Save changes?", "U46", MessageBoxButtons.YesNo, 30));
        }

        [Fact]
        public void U59_CursorThatCannotLoadGivesTheDefault()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "not a cursor");
                // A file that is not a cursor gives back the very default instance passed in.
                Assert.Same(Cursors.Hand, CursorFactory.Create(path, Cursors.Hand));
                // A short stream that fails to load as a cursor takes the same fallback.
                using (var stream = new MemoryStream(new byte[] { 0, 0, 2, 0, 1, 0 }))
                    Assert.Same(Cursors.Cross, CursorFactory.Create(stream, Cursors.Cross));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
