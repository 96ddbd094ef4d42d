using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Nordator.Utilities;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class DialogTests
    {
        class WaitForm : frmWait
        {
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
                var worker = new Thread(() =>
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
                Assert.Equal(41, wait.Main.Value);
                Assert.True(wait.Child.Visible);
                Assert.Equal(10, wait.Child.Value);
                Assert.Equal(10, wait.Child.Maximum);

                display.Close();
                Assert.False(wait.Main.Visible);
                Assert.False(wait.Child.Visible);
            }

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
        public void U46_DialogWithoutTimeoutAfterATimedOutOneIsNoTimeout()
        {
            // A timed box cannot be armed under Mono (Process.Threads lists null threads), so the
            // test sets the flag while a box is shown, as the helper's timer does when time is up.
            FieldInfo flag = typeof(MessageBoxEx).Assembly.GetType("Nordator.Utilities.DialogTimeoutHelper")
                .GetField("bTimeout", BindingFlags.NonPublic | BindingFlags.Static);
            DialogResultEx timedOut = ShowAndAnswer(() => MessageBoxEx.Show("Texto", "U46"), f => flag.SetValue(null, true));

            Assert.Equal(DialogResultEx.OK | DialogResultEx.Timeout, timedOut);
            Assert.Equal(DialogResultEx.OK, ShowAndAnswer(() => MessageBoxEx.Show("Texto", "U46"), f => { }));
            Assert.Equal(DialogResultEx.OK, ShowAndAnswer(() => MessageBoxEx.Show("Texto", "U46", 0), f => { }));
        }

        static DialogResultEx ShowAndAnswer(Func<DialogResultEx> show, Action<Form> beforeClose)
        {
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                    {
                        if (f.Text == "U46")
                        {
                            timer.Stop();
                            beforeClose(f);
                            f.DialogResult = DialogResult.OK;
                            return;
                        }
                    }
                };
                timer.Start();
                return show();
            }
        }
    }
}
