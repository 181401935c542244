/*
 * Start Page document tab that offers New and Open links, lists the recent files named in the main
 * window's settings, and shows an update status fetched in the background. The recent list is
 * rebuilt on load and again whenever the page is entered or its visibility changes. The link
 * handlers only pass the request on to the main window.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// The Start Page tab: New and Open, the recent files, and whether a newer version is out.
	/// </summary>
	public class StartPageForm : DockDocument
	{
		private Label labelTitle;
		private LinkLabel linkLabelNew;
		private LinkLabel linkLabelOpen;
		private Label labelRecent;
		private FlowLayoutPanel panelRecent;
		private LinkLabel linkLabelUpdates;

		private MainWindow MainWnd
		{
			get { return (MainWindow)Document.MainWindow; }
		}

		public StartPageForm()
		{
			InitializeComponent();
		}

		private void StartPageForm_Load(object sender, EventArgs e)
		{
			Text = "Start Page";
			labelTitle.Text = MainWnd.GetAppName(enAppNameType.Full);
			ShowRecentFiles(sender, e);
			linkLabelUpdates.Text = "Checking for updates...";
			// The update check runs on a thread-pool thread so loading does not wait for it;
			// BeginInvoke moves the label write back to the page's UI thread.
			ThreadPool.QueueUserWorkItem(delegate
			{
				string sStatus = MainWnd.CheckForUpdates(true);
				try
				{
					BeginInvoke((MethodInvoker)delegate { linkLabelUpdates.Text = sStatus; });
				}
				catch (InvalidOperationException)
				{
					// the page was closed meanwhile
				}
			});
		}

		/// <summary>
		/// One link for each of the recent files.
		/// </summary>
		private void ShowRecentFiles(object sender, EventArgs e)
		{
			// Cleared first, so the repeated calls from Enter and VisibleChanged replace the links
			// instead of adding duplicates.
			panelRecent.Controls.Clear();
			// Reads the keys RecentFile.1 through RecentFile.6 and skips any that return null, so
			// if only 1 and 3 are set, two links appear.
			for (int i = 1; i <= 6; i++)
			{
				string sFile = MainWnd.AppSettings.GetValue("RecentFile." + i);
				if (sFile != null)
				{
					LinkLabel oLink = new LinkLabel();
					oLink.AutoSize = true;
					oLink.Text = sFile;
					// sFile is declared inside the loop, so each handler captures its own path and
					// not the last one read.
					oLink.LinkClicked += delegate { MainWnd.ProcessFileOpen(sFile); };
					panelRecent.Controls.Add(oLink);
				}
			}
		}

		private void linkLabelNew_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			MainWnd.New();
		}

		private void linkLabelOpen_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			MainWnd.Open();
		}

		private void linkLabelUpdates_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			MainWnd.CheckForUpdates(false);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelTitle = new System.Windows.Forms.Label();
			this.linkLabelNew = new System.Windows.Forms.LinkLabel();
			this.linkLabelOpen = new System.Windows.Forms.LinkLabel();
			this.labelRecent = new System.Windows.Forms.Label();
			this.panelRecent = new System.Windows.Forms.FlowLayoutPanel();
			this.linkLabelUpdates = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
			this.labelTitle.Location = new System.Drawing.Point(24, 20);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(500, 34);
			// 
			// linkLabelNew
			// 
			this.linkLabelNew.Location = new System.Drawing.Point(24, 70);
			this.linkLabelNew.Name = "linkLabelNew";
			this.linkLabelNew.Size = new System.Drawing.Size(300, 20);
			this.linkLabelNew.TabIndex = 0;
			this.linkLabelNew.TabStop = true;
			this.linkLabelNew.Text = "New drill or training plan...";
			this.linkLabelNew.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelNew_LinkClicked);
			// 
			// linkLabelOpen
			// 
			this.linkLabelOpen.Location = new System.Drawing.Point(24, 94);
			this.linkLabelOpen.Name = "linkLabelOpen";
			this.linkLabelOpen.Size = new System.Drawing.Size(300, 20);
			this.linkLabelOpen.TabIndex = 1;
			this.linkLabelOpen.TabStop = true;
			this.linkLabelOpen.Text = "Open...";
			this.linkLabelOpen.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelOpen_LinkClicked);
			// 
			// labelRecent
			// 
			this.labelRecent.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.labelRecent.Location = new System.Drawing.Point(24, 130);
			this.labelRecent.Name = "labelRecent";
			this.labelRecent.Size = new System.Drawing.Size(300, 20);
			this.labelRecent.Text = "Recent Files";
			// 
			// panelRecent
			// 
			this.panelRecent.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.panelRecent.Location = new System.Drawing.Point(24, 154);
			this.panelRecent.Name = "panelRecent";
			this.panelRecent.Size = new System.Drawing.Size(600, 150);
			this.panelRecent.TabIndex = 2;
			// 
			// linkLabelUpdates
			// 
			this.linkLabelUpdates.Location = new System.Drawing.Point(24, 316);
			this.linkLabelUpdates.Name = "linkLabelUpdates";
			this.linkLabelUpdates.Size = new System.Drawing.Size(600, 20);
			this.linkLabelUpdates.TabIndex = 3;
			this.linkLabelUpdates.TabStop = true;
			this.linkLabelUpdates.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelUpdates_LinkClicked);
			// 
			// StartPageForm
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.linkLabelNew);
			this.Controls.Add(this.linkLabelOpen);
			this.Controls.Add(this.labelRecent);
			this.Controls.Add(this.panelRecent);
			this.Controls.Add(this.linkLabelUpdates);
			this.Name = "StartPageForm";
			this.Size = new System.Drawing.Size(700, 400);
			this.Text = "Start Page";
			this.Enter += new System.EventHandler(this.ShowRecentFiles);
			this.VisibleChanged += new System.EventHandler(this.ShowRecentFiles);
			this.Load += new System.EventHandler(this.StartPageForm_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
