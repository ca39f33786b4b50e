using System.Windows.Forms;

namespace DORLELIO.CT.WELRADOR.Forms
{
	/// <summary>
	/// Shows a series instance UID for editing; read it back after OK.
	/// </summary>
	public class SeriesInstanceUIDDialog : Form
	{
		private TextBox uid = new TextBox();

		public SeriesInstanceUIDDialog()
		{
			this.Text = "Series Instance UID";
			this.ClientSize = new System.Drawing.Size(400, 60);
			uid.SetBounds(5, 5, 390, 20);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(240, 32, 75, 23);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(320, 32, 75, 23);
			this.Controls.AddRange(new Control[] { uid, ok, cancel });
			this.AcceptButton = ok;
			this.CancelButton = cancel;
		}

		public string SeriesInstanceUID
		{
			get { return uid.Text; }
			set { uid.Text = value; }
		}
	}
}
