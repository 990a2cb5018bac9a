/*
 * Hosts a scrollable stack of DownloadProgress rows, each with a thin divider, docked to the top,
 * and relays their events. A click on a row highlights it alone. Remove and clean-up requests take
 * rows out of Controls. A row's successful finish is raised again as DownloadCompleteTrigger with
 * its URL, folder and file name. A left-button drag over the panel draws a translucent rectangle
 * and highlights every row it touches. DownloadAll starts each row not yet done and can pump
 * messages until each one finishes.
 */
namespace DownloadManager
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class DownloadList : Panel
    {
        /// <summary>
        /// x and y hold the current drag point, and xx and yy hold the point where the button went
        /// down. All four are zero when no drag is in progress, and Paint then draws nothing.
        /// </summary>
        private int x;
        private int xx;
        private int y;
        private int yy;
        /// <summary>
        /// Outline pen for the selection rectangle, reused by every paint.
        /// </summary>
        private Pen border;
        private IContainer components;

        public DownloadList()
        {
            this.InitializeComponent();
            // Double buffering stops flicker when the rectangle is redrawn on each mouse move.
            this.DoubleBuffered = true;
            this.border = new Pen(SystemColors.Highlight, 1.5f);
        }

        public void AddDownload(string url, string localpath, string username, string password)
        {
            // This overload always starts the transfer at once.
            this.AddDownload(url, localpath, true, username, password);
        }

        public void AddDownload(string url, string localpath, bool startInstantly, string username, string password)
        {

            // A 2-pixel blank label docked above each row to act as a separator.
            var divider = new Label();
            divider.Text = "";
            divider.Height = 2;
            divider.Dock = DockStyle.Top;

            DownloadProgress dp = new DownloadProgress();
            dp.LocalPath = localpath;
            dp.DownloadURL = url;
            dp.Username = username;
            dp.Password = password;
            dp.Filename = url.Substring(url.LastIndexOf("/") + 1);
            dp.Dock = DockStyle.Top;
            dp.ControlClickedEvent += new DownloadProgress.ControlClickedHandler(this.dp_ControlClickedEvent);
            dp.RemoveClickedEvent += new DownloadProgress.RemoveClickedHandler(this.dp_RemoveClickedEvent);
            dp.ClearCompleted += new DownloadProgress.ClearCompleteHandler(this.dp_ClearCompleted);
            dp.DownloadCompleted += dp_DownloadCompleted;
            this.Controls.Add(divider);
            this.Controls.Add(dp);

            // Docking lays out controls from the back of the z-order first. Sending the row and
            // then its divider to the back places the divider, then the new row, at the top above
            // earlier rows.
            dp.SendToBack();
            divider.SendToBack();

            if (startInstantly)
            {
                dp.DownloadFile(url, localpath);
            }

        }

        public event DLCompleteHandler DownloadCompleteTrigger;
        public delegate void DLCompleteHandler(string downloadURL, string localPath, string fileName);
        /// <summary>
        /// Forwards a row's completion using the URL, folder and file name stored on the row;
        /// sender is the row that raised DownloadCompleted.
        /// </summary>
        void dp_DownloadCompleted(object sender)
        {
            DownloadProgress prog = sender as DownloadProgress;
            if (DownloadCompleteTrigger != null)
            {
                DownloadCompleteTrigger(prog.DownloadURL, prog.LocalPath, prog.Filename);
            }
        }

        public void ClearCompleted()
        {
            // Reuses the handler that rows call from their Clean Up menu; its sender argument is
            // not read.
            this.dp_ClearCompleted(this);
        }

        public void ClearAll()
        {
            // Clears every child, so the divider labels go too.
            this.Controls.Clear();
        }

        private void dp_ClearCompleted(object sender)
        {
            // Removes each row whose IsDone is set. Rows that failed or were cancelled also have
            // IsDone set and are removed. Divider labels stay.
            foreach (Control c in this.Controls)
            {
                if (c is DownloadProgress)
                {
                    DownloadProgress dp = c as DownloadProgress;
                    if (dp.IsDone)
                    {
                        this.Controls.Remove(dp);
                    }
                }
            }
        }

        private void dp_RemoveClickedEvent(object sender)
        {
            // Removes only the row; its divider label stays in the panel.
            this.Controls.Remove(sender as Control);
        }

        private void DeHighlightProgressObject(DownloadProgress dp)
        {
            dp.BackColor = SystemColors.Control;
        }

        private void HighlightProgressObject(DownloadProgress dp)
        {
            dp.BackColor = SystemColors.Highlight;
        }

        /// <summary>
        /// Clears the highlight from every row and then highlights the clicked one, so only one row
        /// stays selected.
        /// </summary>
        private void dp_ControlClickedEvent(object sender)
        {
            foreach (Control c in this.Controls)
            {
                if (c is DownloadProgress)
                {
                    DownloadProgress dp = c as DownloadProgress;
                    DeHighlightProgressObject(dp);
                }
            }

            HighlightProgressObject(sender as DownloadProgress);
        }

        public void DownloadAll()
        {
            this.DownloadAll(false);
        }

        /// <summary>
        /// Download all "downloads" that reside in the list
        /// </summary>
        /// <param name="inOrder">Whether it will block until all downloads are complete</param>
        public void DownloadAll(bool inOrder)
        {
            foreach (Control c in this.Controls)
            {
                if (c is DownloadProgress)
                {
                    DownloadProgress dp = c as DownloadProgress;
                    if (!dp.IsDone)
                    {
                        // Uses the URL and folder already stored on the row.
                        dp.DownloadFile();

                        if (inOrder)
                        {
                            // IsDone turns true in the row's completion handler or its error path.
                            // Application.DoEvents lets those events and the UI run while this
                            // loop waits.
                            while (!dp.IsDone)
                            {
                                Application.DoEvents(); //Block until finished downloading
                            }
                        }
                    }
                }
            }
        }

        private void DownloadList_MouseDown(object sender, MouseEventArgs e)
        {
            // Records the drag anchor.
            this.xx = e.X;
            this.yy = e.Y;
        }

        private void DownloadList_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a left-button drag moves the current point. Invalidate triggers Paint, which
            // draws the rectangle and updates the highlights.
            if (e.Button == MouseButtons.Left)
            {
                this.x = e.X;
                this.y = e.Y;
                this.Invalidate();
            }
        }

        private void DownloadList_MouseUp(object sender, MouseEventArgs e)
        {
            // Zeroing all four points makes the next Paint draw nothing. Highlights set during the
            // drag remain.
            this.x = 0;
            this.y = 0;
            this.xx = 0;
            this.yy = 0;
            this.Invalidate();
        }

        private void DownloadList_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(this.BackColor);
            // Highlight colour at alpha 0x40 (64 of 255) gives a translucent fill.
            SolidBrush b = new SolidBrush(Color.FromArgb(0x40, SystemColors.Highlight));

            // The branches take the smaller coordinate on each axis as the top-left corner and the
            // difference as the size. Example: anchor (10,40) and current (50,20) give x>xx but
            // y<yy, so the rectangle starts at (10,20) and is 40 by 20.
            if (this.x > this.xx)
            {
                if (this.y > this.yy)
                {
                    g.FillRectangle(b, this.xx, this.yy, this.x - this.xx, this.y - this.yy);
                    g.DrawRectangle(this.border, this.xx, this.yy, this.x - this.xx, this.y - this.yy);
                    this.CheckIntersect(this.xx, this.yy, this.x - this.xx, this.y - this.yy);
                }
                else
                {
                    g.FillRectangle(b, this.xx, this.y, this.x - this.xx, this.yy - this.y);
                    g.DrawRectangle(this.border, this.xx, this.y, this.x - this.xx, this.yy - this.y);
                    this.CheckIntersect(this.xx, this.y, this.x - this.xx, this.yy - this.y);
                }
            }
            else if (this.y > this.yy)
            {
                g.FillRectangle(b, this.x, this.yy, this.xx - this.x, this.y - this.yy);
                g.DrawRectangle(this.border, this.x, this.yy, this.xx - this.x, this.y - this.yy);
                this.CheckIntersect(this.x, this.yy, this.xx - this.x, this.y - this.yy);
            }
            else if (this.x != 0 || this.y != 0)
            {
                g.FillRectangle(b, this.x, this.y, this.xx - this.x, this.yy - this.y);
                g.DrawRectangle(this.border, this.x, this.y, this.xx - this.x, this.yy - this.y);
                this.CheckIntersect(this.x, this.y, this.xx - this.x, this.yy - this.y);
            }
        }

        public void HighlightAll()
        {
            foreach (Control control in this.Controls)
            {
                if (control is DownloadProgress)
                {
                    this.HighlightProgressObject(control as DownloadProgress);
                }
            }
        }

        /// <summary>
        /// Compares the selection with each row's bounds in panel coordinates. Overlapping rows are
        /// highlighted and all others cleared, so shrinking the drag removes highlights.
        /// </summary>
        private void CheckIntersect(int left, int top, int width, int height)
        {
            foreach (Control c in this.Controls)
            {
                if (c is DownloadProgress)
                {
                    DownloadProgress control = c as DownloadProgress;
                    Rectangle l = new Rectangle(left, top, width, height);
                    Rectangle r = new Rectangle(control.Left, control.Top, control.Width, control.Height);
                    if (l.IntersectsWith(r))
                    {
                        this.HighlightProgressObject(control);
                    }
                    else
                    {
                        this.DeHighlightProgressObject(control);
                    }
                }
            }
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
            this.SuspendLayout();
            this.AutoScroll = true;
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DownloadList_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DownloadList_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DownloadList_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DownloadList_MouseUp);
            this.ResumeLayout(false);

        }
    }
}
