/*
 * Holds the play speed on a 1 to 35 slider; OK and Cancel close through their DialogResult, and
 * the caller reads Speed afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Options > Playing > Speed: the play speed, 1 (fast) to 35 (slow), as the speed slider of
	/// the play toolbar has it.
	/// </summary>
	public class PlaySpeedForm : System.Windows.Forms.Form
	{
		private TrackBar trackBarSpeed;
		private Label labelFast;
		private Label labelSlow;
		private Button buttonOK;
		private Button buttonCancel;

		public int Speed
		{
			get { return trackBarSpeed.Value; }
			// TrackBar.Value throws outside its range, so values are clamped: 40 becomes 35 and 0
			// becomes 1.
			set { trackBarSpeed.Value = Math.Max(trackBarSpeed.Minimum, Math.Min(trackBarSpeed.Maximum, value)); }
		}

		public PlaySpeedForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.trackBarSpeed = new System.Windows.Forms.TrackBar();
			this.labelFast = new System.Windows.Forms.Label();
			this.labelSlow = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.trackBarSpeed)).BeginInit();
			this.SuspendLayout();
			// 
			// trackBarSpeed
			// 
			this.trackBarSpeed.Location = new System.Drawing.Point(12, 12);
			this.trackBarSpeed.Maximum = 35;
			this.trackBarSpeed.Minimum = 1;
			this.trackBarSpeed.Name = "trackBarSpeed";
			this.trackBarSpeed.Size = new System.Drawing.Size(276, 45);
			this.trackBarSpeed.TabIndex = 0;
			this.trackBarSpeed.Value = 4;
			// 
			// labelFast
			// 
			this.labelFast.Location = new System.Drawing.Point(12, 58);
			this.labelFast.Name = "labelFast";
			this.labelFast.Size = new System.Drawing.Size(60, 16);
			this.labelFast.Text = "Fast";
			// 
			// labelSlow
			// 
			this.labelSlow.Location = new System.Drawing.Point(228, 58);
			this.labelSlow.Name = "labelSlow";
			this.labelSlow.Size = new System.Drawing.Size(60, 16);
			this.labelSlow.Text = "Slow";
			this.labelSlow.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(132, 84);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "O&K";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(213, 84);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Cancel";
			// 
			// PlaySpeedForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(300, 119);
			this.Controls.Add(this.trackBarSpeed);
			this.Controls.Add(this.labelFast);
			this.Controls.Add(this.labelSlow);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PlaySpeedForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Play Speed";
			((System.ComponentModel.ISupportInitialize)(this.trackBarSpeed)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
