/*
 * Runs a dialog that a caller opens for a TaskMonitored, and that stays open until the task itself
 * reports completion. A 100 ms timer on the UI thread reads the task's status, position and flags.
 * When the task ends, the timer stops and DialogResult becomes OK, which closes the dialog if it
 * was opened with ShowDialog. Both the Cancel button and any attempt to close early only ask the
 * task to cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GalroRo.Interior.Threading.Managment;

namespace GalroRo.Products.TabularTextEditor
{
    /// <summary>
    /// Shows the progress of a background task until it has ended, and lets the user cancel it.
    /// The task is read on a timer, so the worker thread never touches this window.
    /// </summary>
    public class Form_Progress : Form
    {
        #region Variables
        /// <summary>
        /// Shared with the worker; this form only reads it and calls Cancel.
        /// </summary>
        private TaskMonitored _tmTask;
        private Label lblStatus;
        private ProgressBar pbProgress;
        private Button btnCancel;
        private Timer tmrPoll;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructors
        public Form_Progress(string strCaption, TaskMonitored tmTask)
        {
            this._tmTask = tmTask;
            this.InitializeComponent();
            this.Text = strCaption;
        }
        #endregion

        #region Overrides
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Methods
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblStatus = new Label();
            this.pbProgress = new ProgressBar();
            this.btnCancel = new Button();
            this.tmrPoll = new Timer(this.components);
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.Location = new Point(12, 12);
            this.lblStatus.Size = new Size(336, 18);
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new Point(12, 36);
            this.pbProgress.Size = new Size(336, 18);
            this.pbProgress.Style = ProgressBarStyle.Marquee;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(273, 64);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // tmrPoll
            // 
            this.tmrPoll.Enabled = true;
            this.tmrPoll.Interval = 100;
            this.tmrPoll.Tick += new EventHandler(this.tmrPoll_Tick);
            // 
            // Form_Progress
            // 
            this.ClientSize = new Size(360, 100);
            this.ControlBox = false;
            this.Controls.AddRange(new Control[] { this.lblStatus, this.pbProgress, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "Form_Progress";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosing += new FormClosingEventHandler(this.Form_Progress_FormClosing);
            this.ResumeLayout(false);
        }
        #endregion

        #region Events
        /// <summary>
        /// Closes once the task has ended; until then shows its status, and its position when it
        /// reports one.
        /// </summary>
        private void tmrPoll_Tick(object sender, EventArgs e)
        {
            // Setting DialogResult starts the close, and FormClosing lets it through because
            // IsCompleted is already true.
            if (this._tmTask.IsCompleted)
            {
                this.tmrPoll.Enabled = false;
                this.DialogResult = DialogResult.OK;
                return;
            }
            // After a cancel request, the "Cancelling..." text from btnCancel_Click stays instead
            // of being replaced by the task's status.
            if (!this._tmTask.IsCancelled)
            {
                this.lblStatus.Text = this._tmTask.Status;
            }
            int iTotal = this._tmTask.Total;
            // While Total is 0 or less, the bar keeps its marquee; the first positive Total
            // switches it to blocks.
            if (iTotal > 0)
            {
                this.pbProgress.Style = ProgressBarStyle.Blocks;
                this.pbProgress.Maximum = iTotal;
                // Maximum is set before Value; Current is clamped, e.g. Total 50 and Current 57
                // gives 50, and Current -1 gives 0.
                this.pbProgress.Value = Math.Max(0, Math.Min(this._tmTask.Current, iTotal));
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this._tmTask.Cancel();
            // The button asks only once; it stays disabled because a cancelled task still has to
            // finish before the dialog closes.
            this.btnCancel.Enabled = false;
            this.lblStatus.Text = "Cancelling...";
        }

        /// <summary>
        /// The window stays until the task has ended; closing it early cancels the task.
        /// </summary>
        private void Form_Progress_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!this._tmTask.IsCompleted)
            {
                this._tmTask.Cancel();
                // The dialog stays open, and a later timer tick closes it once the task has wound
                // down.
                e.Cancel = true;
            }
        }
        #endregion
    }
}
