/*
 * A user control that shows one download: its target path, URL or status text, a progress bar, a
 * file icon, a Cancel/Remove button and a right-click menu. DownloadFile first makes a blocking
 * request to learn the content length, then starts an asynchronous WebClient download. The
 * progress and completion handlers of that download update the bar, the labels and IsDone. The
 * button text also serves as state: "Cancel" while a transfer runs, "Remove" otherwise. Clicks,
 * remove and clean-up requests and successful completion are raised as events for the hosting
 * list.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;

namespace DownloadManager
{
    public class DownloadProgress : UserControl
    {
        /// <summary>
        /// dlurl, localpath and filename back the properties. The completion handler combines
        /// localpath and filename to find the saved file.
        /// </summary>
        private string dlurl;
        private string localpath;
        private string filename;
        private bool isdone;
        /// <summary>
        /// Content length from the size request; it is the divisor for progress percentages.
        /// </summary>
        private long filesize;
        private WebClient wc;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label l_url;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label l_local;
        private System.Windows.Forms.ToolTip tt;
        private System.Windows.Forms.Button b_Cancel;
        private System.Windows.Forms.ContextMenu rcMenu;
        private System.Windows.Forms.MenuItem miRemove;
        private System.Windows.Forms.MenuItem miOpen;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem miOpenFolder;
        private System.Windows.Forms.MenuItem miCleanUp;
        private System.Windows.Forms.PictureBox pbIcon;
        private System.Windows.Forms.MenuItem miCopyURL;

        public DownloadProgress()
        {
            InitializeComponent();
            // Attaches the right-click menu to the layout panel, which fills the control.
            this.tableLayoutPanel1.ContextMenu = this.rcMenu;
        }

        public string DownloadURL
        {
            get
            {
                return dlurl;
            }
            set
            {
                dlurl = value;
                this.l_url.Text = value;
            }
        }

        public string LocalPath
        {
            get
            {
                return localpath;
            }
            set
            {
                localpath = value;
                this.l_local.Text = value;
            }
        }

        public string Filename
        {
            get
            {
                return filename;
            }
            set
            {
                filename = value;
                // Path.Combine needs localpath already set, so LocalPath must be assigned before
                // Filename.
                this.l_local.Text = Path.Combine(localpath, value);
            }
        }

        public string Username { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Set false when a transfer starts and true on completion, cancellation or a start-up
        /// error. The list reads it to clear finished rows and to wait in DownloadAll.
        /// </summary>
        public bool IsDone
        {
            get
            {
                return isdone;
            }
            set
            {
                isdone = value;
                
            }
        }

        public void DownloadFile()
        {
            this.DownloadFile(dlurl, localpath);
        }

        public void DownloadFile(string url, string localpath)
        {
            try
            {
                this.IsDone = false;
                this.progressBar1.Visible = true;
                this.b_Cancel.Text = "Cancel";

                this.l_url.Text = url;
                // Building the Uri first sends a malformed URL straight to the catch block.
                Uri uri = new Uri(url);

                if (!Directory.Exists(localpath))
                {
                    Directory.CreateDirectory(localpath);
                }

                // The saved file name is the URL text after the last '/', the same rule the list
                // uses for Filename.
                String filepath = Path.Combine(localpath, url.Substring(url.LastIndexOf("/") + 1));
                this.l_local.Text = filepath;

                wc = new WebClient();
                // Basic credentials are "user:pass" in ASCII, Base64-encoded. Both requests send
                // them in an Authorization header when both values pass the check below; otherwise
                // both use the process's default credentials.
                string credentials = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(string.Format("{0}:{1}", Username, Password)));
                string ua = string.Format("Ixsalix Download Manager {0}", Application.ProductVersion);
                wc.Headers[HttpRequestHeader.UserAgent] = ua;
                
                if (Username != string.Empty && Password != string.Empty)
                {
                    wc.Headers[HttpRequestHeader.Authorization] = string.Format("Basic {0}", credentials);
                }
                else
                {
                    wc.Credentials = CredentialCache.DefaultCredentials;
                }

                wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(wc_DownloadProgressChanged);
                wc.DownloadFileCompleted += new AsyncCompletedEventHandler(wc_DownloadFileCompleted);
                // This separate request reads only ContentLength, which must be known before
                // progress events arrive, and its response is closed right away. The call blocks
                // the UI thread until the server answers.
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(uri);
                req.UserAgent = ua;

                if (Username != string.Empty && Password != string.Empty)
                {
                    req.Headers[HttpRequestHeader.Authorization] = string.Format("Basic {0}", credentials);
                }
                else
                {
                    req.Credentials = CredentialCache.DefaultCredentials;
                }
                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
                filesize = resp.ContentLength;
                resp.Close();
                // The menu item's text matches the button, so the menu also cancels.
                this.miRemove.Text = "Cancel";
                
                // Returns at once; the progress and completion handlers run later.
                wc.DownloadFileAsync(uri, filepath);
                wc.Dispose();
            }
            catch (Exception ex)
            {
                // Marks the row done so a waiting DownloadAll moves on, shows the message, and
                // raises RemoveClickedEvent so the host drops the row.
                this.IsDone = true;
                MessageBox.Show(ex.Message, ex.Message.Substring(0, 10) + "...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (this.RemoveClickedEvent != null)
                {
                    this.RemoveClickedEvent(this);
                }
            }
        }

        private void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Runs for success, cancellation and error alike. All three set IsDone and switch both
            // controls to Remove.
            this.IsDone = true;
            this.b_Cancel.Text = "Remove";
            this.miRemove.Text = "Remove";

            if (e.Cancelled)
            {
                // Deletes the partial file found from the localpath and filename fields, not from
                // the DownloadFile arguments.
                File.Delete(Path.Combine(this.localpath, this.filename));
                this.l_url.Text = "Cancelled!";
                return;
            }

            if (e.Error != null)
            {
                this.l_url.Text = e.Error.Message;
                return;
            }
            
            // Reached only on success, because the cancel and error paths return first. It shows
            // the icon Windows associates with the saved file, enables Open File and tells the
            // host.
            this.pbIcon.BackgroundImage = System.Drawing.Icon.ExtractAssociatedIcon(Path.Combine(this.localpath, this.filename)).ToBitmap();
            this.l_url.Text = "Complete!";

            this.miOpen.Enabled = true;
            
            if (this.DownloadCompleted != null)
                this.DownloadCompleted(this);

        }

        private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            try
            {
                // Example: 512 of 2048 bytes gives 25. If the bar rejects a value, for instance a
                // negative one when ContentLength was -1 for an unknown size, the empty catch
                // ignores it.
                int percentage = (int)Math.Round((double)e.BytesReceived / filesize * 100, 0);
                this.progressBar1.Value = percentage;
            }
            catch (Exception)
            {
            }
        }

        public delegate void DownloadCompleteHandler(object sender);
        public event DownloadCompleteHandler DownloadCompleted;
        public delegate void ControlClickedHandler(object sender);
        public event ControlClickedHandler ControlClickedEvent;
        /// <summary>
        /// Wired to Click on the control, its layout panel, both labels and the progress bar. It
        /// passes this instead of the inner sender, so the list can cast it to DownloadProgress.
        /// </summary>
        private void ControlClicked(object sender, EventArgs e)
        {
            if(this.ControlClickedEvent != null)
                this.ControlClickedEvent(this);
        }
        public delegate void RemoveClickedHandler(object sender);
        public event RemoveClickedHandler RemoveClickedEvent;

        private void b_Cancel_Click(object sender, EventArgs e)
        {
            // "Cancel" asks the WebClient to stop, which later reaches the completion handler with
            // Cancelled set. "Remove" asks the host to take the row out.
            switch(this.b_Cancel.Text)
            {
                case "Cancel":
                    if(wc != null)
                        wc.CancelAsync();
                    break;
                case "Remove":
                    if (this.RemoveClickedEvent != null)
                        this.RemoveClickedEvent(this);
                    break;
            }
        }
        public delegate void ClearCompleteHandler(object sender);
        public event ClearCompleteHandler ClearCompleted;

        private void miRemove_Click(object sender, EventArgs e)
        {
            // Routes through the button handler so the menu follows the same text-driven
            // behaviour.
            this.b_Cancel_Click(this.b_Cancel, e);
        }

        private void miOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the path shown in l_local with its associated program; any failure is
                // ignored.
                System.Diagnostics.Process.Start(this.l_local.Text);
            }
            catch (Exception)
            {
            }
        }

        private void miOpenFolder_Click(object sender, EventArgs e)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                // Explorer's /select, switch opens the folder with the file selected.
                startInfo.Arguments = "/select," + this.l_local.Text;
                startInfo.FileName = "explorer.exe";
                Process.Start(startInfo);
            }
            catch (Exception)
            {
            }
        }

        private void miCleanUp_Click(object sender, EventArgs e)
        {
            // Asks the host list to clear every finished row, not just this one.
            if(this.ClearCompleted != null)
                this.ClearCompleted(this);
        }

        private void miCopyURL_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(this.DownloadURL);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.l_url = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.b_Cancel = new System.Windows.Forms.Button();
            this.l_local = new System.Windows.Forms.Label();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.tt = new System.Windows.Forms.ToolTip(this.components);
            this.rcMenu = new System.Windows.Forms.ContextMenu();
            this.miRemove = new System.Windows.Forms.MenuItem();
            this.miCleanUp = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.miOpenFolder = new System.Windows.Forms.MenuItem();
            this.miOpen = new System.Windows.Forms.MenuItem();
            this.miCopyURL = new System.Windows.Forms.MenuItem();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.progressBar1, 3);
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar1.Location = new System.Drawing.Point(4, 73);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(460, 11);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 0;
            this.progressBar1.Visible = false;
            this.progressBar1.Click += new System.EventHandler(this.ControlClicked);
            // 
            // l_url
            // 
            this.l_url.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.l_url, 3);
            this.l_url.Location = new System.Drawing.Point(58, 29);
            this.l_url.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.l_url.Name = "l_url";
            this.l_url.Size = new System.Drawing.Size(49, 20);
            this.l_url.TabIndex = 1;
            this.l_url.Text = "http://";
            this.l_url.Click += new System.EventHandler(this.ControlClicked);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.Controls.Add(this.progressBar1, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.b_Cancel, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.l_local, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.l_url, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.pbIcon, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(468, 89);
            this.tableLayoutPanel1.TabIndex = 2;
            this.tableLayoutPanel1.Click += new System.EventHandler(this.ControlClicked);
            // 
            // b_Cancel
            // 
            this.b_Cancel.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.b_Cancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.b_Cancel.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b_Cancel.Location = new System.Drawing.Point(385, 4);
            this.b_Cancel.Margin = new System.Windows.Forms.Padding(1);
            this.b_Cancel.Name = "b_Cancel";
            this.b_Cancel.Size = new System.Drawing.Size(82, 24);
            this.b_Cancel.TabIndex = 3;
            this.b_Cancel.Text = "Remove";
            this.b_Cancel.UseVisualStyleBackColor = false;
            this.b_Cancel.Click += new System.EventHandler(this.b_Cancel_Click);
            // 
            // l_local
            // 
            this.l_local.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.l_local, 2);
            this.l_local.Location = new System.Drawing.Point(58, 3);
            this.l_local.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.l_local.Name = "l_local";
            this.l_local.Size = new System.Drawing.Size(28, 20);
            this.l_local.TabIndex = 2;
            this.l_local.Text = "C:\\";
            this.l_local.Click += new System.EventHandler(this.ControlClicked);
            // 
            // pbIcon
            // 
            this.pbIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbIcon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbIcon.Location = new System.Drawing.Point(3, 6);
            this.pbIcon.Name = "pbIcon";
            this.tableLayoutPanel1.SetRowSpan(this.pbIcon, 2);
            this.pbIcon.Size = new System.Drawing.Size(48, 46);
            this.pbIcon.TabIndex = 4;
            this.pbIcon.TabStop = false;
            // 
            // rcMenu
            // 
            this.rcMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miRemove,
            this.miCleanUp,
            this.menuItem2,
            this.miOpenFolder,
            this.miOpen,
            this.miCopyURL});
            // 
            // miRemove
            // 
            this.miRemove.Index = 0;
            this.miRemove.Text = "Remove";
            this.miRemove.Click += new System.EventHandler(this.miRemove_Click);
            // 
            // miCleanUp
            // 
            this.miCleanUp.Index = 1;
            this.miCleanUp.Text = "Clean Up";
            this.miCleanUp.Click += new System.EventHandler(this.miCleanUp_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 2;
            this.menuItem2.Text = "-";
            // 
            // miOpenFolder
            // 
            this.miOpenFolder.Index = 3;
            this.miOpenFolder.Text = "Open Download Folder";
            this.miOpenFolder.Click += new System.EventHandler(this.miOpenFolder_Click);
            // 
            // miOpen
            // 
            this.miOpen.Enabled = false;
            this.miOpen.Index = 4;
            this.miOpen.Text = "Open File";
            this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
            // 
            // miCopyURL
            // 
            this.miCopyURL.Index = 5;
            this.miCopyURL.Text = "Copy Download URL";
            this.miCopyURL.Click += new System.EventHandler(this.miCopyURL_Click);
            // 
            // DownloadProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightGray;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "DownloadProgress";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(474, 95);
            this.Click += new System.EventHandler(this.ControlClicked);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
