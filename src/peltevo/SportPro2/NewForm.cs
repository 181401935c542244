/*
 * Offers what File > New can make and creates the chosen item through the main window. Info and
 * MainWnd must both be set before the form is shown. Load fills the list with the sport's fields,
 * then one plan entry, then the template files found. OK maps the selected index back onto those
 * three ranges. The form closes with OK only when creation succeeded, and stays open otherwise.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// File > New: a drill on one of the sport's fields, a training plan, or a drill from a saved
	/// template. On OK the new document is open.
	/// </summary>
	public class NewForm : System.Windows.Forms.Form
	{
		private ListBox listBoxNew;
		private Button buttonOK;
		private Button buttonCancel;
		private SportInfo oInfo;
		private MainWindow oMainWnd;
		/// <summary>
		/// Template paths in the order they are listed, so a list index maps straight onto this
		/// array.
		/// </summary>
		private string[] asTemplates;

		public SportInfo Info
		{
			get { return oInfo; }
			set { oInfo = value; }
		}

		public MainWindow MainWnd
		{
			get { return oMainWnd; }
			set { oMainWnd = value; }
		}

		public NewForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The fields first, then the coach plan, then the templates.
		/// </summary>
		private void NewForm_Load(object sender, EventArgs e)
		{
			foreach (FieldInfo oField in oInfo.Fields)
			{
				listBoxNew.Items.Add(oField.Name);
			}
			listBoxNew.Items.Add("Coach Plan");
			string sFolder = SaveTemplateForm.TemplateFolder(oMainWnd.SportCtrl);
			// A missing template folder gives an empty list rather than an error; only files with
			// the sport's field extension are listed.
			asTemplates = Directory.Exists(sFolder) ? Directory.GetFiles(sFolder, "*." + oInfo.FieldExtension) : new string[0];
			// Sorting here, before the names are added, keeps the list order and this array in
			// step for the index arithmetic in OK.
			Array.Sort(asTemplates);
			foreach (string sTemplate in asTemplates)
			{
				listBoxNew.Items.Add("Template: " + Path.GetFileNameWithoutExtension(sTemplate));
			}
			// Index 0 always exists, since the plan entry is added even when the sport has no
			// fields.
			listBoxNew.SelectedIndex = 0;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			int iIndex = listBoxNew.SelectedIndex;
			bool bCreated;
			// Indices below the field count are fields. With 3 fields, index 3 is the plan, and
			// index 5 is template 5 - 3 - 1 = 1, the second one.
			if (iIndex < oInfo.Fields.Count)
			{
				SportDocDrill oDrill = new SportDocDrill();
				oDrill.Info = ((FieldInfo)oInfo.Fields[iIndex]).Copy();
				bCreated = oDrill.New(oMainWnd);
				// the drill reopens on its own field
				oDrill.Data.FieldHeader.FieldId = iIndex;
			}
			else if (iIndex == oInfo.Fields.Count)
			{
				bCreated = new SportDocTrainingPlan().New(oMainWnd);
			}
			else
			{
				// a template opens as a new untitled drill, so it is never saved over
				SportDocDrill oDrill = new SportDocDrill();
				bCreated = oDrill.Open(oMainWnd, asTemplates[iIndex - oInfo.Fields.Count - 1]);
				oDrill.FilePath = "Untitled";
				oDrill.IsNew = true;
				oDrill.IsDirty = true;
			}
			if (bCreated)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.listBoxNew = new System.Windows.Forms.ListBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listBoxNew
			// 
			this.listBoxNew.Location = new System.Drawing.Point(12, 12);
			this.listBoxNew.Name = "listBoxNew";
			this.listBoxNew.Size = new System.Drawing.Size(276, 160);
			this.listBoxNew.TabIndex = 0;
			this.listBoxNew.DoubleClick += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(132, 184);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "O&K";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(213, 184);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Cancel";
			// 
			// NewForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(300, 219);
			this.Controls.Add(this.listBoxNew);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New";
			this.Load += new System.EventHandler(this.NewForm_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
