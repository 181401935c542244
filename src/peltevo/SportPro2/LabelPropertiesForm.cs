/*
 * Edits one label item in place. Load copies the item's text, font, colours, background flag and
 * opacity into the controls. Each colour button holds its colour as its own BackColor. OK writes
 * every control back to the item and closes with an OK result. Item must be set before the form is
 * shown, because Load reads it at once; Cancel leaves the item unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Properties of a label: its text, font, colours and opacity.
	/// </summary>
	public class LabelPropertiesForm : System.Windows.Forms.Form
	{
		private Label labelText;
		private TextBox textBoxText;
		private Label labelFont;
		private ComboBox comboBoxFace;
		private NumericUpDown numericSize;
		private Label labelColours;
		private Button buttonFore;
		private Button buttonBack;
		private CheckBox checkBoxBack;
		private Label labelOpacity;
		private NumericUpDown numericOpacity;
		private Button buttonOK;
		private Button buttonCancel;
		private FieldData.ItemLabel oItem;

		public FieldData.ItemLabel Item
		{
			get { return oItem; }
			set { oItem = value; }
		}

		public LabelPropertiesForm()
		{
			InitializeComponent();
			// Every installed family is listed, and the face box also takes text as typed.
			foreach (FontFamily oFamily in FontFamily.Families)
			{
				comboBoxFace.Items.Add(oFamily.Name);
			}
		}

		private void LabelPropertiesForm_Load(object sender, EventArgs e)
		{
			textBoxText.Text = oItem.Name;
			comboBoxFace.Text = oItem.FontFace;
			// Setting Value outside the box's 4 to 72 range throws, so the size is clamped first:
			// a stored 3.5 shows as 4, and OK then writes 4 back.
			numericSize.Value = Math.Max(numericSize.Minimum, Math.Min(numericSize.Maximum, (decimal)oItem.FontSize));
			buttonFore.BackColor = Color.FromArgb(oItem.ForeColour);
			buttonBack.BackColor = Color.FromArgb(oItem.BackColour);
			checkBoxBack.Checked = oItem.ShowBackColour;
			numericOpacity.Value = oItem.Alpha;
		}

		private void buttonColour_Click(object sender, EventArgs e)
		{
			using (ColorDialog oDialog = new ColorDialog())
			{
				// Both colour buttons share this handler: the sender's own back colour is the one
				// the dialog starts from and the one it replaces.
				oDialog.Color = ((Button)sender).BackColor;
				if (oDialog.ShowDialog(this) == DialogResult.OK)
				{
					((Button)sender).BackColor = oDialog.Color;
				}
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			oItem.Name = textBoxText.Text;
			oItem.FontFace = comboBoxFace.Text;
			oItem.FontSize = (float)numericSize.Value;
			// ToArgb keeps the alpha byte, so FromArgb on the next load gives the same colour
			// back.
			oItem.ForeColour = buttonFore.BackColor.ToArgb();
			oItem.BackColour = buttonBack.BackColor.ToArgb();
			oItem.ShowBackColour = checkBoxBack.Checked;
			oItem.Alpha = (int)numericOpacity.Value;
			DialogResult = DialogResult.OK;
			Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelText = new System.Windows.Forms.Label();
			this.textBoxText = new System.Windows.Forms.TextBox();
			this.labelFont = new System.Windows.Forms.Label();
			this.comboBoxFace = new System.Windows.Forms.ComboBox();
			this.numericSize = new System.Windows.Forms.NumericUpDown();
			this.labelColours = new System.Windows.Forms.Label();
			this.buttonFore = new System.Windows.Forms.Button();
			this.buttonBack = new System.Windows.Forms.Button();
			this.checkBoxBack = new System.Windows.Forms.CheckBox();
			this.labelOpacity = new System.Windows.Forms.Label();
			this.numericOpacity = new System.Windows.Forms.NumericUpDown();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericOpacity)).BeginInit();
			this.SuspendLayout();
			// 
			// labelText
			// 
			this.labelText.Location = new System.Drawing.Point(12, 15);
			this.labelText.Name = "labelText";
			this.labelText.Size = new System.Drawing.Size(70, 20);
			this.labelText.Text = "&Text:";
			// 
			// textBoxText
			// 
			this.textBoxText.Location = new System.Drawing.Point(88, 12);
			this.textBoxText.Name = "textBoxText";
			this.textBoxText.Size = new System.Drawing.Size(240, 20);
			this.textBoxText.TabIndex = 0;
			// 
			// labelFont
			// 
			this.labelFont.Location = new System.Drawing.Point(12, 45);
			this.labelFont.Name = "labelFont";
			this.labelFont.Size = new System.Drawing.Size(70, 20);
			this.labelFont.Text = "&Font:";
			// 
			// comboBoxFace
			// 
			this.comboBoxFace.Location = new System.Drawing.Point(88, 42);
			this.comboBoxFace.Name = "comboBoxFace";
			this.comboBoxFace.Size = new System.Drawing.Size(170, 21);
			this.comboBoxFace.TabIndex = 1;
			// 
			// numericSize
			// 
			this.numericSize.Location = new System.Drawing.Point(264, 43);
			this.numericSize.Maximum = new decimal(new int[] { 72, 0, 0, 0 });
			this.numericSize.Minimum = new decimal(new int[] { 4, 0, 0, 0 });
			this.numericSize.Name = "numericSize";
			this.numericSize.Size = new System.Drawing.Size(64, 20);
			this.numericSize.TabIndex = 2;
			this.numericSize.Value = new decimal(new int[] { 8, 0, 0, 0 });
			// 
			// labelColours
			// 
			this.labelColours.Location = new System.Drawing.Point(12, 75);
			this.labelColours.Name = "labelColours";
			this.labelColours.Size = new System.Drawing.Size(70, 20);
			this.labelColours.Text = "C&olours:";
			// 
			// buttonFore
			// 
			this.buttonFore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonFore.Location = new System.Drawing.Point(88, 72);
			this.buttonFore.Name = "buttonFore";
			this.buttonFore.Size = new System.Drawing.Size(50, 23);
			this.buttonFore.TabIndex = 3;
			this.buttonFore.Click += new System.EventHandler(this.buttonColour_Click);
			// 
			// buttonBack
			// 
			this.buttonBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonBack.Location = new System.Drawing.Point(144, 72);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(50, 23);
			this.buttonBack.TabIndex = 4;
			this.buttonBack.Click += new System.EventHandler(this.buttonColour_Click);
			// 
			// checkBoxBack
			// 
			this.checkBoxBack.Location = new System.Drawing.Point(200, 74);
			this.checkBoxBack.Name = "checkBoxBack";
			this.checkBoxBack.Size = new System.Drawing.Size(128, 20);
			this.checkBoxBack.TabIndex = 5;
			this.checkBoxBack.Text = "&Background";
			// 
			// labelOpacity
			// 
			this.labelOpacity.Location = new System.Drawing.Point(12, 106);
			this.labelOpacity.Name = "labelOpacity";
			this.labelOpacity.Size = new System.Drawing.Size(70, 20);
			this.labelOpacity.Text = "O&pacity:";
			// 
			// numericOpacity
			// 
			this.numericOpacity.Location = new System.Drawing.Point(88, 104);
			this.numericOpacity.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.numericOpacity.Name = "numericOpacity";
			this.numericOpacity.Size = new System.Drawing.Size(64, 20);
			this.numericOpacity.TabIndex = 6;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(172, 138);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 7;
			this.buttonOK.Text = "O&K";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(253, 138);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 8;
			this.buttonCancel.Text = "&Cancel";
			// 
			// LabelPropertiesForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(340, 173);
			this.Controls.Add(this.labelText);
			this.Controls.Add(this.textBoxText);
			this.Controls.Add(this.labelFont);
			this.Controls.Add(this.comboBoxFace);
			this.Controls.Add(this.numericSize);
			this.Controls.Add(this.labelColours);
			this.Controls.Add(this.buttonFore);
			this.Controls.Add(this.buttonBack);
			this.Controls.Add(this.checkBoxBack);
			this.Controls.Add(this.labelOpacity);
			this.Controls.Add(this.numericOpacity);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LabelPropertiesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Label Properties";
			this.Load += new System.EventHandler(this.LabelPropertiesForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.numericSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericOpacity)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
