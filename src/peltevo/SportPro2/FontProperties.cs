/*
 * A modal dialog that edits a label font as three values a caller sets and reads back: face name,
 * point size and ARGB colour. The face list is filled from the installed font families, and the
 * colour button's background is the only store of the colour. A sample label is rebuilt whenever
 * the face, size or colour changes. OK and Cancel close the dialog through their dialog results.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Options > Labels > Font Set Up: the font and colour of the labels on the field.
	/// </summary>
	public class FontProperties : System.Windows.Forms.Form
	{
		private Label labelFace;
		private ComboBox comboBoxFace;
		private Label labelSize;
		private NumericUpDown numericSize;
		private Label labelColour;
		private Button buttonColour;
		private Label labelSample;
		private Button buttonOK;
		private Button buttonCancel;

		public string FontFace
		{
			get { return comboBoxFace.Text; }
			set { comboBoxFace.Text = value; }
		}

		public int FontSize
		{
			get { return (int)numericSize.Value; }
			// A size outside 6 to 36 is clamped first, since NumericUpDown throws on an
			// out-of-range value; 40 is shown as 36.
			set { numericSize.Value = Math.Max(numericSize.Minimum, Math.Min(numericSize.Maximum, value)); }
		}

		/// <summary>
		/// ARGB colour.
		/// </summary>
		public int FontColour
		{
			get { return buttonColour.BackColor.ToArgb(); }
			set { buttonColour.BackColor = Color.FromArgb(value); }
		}

		public FontProperties()
		{
			InitializeComponent();
			foreach (FontFamily oFamily in FontFamily.Families)
			{
				comboBoxFace.Items.Add(oFamily.Name);
			}
		}

		private void buttonColour_Click(object sender, EventArgs e)
		{
			using (ColorDialog oDialog = new ColorDialog())
			{
				oDialog.Color = buttonColour.BackColor;
				if (oDialog.ShowDialog(this) == DialogResult.OK)
				{
					buttonColour.BackColor = oDialog.Color;
					UpdateSample(sender, e);
				}
			}
		}

		private void UpdateSample(object sender, EventArgs e)
		{
			// An empty face falls back to Arial so the sample font can still be built.
			labelSample.Font = new Font(comboBoxFace.Text.Length > 0 ? comboBoxFace.Text : "Arial", FontSize);
			labelSample.ForeColor = buttonColour.BackColor;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelFace = new System.Windows.Forms.Label();
			this.comboBoxFace = new System.Windows.Forms.ComboBox();
			this.labelSize = new System.Windows.Forms.Label();
			this.numericSize = new System.Windows.Forms.NumericUpDown();
			this.labelColour = new System.Windows.Forms.Label();
			this.buttonColour = new System.Windows.Forms.Button();
			this.labelSample = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericSize)).BeginInit();
			this.SuspendLayout();
			// 
			// labelFace
			// 
			this.labelFace.Location = new System.Drawing.Point(12, 16);
			this.labelFace.Name = "labelFace";
			this.labelFace.Size = new System.Drawing.Size(70, 20);
			this.labelFace.Text = "&Font:";
			// 
			// comboBoxFace
			// 
			this.comboBoxFace.Location = new System.Drawing.Point(88, 13);
			this.comboBoxFace.Name = "comboBoxFace";
			this.comboBoxFace.Size = new System.Drawing.Size(200, 21);
			this.comboBoxFace.TabIndex = 0;
			this.comboBoxFace.TextChanged += new System.EventHandler(this.UpdateSample);
			// 
			// labelSize
			// 
			this.labelSize.Location = new System.Drawing.Point(12, 46);
			this.labelSize.Name = "labelSize";
			this.labelSize.Size = new System.Drawing.Size(70, 20);
			this.labelSize.Text = "&Size:";
			// 
			// numericSize
			// 
			this.numericSize.Location = new System.Drawing.Point(88, 44);
			this.numericSize.Maximum = new decimal(new int[] { 36, 0, 0, 0 });
			this.numericSize.Minimum = new decimal(new int[] { 6, 0, 0, 0 });
			this.numericSize.Name = "numericSize";
			this.numericSize.Size = new System.Drawing.Size(60, 20);
			this.numericSize.TabIndex = 1;
			this.numericSize.Value = new decimal(new int[] { 8, 0, 0, 0 });
			this.numericSize.ValueChanged += new System.EventHandler(this.UpdateSample);
			// 
			// labelColour
			// 
			this.labelColour.Location = new System.Drawing.Point(12, 76);
			this.labelColour.Name = "labelColour";
			this.labelColour.Size = new System.Drawing.Size(70, 20);
			this.labelColour.Text = "C&olour:";
			// 
			// buttonColour
			// 
			this.buttonColour.BackColor = System.Drawing.Color.Black;
			this.buttonColour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonColour.Location = new System.Drawing.Point(88, 73);
			this.buttonColour.Name = "buttonColour";
			this.buttonColour.Size = new System.Drawing.Size(60, 23);
			this.buttonColour.TabIndex = 2;
			this.buttonColour.Click += new System.EventHandler(this.buttonColour_Click);
			// 
			// labelSample
			// 
			this.labelSample.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelSample.Location = new System.Drawing.Point(12, 106);
			this.labelSample.Name = "labelSample";
			this.labelSample.Size = new System.Drawing.Size(276, 40);
			this.labelSample.Text = "Player 1";
			this.labelSample.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(132, 156);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "O&K";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(213, 156);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "&Cancel";
			// 
			// FontProperties
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(300, 191);
			this.Controls.Add(this.labelFace);
			this.Controls.Add(this.comboBoxFace);
			this.Controls.Add(this.labelSize);
			this.Controls.Add(this.numericSize);
			this.Controls.Add(this.labelColour);
			this.Controls.Add(this.buttonColour);
			this.Controls.Add(this.labelSample);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FontProperties";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Font Set Up";
			((System.ComponentModel.ISupportInitialize)(this.numericSize)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
