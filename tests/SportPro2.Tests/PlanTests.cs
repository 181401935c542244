/*
 * Checks that a practice plan of two sections, each with two drills and one player, survives a
 * save and reopen, and that it is written out as Word (RTF) and HTML. TwoSections builds the same
 * plan for each test. DrillPictures then leaves one orange PNG per drill where the exports pick up
 * pictures, so it runs before either export. The exports are judged by counting markers and files
 * in their output rather than by reading them back.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Xunit;

namespace peltevo.SportPro2.Tests
{
	public class PlanTests
	{
		static PlanData TwoSections()
		{
			PlanData oPlan = new PlanData();
			oPlan.Title = "Week 1";
			oPlan.Description = "Passing and cutting";
			oPlan.Created = new DateTime(2026, 12, 1, 10, 0, 0);
			for (int s = 0; s < 2; s++)
			{
				PlanData.Section oSection = new PlanData.Section();
				oSection.Title = "Section " + s;
				oSection.Description = "About section " + s;
				oSection.ShowDescription = true;
				// Only the second section shows its players, so each kind of section is covered.
				oSection.ShowPlayers = s == 1;
				// Sort orders run against creation order: section 0 gets 1 and section 1 gets 0.
				// The reopened plan is expected to list Section 1 first, which checks ordering by
				// SortOrder rather than by insertion.
				oSection.SortOrder = 1 - s;
				for (int d = 0; d < 2; d++)
				{
					PlanData.Drill oDrill = new PlanData.Drill();
					// The name carries the section digit and then the drill digit; s=1, d=1 gives
					// /drills/drill11.spro, which the assertions pick out by its ending.
					oDrill.File = "/drills/drill" + s + d + ".spro";
					oDrill.Comments = "comment " + s + d;
					// The first drill of each section is horizontal and the second vertical, so
					// drill11 must come back Vertical.
					oDrill.Rotation = d == 0 ? enFieldRotation.Horizontal : enFieldRotation.Vertical;
					oDrill.SortOrder = d;
					oDrill.FieldX = 0.25f;
					oDrill.FieldY = 0.5f;
					oDrill.FieldW = 0.5f;
					oDrill.FieldH = 0.4f;
					oDrill.Layout = PlanData.Drill.enLayout.Row;
					oSection.Drills.Add(oDrill);
				}
				PlanData.Player oPlayer = new PlanData.Player();
				oPlayer.Name = "Ann " + s;
				oPlayer.Position = "Guard";
				oPlayer.Comments = "captain";
				oSection.Players.Add(oPlayer);
				oPlan.Sections.Add(oSection);
			}
			return oPlan;
		}

		/// <summary>
		/// The drill pictures as the plan view leaves them in the temp folder.
		/// </summary>
		static void DrillPictures(PlanData oPlan)
		{
			// CreateDirectory leaves an existing folder as it is, so repeated runs reuse it.
			string sTemp = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PelteVo Software"), "spro.tmp");
			Directory.CreateDirectory(sTemp);
			foreach (PlanData.Section oSection in oPlan.Sections)
			{
				foreach (PlanData.Drill oDrill in oSection.Drills)
				{
					using (Bitmap oBmp = new Bitmap(400, 230))
					{
						Graphics.FromImage(oBmp).Clear(Color.Orange);
						// The name is the drill SortOrder, an underscore, then the section
						// SortOrder. The second drill of Section 1 (section sort order 0) gives
						// 1_0.png, and all four drills get distinct names.
						oBmp.Save(Path.Combine(sTemp, oDrill.SortOrder + "_" + oSection.SortOrder + ".png"), ImageFormat.Png);
					}
				}
			}
		}

		[Fact]
		public void SavedPlanOpensWithTheSameSectionsDrillsAndPlayers()
		{
			PlanData oPlan = TwoSections();
			string sFile = Sport.TempFile(".spl");
			Assert.True(oPlan.Save(sFile));
			// The saved text must hold a Planner element before it is reopened.
			Assert.Contains("<Planner>", File.ReadAllText(sFile));
			PlanData oBack = new PlanData();
			Assert.True(oBack.Open(sFile));

			Assert.Equal("Week 1", oBack.Title);
			Assert.Equal("Passing and cutting", oBack.Description);
			Assert.Equal(oPlan.Created, oBack.Created);
			Assert.Equal(new[] { "Section 1", "Section 0" }, oBack.Sections.Cast<PlanData.Section>().Select(s => s.Title));
			// After reopening, index 0 is Section 1, the one with ShowPlayers set.
			PlanData.Section oSection = (PlanData.Section)oBack.Sections[0];
			Assert.Equal("About section 1", oSection.Description);
			Assert.True(oSection.ShowPlayers);
			// TwoSections never sets ShowDrills, so this checks the value it has after a round
			// trip.
			Assert.True(oSection.ShowDrills);
			// The order of drills within a section is not asserted, so the files are sorted before
			// comparing.
			Assert.Equal(new[] { "/drills/drill10.spro", "/drills/drill11.spro" }, oSection.Drills.Cast<PlanData.Drill>().Select(d => d.File).OrderBy(f => f));
			PlanData.Drill oDrill = oSection.Drills.Cast<PlanData.Drill>().Single(d => d.File.EndsWith("11.spro"));
			Assert.Equal(enFieldRotation.Vertical, oDrill.Rotation);
			Assert.Equal(new[] { 0.25f, 0.5f, 0.5f, 0.4f }, new[] { oDrill.FieldX, oDrill.FieldY, oDrill.FieldW, oDrill.FieldH });
			Assert.Equal(PlanData.Drill.enLayout.Row, oDrill.Layout);
			Assert.Equal("comment 11", oDrill.Comments);
			PlanData.Player oPlayer = (PlanData.Player)Assert.Single(oSection.Players.Cast<PlanData.Player>());
			Assert.Equal(new[] { "Ann 1", "Guard", "captain" }, new[] { oPlayer.Name, oPlayer.Position, oPlayer.Comments });
		}

		[Fact]
		public void WordExportWritesTitleSectionsDrillRowsAndPictures()
		{
			PlanData oPlan = TwoSections();
			DrillPictures(oPlan);
			string sFile = Sport.TempFile(".doc");
			oPlan.WriteDate2RTF(sFile);

			string sRtf = File.ReadAllText(sFile);
			Assert.StartsWith("{\\rtf1", sRtf);
			Assert.Contains("Week 1", sRtf);
			Assert.Contains("Section 0", sRtf);
			Assert.Contains("Section 1", sRtf);
			// Splitting on a marker and taking one off the piece count counts its occurrences. Two
			// sections of two drills give four table rows and four embedded PNG pictures.
			Assert.Equal(4, sRtf.Split(new[] { "\\row" }, StringSplitOptions.None).Length - 1);
			Assert.Equal(4, sRtf.Split(new[] { "\\pngblip" }, StringSplitOptions.None).Length - 1);
			Assert.Contains("comment 01", sRtf);
			Assert.EndsWith("}\n", sRtf);
		}

		[Fact]
		public void HtmlExportWritesThePageAndCopiesThePictures()
		{
			PlanData oPlan = TwoSections();
			((PlanData.Drill)((PlanData.Section)oPlan.Sections[0]).Drills[0]).Comments = "<b>fast</b> & hard";
			DrillPictures(oPlan);
			string sFolder = Sport.TempFile("");
			Directory.CreateDirectory(sFolder);
			oPlan.WriteDate2HTML(Path.Combine(sFolder, "plan.html"));

			string sHtml = File.ReadAllText(Path.Combine(sFolder, "plan.html"));
			Assert.Contains("<h1>Week 1</h1>", sHtml);
			Assert.Contains("<h2>Section 1</h2>", sHtml);
			// markup in the plan's text shows as text
			Assert.Contains("&lt;b&gt;fast&lt;/b&gt; &amp; hard", sHtml);
			Assert.DoesNotContain("<b>", sHtml);
			// 1_0.png is the second drill of Section 1. It is linked relative to the page, and all
			// four pictures are copied into an images folder beside it.
			Assert.Contains("<img src='images/1_0.png'", sHtml);
			Assert.Equal(4, Directory.GetFiles(Path.Combine(sFolder, "images"), "*.png").Length);
		}
	}
}
