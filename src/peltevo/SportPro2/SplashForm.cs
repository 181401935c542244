/*
 * Splash window that fills its three labels from the main window when it loads, then closes on the
 * first timer tick three seconds later or on a click on the form or any label. MainWnd must be set
 * before the form loads, because the load handler reads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// The splash screen: product, version and the evaluation days left. It closes itself after a
	/// few seconds, or when clicked.
	/// </summary>
	public class SplashForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private Label labelName;
		private Label labelVersion;
		private Label labelDays;
		private Timer timerClose;
		private MainWindow oMainWnd;

		public MainWindow MainWnd
		{
			get { return oMainWnd; }
			set { oMainWnd = value; }
		}

		public SplashForm()
		{
			InitializeComponent();
		}

		private void SplashForm_Load(object sender, EventArgs e)
		{
			labelName.Text = oMainWnd.GetAppName(enAppNameType.Full);
			labelVersion.Text = "Version " + Application.ProductVersion;
			// The count is 30 minus GetDemoDays, floored at zero: 12 gives "18 days left", and 40
			// gives 0 rather than -10.
			labelDays.Text = "Evaluation: " + Math.Max(0, 30 - oMainWnd.GetDemoDays()) + " days left";
			timerClose.Start();
		}

		private void SplashForm_Close(object sender, EventArgs e)
		{
			// The tick and every click end up here, so the timer is stopped before closing and
			// cannot fire again.
			timerClose.Stop();
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelName = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelDays = new System.Windows.Forms.Label();
			this.timerClose = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold);
			this.labelName.Location = new System.Drawing.Point(20, 30);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(360, 40);
			this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelName.Click += new System.EventHandler(this.SplashForm_Close);
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(20, 80);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(360, 20);
			this.labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelVersion.Click += new System.EventHandler(this.SplashForm_Close);
			// 
			// labelDays
			// 
			this.labelDays.Location = new System.Drawing.Point(20, 110);
			this.labelDays.Name = "labelDays";
			this.labelDays.Size = new System.Drawing.Size(360, 20);
			this.labelDays.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelDays.Click += new System.EventHandler(this.SplashForm_Close);
			// 
			// timerClose
			// 
			this.timerClose.Interval = 3000;
			this.timerClose.Tick += new System.EventHandler(this.SplashForm_Close);
			// 
			// SplashForm
			// 
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(400, 160);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelDays);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.ControlBox = false;
			this.Name = "SplashForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.Click += new System.EventHandler(this.SplashForm_Close);
			this.Load += new System.EventHandler(this.SplashForm_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
