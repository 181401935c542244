/*
 * Dialog for an ended evaluation, built from the MainWindow set in MainWnd before it is shown.
 * Register trims the typed key and asks CheckCDKey: null means rejected, and the dialog stays open
 * for another try. Otherwise the key is stored as "CD-Key" and the dialog closes. Close and Escape
 * just dismiss it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Says that the evaluation period has ended. A licence key typed here is checked by the
	/// main window; the program closes after this dialog either way.
	/// </summary>
	public class EvalExpiredForm : System.Windows.Forms.Form
	{
		private Label labelMessage;
		private Label labelKey;
		private TextBox textBoxKey;
		private Button buttonRegister;
		private Button buttonClose;
		private MainWindow oMainWnd;

		public MainWindow MainWnd
		{
			get { return oMainWnd; }
			set { oMainWnd = value; }
		}

		public EvalExpiredForm()
		{
			InitializeComponent();
		}

		private void EvalExpiredForm_Load(object sender, EventArgs e)
		{
			Text = oMainWnd.GetAppName(enAppNameType.Full);
			labelMessage.Text = "The 30 day evaluation period of " + oMainWnd.GetAppName(enAppNameType.Full) + " has ended.\n\nTo go on using it, please buy a licence from PelteVo Software at www.peltevo.example and enter your key below.";
		}

		private void buttonRegister_Click(object sender, EventArgs e)
		{
			string sKey = textBoxKey.Text.Trim();
			if (oMainWnd.CheckCDKey(sKey) == null)
			{
				MessageBox.Show(this, "The licence key is not valid.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else
			{
				// SetValue writes the settings file at once.
				oMainWnd.AppSettings.SetValue("CD-Key", sKey);
				MessageBox.Show(this, "The licence key has been accepted.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				Close();
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelMessage = new System.Windows.Forms.Label();
			this.labelKey = new System.Windows.Forms.Label();
			this.textBoxKey = new System.Windows.Forms.TextBox();
			this.buttonRegister = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(12, 12);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(396, 80);
			// 
			// labelKey
			// 
			this.labelKey.Location = new System.Drawing.Point(12, 104);
			this.labelKey.Name = "labelKey";
			this.labelKey.Size = new System.Drawing.Size(80, 20);
			this.labelKey.Text = "Licence &key:";
			// 
			// textBoxKey
			// 
			this.textBoxKey.Location = new System.Drawing.Point(96, 101);
			this.textBoxKey.Name = "textBoxKey";
			this.textBoxKey.Size = new System.Drawing.Size(312, 20);
			this.textBoxKey.TabIndex = 0;
			// 
			// buttonRegister
			// 
			this.buttonRegister.Location = new System.Drawing.Point(252, 135);
			this.buttonRegister.Name = "buttonRegister";
			this.buttonRegister.Size = new System.Drawing.Size(75, 23);
			this.buttonRegister.TabIndex = 1;
			this.buttonRegister.Text = "&Register";
			this.buttonRegister.Click += new System.EventHandler(this.buttonRegister_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(333, 135);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 2;
			this.buttonClose.Text = "&Close";
			// 
			// EvalExpiredForm
			// 
			this.AcceptButton = this.buttonRegister;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(420, 170);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.labelKey);
			this.Controls.Add(this.textBoxKey);
			this.Controls.Add(this.buttonRegister);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EvalExpiredForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.EvalExpiredForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
