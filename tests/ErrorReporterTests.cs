/*
 * Drives the error-report window FrmError through its named controls on its own UI thread. Send
 * posts five JSON fields, which a local server script logs to stubs/data/reports.jsonl, and
 * disables the send button. The details button grows the window by 120 and shows the error text.
 * Unticking the boxes disables controls and empties the contact box.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ALVEVAN.Bug;
using ALVEVAN.Bug.UC;
using ALVEVAN.LiveUpdate.UC;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ALVEVAN.Tests
{
    public class ErrorReporterTests
    {
        // Runs a FrmError on its own UI thread as Startup.Program does; act runs once it is shown
        // (restart unticked, so closing starts nothing). Returns once the window has closed.
        private static void Run (string error, Action<FrmError> act, bool closeAfter = true)
        {
            WindowRunner.Run(() => new FrmError(error), form =>
            {
                Get<CheckBoxEx>(form, "restartCheckBox").Checked = false;
                // Set on the form's thread before act runs, so whatever the form posts to the
                // current context runs on that thread.
                SynchronizationContext.SetSynchronizationContext(new FormContext(form));
                act(form);
            }, closeAfter);
        }

        // Mono's WindowsFormsSynchronizationContext posts to the thread that made the first control
        // of the process; this one posts to the window's own thread, as .NET Framework's does.
        private class FormContext : SynchronizationContext
        {
            private readonly Control control;

            public FormContext (Control control)
            {
                this.control = control;
            }

            public override void Post (SendOrPostCallback d, object state)
            {
                // BeginInvoke queues the callback on the control's thread and returns at once;
                // Send is not overridden and keeps the base behavior of running the callback
                // directly.
                this.control.BeginInvoke(d, state);
            }
        }

        private static T Get<T> (Form form, string name) where T : Control
        {
            // Find searches nested controls too; Single throws if the name matches none or
            // several, so a renamed control fails the test at once.
            return (T)form.Controls.Find(name, true).Single();
        }

        // A user's click: the box flips its tick, then its Click handlers run.
        private static void Tick (CheckBox box)
        {
            typeof(CheckBox).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void SendPostsTheFiveFieldsFromTheBoxesThroughTheProxyAndCloses()
        {
            Type program = typeof(FrmError).Assembly.GetType("Startup.Program");
            // Startup.Program's static fields are set by reflection; they come back as appName and
            // appVersion in the posted JSON.
            program.GetField("AppName").SetValue(null, "TestApp");
            program.GetField("AppVersion").SetValue(null, "2.1");
            string error = "System.Exception: " + Guid.NewGuid();
            Run(error, form =>
            {
                Tick(Get<CheckBoxEx>(form, "contactCheckBox"));
                Get<TextBoxEx>(form, "contactTextBox").Text = " me@example.org ";
                Get<ButtonEx>(form, "sendButton").PerformClick();
                // The button is disabled at once, before sending ends; with closeAfter false, Run
                // returns only when the form closes itself.
                Assert.False(Get<ButtonEx>(form, "sendButton").Enabled);
            }, false);

            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "server.py")))
            {
                // The trailing slash is trimmed first, since GetDirectoryName of "/x/y/" gives
                // "/x/y" and the loop would never climb.
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            // The GUID in the error text picks out this test's record among all logged reports.
            JObject line = File.ReadAllLines(Path.Combine(dir, "stubs", "data", "reports.jsonl"))
                .Select(JObject.Parse).Single(l => l["report"]["description"]?.ToString() == error);
            Assert.Equal("http://bug.reports.example/error.ashx", (string)line["url"]);
            Assert.Equal(
                "{\"appName\":\"TestApp\",\"appVersion\":\"2.1\",\"mailAddress\":true,\"contackWay\":\"me@example.org\",\"description\":\"" + error + "\"}",
                line["report"].ToString(Newtonsoft.Json.Formatting.None));
        }

        [Fact]
        public void DetailsButtonGrowsTheWindowBy120AndShowsThePanelThenTakesBothBack()
        {
            Run("boom", form =>
            {
                int height = form.Height;
                ButtonEx details = Get<ButtonEx>(form, "detailsButton");
                details.PerformClick();
                Assert.Equal(height + 120, form.Height);
                Assert.True(Get<Panel>(form, "detailsPanel").Visible);
                Assert.Equal("boom", Get<TextBoxEx>(form, "errorTextBox").Text);
                details.PerformClick();
                Assert.Equal(height, form.Height);
                Assert.False(Get<Panel>(form, "detailsPanel").Visible);
            });
        }

        [Fact]
        public void UntickingSendDisablesSendAndUntickingContactDisablesAndEmptiesTheContactBox()
        {
            Run("boom", form =>
            {
                Tick(Get<CheckBoxEx>(form, "sendReportCheckBox"));
                Assert.False(Get<ButtonEx>(form, "sendButton").Enabled);

                TextBoxEx contact = Get<TextBoxEx>(form, "contactTextBox");
                Assert.False(contact.Enabled);
                Tick(Get<CheckBoxEx>(form, "contactCheckBox"));
                Assert.True(contact.Enabled);
                contact.Text = "me@example.org";
                Tick(Get<CheckBoxEx>(form, "contactCheckBox"));
                Assert.False(contact.Enabled);
                Assert.Equal("", contact.Text);
            });
        }
    }
}
