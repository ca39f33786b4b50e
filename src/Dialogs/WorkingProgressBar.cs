using System.Windows.Forms;
using DORLELIO.CT.WELRADOR.Controls;

namespace DORLELIO.CT.WELRADOR.Dialogs
{
	/// <summary>
	/// The progress window the loaders show: one step a file or series.
	/// </summary>
	public class WorkingProgressBar : Form
	{
		private SolidProgressBar progressBar = new SolidProgressBar();

		public WorkingProgressBar()
		{
			this.Text = "Working...";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new System.Drawing.Size(400, 40);
			progressBar.Dock = DockStyle.Fill;
			this.Controls.Add(progressBar);
		}

		public int Steps
		{
			get { return progressBar.Maximum; }
			set { progressBar.Maximum = value; }
		}

		public void Increment()
		{
			progressBar.Increment();
		}
	}
}
