/*
 * Main window of a download manager. It takes URLs that are typed in or dropped as text and passes
 * each one, with a target folder and optional credentials, to the DownloadList control. User
 * options live in an XML settings file in the roaming application data folder. The constructor
 * builds the controls and sets TLS 1.2, then LoadSettings reads that file or creates it, and each
 * option handler writes its value to AppSettings and rewrites the file through SaveSettings.
 * DoCredentialedAdd adds a download with credentials, either from a dialog or from saved values,
 * which are stored encrypted for the current user. Minimizing leaves only the tray icon, whose
 * menu and balloon tips restore the window or reveal a finished file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using System.Net;
using System.Diagnostics;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Text;
using Elifteg;

namespace DownloadManager
{
    /// <summary>
    /// Form that owns the settings object, the download list and the tray icon; all behavior runs
    /// through its event handlers on the UI thread.
    /// </summary>
    public class Elifteg : System.Windows.Forms.Form
    {
        //For allowing TLS1.2
        public const SslProtocols _Tls12 = SslProtocols.Tls12;
        /// <summary>
        /// Assigned in the constructor, replacing the process-wide protocol set, so web requests
        /// made afterwards offer TLS 1.2 alone.
        /// </summary>
        public const SecurityProtocolType Tls12 = SecurityProtocolType.Tls12;
        //END FOR ALLOWING TLS1.2
        public EliftegSettings AppSettings;
        /// <summary>
        /// Set by LoadSettings; SaveSettings writes to SettingsFile, so LoadSettings must run
        /// before any save.
        /// </summary>
        private string SettingsFile, SettingsPath;

        /// <summary>
        /// Last window state that was not Minimized, used to restore the window from the tray.
        /// </summary>
        private FormWindowState fws;

        /// <summary>
        /// Container for the tray icon and both context menu strips, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox tbManualAdd;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbSaveFilesTo;
        private System.Windows.Forms.Button bBrowseSaveLocation;
        /// <summary>
        /// Holds the download entries; this form adds to it, starts or clears it, and listens for
        /// its completion event.
        /// </summary>
        private DownloadList downloadList1;
        private System.Windows.Forms.Button bStartQueue;
        private System.Windows.Forms.CheckBox cbDownloadInOrder;
        private System.Windows.Forms.CheckBox cbDownloadImmediately;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox cbOptions;
        private System.Windows.Forms.GroupBox gbOptions;
        private System.Windows.Forms.CheckBox cbPin;
        private System.Windows.Forms.NotifyIcon trayIcon;
        private System.Windows.Forms.CheckBox cbAlert;
        private System.Windows.Forms.Button bRemoveCompleted;
        private System.Windows.Forms.Button bClearList;
        private System.Windows.Forms.ContextMenu rcMenu;
        private System.Windows.Forms.MenuItem mnuShow;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.MenuItem mnuAbout;
        /// <summary>
        /// Split button whose drop-down menu offers the credentialed form of an immediate add.
        /// </summary>
        private SplitButton bDownload;
        private System.Windows.Forms.ContextMenuStrip mnuExtendedDownloadOptions;
        private System.Windows.Forms.ToolStripMenuItem provideCredentialsToolStripMenuItem;
        /// <summary>
        /// Split button whose drop-down menu offers the credentialed form of a queued add.
        /// </summary>
        private SplitButton bQueue;
        private System.Windows.Forms.ContextMenuStrip mnuExtendedQueueOptions;
        private System.Windows.Forms.ToolStripMenuItem provideCredentialsQueueToolStripMenuItem;
        private System.Windows.Forms.CheckBox cbRequestCredsOnDrop;
        /// <summary>
        /// Enabled only while cbRequestCredsOnDrop is checked, through that box's handler.
        /// </summary>
        private System.Windows.Forms.CheckBox cbUseSavedCredsOnDrop;

        /// <summary>
        /// Desktop is only a first value for the save folder; LoadSettings then replaces it with
        /// the stored or default path.
        /// </summary>
        public Elifteg()
        {
            //Add TLS1.2 support
            InitializeComponent();
            // Done right after the controls are built, before any download can be started.
            ServicePointManager.SecurityProtocol = Tls12;

            tbSaveFilesTo.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // Must follow InitializeComponent because it sets checkboxes that the designer
            // creates.
            LoadSettings();
            // Right-clicking the tray icon shows Show, About and Exit.
            trayIcon.ContextMenu = rcMenu;

        }
        /// <summary>
        /// Settings path and file are fixed before any checkbox is set, because setting Checked
        /// raises CheckedChanged handlers that call SaveSettings and write to SettingsFile.
        /// </summary>
        private void LoadSettings()
        {

            SettingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LantaVia Software\\Elifteg");
            if (!Directory.Exists(SettingsPath)) Directory.CreateDirectory(SettingsPath);
            SettingsFile = Path.Combine(SettingsPath, "settings.xml");
            AppSettings = new EliftegSettings();
            // An existing file is deserialized and its values are copied to the controls. Each
            // Checked assignment that changes a box runs its handler, which stores the same value
            // and saves again. It also sets TopMost for cbPin and enables cbUseSavedCredsOnDrop
            // for cbRequestCredsOnDrop.
            if (File.Exists(SettingsFile))
            {
                XmlSerializer mySerializer = new XmlSerializer(AppSettings.GetType());
                StreamReader myReader = new StreamReader(SettingsFile);
                AppSettings = (EliftegSettings)mySerializer.Deserialize(myReader);
                myReader.Close();
                myReader.Dispose();
                cbDownloadInOrder.Checked = AppSettings.InOrder;
                cbPin.Checked = AppSettings.Pin;
                cbDownloadImmediately.Checked = AppSettings.DroppedImmediately;
                tbSaveFilesTo.Text = AppSettings.DownloadPath;
                cbAlert.Checked = AppSettings.AlertWhenComplete;
                cbRequestCredsOnDrop.Checked = AppSettings.RequestCredentialsOnDrop;
                cbUseSavedCredsOnDrop.Checked = AppSettings.UseSavedCredentialsOnDrop;


            }
            else
            {
                AppSettings.AlertWhenComplete = cbAlert.Checked = true;
                // Default folder is Downloads beside the Desktop folder: a Desktop of
                // C:\Users\name\Desktop gives C:\Users\name\Downloads.
                AppSettings.DownloadPath = tbSaveFilesTo.Text = Path.Combine(Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)).FullName, "Downloads");
                AppSettings.DroppedImmediately = cbDownloadImmediately.Checked = false;
                AppSettings.InOrder = cbDownloadInOrder.Checked = false;
                AppSettings.Pin = cbPin.Checked = false;
                AppSettings.RequestCredentialsOnDrop = false;
                AppSettings.UseSavedCredentialsOnDrop = false;
                AppSettings.SaveCredentials = false;
                AppSettings.SavedUser = AppSettings.SavedPass = string.Empty;
                // Writes the defaults at once, so the next start takes the deserialize branch.
                SaveSettings();
            }
        }
        /// <summary>
        /// Replaces the whole XML file with the current AppSettings; errors from writing are not
        /// caught here.
        /// </summary>
        private void SaveSettings()
        {
            XmlSerializer mySerializer = new XmlSerializer(AppSettings.GetType());
            TextWriter myWriter = new StreamWriter(SettingsFile);
            mySerializer.Serialize(myWriter, AppSettings);
            myWriter.Close();
            myWriter.Dispose();
        }
        /// <summary>
        /// Empty text is ignored. It uses the AddDownload overload without the immediate flag and
        /// swallows any exception. The URL stays in the text box.
        /// </summary>
        private void bDownload_Click(object sender, System.EventArgs e)
        {
            if (tbManualAdd.Text == String.Empty) return;
            try
            {
                downloadList1.AddDownload(tbManualAdd.Text, tbSaveFilesTo.Text, string.Empty, string.Empty);
            }
            catch (Exception)
            {
            }
        }

        private void bBrowseSaveLocation_Click(object sender, System.EventArgs e)
        {
            FolderBrowserDialog selPath = new FolderBrowserDialog();
            selPath.Description = "Choose where you want your downloads to go";
            selPath.SelectedPath = tbSaveFilesTo.Text;
            if (selPath.ShowDialog() == DialogResult.OK)
            {
                tbSaveFilesTo.Text = selPath.SelectedPath;
                AppSettings.DownloadPath = tbSaveFilesTo.Text;
                SaveSettings();
            }
        }

        /// <summary>
        /// Queues the URL with immediate set to false and clears the text box, which also disables
        /// both add buttons through TextChanged.
        /// </summary>
        private void bQueue_Click(object sender, System.EventArgs e)
        {
            if (tbManualAdd.Text == String.Empty) return;
            downloadList1.AddDownload(tbManualAdd.Text, tbSaveFilesTo.Text, false, string.Empty, string.Empty);
            tbManualAdd.Text = "";
        }

        private void bStartQueue_Click(object sender, System.EventArgs e)
        {
            // Passes the in-order option on; how the queue runs is up to DownloadList.
            downloadList1.DownloadAll(cbDownloadInOrder.Checked);
        }

        private void tbManualAdd_TextChanged(object sender, System.EventArgs e)
        {
            // Both add buttons are enabled only while the box holds text: a length of 0 gives
            // false and 12 gives true.
            bDownload.Enabled = int2bool(tbManualAdd.Text.Length);
            bQueue.Enabled = bDownload.Enabled;
        }
        private bool int2bool(int input)
        {
            return input != 0;
        }

        /// <summary>
        /// Handles only the Text format and keeps the text up to the first newline, so a dropped
        /// list of URLs adds only its first line.
        /// </summary>
        private void Elifteg_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                string url = e.Data.GetData(DataFormats.StringFormat).ToString();
                if (url.Contains("\n"))
                {
                    url = url.Substring(0, url.IndexOf("\n"));
                }
                // The check looks for the scheme anywhere in the text, not only at its start.
                if (!url.Contains("http://") && !url.Contains("https://"))
                {
                    url = String.Empty;
                    return;
                }
                // Must come before the add, because the add paths read the URL from tbManualAdd.
                tbManualAdd.Text = url;
                // Four routes: immediate or queued, each with or without credentials. A
                // credentialed drop passes dropped=true so saved credentials may skip the dialog.
                if (cbDownloadImmediately.Checked)
                {
                    if (cbRequestCredsOnDrop.Checked)
                    {
                        DoCredentialedAdd(true, true);
                    }
                    else
                    {
                        bDownload_Click(bDownload, new System.EventArgs());
                    }
                }
                else
                {
                    if (cbRequestCredsOnDrop.Checked)
                    {
                        DoCredentialedAdd(false, true);
                    }
                    else
                    {
                        bQueue_Click(bQueue, new System.EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// The Link effect allows the drop; any other data shows the no-drop cursor.
        /// </summary>
        private void Elifteg_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text) ||
                e.Data.GetDataPresent("UniformResourceLocator"))
                e.Effect = DragDropEffects.Link;
            else
                e.Effect = DragDropEffects.None;
        }

        private void cbOptions_CheckedChanged(object sender, System.EventArgs e)
        {
            gbOptions.Visible = cbOptions.Checked;
        }

        private void cbPin_CheckedChanged(object sender, System.EventArgs e)
        {
            TopMost = cbPin.Checked;
            AppSettings.Pin = cbPin.Checked;
            SaveSettings();
        }

        /// <summary>
        /// Collects the remaining option values and saves once more on close.
        /// </summary>
        private void Elifteg_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            AppSettings.InOrder = cbDownloadInOrder.Checked;
            AppSettings.Pin = cbPin.Checked;
            AppSettings.DroppedImmediately = cbDownloadImmediately.Checked;
            AppSettings.DownloadPath = tbSaveFilesTo.Text;
            AppSettings.AlertWhenComplete = cbAlert.Checked;
            SaveSettings();
        }

        private void cbDownloadImmediately_CheckedChanged(object sender, EventArgs e)
        {
            AppSettings.DroppedImmediately = cbDownloadImmediately.Checked;
            SaveSettings();
        }

        private void cbDownloadInOrder_CheckedChanged(object sender, EventArgs e)
        {
            AppSettings.InOrder = cbDownloadInOrder.Checked;
            SaveSettings();
        }

        /// <summary>
        /// While minimized the taskbar button is hidden, leaving only the tray icon. Every other
        /// state is remembered in fws.
        /// </summary>
        private void Elifteg_Resize(object sender, EventArgs e)
        {
            if (this.WindowState.Equals(FormWindowState.Minimized))
                this.ShowInTaskbar = false;
            else
            {
                this.ShowInTaskbar = true;
                fws = WindowState;
            }
        }

        private void trayIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Restores only from Minimized; a window that is already open is left unchanged.
            if (WindowState == FormWindowState.Minimized)
                WindowState = fws;
        }

        private void Elifteg_Load(object sender, EventArgs e)
        {
            // Starts fws at the initial state in case the window is minimized before any Resize.
            fws = WindowState;
        }

        private void downloadList1_DownloadCompleteTrigger(string downloadURL, string localPath, string fileName)
        {
            if (cbAlert.Checked)
            {
                // Tag carries the full file path to BalloonTipClicked; each later completion
                // overwrites it, so a click shows the latest file.
                trayIcon.Tag = Path.Combine(localPath, fileName);
                trayIcon.ShowBalloonTip(2500, "Download complete!", fileName + " has successfully downloaded to " + localPath + ". (Click to find file)", System.Windows.Forms.ToolTipIcon.Info);
            }
        }

        private void trayIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            // Starts Explorer with /select, which opens the folder with the file highlighted.
            Process.Start(new System.Diagnostics.ProcessStartInfo()
            {
                FileName = "explorer.exe",
                Arguments = String.Format("/select,{0}", (sender as NotifyIcon).Tag as String)
            });
        }

        private void bRemoveCompleted_Click(object sender, EventArgs e)
        {
            downloadList1.ClearCompleted();
        }

        private void Elifteg_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so Ctrl+A reaches the form even while a child control has focus.
            if ((e.Control && e.KeyCode == Keys.A))
            {
                downloadList1.HighlightAll();
            }
        }

        private void bClearList_Click(object sender, EventArgs e)
        {
            downloadList1.ClearAll();
        }

        private void mnuShow_Click(object sender, EventArgs e)
        {
            // Reuses the double-click handler, which ignores the mouse arguments.
            trayIcon_MouseDoubleClick(trayIcon, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void mnuAbout_Click(object sender, EventArgs e)
        {
            ShowAboutWindow();
        }

        private void ShowAboutWindow()
        {
            AboutWindow aw = new AboutWindow();
            aw.ShowDialog(this);
        }

        private void cbAlert_CheckedChanged(object sender, EventArgs e)
        {
            AppSettings.AlertWhenComplete = cbAlert.Checked;
            SaveSettings();
        }

        private void Elifteg_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                ShowAboutWindow();
            }
        }

        private void provideCredentialsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Menu adds pass dropped=false, so the credential dialog is always shown.
            DoCredentialedAdd(true);
        }

        private void provideCredentialsQueueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoCredentialedAdd(false);
        }


        /// <summary>
        /// Fills the dialog with the decrypted saved user name and password and the save flag.
        /// </summary>
        private CredentialInput LoadCredentials(CredentialInput ci)
        {
            ci.Username = UnprotectCredential(AppSettings.SavedUser);
            ci.Password = UnprotectCredential(AppSettings.SavedPass);
            ci.SaveCredentials = AppSettings.SaveCredentials;
            return ci;
        }

        /// <summary>
        /// When saving is off, empty strings are stored, so unticking the option in the dialog
        /// wipes earlier credentials.
        /// </summary>
        private void SaveCredentials(CredentialInput ci)
        {
            AppSettings.SavedUser = ProtectCredential(ci.SaveCredentials ? ci.Username : string.Empty);
            AppSettings.SavedPass = ProtectCredential(ci.SaveCredentials ? ci.Password : string.Empty);
            AppSettings.SaveCredentials = ci.SaveCredentials;
            SaveSettings();
        }

        /// <summary>
        /// Null or empty passes through unencrypted, which lets DoCredentialedAdd tell that no
        /// credentials are saved. Other text is encrypted with DPAPI for the current Windows user
        /// and Base64-encoded for the XML.
        /// </summary>
        private string ProtectCredential(string input)
        {
            if (String.IsNullOrEmpty(input)) return input;
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(input), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Reverses ProtectCredential; a value that is not Base64 or cannot be decrypted goes to
        /// ROT13 instead. Such a value is stored encrypted again on the next SaveCredentials.
        /// </summary>
        private string UnprotectCredential(string input)
        {
            if (String.IsNullOrEmpty(input)) return input;
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(input), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                // Values stored by earlier versions use ROT13.
                return ROT13(input);
            }
            catch (CryptographicException)
            {
                // Values stored by earlier versions use ROT13.
                return ROT13(input);
            }
        }

        /// <summary>
        /// Saved values are loaded only when saving is on. The dialog is skipped only for a drop
        /// with cbUseSavedCredsOnDrop checked and a non-empty saved user name or password. Example:
        /// a drop with that box checked, user "u" and password "" adds at once with the saved
        /// values.
        /// </summary>
        private void DoCredentialedAdd(bool immediate, bool dropped = false)
        {
            try
            {
                CredentialInput ci = new CredentialInput();
                if (AppSettings.SaveCredentials == true)
                {
                    ci = LoadCredentials(ci);
                }
                DialogResult dr = DialogResult.Ignore;
                if ((!dropped || !cbUseSavedCredsOnDrop.Checked) || (ci.Username == string.Empty && ci.Password == string.Empty))
                {
                    dr = ci.ShowDialog(this);
                }
                else
                {
                    dr = DialogResult.OK;

                }
                if (dr == DialogResult.OK)
                {

                    downloadList1.AddDownload(tbManualAdd.Text, tbSaveFilesTo.Text, immediate, ci.Username, ci.Password);
                    // Saves when either the dialog or the stored setting has saving on, so turning
                    // it off in the dialog still reaches SaveCredentials and clears the stored
                    // values.
                    if (ci.SaveCredentials || AppSettings.SaveCredentials)
                    {
                        SaveCredentials(ci);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void cbRequestCredsOnDrop_CheckedChanged(object sender, EventArgs e)
        {
            AppSettings.RequestCredentialsOnDrop = cbRequestCredsOnDrop.Checked;
            // The saved-credentials option only has meaning when credentials are requested on
            // drop, so it is enabled only then.
            cbUseSavedCredsOnDrop.Enabled = cbRequestCredsOnDrop.Checked;
            SaveSettings();
        }

        /// <summary>
        /// Shifts ASCII letters 13 places within their case and leaves all other characters
        /// unchanged, so applying it twice returns the input.
        /// </summary>
        private string ROT13(string input)
        {
            if (String.IsNullOrEmpty(input)) return input;

            char[] arr = input.ToCharArray();

            for (int i = 0; i < input.Length; i++)
            {
                char letter = input[i];

                if (letter >= 'a' && letter <= 'z')
                {
                    // Lowercase letters.
                    int c = letter + 13;
                    // Wraps past 'z': 'x' is 120, plus 13 gives 133, minus 26 gives 107, which is
                    // 'k'.
                    if (c > 'z') c -= 26;
                    arr[i] = (char)c;
                }
                else if (letter >= 'A' && letter <= 'Z')
                {
                    // Uppercase letters.
                    int c = letter + 13;
                    if (c > 'Z') c -= 26;
                    arr[i] = (char)c;
                }
                else
                {
                    // Other.
                    arr[i] = letter;
                }
            }
            return new string(arr);
        }

        private void cbUseSavedCredsOnDrop_CheckedChanged(object sender, EventArgs e)
        {
            AppSettings.UseSavedCredentialsOnDrop = cbUseSavedCredsOnDrop.Checked;
            SaveSettings();
        }

        /// <summary>
        /// components.Dispose also disposes the two context menu strips; base.Dispose then tears
        /// down the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                trayIcon.Dispose(); // Mono's NotifyIcon(IContainer) does not join the container
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires every handler. gbOptions starts hidden until
        /// cbOptions is checked, and tbSaveFilesTo is read-only, so the folder changes only through
        /// the browse button. AllowDrop enables the drag handlers, and KeyPreview routes key events
        /// to the form first.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Elifteg));
            this.tbManualAdd = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbSaveFilesTo = new System.Windows.Forms.TextBox();
            this.bBrowseSaveLocation = new System.Windows.Forms.Button();
            this.bStartQueue = new System.Windows.Forms.Button();
            this.cbDownloadInOrder = new System.Windows.Forms.CheckBox();
            this.cbDownloadImmediately = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bQueue = new SplitButton();
            this.mnuExtendedQueueOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.provideCredentialsQueueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bClearList = new System.Windows.Forms.Button();
            this.bRemoveCompleted = new System.Windows.Forms.Button();
            this.cbOptions = new System.Windows.Forms.CheckBox();
            this.downloadList1 = new DownloadList();
            this.bDownload = new SplitButton();
            this.mnuExtendedDownloadOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.provideCredentialsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gbOptions = new System.Windows.Forms.GroupBox();
            this.cbRequestCredsOnDrop = new System.Windows.Forms.CheckBox();
            this.cbAlert = new System.Windows.Forms.CheckBox();
            this.cbPin = new System.Windows.Forms.CheckBox();
            this.trayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.rcMenu = new System.Windows.Forms.ContextMenu();
            this.mnuShow = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.cbUseSavedCredsOnDrop = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.mnuExtendedQueueOptions.SuspendLayout();
            this.mnuExtendedDownloadOptions.SuspendLayout();
            this.gbOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbManualAdd
            // 
            this.tbManualAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbManualAdd.Location = new System.Drawing.Point(10, 46);
            this.tbManualAdd.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.tbManualAdd.Name = "tbManualAdd";
            this.tbManualAdd.Size = new System.Drawing.Size(378, 31);
            this.tbManualAdd.TabIndex = 1;
            this.tbManualAdd.TextChanged += new System.EventHandler(this.tbManualAdd_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 11);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(159, 25);
            this.label1.TabIndex = 2;
            this.label1.Text = "Manually add URL:";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(10, 149);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(111, 25);
            this.label2.TabIndex = 3;
            this.label2.Text = "Save files to:";
            // 
            // tbSaveFilesTo
            // 
            this.tbSaveFilesTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSaveFilesTo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbSaveFilesTo.Location = new System.Drawing.Point(124, 146);
            this.tbSaveFilesTo.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.tbSaveFilesTo.Name = "tbSaveFilesTo";
            this.tbSaveFilesTo.ReadOnly = true;
            this.tbSaveFilesTo.Size = new System.Drawing.Size(470, 31);
            this.tbSaveFilesTo.TabIndex = 4;
            this.tbSaveFilesTo.Text = "C:\\Download";
            // 
            // bBrowseSaveLocation
            // 
            this.bBrowseSaveLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bBrowseSaveLocation.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bBrowseSaveLocation.Location = new System.Drawing.Point(602, 141);
            this.bBrowseSaveLocation.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.bBrowseSaveLocation.Name = "bBrowseSaveLocation";
            this.bBrowseSaveLocation.Size = new System.Drawing.Size(42, 39);
            this.bBrowseSaveLocation.TabIndex = 5;
            this.bBrowseSaveLocation.Text = "...";
            this.bBrowseSaveLocation.UseVisualStyleBackColor = true;
            this.bBrowseSaveLocation.Click += new System.EventHandler(this.bBrowseSaveLocation_Click);
            // 
            // bStartQueue
            // 
            this.bStartQueue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bStartQueue.Location = new System.Drawing.Point(436, 224);
            this.bStartQueue.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.bStartQueue.Name = "bStartQueue";
            this.bStartQueue.Size = new System.Drawing.Size(209, 35);
            this.bStartQueue.TabIndex = 8;
            this.bStartQueue.Text = "Start Queue Download";
            this.bStartQueue.UseVisualStyleBackColor = true;
            this.bStartQueue.Click += new System.EventHandler(this.bStartQueue_Click);
            // 
            // cbDownloadInOrder
            // 
            this.cbDownloadInOrder.AutoSize = true;
            this.cbDownloadInOrder.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbDownloadInOrder.Location = new System.Drawing.Point(13, 72);
            this.cbDownloadInOrder.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.cbDownloadInOrder.Name = "cbDownloadInOrder";
            this.cbDownloadInOrder.Size = new System.Drawing.Size(288, 29);
            this.cbDownloadInOrder.TabIndex = 9;
            this.cbDownloadInOrder.Text = "Download queued files in order";
            this.cbDownloadInOrder.UseVisualStyleBackColor = true;
            this.cbDownloadInOrder.CheckedChanged += new System.EventHandler(this.cbDownloadInOrder_CheckedChanged);
            // 
            // cbDownloadImmediately
            // 
            this.cbDownloadImmediately.AutoSize = true;
            this.cbDownloadImmediately.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbDownloadImmediately.Location = new System.Drawing.Point(13, 36);
            this.cbDownloadImmediately.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.cbDownloadImmediately.Name = "cbDownloadImmediately";
            this.cbDownloadImmediately.Size = new System.Drawing.Size(333, 29);
            this.cbDownloadImmediately.TabIndex = 11;
            this.cbDownloadImmediately.Text = "Download dropped files immediately";
            this.cbDownloadImmediately.UseVisualStyleBackColor = true;
            this.cbDownloadImmediately.CheckedChanged += new System.EventHandler(this.cbDownloadImmediately_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.bQueue);
            this.panel1.Controls.Add(this.bClearList);
            this.panel1.Controls.Add(this.bRemoveCompleted);
            this.panel1.Controls.Add(this.cbOptions);
            this.panel1.Controls.Add(this.bStartQueue);
            this.panel1.Controls.Add(this.downloadList1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.tbManualAdd);
            this.panel1.Controls.Add(this.bDownload);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(658, 273);
            this.panel1.TabIndex = 12;
            // 
            // bQueue
            // 
            this.bQueue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bQueue.Location = new System.Drawing.Point(529, 44);
            this.bQueue.Menu = this.mnuExtendedQueueOptions;
            this.bQueue.Name = "bQueue";
            this.bQueue.Size = new System.Drawing.Size(112, 35);
            this.bQueue.TabIndex = 16;
            this.bQueue.Text = "Queue";
            this.bQueue.UseVisualStyleBackColor = true;
            this.bQueue.Click += new System.EventHandler(this.bQueue_Click);
            // 
            // mnuExtendedQueueOptions
            // 
            this.mnuExtendedQueueOptions.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.mnuExtendedQueueOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.provideCredentialsQueueToolStripMenuItem});
            this.mnuExtendedQueueOptions.Name = "mnuExtendedQueueOptions";
            this.mnuExtendedQueueOptions.Size = new System.Drawing.Size(249, 36);
            // 
            // provideCredentialsQueueToolStripMenuItem
            // 
            this.provideCredentialsQueueToolStripMenuItem.Name = "provideCredentialsQueueToolStripMenuItem";
            this.provideCredentialsQueueToolStripMenuItem.Size = new System.Drawing.Size(248, 32);
            this.provideCredentialsQueueToolStripMenuItem.Text = "Provide Credentials...";
            this.provideCredentialsQueueToolStripMenuItem.Click += new System.EventHandler(this.provideCredentialsQueueToolStripMenuItem_Click);
            // 
            // bClearList
            // 
            this.bClearList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bClearList.Location = new System.Drawing.Point(216, 224);
            this.bClearList.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.bClearList.Name = "bClearList";
            this.bClearList.Size = new System.Drawing.Size(100, 35);
            this.bClearList.TabIndex = 14;
            this.bClearList.Text = "Clear List";
            this.bClearList.UseVisualStyleBackColor = true;
            this.bClearList.Click += new System.EventHandler(this.bClearList_Click);
            // 
            // bRemoveCompleted
            // 
            this.bRemoveCompleted.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bRemoveCompleted.Location = new System.Drawing.Point(327, 224);
            this.bRemoveCompleted.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.bRemoveCompleted.Name = "bRemoveCompleted";
            this.bRemoveCompleted.Size = new System.Drawing.Size(100, 35);
            this.bRemoveCompleted.TabIndex = 13;
            this.bRemoveCompleted.Text = "Clean Up";
            this.bRemoveCompleted.UseVisualStyleBackColor = true;
            this.bRemoveCompleted.Click += new System.EventHandler(this.bRemoveCompleted_Click);
            // 
            // cbOptions
            // 
            this.cbOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbOptions.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbOptions.AutoSize = true;
            this.cbOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbOptions.Location = new System.Drawing.Point(10, 224);
            this.cbOptions.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.cbOptions.Name = "cbOptions";
            this.cbOptions.Size = new System.Drawing.Size(86, 35);
            this.cbOptions.TabIndex = 12;
            this.cbOptions.Text = "Options";
            this.cbOptions.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbOptions.UseVisualStyleBackColor = true;
            this.cbOptions.CheckedChanged += new System.EventHandler(this.cbOptions_CheckedChanged);
            // 
            // downloadList1
            // 
            this.downloadList1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.downloadList1.AutoScroll = true;
            this.downloadList1.BackColor = System.Drawing.SystemColors.Window;
            this.downloadList1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.downloadList1.Location = new System.Drawing.Point(10, 89);
            this.downloadList1.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.downloadList1.Name = "downloadList1";
            this.downloadList1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.downloadList1.Size = new System.Drawing.Size(631, 123);
            this.downloadList1.TabIndex = 6;
            this.downloadList1.DownloadCompleteTrigger += new DownloadList.DLCompleteHandler(this.downloadList1_DownloadCompleteTrigger);
            // 
            // bDownload
            // 
            this.bDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bDownload.Location = new System.Drawing.Point(395, 44);
            this.bDownload.Menu = this.mnuExtendedDownloadOptions;
            this.bDownload.Name = "bDownload";
            this.bDownload.Size = new System.Drawing.Size(128, 35);
            this.bDownload.TabIndex = 15;
            this.bDownload.Text = "Download!";
            this.bDownload.UseVisualStyleBackColor = true;
            this.bDownload.Click += new System.EventHandler(this.bDownload_Click);
            // 
            // mnuExtendedDownloadOptions
            // 
            this.mnuExtendedDownloadOptions.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.mnuExtendedDownloadOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.provideCredentialsToolStripMenuItem});
            this.mnuExtendedDownloadOptions.Name = "mnuExtendedDownloadOptions";
            this.mnuExtendedDownloadOptions.Size = new System.Drawing.Size(249, 36);
            // 
            // provideCredentialsToolStripMenuItem
            // 
            this.provideCredentialsToolStripMenuItem.Name = "provideCredentialsToolStripMenuItem";
            this.provideCredentialsToolStripMenuItem.Size = new System.Drawing.Size(248, 32);
            this.provideCredentialsToolStripMenuItem.Text = "Provide Credentials...";
            this.provideCredentialsToolStripMenuItem.Click += new System.EventHandler(this.provideCredentialsToolStripMenuItem_Click);
            // 
            // gbOptions
            // 
            this.gbOptions.Controls.Add(this.cbUseSavedCredsOnDrop);
            this.gbOptions.Controls.Add(this.cbRequestCredsOnDrop);
            this.gbOptions.Controls.Add(this.cbAlert);
            this.gbOptions.Controls.Add(this.cbPin);
            this.gbOptions.Controls.Add(this.cbDownloadImmediately);
            this.gbOptions.Controls.Add(this.cbDownloadInOrder);
            this.gbOptions.Controls.Add(this.label2);
            this.gbOptions.Controls.Add(this.tbSaveFilesTo);
            this.gbOptions.Controls.Add(this.bBrowseSaveLocation);
            this.gbOptions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gbOptions.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbOptions.Location = new System.Drawing.Point(0, 273);
            this.gbOptions.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.gbOptions.Name = "gbOptions";
            this.gbOptions.Padding = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.gbOptions.Size = new System.Drawing.Size(658, 186);
            this.gbOptions.TabIndex = 13;
            this.gbOptions.TabStop = false;
            this.gbOptions.Text = "Options";
            this.gbOptions.Visible = false;
            // 
            // cbRequestCredsOnDrop
            // 
            this.cbRequestCredsOnDrop.AutoSize = true;
            this.cbRequestCredsOnDrop.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbRequestCredsOnDrop.Location = new System.Drawing.Point(13, 108);
            this.cbRequestCredsOnDrop.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.cbRequestCredsOnDrop.Name = "cbRequestCredsOnDrop";
            this.cbRequestCredsOnDrop.Size = new System.Drawing.Size(260, 29);
            this.cbRequestCredsOnDrop.TabIndex = 14;
            this.cbRequestCredsOnDrop.Text = "Request credentials on drop";
            this.cbRequestCredsOnDrop.UseVisualStyleBackColor = true;
            this.cbRequestCredsOnDrop.CheckedChanged += new System.EventHandler(this.cbRequestCredsOnDrop_CheckedChanged);
            // 
            // cbAlert
            // 
            this.cbAlert.AutoSize = true;
            this.cbAlert.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAlert.Location = new System.Drawing.Point(347, 72);
            this.cbAlert.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.cbAlert.Name = "cbAlert";
            this.cbAlert.Size = new System.Drawing.Size(201, 29);
            this.cbAlert.TabIndex = 13;
            this.cbAlert.Text = "Alert when complete";
            this.cbAlert.UseVisualStyleBackColor = true;
            this.cbAlert.CheckedChanged += new System.EventHandler(this.cbAlert_CheckedChanged);
            // 
            // cbPin
            // 
            this.cbPin.AutoSize = true;
            this.cbPin.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbPin.Location = new System.Drawing.Point(347, 36);
            this.cbPin.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.cbPin.Name = "cbPin";
            this.cbPin.Size = new System.Drawing.Size(203, 29);
            this.cbPin.TabIndex = 12;
            this.cbPin.Text = "Keep window on top";
            this.cbPin.UseVisualStyleBackColor = true;
            this.cbPin.CheckedChanged += new System.EventHandler(this.cbPin_CheckedChanged);
            // 
            // trayIcon
            // 
            this.trayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("trayIcon.Icon")));
            this.trayIcon.Text = "Elifteg Download Manager";
            this.trayIcon.Visible = true;
            this.trayIcon.BalloonTipClicked += new System.EventHandler(this.trayIcon_BalloonTipClicked);
            this.trayIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.trayIcon_MouseDoubleClick);
            // 
            // rcMenu
            // 
            this.rcMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuShow,
            this.menuItem3,
            this.mnuAbout,
            this.mnuExit});
            // 
            // mnuShow
            // 
            this.mnuShow.Index = 0;
            this.mnuShow.Text = "Show Elifteg";
            this.mnuShow.Click += new System.EventHandler(this.mnuShow_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 1;
            this.menuItem3.Text = "-";
            // 
            // mnuAbout
            // 
            this.mnuAbout.Index = 2;
            this.mnuAbout.Text = "About Elifteg";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // mnuExit
            // 
            this.mnuExit.Index = 3;
            this.mnuExit.Text = "Exit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // cbUseSavedCredsOnDrop
            // 
            this.cbUseSavedCredsOnDrop.AutoSize = true;
            this.cbUseSavedCredsOnDrop.Enabled = false;
            this.cbUseSavedCredsOnDrop.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbUseSavedCredsOnDrop.Location = new System.Drawing.Point(347, 105);
            this.cbUseSavedCredsOnDrop.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.cbUseSavedCredsOnDrop.Name = "cbUseSavedCredsOnDrop";
            this.cbUseSavedCredsOnDrop.Size = new System.Drawing.Size(277, 29);
            this.cbUseSavedCredsOnDrop.TabIndex = 15;
            this.cbUseSavedCredsOnDrop.Text = "Use saved credentials on drop";
            this.cbUseSavedCredsOnDrop.UseVisualStyleBackColor = true;
            this.cbUseSavedCredsOnDrop.CheckedChanged += new System.EventHandler(this.cbUseSavedCredsOnDrop_CheckedChanged);
            // 
            // Elifteg
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(658, 459);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.gbOptions);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.MinimumSize = new System.Drawing.Size(652, 477);
            this.Name = "Elifteg";
            this.Text = "Elifteg Download Manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Elifteg_FormClosing);
            this.Load += new System.EventHandler(this.Elifteg_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Elifteg_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Elifteg_DragEnter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Elifteg_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Elifteg_KeyUp);
            this.Resize += new System.EventHandler(this.Elifteg_Resize);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.mnuExtendedQueueOptions.ResumeLayout(false);
            this.mnuExtendedDownloadOptions.ResumeLayout(false);
            this.gbOptions.ResumeLayout(false);
            this.gbOptions.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
