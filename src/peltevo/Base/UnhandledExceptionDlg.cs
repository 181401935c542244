/*
 * Routes unhandled exceptions from the UI thread and from the AppDomain into one place that logs
 * them and shows a modal dialog. While the dialog is open, its report link raises
 * OnShowErrorReport. After it closes, OnSendExceptionClick carries the user's send and restart
 * choices, and the process exits with code 1. The object must be built before any window exists,
 * because SetUnhandledExceptionMode cannot be called after that.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using peltevo.SportPro2;

namespace peltevo.Base
{
	/// <summary>
	/// Holds the choices read from the dialog at the moment the event was raised.
	/// </summary>
	public class SendExceptionClickEventArgs : EventArgs
	{
		private bool bSendExceptionDetails;
		private Exception oUnhandledException;
		private bool bRestartApp;

		public bool SendExceptionDetails { get { return bSendExceptionDetails; } }
		public Exception UnhandledException { get { return oUnhandledException; } }
		public bool RestartApp { get { return bRestartApp; } }

		public SendExceptionClickEventArgs(bool bSendExceptionDetails, Exception oUnhandledException, bool bRestartApp)
		{
			this.bSendExceptionDetails = bSendExceptionDetails;
			this.oUnhandledException = oUnhandledException;
			this.bRestartApp = bRestartApp;
		}
	}

	/// <summary>
	/// Catches the exceptions nothing else handles: tells the user, offers to show or send the
	/// report and to restart, then ends the program. It makes no window before an exception,
	/// so it can be set up before visual styles are enabled.
	/// </summary>
	public class UnhandledExceptionDlg
	{
		public delegate void SendExceptionClickHandler(object sender, SendExceptionClickEventArgs args);

		/// <summary>
		/// Sets the starting state of the restart checkbox only; the user's choice goes out in the
		/// event arguments.
		/// </summary>
		private bool bRestartApp;

		public event SendExceptionClickHandler OnShowErrorReport;
		public event SendExceptionClickHandler OnSendExceptionClick;

		public bool RestartApp
		{
			get { return bRestartApp; }
			set { bRestartApp = value; }
		}

		public UnhandledExceptionDlg()
		{
			// Sends UI-thread exceptions to ThreadException instead of the default WinForms
			// dialog.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
			Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
		}

		private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			ShowException(e.Exception);
		}

		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// ExceptionObject may not be an Exception; if so, it is wrapped with its text.
			ShowException(e.ExceptionObject as Exception ?? new Exception(Convert.ToString(e.ExceptionObject)));
		}

		private void ShowException(Exception ex)
		{
			Logging.ProcessExpetion(ex);
			UnhandledExceptionForm oForm = new UnhandledExceptionForm();
			oForm.RestartApp = bRestartApp;
			// Runs while the dialog is still open, so it sees the checkboxes as they are at that
			// moment.
			oForm.ShowReport += delegate
			{
				if (OnShowErrorReport != null)
				{
					OnShowErrorReport(this, new SendExceptionClickEventArgs(oForm.SendExceptionDetails, ex, oForm.RestartApp));
				}
			};
			oForm.ShowDialog();
			// Raised once whichever way the dialog closed. Subscribers read SendExceptionDetails
			// and RestartApp, and must finish before returning, because the process exits next.
			if (OnSendExceptionClick != null)
			{
				OnSendExceptionClick(this, new SendExceptionClickEventArgs(oForm.SendExceptionDetails, ex, oForm.RestartApp));
			}
			Environment.Exit(1);
		}
	}

	/// <summary>
	/// The dialog of UnhandledExceptionDlg.
	/// </summary>
	public class UnhandledExceptionForm : Form
	{
		private Label labelMessage;
		private CheckBox checkBoxSend;
		private CheckBox checkBoxRestart;
		private LinkLabel linkLabelReport;
		private Button buttonClose;

		public event EventHandler ShowReport;

		public bool SendExceptionDetails { get { return checkBoxSend.Checked; } }

		public bool RestartApp
		{
			get { return checkBoxRestart.Checked; }
			set { checkBoxRestart.Checked = value; }
		}

		public UnhandledExceptionForm()
		{
			InitializeComponent();
			// ProductName comes from the assembly's attributes.
			labelMessage.Text = "An unexpected error has occurred in " + Application.ProductName + ". The program has to close.";
		}

		private void linkLabelReport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (ShowReport != null)
			{
				ShowReport(this, EventArgs.Empty);
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelMessage = new System.Windows.Forms.Label();
			this.checkBoxSend = new System.Windows.Forms.CheckBox();
			this.checkBoxRestart = new System.Windows.Forms.CheckBox();
			this.linkLabelReport = new System.Windows.Forms.LinkLabel();
			this.buttonClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(12, 12);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(376, 40);
			this.labelMessage.TabIndex = 0;
			// 
			// checkBoxSend
			// 
			this.checkBoxSend.Location = new System.Drawing.Point(12, 58);
			this.checkBoxSend.Name = "checkBoxSend";
			this.checkBoxSend.Size = new System.Drawing.Size(376, 20);
			this.checkBoxSend.TabIndex = 1;
			this.checkBoxSend.Text = "&Send the error report to PelteVo Software";
			// 
			// checkBoxRestart
			// 
			this.checkBoxRestart.Location = new System.Drawing.Point(12, 82);
			this.checkBoxRestart.Name = "checkBoxRestart";
			this.checkBoxRestart.Size = new System.Drawing.Size(376, 20);
			this.checkBoxRestart.TabIndex = 2;
			this.checkBoxRestart.Text = "&Restart the program";
			// 
			// linkLabelReport
			// 
			this.linkLabelReport.Location = new System.Drawing.Point(12, 112);
			this.linkLabelReport.Name = "linkLabelReport";
			this.linkLabelReport.Size = new System.Drawing.Size(200, 20);
			this.linkLabelReport.TabIndex = 3;
			this.linkLabelReport.TabStop = true;
			this.linkLabelReport.Text = "Show the error report";
			this.linkLabelReport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelReport_LinkClicked);
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonClose.Location = new System.Drawing.Point(313, 108);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 4;
			this.buttonClose.Text = "&Close";
			// 
			// UnhandledExceptionForm
			// 
			this.AcceptButton = this.buttonClose;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(400, 143);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.checkBoxSend);
			this.Controls.Add(this.checkBoxRestart);
			this.Controls.Add(this.linkLabelReport);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UnhandledExceptionForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Unexpected Error";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
