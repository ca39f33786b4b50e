using System.Windows.Forms;

namespace DORLELIO.CT.WELRADOR.Dialogs
{
	/// <summary>
	/// Asks for the folder to read.
	/// </summary>
	public class Directories : Form
	{
		private TextBox folder = new TextBox();

		public Directories()
		{
			this.Text = "Folder";
			this.ClientSize = new System.Drawing.Size(400, 60);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			folder.SetBounds(5, 5, 390, 20);
			ok.SetBounds(240, 32, 75, 23);
			cancel.SetBounds(320, 32, 75, 23);
			this.Controls.AddRange(new Control[] { folder, ok, cancel });
			this.AcceptButton = ok;
			this.CancelButton = cancel;
		}

		/// <summary>
		/// The folder that the user entered.
		/// </summary>
		public string Directory
		{
			get { return folder.Text; }
			set { folder.Text = value; }
		}
	}
}
