/*
 * Shows a small tool window with a track bar for play speed, from 1 to 35. Load reads the
 * "PlaySpeed" setting into the bar, so AppSettings must be assigned before the form is shown. When
 * the pointer leaves the bar after entering it, the value is written back and the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using peltevo.Configuration;

namespace peltevo.SportPro2
{
	public class PlaySpeedMiniForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TrackBar trackBar1;

		private System.ComponentModel.IContainer components;

		private bool bMouseEntered;
		ApplicationSettings oAppSettings;

		public ApplicationSettings AppSettings
		{
			get{ return oAppSettings; }
			set{ oAppSettings = value; }
		}

		public PlaySpeedMiniForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void PlaySpeedMiniForm_Load(object sender, System.EventArgs e)
		{
			bMouseEntered = false;
			// Int32.Parse throws on a non-numeric setting, and the track bar rejects any number
			// outside 1 to 35.
			trackBar1.Value = Int32.Parse(oAppSettings.GetValue("PlaySpeed"));
		}

		private void trackBar1_MouseEnter(object sender, System.EventArgs e)
		{
			bMouseEntered = true;
		}

		private void trackBar1_MouseLeave(object sender, System.EventArgs e)
		{
			// Load clears this flag, so a leave with no enter before it neither saves nor closes.
			if(bMouseEntered)
			{
				oAppSettings.SetValue("PlaySpeed", trackBar1.Value.ToString());
				Close();
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.trackBar1 = new System.Windows.Forms.TrackBar();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
			this.SuspendLayout();
			// 
			// trackBar1
			// 
			this.trackBar1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.trackBar1.Location = new System.Drawing.Point(0, 0);
			this.trackBar1.Maximum = 35;
			this.trackBar1.Minimum = 1;
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.Size = new System.Drawing.Size(122, 32);
			this.trackBar1.TabIndex = 0;
			this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBar1.Value = 1;
			this.trackBar1.MouseLeave += new System.EventHandler(this.trackBar1_MouseLeave);
			this.trackBar1.MouseEnter += new System.EventHandler(this.trackBar1_MouseEnter);
			// 
			// PlaySpeedMiniForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(122, 32);
			this.ControlBox = false;
			this.Controls.Add(this.trackBar1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "PlaySpeedMiniForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.PlaySpeedMiniForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
