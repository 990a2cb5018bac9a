/*
 * Drives the download window through its own controls: each test can write chosen settings as XML,
 * opens the form, and uses reflection to reach private controls, click buttons, type addresses and
 * deliver key, drag and window messages. A local HttpListener on a free loopback port serves
 * generated bodies and logs each request path with its Authorization header, so tests can check
 * what was fetched and with which credentials. The form runs on the test thread, so its background
 * work only advances while PumpUntil pumps messages, and modal dialogs are answered by a timer
 * that Answer starts before the click that opens them. Parallel runs are off because the
 * environment variable set in the constructor is process-wide.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DownloadManager;
using Elifteg;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elifteg.Tests
{
    // Each test: settings.xml in a temporary XDG_CONFIG_HOME, downloads in a temporary folder,
    // and an HTTP server of its own on 127.0.0.1 that records each request's Authorization header.
    public class EliftegTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own root folder; the "N"
        /// format gives 32 hex digits with no hyphens.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "elifteg-" + Guid.NewGuid().ToString("N"));
        private readonly string downloads;
        private readonly string settingsFile;
        private readonly HttpListener server = new HttpListener();
        private readonly string site;
        /// <summary>
        /// Each entry is "path header"; when no Authorization header is sent the entry ends in a
        /// trailing space. Pool threads add to it under a lock on the list.
        /// </summary>
        private readonly List<string> requests = new List<string>();
        /// <summary>
        /// Every opened form is kept here so Dispose can release it even when an assertion fails
        /// first.
        /// </summary>
        private readonly List<Form> windows = new List<Form>();

        public EliftegTests()
        {
            downloads = Path.Combine(root, "downloads");
            // Must be set before any form is built so settings resolve under root; settingsFile
            // has to be the same path the form uses, since tests both pre-write and inspect it.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "config"));
            settingsFile = Path.Combine(root, "config", "LantaVia Software\\Elifteg", "settings.xml");
            // Port 0 makes the OS choose a free port; the probe is stopped so HttpListener can
            // bind that port. HttpListener prefixes must end in a slash, which also lets Type
            // append paths with no leading slash.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            site = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            server.Prefixes.Add(site);
            server.Start();
            // Background thread, so a server still blocked in GetContext does not keep the test
            // process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            foreach (Form w in windows) w.Dispose();
            server.Close();
            // Files still held open make Delete throw IOException; that is ignored so cleanup
            // never fails a test.
            try { Directory.Delete(root, true); } catch (IOException) { }
        }

        private static byte[] Body(string path)
        {
            // Static so tests can compute the expected bytes themselves. Example:
            // "/slow/big.bin\n" is 14 bytes, times 20000 gives 280000 bytes, sent in 69 chunks of
            // at most 4096 with a 100 ms pause each, about 7 s; "/files/a.bin\n" times 50 gives
            // 650 bytes.
            return Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat(path + "\n", path.StartsWith("/slow/") ? 20000 : 50)));
        }

        private void Serve()
        {
            while (server.IsListening)
            {
                HttpListenerContext ctx;
                // Once Dispose closes the listener GetContext throws, which ends this loop and the
                // thread.
                try { ctx = server.GetContext(); } catch (Exception) { return; }
                // Each request runs on a pool thread so a slow body does not hold up later
                // requests.
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    lock (requests) requests.Add(ctx.Request.Url.AbsolutePath + " " + ctx.Request.Headers["Authorization"]);
                    byte[] body = Body(ctx.Request.Url.AbsolutePath);
                    // Sets Content-Length, so the client knows the full size before the body
                    // arrives.
                    ctx.Response.ContentLength64 = body.Length;
                    // When the client stops reading, as after a cancel, writing throws; swallowing
                    // it keeps an unhandled exception on a pool thread from ending the process.
                    try
                    {
                        for (int i = 0; i < body.Length; i += 4096)
                        {
                            ctx.Response.OutputStream.Write(body, i, Math.Min(4096, body.Length - i));
                            if (ctx.Request.Url.AbsolutePath.StartsWith("/slow/")) Thread.Sleep(100);
                        }
                        ctx.Response.Close();
                    }
                    catch (Exception) { }
                });
            }
        }

        /// <summary>
        /// With settings, DownloadPath is forced to the temp folder and the file is written before
        /// the form is built; with none, no file is written and the form starts from its defaults.
        /// </summary>
        private DownloadManager.Elifteg Open(EliftegSettings settings = null)
        {
            if (settings != null)
            {
                settings.DownloadPath = downloads;
                Directory.CreateDirectory(Path.GetDirectoryName(settingsFile));
                using (StreamWriter w = new StreamWriter(settingsFile)) new System.Xml.Serialization.XmlSerializer(typeof(EliftegSettings)).Serialize(w, settings);
            }
            DownloadManager.Elifteg window = new DownloadManager.Elifteg();
            windows.Add(window);
            window.Show();
            return window;
        }

        private static T Get<T>(object owner, string field)
        {
            // Looks the field up on the runtime type; a wrong name makes GetField return null and
            // the cast line throw.
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static void Call(object owner, string method, params object[] args)
        {
            // Looked up on Control so protected members such as OnKeyDown and WndProc are found;
            // Invoke dispatches to the form's or button's override.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        private static DownloadProgress[] Rows(DownloadManager.Elifteg window)
        {
            // Rows come from the list's child controls in their Controls order.
            return Get<DownloadList>(window, "downloadList1").Controls.OfType<DownloadProgress>().ToArray();
        }

        private static void PumpUntil(Func<bool> done)
        {
            // Polls the condition, letting DoEvents run the form's queued events between checks,
            // and fails the test after 20 s.
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(20), "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        // Runs answer on the first modal T while its loop runs; returns how many it answered.
        private static Func<int> Answer<T>(Action<T> answer) where T : Form
        {
            int answered = 0;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            // The tick runs inside whichever message loop is active, including the modal dialog's
            // own, so it fires while ShowDialog blocks the click.
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Modal);
                if (form == null) return;
                // Stopped before answering so only the first matching modal form is handled.
                timer.Stop();
                answered++;
                answer(form);
            };
            timer.Start();
            // Calling the returned function stops the timer; a result of 0 means no matching modal
            // form appeared before the call.
            return () => { timer.Stop(); return answered; };
        }

        private void Type(DownloadManager.Elifteg window, string path)
        {
            Get<TextBox>(window, "tbManualAdd").Text = site + path;
        }

        [Fact]
        public void StartWritesDefaultSettingsAndKeepsATickedOption()
        {
            // No settings file exists yet, so the form is expected to create one with its
            // defaults.
            DownloadManager.Elifteg first = Open();
            EliftegSettings saved;
            using (StreamReader r = new StreamReader(settingsFile)) saved = (EliftegSettings)new System.Xml.Serialization.XmlSerializer(typeof(EliftegSettings)).Deserialize(r);
            Assert.True(saved.AlertWhenComplete);
            Assert.False(saved.Pin);
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads"), saved.DownloadPath);

            // Setting Checked raises its change handler at once, so TopMost and the file are
            // checked without pumping.
            Get<CheckBox>(first, "cbPin").Checked = true;
            Assert.True(first.TopMost);
            Assert.Contains("<Pin>true</Pin>", File.ReadAllText(settingsFile));
            first.Close();

            // A fresh form must read the file back and restore the ticked box.
            Assert.True(Get<CheckBox>(Open(), "cbPin").Checked);
        }

        [Fact]
        public void DownloadNowWritesTheServersBytesIntoTheChosenFolder()
        {
            DownloadManager.Elifteg window = Open(new EliftegSettings());
            Type(window, "files/a.bin");
            Get<Button>(window, "bDownload").PerformClick();
            PumpUntil(() => Rows(window).Single().IsDone);

            Assert.Equal(Body("/files/a.bin"), File.ReadAllBytes(Path.Combine(downloads, "a.bin")));

            // A folder named b.bin sits where the file would go, so writing must fail; the row
            // should still finish, showing neither "Complete!" nor its URL.
            Directory.CreateDirectory(Path.Combine(downloads, "b.bin"));
            Type(window, "files/b.bin");
            Get<Button>(window, "bDownload").PerformClick();
            // Picked by URL because the finished a.bin row is still listed.
            DownloadProgress failed = Rows(window).Single(row => row.DownloadURL.EndsWith("b.bin"));
            PumpUntil(() => failed.IsDone);
            Assert.DoesNotContain(Get<Label>(failed, "l_url").Text, new[] { "Complete!", failed.DownloadURL });
        }

        [Fact]
        public void QueuedRowsFetchNothingUntilStartQueue()
        {
            DownloadManager.Elifteg window = Open(new EliftegSettings { InOrder = true });
            Type(window, "q/one.bin");
            Get<Button>(window, "bQueue").PerformClick();
            // Queueing is expected to clear the address box for the next entry.
            Assert.Equal("", Get<TextBox>(window, "tbManualAdd").Text);
            Type(window, "q/two.bin");
            Get<Button>(window, "bQueue").PerformClick();
            // An address without a scheme; the later count of 2 rows shows it is not queued.
            Get<TextBox>(window, "tbManualAdd").Text = site.Substring("http://".Length) + "q/no-scheme.bin";
            Get<Button>(window, "bQueue").PerformClick();
            // Nothing may be requested while rows are only queued.
            Assert.Empty(requests);

            // Matches any modal form; the queue run is expected to show exactly one before the
            // click returns.
            Func<int> answered = Answer<Form>(box => box.Close());
            Get<Button>(window, "bStartQueue").PerformClick();
            Assert.Equal(1, answered());
            Assert.Equal(2, Rows(window).Length);
            // Checked straight after the click with no pumping, so Start Queue has to finish both
            // rows before returning.
            Assert.True(Rows(window).All(row => row.IsDone));
            Assert.True(File.Exists(Path.Combine(downloads, "one.bin")));
            Assert.True(File.Exists(Path.Combine(downloads, "two.bin")));
        }

        [Fact]
        public void CancelStopsTheDownloadAndDeletesThePartialFile()
        {
            DownloadManager.Elifteg window = Open(new EliftegSettings());
            // The slow body of about 7 s leaves time to cancel midway.
            Type(window, "slow/big.bin");
            Get<Button>(window, "bDownload").PerformClick();
            string file = Path.Combine(downloads, "big.bin");
            // Waits until the partial file exists, so the cancel hits a running download.
            PumpUntil(() => File.Exists(file));

            DownloadProgress row = Rows(window).Single();
            Get<Button>(row, "b_Cancel").PerformClick();
            PumpUntil(() => row.IsDone);
            Assert.False(File.Exists(file));
            Assert.Equal("Cancelled!", Get<Label>(row, "l_url").Text);
        }

        [Fact]
        public void CleanUpRemovesFinishedRowsAndKeepsQueuedOnes()
        {
            DownloadManager.Elifteg window = Open(new EliftegSettings());
            Type(window, "files/done.bin");
            Get<Button>(window, "bDownload").PerformClick();
            PumpUntil(() => Rows(window).Single().IsDone);
            Type(window, "files/queued.bin");
            Get<Button>(window, "bQueue").PerformClick();

            Get<Button>(window, "bRemoveCompleted").PerformClick();
            Assert.Equal(site + "files/queued.bin", Rows(window).Single().DownloadURL);

            Call(window, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.A));
            Get<DownloadList>(window, "downloadList1").Refresh();
            Application.DoEvents();
            // After Ctrl+A the only remaining row must paint in the selection colour.
            Assert.Equal(SystemColors.Highlight, Rows(window).Single().BackColor);
        }

        [Fact]
        public void SplitPartShowsTheMenuAndTheRestClicks()
        {
            DownloadManager.Elifteg window = Open(new EliftegSettings());
            SplitButton download = Get<SplitButton>(window, "bDownload");
            Type(window, "files/split.bin");

            // wParam 1 marks the left button; lParam packs y in the high 16 bits and x in the low
            // ones. Example: a 100 by 30 button gives x 95, y 15, lParam (15 << 16) | 95 = 983135,
            // near the right edge where the arrow is.
            foreach (int msg in new[] { 0x201, 0x202 }) // WM_LBUTTONDOWN, WM_LBUTTONUP on the arrow
                Call(download, "WndProc", Message.Create(download.Handle, msg, (IntPtr)1, (IntPtr)((download.Height / 2 << 16) | (download.Width - 5))));
            // Pressing the arrow opens the menu and must not start a download.
            Assert.True(download.Menu.Visible);
            Assert.Empty(Rows(window));
            download.Menu.Close();

            foreach (int msg in new[] { 0x201, 0x202 })
                Call(download, "WndProc", Message.Create(download.Handle, msg, (IntPtr)1, (IntPtr)((download.Height / 2 << 16) | 5)));
            Assert.Single(Rows(window));
        }

        [Fact]
        public void ProvidedCredentialsAreSentAsBasicAndSavedProtected()
        {
            DownloadManager.Elifteg window = Open(new EliftegSettings());
            Type(window, "auth/c.bin");
            Func<int> answered = Answer<CredentialInput>(dialog =>
            {
                dialog.Username = "alice";
                dialog.Password = "s3cret";
                dialog.SaveCredentials = true;
                Get<Button>(dialog, "bOK").PerformClick();
            });
            // The first menu item asks for credentials before downloading.
            Get<SplitButton>(window, "bDownload").Menu.Items[0].PerformClick();
            Assert.Equal(1, answered());
            PumpUntil(() => Rows(window).Single().IsDone);

            // The entered pair must reach the server as a Basic Authorization header.
            Assert.Contains("/auth/c.bin Basic YWxpY2U6czNjcmV0", requests);
            string xml = File.ReadAllText(settingsFile);
            Assert.DoesNotContain("s3cret", xml);
            // Index 1 of the split is the text between the SavedPass tags.
            string savedPass = xml.Split(new[] { "<SavedPass>", "</SavedPass>" }, StringSplitOptions.None)[1];
            // That text must be Base64 of the password's UTF-8 bytes protected with DPAPI for the
            // current user, without extra entropy.
            Assert.Equal("s3cret", Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(savedPass), null, DataProtectionScope.CurrentUser)));

            string shown = null;
            // The second prompt is expected to prefill the saved username; unticking Save must
            // write false and drop the stored protected password.
            answered = Answer<CredentialInput>(dialog =>
            {
                shown = dialog.Username;
                dialog.SaveCredentials = false;
                Get<Button>(dialog, "bOK").PerformClick();
            });
            Get<SplitButton>(window, "bDownload").Menu.Items[0].PerformClick();
            Assert.Equal(1, answered());
            Assert.Equal("alice", shown);
            Assert.Contains("<SaveCredentials>false</SaveCredentials>", File.ReadAllText(settingsFile));
            Assert.DoesNotContain(savedPass, File.ReadAllText(settingsFile));
        }

        [Fact]
        public void DropUsesRot13CredentialsOfAnEarlierVersionWithNoDialog()
        {
            // The saved pair is stored in the older rot13 form the test names; DroppedImmediately
            // with the saved-credentials options should download the drop at once.
            DownloadManager.Elifteg window = Open(new EliftegSettings
            {
                DroppedImmediately = true, RequestCredentialsOnDrop = true, UseSavedCredentialsOnDrop = true,
                SaveCredentials = true, SavedUser = "nyvpr", SavedPass = "f3perg"
            });
            Func<int> answered = Answer<CredentialInput>(dialog => dialog.Close());
            Call(window, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.Text, site + "drop/d.bin"), 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link));
            PumpUntil(() => Rows(window).Single().IsDone);

            // No prompt may appear, yet the drop must send the same header value as in the
            // provided-credentials test.
            Assert.Equal(0, answered());
            Assert.Contains("/drop/d.bin Basic YWxpY2U6czNjcmV0", requests);

            answered = Answer<CredentialInput>(dialog => dialog.Close());
            Get<SplitButton>(window, "bDownload").Menu.Items[0].PerformClick();
            // Even with saved credentials, the menu item still shows the credential dialog.
            Assert.Equal(1, answered());
        }

        [Fact]
        public void DroppedTextWithoutHttpAddsNothing()
        {
            DownloadManager.Elifteg window = Open(new EliftegSettings());
            // Text not starting with http must add no row and leave the address box empty.
            Call(window, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.Text, "ftp://127.0.0.1/e.bin"), 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link));
            Assert.Empty(Rows(window));
            Assert.Equal("", Get<TextBox>(window, "tbManualAdd").Text);
        }

        [Fact]
        public void F1ShowsTheAboutWindow()
        {
            DownloadManager.Elifteg window = Open(new EliftegSettings());
            Func<int> answered = Answer<AboutWindow>(about => about.Close());
            // F1 is handled on key up and opens the about window modally.
            Call(window, "OnKeyUp", new KeyEventArgs(Keys.F1));
            Assert.Equal(1, answered());
        }
    }
}
