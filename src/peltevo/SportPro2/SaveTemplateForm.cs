/*
 * The OK handler checks the typed name and creates the templates folder if needed. It asks before
 * replacing a file of the same name, and closes with OK only after the drill data has been
 * written. Document and SportCtrl must be set before the dialog is shown.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Saves the drill under a name in the templates folder, which File > New lists. The drill's
	/// own file and its unsaved state are left as they are.
	/// </summary>
	public class SaveTemplateForm : System.Windows.Forms.Form
	{
		private Label labelName;
		private TextBox textBoxName;
		private Button buttonOK;
		private Button buttonCancel;
		private SportDocDrill oDocument;
		private SportController oSportCtrl;

		public SportDocDrill Document
		{
			get { return oDocument; }
			set { oDocument = value; }
		}

		public SportController SportCtrl
		{
			get { return oSportCtrl; }
			set { oSportCtrl = value; }
		}

		/// <summary>
		/// Where the templates are kept: Templates in the user's data folder.
		/// </summary>
		public static string TemplateFolder(SportController oCtrl)
		{
			return Path.Combine(oCtrl.UserDataPath, "Templates");
		}

		public SaveTemplateForm()
		{
			InitializeComponent();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			string sName = textBoxName.Text.Trim();
			// The trimmed name must not be empty and must have no character that is forbidden in a
			// file name, such as a slash. It then becomes the file name as typed.
			if (sName.Length == 0 || sName.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
			{
				MessageBox.Show(this, "Please enter a name that can be used for a file.", Text);
				return;
			}
			// Creates the folder on first use and does nothing when it already exists.
			Directory.CreateDirectory(TemplateFolder(oSportCtrl));
			// The extension comes from the controller's info, so templates carry the same
			// extension as drill files.
			string sFile = Path.Combine(TemplateFolder(oSportCtrl), sName + "." + oSportCtrl.Info.FieldExtension);
			if (File.Exists(sFile) && MessageBox.Show(this, "The template '" + sName + "' exists. Replace it?", Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
			{
				return;
			}
			// If the save fails, the dialog stays open so the user can try again.
			if (!oDocument.Data.Save(sFile))
			{
				MessageBox.Show(this, "The template could not be saved.", Text);
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(12, 15);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(96, 20);
			this.labelName.Text = "Template &name:";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(112, 12);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(176, 20);
			this.textBoxName.TabIndex = 0;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(132, 46);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "O&K";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(213, 46);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Cancel";
			// 
			// SaveTemplateForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(300, 81);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SaveTemplateForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Save as Template";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
