using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace calravia.TiLocalDisplay.Generic
{
    /// <summary>
    /// Small modal window that runs a job on a BackgroundWorker with its message and closes when
    /// the job ends; an error of the job is kept in Error for the caller.
    /// </summary>
    public class BackgroundForm : Form
    {
        private readonly GenericUtility.Deleg _dlg;
        private readonly object[] _args;
        private readonly BackgroundWorker _worker = new BackgroundWorker();
        private Exception _error;

        public BackgroundForm(GenericUtility.Deleg dlg, string message, object[] args)
        {
            _dlg = dlg;
            _args = args;

            Label labelMessage = new Label();
            labelMessage.Text = message;
            labelMessage.Dock = DockStyle.Fill;
            labelMessage.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(labelMessage);
            ClientSize = new Size(320, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Text = GenericUtility.RM.GetString("wait");

            _worker.WorkerReportsProgress = true;
            _worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }

        /// <summary>
        /// The job's error, null when it ended well.
        /// </summary>
        public Exception Error
        {
            get { return _error; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            _worker.RunWorkerAsync();
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            _dlg(_args, _worker, e);
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _error = e.Error;
            Close();
        }
    }
}
