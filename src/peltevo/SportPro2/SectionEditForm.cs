/*
 * Fills the fields and the grid from the section on Load, and writes them back only in the OK
 * handler, so Cancel leaves any given section untouched. The caller reads Section after OK to get
 * the new or edited section.
 */
using System;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// A plan section: title, description, what the plan shows of it, and its players. Without
	/// a section given it makes a new one; a section given is changed in place on OK.
	/// </summary>
	public class SectionEditForm : System.Windows.Forms.Form
	{
		private Label labelTitle;
		private TextBox textBoxTitle;
		private Label labelDescription;
		private TextBox textBoxDescription;
		private CheckBox checkBoxShowDescription;
		private CheckBox checkBoxShowPlayers;
		private Label labelPlayers;
		private DataGridView dataGridViewPlayers;
		private DataGridViewTextBoxColumn columnName;
		private DataGridViewTextBoxColumn columnPosition;
		private DataGridViewTextBoxColumn columnComments;
		private Button buttonOK;
		private Button buttonCancel;
		private PlanData.Section oSection;

		public PlanData.Section Section
		{
			get { return oSection; }
			set { oSection = value; }
		}

		public SectionEditForm()
		{
			InitializeComponent();
		}

		private void SectionEditForm_Load(object sender, EventArgs e)
		{
			// A new section starts with the description shown and the players hidden.
			if (oSection == null)
			{
				Text = "New Section";
				checkBoxShowDescription.Checked = true;
				return;
			}
			textBoxTitle.Text = oSection.Title;
			textBoxDescription.Text = oSection.Description;
			checkBoxShowDescription.Checked = oSection.ShowDescription;
			checkBoxShowPlayers.Checked = oSection.ShowPlayers;
			foreach (PlanData.Player oPlayer in oSection.Players)
			{
				// Each player fills one row in column order name, position, comments, which the OK
				// handler reads back by index.
				dataGridViewPlayers.Rows.Add(oPlayer.Name, oPlayer.Position, oPlayer.Comments);
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Commits a cell that is still being edited, so its text is in the row values read
			// below.
			dataGridViewPlayers.EndEdit();
			if (oSection == null)
			{
				oSection = new PlanData.Section();
			}
			oSection.Title = textBoxTitle.Text;
			oSection.Description = textBoxDescription.Text;
			oSection.ShowDescription = checkBoxShowDescription.Checked;
			oSection.ShowPlayers = checkBoxShowPlayers.Checked;
			// The player list is rebuilt from the grid, so deleted rows drop out and added rows
			// come in.
			oSection.Players.Clear();
			foreach (DataGridViewRow oRow in dataGridViewPlayers.Rows)
			{
				// Skips the empty row the grid shows for adding a player.
				if (oRow.IsNewRow)
				{
					continue;
				}
				PlanData.Player oPlayer = new PlanData.Player();
				// SortOrder follows the grid order: 0 for the first row, 1 for the next, and so
				// on.
				oPlayer.SortOrder = oSection.Players.Count;
				// Convert.ToString turns the null of an empty cell into an empty string.
				oPlayer.Name = Convert.ToString(oRow.Cells[0].Value);
				oPlayer.Position = Convert.ToString(oRow.Cells[1].Value);
				oPlayer.Comments = Convert.ToString(oRow.Cells[2].Value);
				oSection.Players.Add(oPlayer);
			}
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
			this.checkBoxShowDescription = new System.Windows.Forms.CheckBox();
			this.checkBoxShowPlayers = new System.Windows.Forms.CheckBox();
			this.labelPlayers = new System.Windows.Forms.Label();
			this.dataGridViewPlayers = new System.Windows.Forms.DataGridView();
			this.columnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnPosition = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnComments = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewPlayers)).BeginInit();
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
			this.textBoxTitle.Size = new System.Drawing.Size(356, 20);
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
			this.textBoxDescription.Size = new System.Drawing.Size(356, 80);
			// 
			// checkBoxShowDescription
			// 
			this.checkBoxShowDescription.Location = new System.Drawing.Point(96, 126);
			this.checkBoxShowDescription.Name = "checkBoxShowDescription";
			this.checkBoxShowDescription.Size = new System.Drawing.Size(170, 20);
			this.checkBoxShowDescription.Text = "Show the description";
			// 
			// checkBoxShowPlayers
			// 
			this.checkBoxShowPlayers.Location = new System.Drawing.Point(272, 126);
			this.checkBoxShowPlayers.Name = "checkBoxShowPlayers";
			this.checkBoxShowPlayers.Size = new System.Drawing.Size(180, 20);
			this.checkBoxShowPlayers.Text = "Show the players";
			// 
			// labelPlayers
			// 
			this.labelPlayers.Location = new System.Drawing.Point(12, 155);
			this.labelPlayers.Name = "labelPlayers";
			this.labelPlayers.Size = new System.Drawing.Size(80, 20);
			this.labelPlayers.Text = "&Players:";
			// 
			// dataGridViewPlayers
			// 
			this.dataGridViewPlayers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.columnName,
			this.columnPosition,
			this.columnComments});
			this.dataGridViewPlayers.Location = new System.Drawing.Point(96, 152);
			this.dataGridViewPlayers.Name = "dataGridViewPlayers";
			this.dataGridViewPlayers.Size = new System.Drawing.Size(356, 150);
			// 
			// columnName
			// 
			this.columnName.HeaderText = "Name";
			this.columnName.Name = "columnName";
			// 
			// columnPosition
			// 
			this.columnPosition.HeaderText = "Position";
			this.columnPosition.Name = "columnPosition";
			// 
			// columnComments
			// 
			this.columnComments.HeaderText = "Comments";
			this.columnComments.Name = "columnComments";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(296, 312);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(377, 312);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.Text = "&Cancel";
			// 
			// SectionEditForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(464, 347);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.textBoxTitle);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.checkBoxShowDescription);
			this.Controls.Add(this.checkBoxShowPlayers);
			this.Controls.Add(this.labelPlayers);
			this.Controls.Add(this.dataGridViewPlayers);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SectionEditForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Section";
			this.Load += new System.EventHandler(this.SectionEditForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewPlayers)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
