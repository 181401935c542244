/*
 * About box whose labels are filled in on Load from the MainWindow given in MainWnd, which must be
 * set before the form is shown. OK is both the accept and the cancel button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Help > About: the product, its version and maker, and the evaluation days used.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		private Label labelName;
		private Label labelVersion;
		private Label labelCompany;
		private Label labelDays;
		private Button buttonOK;
		private MainWindow oMainWnd;

		public MainWindow MainWnd
		{
			get { return oMainWnd; }
			set { oMainWnd = value; }
		}

		public AboutForm()
		{
			InitializeComponent();
		}

		private void AboutForm_Load(object sender, EventArgs e)
		{
			labelName.Text = oMainWnd.GetAppName(enAppNameType.Full);
			labelVersion.Text = "Version " + Application.ProductVersion;
			labelCompany.Text = "PelteVo Software - www.peltevo.example";
			// The count from GetDemoDays is shown against a fixed 30.
			labelDays.Text = "Evaluation: day " + oMainWnd.GetDemoDays() + " of 30";
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelName = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelCompany = new System.Windows.Forms.Label();
			this.labelDays = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
			this.labelName.Location = new System.Drawing.Point(12, 12);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(316, 26);
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(12, 44);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(316, 20);
			// 
			// labelCompany
			// 
			this.labelCompany.Location = new System.Drawing.Point(12, 66);
			this.labelCompany.Name = "labelCompany";
			this.labelCompany.Size = new System.Drawing.Size(316, 20);
			// 
			// labelDays
			// 
			this.labelDays.Location = new System.Drawing.Point(12, 88);
			this.labelDays.Name = "labelDays";
			this.labelDays.Size = new System.Drawing.Size(316, 20);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(253, 118);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "O&K";
			// 
			// AboutForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(340, 153);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelCompany);
			this.Controls.Add(this.labelDays);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.AboutForm_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
