using System.Drawing;
using System.Windows.Forms;

namespace Syrerio.Genesys.Windows.Common.Forms
{
    /// <summary>
    /// A small window that shows how far a long job has come, in a given number of steps, with a stop button when the
    /// job can be stopped: the job advances it with PerformStep and reads IsStop between its steps.
    /// </summary>
    public class ProgressMeter : Form
    {
        private readonly ProgressBar m_progressBar;

        public ProgressMeter(bool canStop, int steps) : this(canStop, steps, 1)
        {
        }

        public ProgressMeter(bool canStop, int steps, int step)
        {
            Text = ProductInfo.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(320, 80);
            m_progressBar = new ProgressBar { Location = new Point(12, 12), Size = new Size(296, 23), Maximum = steps, Step = step };
            Controls.Add(m_progressBar);
            var stopButton = new Button { Text = "Stop", Location = new Point(233, 45), Size = new Size(75, 23), Enabled = canStop };
            stopButton.Click += (sender, e) => { IsStop = true; stopButton.Enabled = false; };
            Controls.Add(stopButton);
        }

        /// <summary>Whether the user asked the job to stop.</summary>
        public bool IsStop { get; private set; }

        public void PerformStep()
        {
            m_progressBar.PerformStep();
        }
    }
}
