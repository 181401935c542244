/*
 * Edits a coach plan's title and description. Load reads Data when it is set. On OK, a null Data
 * is replaced by a new plan stamped with the current time, so callers read Data after an OK result
 * to get the new or changed plan. Cancel creates and changes nothing.
 */
using System;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// The plan's title and description. Without a plan given it makes a new one, created now;
	/// a plan given is changed in place on OK.
	/// </summary>
	public class PlanEditForm : System.Windows.Forms.Form
	{
		private Label labelTitle;
		private TextBox textBoxTitle;
		private Label labelDescription;
		private TextBox textBoxDescription;
		private Label labelCreated;
		private Button buttonOK;
		private Button buttonCancel;
		private PlanData oData;

		public PlanData Data
		{
			get { return oData; }
			set { oData = value; }
		}

		public PlanEditForm()
		{
			InitializeComponent();
		}

		private void PlanEditForm_Load(object sender, EventArgs e)
		{
			if (oData == null)
			{
				Text = "New Coach Plan";
				// The date shown for a new plan is the time of loading; the stored Created is
				// taken again when OK is pressed.
				labelCreated.Text = "Created " + DateTime.Now.ToString("d");
			}
			else
			{
				textBoxTitle.Text = oData.Title;
				textBoxDescription.Text = oData.Description;
				labelCreated.Text = "Created " + oData.Created.ToString("d");
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (oData == null)
			{
				oData = new PlanData();
				oData.Created = DateTime.Now;
			}
			oData.Title = textBoxTitle.Text;
			oData.Description = textBoxDescription.Text;
			DialogResult = DialogResult.OK;
			Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelTitle = new System.Windows.Forms.Label();
			this.textBoxTitle = new System.Windows.Forms.TextBox();
			this.labelDescription = new System.Windows.Forms.Label();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.labelCreated = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.Location = new System.Drawing.Point(12, 15);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(80, 20);
			this.labelTitle.Text = "&Title:";
			// 
			// textBoxTitle
			// 
			this.textBoxTitle.Location = new System.Drawing.Point(96, 12);
			this.textBoxTitle.Name = "textBoxTitle";
			this.textBoxTitle.Size = new System.Drawing.Size(276, 20);
			// 
			// labelDescription
			// 
			this.labelDescription.Location = new System.Drawing.Point(12, 43);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(80, 20);
			this.labelDescription.Text = "&Description:";
			// 
			// textBoxDescription
			// 
			this.textBoxDescription.Location = new System.Drawing.Point(96, 40);
			this.textBoxDescription.Multiline = true;
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxDescription.Size = new System.Drawing.Size(276, 100);
			// 
			// labelCreated
			// 
			this.labelCreated.Location = new System.Drawing.Point(96, 148);
			this.labelCreated.Name = "labelCreated";
			this.labelCreated.Size = new System.Drawing.Size(276, 20);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(216, 176);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(297, 176);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.Text = "&Cancel";
			// 
			// PlanEditForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(384, 211);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.textBoxTitle);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.labelCreated);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PlanEditForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Coach Plan";
			this.Load += new System.EventHandler(this.PlanEditForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
