/*
 * Edits one zone in a modal dialog. The caller sets Item and Rotation first; Load copies the
 * zone's name, colour and size into the controls, and OK writes them back into the same zone,
 * applies the rotation and closes with OK, while Cancel writes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Properties of a zone: its name, its colour and opacity, and its size.
	/// </summary>
	public class ZonePropertiesForm : System.Windows.Forms.Form
	{
		private Label labelName;
		private TextBox textBoxName;
		private Label labelColour;
		private Button buttonColour;
		private Label labelOpacity;
		private NumericUpDown numericOpacity;
		private Label labelSize;
		private NumericUpDown numericWidth;
		private NumericUpDown numericHeight;
		private Button buttonOK;
		private Button buttonCancel;
		private FieldData.ItemZone oItem;
		private enFieldRotation iRotation;

		public FieldData.ItemZone Item
		{
			get { return oItem; }
			set { oItem = value; }
		}

		public enFieldRotation Rotation
		{
			get { return iRotation; }
			set { iRotation = value; }
		}

		public ZonePropertiesForm()
		{
			InitializeComponent();
		}

		private void ZonePropertiesForm_Load(object sender, EventArgs e)
		{
			textBoxName.Text = oItem.Name;
			Color colourZone = Color.FromArgb(oItem.ZoneColour);
			// The button shows the colour fully opaque, and its alpha goes to the opacity spinner,
			// so 0x80FF0000 shows as red with opacity 128.
			buttonColour.BackColor = Color.FromArgb(255, colourZone);
			numericOpacity.Value = colourZone.A;
			// Clamped because a value under the spinner's minimum of 5 would throw; a width of 0
			// shows as 5.
			numericWidth.Value = Math.Max(numericWidth.Minimum, (decimal)oItem.ItemPoint.PointW);
			numericHeight.Value = Math.Max(numericHeight.Minimum, (decimal)oItem.ItemPoint.PointH);
		}

		private void buttonColour_Click(object sender, EventArgs e)
		{
			using (ColorDialog oDialog = new ColorDialog())
			{
				oDialog.Color = buttonColour.BackColor;
				if (oDialog.ShowDialog(this) == DialogResult.OK)
				{
					buttonColour.BackColor = oDialog.Color;
				}
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			oItem.Name = textBoxName.Text;
			// The spinner's opacity becomes the alpha again, undoing the split made in Load.
			oItem.ZoneColour = Color.FromArgb((int)numericOpacity.Value, buttonColour.BackColor).ToArgb();
			oItem.ItemPoint.PointW = (float)numericWidth.Value;
			oItem.ItemPoint.PointH = (float)numericHeight.Value;
			oItem.SetZoneSize(iRotation);
			DialogResult = DialogResult.OK;
			Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelColour = new System.Windows.Forms.Label();
			this.buttonColour = new System.Windows.Forms.Button();
			this.labelOpacity = new System.Windows.Forms.Label();
			this.numericOpacity = new System.Windows.Forms.NumericUpDown();
			this.labelSize = new System.Windows.Forms.Label();
			this.numericWidth = new System.Windows.Forms.NumericUpDown();
			this.numericHeight = new System.Windows.Forms.NumericUpDown();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericOpacity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHeight)).BeginInit();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(12, 15);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(70, 20);
			this.labelName.Text = "&Name:";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(88, 12);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(200, 20);
			this.textBoxName.TabIndex = 0;
			// 
			// labelColour
			// 
			this.labelColour.Location = new System.Drawing.Point(12, 45);
			this.labelColour.Name = "labelColour";
			this.labelColour.Size = new System.Drawing.Size(70, 20);
			this.labelColour.Text = "C&olour:";
			// 
			// buttonColour
			// 
			this.buttonColour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonColour.Location = new System.Drawing.Point(88, 42);
			this.buttonColour.Name = "buttonColour";
			this.buttonColour.Size = new System.Drawing.Size(60, 23);
			this.buttonColour.TabIndex = 1;
			this.buttonColour.Click += new System.EventHandler(this.buttonColour_Click);
			// 
			// labelOpacity
			// 
			this.labelOpacity.Location = new System.Drawing.Point(158, 45);
			this.labelOpacity.Name = "labelOpacity";
			this.labelOpacity.Size = new System.Drawing.Size(60, 20);
			this.labelOpacity.Text = "O&pacity:";
			// 
			// numericOpacity
			// 
			this.numericOpacity.Location = new System.Drawing.Point(224, 43);
			this.numericOpacity.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.numericOpacity.Name = "numericOpacity";
			this.numericOpacity.Size = new System.Drawing.Size(64, 20);
			this.numericOpacity.TabIndex = 2;
			// 
			// labelSize
			// 
			this.labelSize.Location = new System.Drawing.Point(12, 77);
			this.labelSize.Name = "labelSize";
			this.labelSize.Size = new System.Drawing.Size(70, 20);
			this.labelSize.Text = "&Size:";
			// 
			// numericWidth
			// 
			this.numericWidth.Location = new System.Drawing.Point(88, 75);
			this.numericWidth.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
			this.numericWidth.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
			this.numericWidth.Name = "numericWidth";
			this.numericWidth.Size = new System.Drawing.Size(64, 20);
			this.numericWidth.TabIndex = 3;
			this.numericWidth.Value = new decimal(new int[] { 5, 0, 0, 0 });
			// 
			// numericHeight
			// 
			this.numericHeight.Location = new System.Drawing.Point(158, 75);
			this.numericHeight.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
			this.numericHeight.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
			this.numericHeight.Name = "numericHeight";
			this.numericHeight.Size = new System.Drawing.Size(64, 20);
			this.numericHeight.TabIndex = 4;
			this.numericHeight.Value = new decimal(new int[] { 5, 0, 0, 0 });
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(132, 110);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 5;
			this.buttonOK.Text = "O&K";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(213, 110);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "&Cancel";
			// 
			// ZonePropertiesForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(300, 145);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelColour);
			this.Controls.Add(this.buttonColour);
			this.Controls.Add(this.labelOpacity);
			this.Controls.Add(this.numericOpacity);
			this.Controls.Add(this.labelSize);
			this.Controls.Add(this.numericWidth);
			this.Controls.Add(this.numericHeight);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ZonePropertiesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Zone Properties";
			this.Load += new System.EventHandler(this.ZonePropertiesForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.numericOpacity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHeight)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
