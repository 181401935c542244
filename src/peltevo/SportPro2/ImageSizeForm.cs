/*
 * A modal dialog that edits the field's icon scale and line width, each held as the value of a
 * spin box and clamped into that box's range when set. The scale is shown as a percentage, 100
 * divided by the scale.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Options > Labels > Field Icon Size: the size of the field's icons (50% to 200%) and the
	/// width of its lines.
	/// </summary>
	public class ImageSizeForm : System.Windows.Forms.Form
	{
		private Label labelSize;
		private NumericUpDown numericSize;
		private Label labelWidth;
		private NumericUpDown numericWidth;
		private Button buttonOK;
		private Button buttonCancel;

		/// <summary>
		/// The image scale the icons are drawn at: the images are divided by it, so 0.5 shows
		/// them at 200% and 2 at 50%.
		/// </summary>
		public float ImageSize
		{
			get { return 100f / (float)numericSize.Value; }
			// A scale of 0.8 shows as 125; a scale of 0.4 gives 250, which is clamped to 200 and
			// so reads back as 0.5.
			set { numericSize.Value = Math.Max(numericSize.Minimum, Math.Min(numericSize.Maximum, (decimal)Math.Round(100 / value))); }
		}

		public float LineWidth
		{
			get { return (float)numericWidth.Value; }
			// Widths outside 0.5 to 5 are clamped, so 8 becomes 5.
			set { numericWidth.Value = Math.Max(numericWidth.Minimum, Math.Min(numericWidth.Maximum, (decimal)value)); }
		}

		public ImageSizeForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelSize = new System.Windows.Forms.Label();
			this.numericSize = new System.Windows.Forms.NumericUpDown();
			this.labelWidth = new System.Windows.Forms.Label();
			this.numericWidth = new System.Windows.Forms.NumericUpDown();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericWidth)).BeginInit();
			this.SuspendLayout();
			// 
			// labelSize
			// 
			this.labelSize.Location = new System.Drawing.Point(12, 16);
			this.labelSize.Name = "labelSize";
			this.labelSize.Size = new System.Drawing.Size(110, 20);
			this.labelSize.Text = "&Icon size (%):";
			// 
			// numericSize
			// 
			this.numericSize.Increment = new decimal(new int[] { 10, 0, 0, 0 });
			this.numericSize.Location = new System.Drawing.Point(128, 14);
			this.numericSize.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
			this.numericSize.Minimum = new decimal(new int[] { 25, 0, 0, 0 });
			this.numericSize.Name = "numericSize";
			this.numericSize.Size = new System.Drawing.Size(80, 20);
			this.numericSize.TabIndex = 0;
			this.numericSize.Value = new decimal(new int[] { 100, 0, 0, 0 });
			// 
			// labelWidth
			// 
			this.labelWidth.Location = new System.Drawing.Point(12, 46);
			this.labelWidth.Name = "labelWidth";
			this.labelWidth.Size = new System.Drawing.Size(110, 20);
			this.labelWidth.Text = "&Line width:";
			// 
			// numericWidth
			// 
			this.numericWidth.DecimalPlaces = 1;
			this.numericWidth.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.numericWidth.Location = new System.Drawing.Point(128, 44);
			this.numericWidth.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
			this.numericWidth.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
			this.numericWidth.Name = "numericWidth";
			this.numericWidth.Size = new System.Drawing.Size(80, 20);
			this.numericWidth.TabIndex = 1;
			this.numericWidth.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(52, 80);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "O&K";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(133, 80);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "&Cancel";
			// 
			// ImageSizeForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(220, 115);
			this.Controls.Add(this.labelSize);
			this.Controls.Add(this.numericSize);
			this.Controls.Add(this.labelWidth);
			this.Controls.Add(this.numericWidth);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImageSizeForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Field Icon Size";
			((System.ComponentModel.ISupportInitialize)(this.numericSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericWidth)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
