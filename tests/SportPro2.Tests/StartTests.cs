/*
 * Startup tests run against a fresh settings folder from TestHome. They check that a first start
 * opens the start page and writes the option defaults, that Ctrl+N opens the New dialog at once,
 * and that an aged evaluation shows the expiry dialog and closes the program.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace peltevo.SportPro2.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartOpensTheStartPageAndWritesTheOptionDefaults()
		{
			using (TestHome oHome = new TestHome())
			{
				StartForm oMain = new StartForm();
				oMain.Show();
				// DoEvents runs the pending messages, so the form's show-time work has finished
				// before its state is checked.
				Application.DoEvents();

				Assert.Equal("Basketball", oMain.Text);
				Assert.IsType<StartPageForm>(oMain.DockingPanel.ActiveTabbedDocument);
				string sSettings = File.ReadAllText(Path.Combine(oHome.UserData, "settings.xml"));
				foreach (string sKey in new[] { "ShowLabelPlayers", "ShowLabelLines", "ShowLabelMakers", "ShowLinesPlay", "ShowStartPage" })
				{
					Assert.Contains("key=\"" + sKey + "\" value=\"True\"", sSettings);
				}
				Assert.Contains("key=\"PlayLoop\" value=\"False\"", sSettings);
				Assert.Contains("key=\"PlaySpeed\" value=\"4\"", sSettings);
				// Closing the form writes the window position to settings.xml as well.
				oMain.Close();
				Assert.Contains("key=\"MainForm.X\"", File.ReadAllText(Path.Combine(oHome.UserData, "settings.xml")));
			}
		}

		[Fact]
		public void MainMenuShortcutWorksRightAfterTheStart()
		{
			using (Program oProgram = new Program())
			{
				bool bNew = false;
				// The handler is registered before the key is sent, so the NewForm dialog is
				// answered instead of blocking the test.
				oProgram.AnswerDialog<NewForm>(f =>
				{
					bNew = true;
					f.Close();
				});
				oProgram.Key(Keys.Control | Keys.N);
				Assert.True(bNew);
			}
		}

		[Fact]
		public void ExpiredEvaluationShowsTheExpiryDialogAndRefusesTheKey()
		{
			using (TestHome oHome = new TestHome())
			{
				StartForm oMain = new StartForm();
				// Before the evaluation records are aged, the demo day count is 0.
				Assert.Equal(0, oMain.GetDemoDays());
				oHome.EvaluationStarted(40);
				bool bShown = false;
				EventHandler oAnswer = delegate
				{
					EvalExpiredForm oExpired = Application.OpenForms.OfType<EvalExpiredForm>().FirstOrDefault();
					if (oExpired != null && !bShown)
					{
						bShown = true;
						Assert.Null(oExpired.MainWnd.CheckCDKey("AAAA-BBBB-CCCC-DDDD"));
						oExpired.Close();
					}
				};
				// Show blocks while the expiry dialog is modal. The Idle handler runs inside that
				// dialog's message loop to check the key and close it, and the flag keeps it from
				// acting twice.
				Application.Idle += oAnswer;
				oMain.Show();
				Application.Idle -= oAnswer;

				Assert.True(bShown);
				Assert.True(oMain.IsDisposed || !oMain.Visible, "the program closes");
				// The reported demo days follow the 40 days written by EvaluationStarted.
				Assert.True(oMain.GetDemoDays() > 30);
			}
		}
	}
}
