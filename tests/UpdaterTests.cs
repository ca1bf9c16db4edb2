/*
 * Drives the updater window and its custom controls, reading and setting private fields and
 * methods through reflection. WriteList writes update.xml into the program folder and the files
 * served from the repository's stubs folder. Run clears the shared DownloadManager singleton, the
 * temp folder and the self file, points the proxy at the local port, and shows FrmUpdator through
 * WindowRunner. Each test then inspects downloads, rows, buttons or files. The manager and files
 * are shared across tests, so each updater test relies on Run's reset coming first. The later
 * tests cover DownloadList rows and the geometry and click of FormEx's caption buttons.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ALVEVAN.DL;
using ALVEVAN.DL.Download;
using ALVEVAN.DL.Enum;
using ALVEVAN.DL.Formatter;
using ALVEVAN.LiveUpdate;
using ALVEVAN.LiveUpdate.UC;
using Xunit;

namespace ALVEVAN.Tests
{
    public class UpdaterTests
    {
        /// <summary>
        /// Instance members of any visibility, so private controls such as btnStart and private
        /// methods can be reached.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        // The program's folder as FrmUpdator joins it (under the Mono test host it has no
        // trailing separator, so the files sit beside it with this prefix).
        private static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        private static object Field(object target, string name)
        {
            // GetField returns null for a wrong name, so a mistyped field fails here with
            // NullReferenceException.
            return target.GetType().GetField(name, Any).GetValue(target);
        }

        // Writes the update list: upd-one.dat is missing here, upd-here.dll is here in the listed
        // version, the self file upd-self.dat is missing; the stand-in serves the missing ones.
        private static string WriteList(string oneName)
        {
            // FindRepo climbs to the folder holding stubs/server.py; the files to serve are
            // written under its stubs/data/files.
            string served = Path.Combine(FindRepo(), "stubs", "data", "files");
            Directory.CreateDirectory(served);
            // A new Guid on each call makes the served content unique, so a matching file in temp
            // must have been downloaded in this run.
            string one = "one " + Guid.NewGuid();
            File.WriteAllText(Path.Combine(served, "upd-one.dat"), one);
            File.WriteAllText(Path.Combine(served, "upd-self.dat"), "self");
            // Copying the xunit assembly gives a real file with a version resource; the list names
            // that exact version, so upd-here.dll counts as current and is not downloaded.
            File.Copy(typeof(Assert).Assembly.Location, Dir + "upd-here.dll", true);
            string version = FileVersionInfo.GetVersionInfo(Dir + "upd-here.dll").FileVersion;
            // oneName lets the theory put a name that leaves the folder into the first file entry;
            // the self entry sits outside <files>.
            File.WriteAllText(Dir + "update.xml", "<update><options>true</options><files>"
                + "<file name=\"" + oneName + "\" version=\"1\" url=\"http://updates.example/upd-one.dat\"/>"
                + "<file name=\"upd-here.dll\" version=\"" + version + "\" url=\"http://updates.example/upd-here.dll\"/>"
                + "</files><self name=\"upd-self.dat\" version=\"1\" url=\"http://updates.example/upd-self.dat\"/><log>v2</log></update>");
            return one;
        }

        private static string FindRepo()
        {
            string dir = Dir;
            while (!File.Exists(Path.Combine(dir, "stubs", "server.py")))
            {
                // TrimEnd drops a trailing separator first, so GetDirectoryName yields the parent
                // rather than the same folder.
                dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
            }
            return dir;
        }

        // Runs FrmUpdator on its own UI thread as Launcher.Program does, with the list written and
        // the proxy pointing at the stand-in; act runs once it is shown. Its FormClosed handler
        // (Application.Exit) is taken off so that other tests' windows stay open.
        private static FrmUpdator Run(Action<FrmUpdator> act, bool closeAfter = true, bool isStart = false)
        {
            // Resetting first keeps handlers and downloads from an earlier test from firing in, or
            // showing up on, this form.
            ResetManager();
            // Removing temp and the self file makes both listed downloads count as missing again.
            if (Directory.Exists(Dir + "temp"))
            {
                Directory.Delete(Dir + "temp", true);
            }
            File.Delete(Dir + "upd-self.dat");
            VarDefine.ProxyHostName = "127.0.0.1";
            // STUB_PORT overrides the default port 8765.
            VarDefine.ProxyHostPort = int.Parse(Environment.GetEnvironmentVariable("STUB_PORT") ?? "8765");
            return WindowRunner.Run(() =>
            {
                FrmUpdator form = new FrmUpdator();
                // Set right after construction, before Application.Run shows the form, so its load
                // sees the value.
                typeof(FrmUpdator).GetField("_isStart", Any).SetValue(form, isStart);
                // CreateDelegate builds a delegate for the same method on the same instance, which
                // compares equal to the one the form added, so -= removes it.
                form.FormClosed -= (FormClosedEventHandler)Delegate.CreateDelegate(typeof(FormClosedEventHandler), form, "FrmUpdatorFormClosed");
                return form;
            }, form =>
            {
                // Lets messages queued during loading be handled before act inspects the form.
                Application.DoEvents();
                act(form);
            }, closeAfter);
        }

        // Takes off every handler of the shared manager and its downloads.
        private static void ResetManager()
        {
            // Event backing fields are delegate-typed fields, so nulling each one drops every
            // subscriber from the singleton.
            foreach (FieldInfo handler in typeof(DownloadManager).GetFields(Any).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
            {
                handler.SetValue(DownloadManager.Instance, null);
            }
            DownloadManager.Instance.Downloads.Clear();
        }

        [Fact]
        public void StartDownloadsTheListedFilesThroughTheProxyIntoTheTempFolderAndFillsTheBar()
        {
            string one = WriteList("upd-one.dat");
            // With closeAfter false, Run returns only once the form closes itself after the click,
            // within WindowRunner's 30-second wait; the checks then see finished files.
            FrmUpdator form = Run(f => ((ButtonEx)Field(f, "btnStart")).PerformClick(), false);

            // The listed file lands in temp with a .downing extension, while the self file goes
            // straight into the program folder.
            Assert.Equal(one, File.ReadAllText(Dir + "temp/upd-one.downing"));
            Assert.Equal("self", File.ReadAllText(Dir + "upd-self.dat"));
            ProgressBarEx bar = (ProgressBarEx)Field(form, "pbProgress");
            // Two downloads, upd-one and the self file, give Maximum 2; upd-here.dll is current
            // and skipped, and Value reaching Maximum means both finished.
            Assert.Equal(2, bar.Maximum);
            Assert.Equal(bar.Maximum, bar.Value);
        }

        [Fact]
        public void OnlyMissingOrOtherVersionFilesBecomeDownloadsAndRows()
        {
            WriteList("upd-one.dat");
            Run(form =>
            {
                // Downloads keep list order: listed files first, the self file last.
                Assert.Equal(new[] { Dir + "temp/upd-one.downing", Dir + "upd-self.dat" }, DownloadManager.Instance.Downloads.Select(d => d.LocalFile));
                ListView rows = (ListView)Field(Field(form, "downList"), "listView");
                Assert.Equal(new[] { "upd-one.downing", Path.GetFileName(Dir + "upd-self.dat") }, rows.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.True(((ButtonEx)Field(form, "btnStart")).Visible);
            });
        }

        [Theory]
        [InlineData("../upd-one.dat")]
        [InlineData("/tmp/upd-one.dat")]
        public void AFileNameLeavingTheFoldersRejectsAndDeletesTheList(string name)
        {
            WriteList(name);
            Run(form =>
            {
                // A rejected list shows this message, hides the start button and adds no
                // downloads; the list file is deleted, as the check after Run shows.
                Assert.Equal("无法读取更新文件。", ((TextBox)Field(form, "tbDescription")).Text);
                Assert.False(((ButtonEx)Field(form, "btnStart")).Visible);
                Assert.Empty(DownloadManager.Instance.Downloads);
            });
            Assert.False(File.Exists(Dir + "update.xml"));
        }

        [Fact]
        public void StartedWithIsStartAndNoListItLoadsWithNoStartButton()
        {
            // With no update.xml and isStart true, the form still loads, just without a start
            // button.
            File.Delete(Dir + "update.xml");
            Run(form => Assert.False(((ButtonEx)Field(form, "btnStart")).Visible), isStart: true);
        }

        [Fact]
        public void DownloadRowsShowEachValueUnderItsColumnRefreshWhileWorkingAndLetGoOfTheManagerAtDispose()
        {
            ResetManager();
            // The download is added before the DownloadList is built, so it appears as row 0.
            Downloader download = DownloadManager.Instance.Add(new ALVEVAN.DL.Resource.ResourceLocation { URL = "http://updates.example/row.dat" }, Dir + "temp/row.dat", 1, false);
            using (DownloadList list = new DownloadList())
            {
                ListView rows = (ListView)Field(list, "listView");
                // Columns are found by header text, so the test does not depend on column order.
                Func<string, string> cell = header => rows.Items[0].SubItems[rows.Columns.Cast<ColumnHeader>().Single(c => c.Text == header).Index].Text;
                Assert.Equal(download.CreatedDateTime.ToShortDateString() + " " + download.CreatedDateTime.ToShortTimeString(), cell("创建时间"));
                // State and byte count are set through reflection to move the row through Working
                // without a transfer; UpdateDownloadList runs after each change.
                typeof(Downloader).GetProperty("DownLoaderState").SetValue(download, EDownloaderState.Working);
                list.UpdateDownloadList();
                typeof(Downloader).GetProperty("DownloadedCompletedTotal").SetValue(download, 2048L);
                list.UpdateDownloadList();
                Assert.Equal(ByteFormatter.ToString(2048), cell("已下载"));
            }
            // After Dispose, no delegate on the manager may target a DownloadList, so the disposed
            // list is no longer subscribed.
            Assert.DoesNotContain(typeof(DownloadManager).GetFields(Any).Select(f => f.GetValue(DownloadManager.Instance)).OfType<Delegate>().SelectMany(d => d.GetInvocationList()), d => d.Target is DownloadList);
        }

        // Width 284: close 245..284; minimize in the maximize slot unless all three are shown.
        [Theory]
        [InlineData(ESysButton.All, 189, 217, 95)]
        [InlineData(ESysButton.Close_Mini, 217, -1, 67)]
        [InlineData(ESysButton.Close, 217, -1, 39)]
        public void CaptionButtonRectanglesFollowSysButton(ESysButton buttons, int minimizeX, int maximizeX, int stripWidth)
        {
            // The close button is 39 wide at the right edge, so x is 284 - 39 = 245; each further
            // slot is 28 wide, giving 217 and 189. Strip widths are 39 + 28 + 28 = 95, 39 + 28 =
            // 67, or 39. Minimize takes 217 whenever maximize is absent.
            using (FormEx form = new FormEx { SysButton = buttons, Width = 284 })
            {
                Func<string, Rectangle> rect = name => (Rectangle)typeof(FormEx).GetMethod(name, Any).Invoke(form, null);
                Assert.Equal(new Rectangle(245, -1, 39, 20), rect("GetCloseButtonRect"));
                Assert.Equal(minimizeX, rect("GetMinimizeButtonRect").X);
                // An empty maximize rectangle is mapped to -1, so the data can mark it as absent.
                Assert.Equal(maximizeX, rect("GetMaximizeButtonRect").IsEmpty ? -1 : rect("GetMaximizeButtonRect").X);
                Assert.Equal(stripWidth, rect("GetSysButtonsRect").Width);
            }
        }

        [Fact]
        public void AClickOnTheCloseButtonClosesTheWindow()
        {
            bool closed = false;
            Thread thread = new Thread(() =>
            {
                FormEx form = new FormEx { SysButton = ESysButton.Close_Mini };
                form.FormClosed += (s, e) => closed = true;
                form.Shown += (s, e) =>
                {
                    // x = Width - 20 falls within the close button's rightmost 39 pixels, and y 10
                    // lies inside its height of 20 from -1.
                    MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, form.Width - 20, 10, 0);
                    // Both press and release are sent at the same point, as a real click would be.
                    typeof(FormEx).GetMethod("OnMouseDown", Any).Invoke(form, new object[] { click });
                    typeof(FormEx).GetMethod("OnMouseUp", Any).Invoke(form, new object[] { click });
                };
                Application.Run(form);
            });
            // Windows Forms needs a single-threaded apartment for its UI thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // closed is read only after Join succeeds, so the window must close within 30 seconds.
            Assert.True(thread.Join(30000) && closed, "the window did not close");
        }
    }
}
