/*
 * Runs the program against a local HTTP server script started with python3 and against a browser
 * program in the test folder, to check the update check, the shop and help entries, and the
 * posting of crash reports. The constructor starts the server on port 0, reads the port it got
 * from the last word of the server's first output line, and sends all WebRequest traffic through
 * that port as the default proxy. It also points the browser's log at a temp file through
 * BROWSER_LOG and makes the test folder current, so the browser is found there. Dispose kills the
 * server if it is still running and restores the proxy and the current folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using peltevo.Base;
using Xunit;

namespace peltevo.SportPro2.Tests
{
	/// <summary>
	/// The program against the stand-ins of stubs/: the PelteVo server, reached through the proxy
	/// setting, and the browser, found beside the program in the current folder.
	/// </summary>
	public class ExternalHostsTests : IDisposable
	{
		private Process oServer;
		private string sVersionFile = Sport.TempFile(".txt");
		private string sReports = Sport.TempFile("");
		private string sBrowserLog = Sport.TempFile(".log");
		private string sOldFolder = Environment.CurrentDirectory;

		public ExternalHostsTests()
		{
			File.WriteAllText(sVersionFile, "9.0.0.0");
			string sRoot = Sport.Folder;
			// Walks up through parent folders from the test folder until one of them contains a
			// stubs folder.
			while (!Directory.Exists(Path.Combine(sRoot, "stubs")))
			{
				sRoot = Path.GetDirectoryName(sRoot);
			}
			ProcessStartInfo oStart = new ProcessStartInfo("python3", "\"" + Path.Combine(sRoot, "stubs/PelteVoServer/server.py") + "\" --port 0 --version-file \"" + sVersionFile + "\" --report-dir \"" + sReports + "\"");
			oStart.UseShellExecute = false;
			oStart.RedirectStandardOutput = true;
			oServer = Process.Start(oStart);
			string sPort = oServer.StandardOutput.ReadLine().Split(' ').Last();
			// Every request the program makes through WebRequest goes to the server via this
			// proxy, whatever host the request names.
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + sPort);
			Environment.SetEnvironmentVariable("BROWSER_LOG", sBrowserLog);
			Environment.CurrentDirectory = Sport.Folder;
		}

		public void Dispose()
		{
			if (!oServer.HasExited)
			{
				oServer.Kill();
			}
			WebRequest.DefaultWebProxy = null;
			Environment.CurrentDirectory = sOldFolder;
		}

		private string[] Browsed()
		{
			// Waits up to 30 seconds for the log to end with a newline, so that a line still being
			// written is not read half done.
			Assert.True(Program.Until(() => File.Exists(sBrowserLog) && File.ReadAllText(sBrowserLog).EndsWith("\n"), 30));
			return File.ReadAllLines(sBrowserLog);
		}

		[Fact]
		public void UpdateCheckOffersTheNewVersionOrSaysUpToDateOrUnreachable()
		{
			using (Program oProgram = new Program())
			{
				LinkLabel oStatus = Program.Named<LinkLabel>(oProgram.Main, "linkLabelUpdates");
				Assert.True(Program.Until(() => oStatus.Text.StartsWith("A new version"), 30));

				oProgram.AnswerDialog<Form>(f => Program.ButtonOf(f, "Yes").PerformClick());
				oProgram.Menu("Help", "Check for Updates");
				Assert.Equal(new[] { "http://www.peltevo.example" }, Browsed());

				// With the server's version now below the program's, the next check reports that
				// the program is up to date.
				File.WriteAllText(sVersionFile, "2.0.0.0");
				Assert.EndsWith("is up to date.", oProgram.Main.CheckForUpdates(true));
				// Once the server has been killed and has exited, the check reports that the
				// server cannot be contacted.
				oServer.Kill();
				oServer.WaitForExit();
				Assert.Equal("Could not contact server.", oProgram.Main.CheckForUpdates(true));
			}
		}

		[Fact]
		public void BuyNowOpensTheShopAndHelpContentsLiesBesideTheProgram()
		{
			using (Program oProgram = new Program())
			{
				oProgram.Main.MainMenuBar.Controls.OfType<ToolStrip>().First().Items.Cast<ToolStripItem>().Single(i => i.Text == "Buy Now").PerformClick();
				Assert.Equal(new[] { "http://www.peltevo.example/Checkout/tabid/310/productid/bp2k6/Default.aspx" }, Browsed());

				oProgram.Menu("Help", "Contents");
				Assert.True(File.Exists(Path.Combine(Environment.CurrentDirectory, "BasketballPro2006.chm")));
			}
		}

		[Fact]
		public void CrashReportIsPostedToTheServer()
		{
			using (Program oProgram = new Program())
			{
				// the crash dialog set up by the program's Main hands the report on; its dialog
				// ends the process, so the handler it hands on to is called as it calls it
				Delegate oHandlers = (Delegate)typeof(AppDomain).GetField("UnhandledException", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AppDomain.CurrentDomain);
				// The handler whose target is an UnhandledExceptionDlg is the crash dialog, and
				// its private OnSendExceptionClick delegate is the one that sends the report.
				object oDialog = oHandlers.GetInvocationList().Select(d => d.Target).OfType<UnhandledExceptionDlg>().First();
				Delegate oSend = (Delegate)typeof(UnhandledExceptionDlg).GetField("OnSendExceptionClick", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oDialog);
				// An OK answer is queued for a dialog that comes up while the report is being
				// sent.
				oProgram.AnswerDialog<Form>(f => Program.ButtonOf(f, "OK").PerformClick());
				oSend.DynamicInvoke(oDialog, new SendExceptionClickEventArgs(true, new InvalidOperationException("lost the ball"), false));

				// Exactly one report file must appear in the server's report folder.
				string sReport = File.ReadAllText(Assert.Single(Directory.GetFiles(sReports)));
				Assert.Contains("lost the ball", sReport);
			}
		}
	}
}
