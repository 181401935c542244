/*
 * UI tests for coach plans, driven through the Program helper. PlanWithADrill saves a drill,
 * creates a plan, adds a section with a player, and attaches the drill. The tests then check the
 * report page, saving and reopening, drill and section ordering, deletion and the Word, HTML and
 * PDF exports. Each AnswerDialog or AnswerFileDialog is registered before the menu or button that
 * opens that dialog. Plan reads the document behind the active tab.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using Xunit;

namespace peltevo.SportPro2.Tests
{
	public class TrainingPlanTests
	{
		/// <summary>
		/// This colour is searched on the report page to show that the drill's court was drawn.
		/// </summary>
		static readonly Color Court = Color.FromArgb(222, 184, 135);

		/// <summary>
		/// File > New > Coach Plan, then in the Coach Plan tree a section with a player and one
		/// drill, saved beforehand with a comment.
		/// </summary>
		private static Program PlanWithADrill(out string sDrillPath)
		{
			// The drill gets a path, and IsNew is cleared, so File > Save writes to the temp file
			// without a save dialog being answered.
			Program oProgram = new Program();
			oProgram.NewDrill(0);
			oProgram.Drop("Offence 1", new PointF(200, 200));
			oProgram.Drill.Data.FieldHeader.Comments = "Run the lane";
			sDrillPath = Sport.TempFile(".spro");
			oProgram.Drill.FilePath = sDrillPath;
			oProgram.Drill.IsNew = false;
			oProgram.Menu("File", "Save");
			oProgram.Menu("File", "Close");

			oProgram.AnswerDialog<NewForm>(f =>
			{
				// Picks the third entry in the New dialog's list.
				f.Controls.OfType<ListBox>().First().SelectedIndex = 2;
				f.AcceptButton.PerformClick();
			});
			oProgram.AnswerDialog<PlanEditForm>(f =>
			{
				Program.Named<TextBox>(f, "textBoxTitle").Text = "Tuesday";
				Program.Named<TextBox>(f, "textBoxDescription").Text = "Fast breaks";
				f.AcceptButton.PerformClick();
			});
			oProgram.Menu("File", "New");
			// Settle lets the new plan finish opening before the plan tree is read.
			oProgram.Settle();
			PlanTreeForm oTree = oProgram.Main.PlanTree;
			oProgram.AnswerDialog<SectionEditForm>(f =>
			{
				Program.Named<TextBox>(f, "textBoxTitle").Text = "Warm up";
				Program.Named<TextBox>(f, "textBoxDescription").Text = "Two lines";
				// The row's three cells come back at load as the player's name, position and
				// comments.
				Program.Named<DataGridView>(f, "dataGridViewPlayers").Rows.Add("Anna", "Guard", "Captain");
				f.AcceptButton.PerformClick();
			});
			Assert.True(Program.Press(oTree, "New Section"));
			TreeView oNodes = Program.Named<TreeView>(oTree, "treeViewPlan");
			// Selects the first section under the plan's root node, so the drill is added there.
			oNodes.SelectedNode = oNodes.Nodes[0].Nodes[0];
			string sPath = sDrillPath;
			oProgram.AnswerDialog<DrillEditForm>(f =>
			{
				// The file answer is registered inside the DrillEditForm handler, just before
				// "..." is clicked, so the browse dialog gets the drill path.
				oProgram.AnswerFileDialog(sPath);
				Program.ButtonOf(f, "...").PerformClick();
				Program.ButtonOf(f, "OK").PerformClick();
			});
			Assert.True(Program.Press(oTree, "Add a Field"));
			return oProgram;
		}

		private static SportDocTrainingPlan Plan(Program oProgram)
		{
			return (SportDocTrainingPlan)((DockDocument)oProgram.Main.DockingPanel.ActiveTabbedDocument).Document;
		}

		[Fact]
		public void PlanFromTheTreeIsShownSavedUnderItsNameAndReopened()
		{
			string sDrillPath;
			using (Program oProgram = PlanWithADrill(out sDrillPath))
			{
				TrainingPlanView oView = (TrainingPlanView)oProgram.Main.DockingPanel.ActiveTabbedDocument;
				ReportViewer oReport = oView.Controls.OfType<ReportViewer>().Single();
				// The first page of the plan report must show the court and some black text in its
				// upper area.
				Bitmap oPage = oReport.Pages[0];
				Assert.NotNull(Pixels.Find(oPage, Court, 10));
				Assert.NotNull(Pixels.Find(oPage, Color.Black, new Rectangle(100, 100, 300, 40), 60));
				TreeView oNodes = Program.Named<TreeView>(oProgram.Main.PlanTree, "treeViewPlan");
				oNodes.SelectedNode = oNodes.Nodes[0].Nodes[0];
				oProgram.AnswerDialog<DrillEditForm>(f =>
				{
					oProgram.AnswerFileDialog(sDrillPath);
					Program.ButtonOf(f, "...").PerformClick();
					Program.Named<TextBox>(f, "textBoxDescription").Text = "Second";
					Program.ButtonOf(f, "OK").PerformClick();
				});
				Assert.True(Program.Press(oProgram.Main.PlanTree, "Add a Field"));

				string sPlanPath = Sport.TempFile(".spl");
				oProgram.AnswerFileDialog(sPlanPath);
				oProgram.Menu("File", "Save");
				Assert.Equal(sPlanPath, Plan(oProgram).FilePath);
				Assert.False(Plan(oProgram).IsNew);
				// The saved plan becomes the newest recent file.
				Assert.Equal(sPlanPath, oProgram.Main.AppSettings.GetValue("RecentFile.1"));
				// a second save keeps the name and asks nothing
				Plan(oProgram).IsDirty = true;
				oProgram.Menu("File", "Save");
				Assert.False(Plan(oProgram).IsDirty);
				oProgram.Menu("File", "Close");

				// The plan is reopened from disk, so every check below reads saved data.
				oProgram.Main.ProcessFileOpen(sPlanPath);
				oProgram.Settle();
				PlanData oData = Plan(oProgram).Data;
				Assert.Equal("Tuesday", oData.Title);
				PlanData.Section oSection = (PlanData.Section)Assert.Single(oData.Sections);
				Assert.Equal("Two lines", oSection.Description);
				PlanData.Player oPlayer = (PlanData.Player)Assert.Single(oSection.Players);
				Assert.Equal(new[] { "Anna", "Guard", "Captain" }, new[] { oPlayer.Name, oPlayer.Position, oPlayer.Comments });
				// each drill keeps its own place, and moves up from it
				Assert.Equal(new[] { "Run the lane", "Second" }, oSection.Drills.Cast<PlanData.Drill>().Select(d => d.Comments));
				// Drills get sort orders 0 and 1 in the order they were added.
				Assert.Equal(new[] { 0, 1 }, oSection.Drills.Cast<PlanData.Drill>().Select(d => d.SortOrder));
				Assert.Equal(sDrillPath, ((PlanData.Drill)oSection.Drills[0]).File);
				oNodes = Program.Named<TreeView>(oProgram.Main.PlanTree, "treeViewPlan");
				// Selects the second drill of the first section. Sort Up then swaps it with the
				// first drill.
				oNodes.SelectedNode = oNodes.Nodes[0].Nodes[0].Nodes[1];
				Assert.True(Program.Press(oProgram.Main.PlanTree, "Sort Up"));
				Assert.Equal(new[] { "Second", "Run the lane" }, oSection.Drills.Cast<PlanData.Drill>().Select(d => d.Comments));

				// a drill's own field area and turn stay when its properties are looked at
				PlanData.Drill oDrill = (PlanData.Drill)oSection.Drills[0];
				oDrill.FieldX = 0.25f;
				oDrill.FieldW = 0.5f;
				oDrill.Rotation = enFieldRotation.Vertical;
				oNodes.SelectedNode = oNodes.Nodes[0].Nodes[0].Nodes[0];
				oProgram.AnswerDialog<DrillEditForm>(f => Program.ButtonOf(f, "Cancel").PerformClick());
				// OnDoubleClick is protected, so it is called through reflection. That opens the
				// DrillEditForm, which is cancelled at once.
				typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(oNodes, new object[] { System.EventArgs.Empty });
				oProgram.Settle();
				Assert.Equal(new[] { 0.25f, 0.5f }, new[] { oDrill.FieldX, oDrill.FieldW });
				Assert.Equal(enFieldRotation.Vertical, oDrill.Rotation);
			}
		}

		[Fact]
		public void SectionsMoveUpAndAreDeletedWithTheirDrills()
		{
			string sDrillPath;
			using (Program oProgram = PlanWithADrill(out sDrillPath))
			{
				PlanTreeForm oTree = oProgram.Main.PlanTree;
				TreeView oNodes = Program.Named<TreeView>(oTree, "treeViewPlan");
				oProgram.AnswerDialog<SectionEditForm>(f =>
				{
					Program.Named<TextBox>(f, "textBoxTitle").Text = "Cool down";
					f.AcceptButton.PerformClick();
				});
				Assert.True(Program.Press(oTree, "New Section"));
				// The new section is second. Sort Up moves it to the top in both the data and the
				// tree.
				oNodes.SelectedNode = oNodes.Nodes[0].Nodes[1];
				Assert.True(Program.Press(oTree, "Sort Up"));
				PlanData oData = Plan(oProgram).Data;
				Assert.Equal(new[] { "Cool down", "Warm up" }, oData.Sections.Cast<PlanData.Section>().Select(s => s.Title));
				Assert.Equal("Cool down", oNodes.Nodes[0].Nodes[0].Text);
				// Warm up is now the second node and still holds its one drill.
				Assert.Single(oNodes.Nodes[0].Nodes[1].Nodes.Cast<TreeNode>());

				oNodes.SelectedNode = oNodes.Nodes[0].Nodes[1];
				// The delete confirmation is answered Yes.
				oProgram.AnswerDialog<Form>(f => Program.ButtonOf(f, "Yes").PerformClick());
				Assert.True(Program.Press(oTree, "Delete"));
				PlanData.Section oLeft = (PlanData.Section)Assert.Single(oData.Sections);
				// The remaining section, Cool down, keeps order 0 and never had drills.
				Assert.Equal(0, oLeft.SortOrder);
				Assert.Empty(oLeft.Drills);
			}
		}

		[Fact]
		public void PlanExportsWordHtmlTwiceIntoOneFolderAndPdf()
		{
			string sDrillPath;
			using (Program oProgram = PlanWithADrill(out sDrillPath))
			{
				string sFolder = Sport.TempFile("");
				Directory.CreateDirectory(sFolder);

				string sWord = Path.Combine(sFolder, "plan.doc");
				oProgram.AnswerFileDialog(sWord);
				oProgram.Menu("File", "Export", "Word");
				string sRtf = File.ReadAllText(sWord);
				Assert.Contains("Warm up", sRtf);
				// The Word export is RTF text that holds the section title and an embedded PNG
				// picture.
				Assert.Contains("\\pngblip", sRtf);

				string sHtml = Path.Combine(sFolder, "plan.html");
				// HTML is exported twice into the same file, and an OK dialog is answered on each
				// pass. The file still points at images/0_0.png, and that image exists.
				for (int i = 0; i < 2; i++)
				{
					oProgram.AnswerFileDialog(sHtml);
					oProgram.AnswerDialog<Form>(f => Program.ButtonOf(f, "OK").PerformClick());
					oProgram.Menu("File", "Export", "HTML");
				}
				Assert.Contains("<img src='images/0_0.png'", File.ReadAllText(sHtml));
				Assert.True(File.Exists(Path.Combine(Path.Combine(sFolder, "images"), "0_0.png")));

				string sPdf = Path.Combine(sFolder, "plan.pdf");
				oProgram.AnswerFileDialog(sPdf);
				oProgram.Menu("File", "Export", "PDF");
				// The PDF is read as ASCII to check its header and that an image object is
				// present.
				string sPdfText = Encoding.ASCII.GetString(File.ReadAllBytes(sPdf));
				Assert.StartsWith("%PDF", sPdfText);
				Assert.Contains("/Subtype/Image", sPdfText);
			}
		}
	}
}
