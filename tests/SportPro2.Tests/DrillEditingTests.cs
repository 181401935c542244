/*
 * Drives the drill editor end to end through the Program helper, which opens the main window,
 * clicks menus, drops toolbox entries, drags the mouse on the field and answers dialogs and pop-up
 * menus from a queue. Each test starts a drill with NewDrill and then checks the drill's data
 * (items, lines, associations, the changed flag) rather than its pixels. An answer has to be
 * queued with AnswerDialog or AnswerMenu before the click or drag that brings up its dialog or
 * menu. The helper's timer then serves the queued answers one at a time, first to last. Items are
 * found again with ItemAt, which takes the last item of the type within two field points of the
 * point given.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace peltevo.SportPro2.Tests
{
	/// <summary>
	/// Each test wraps its Program in using, so that its Dispose marks every open document
	/// unchanged and closes the main window, even when an assertion fails part way.
	/// </summary>
	public class DrillEditingTests
	{
		[Fact]
		public void NewDrillOnTheSecondFieldIsSavedAndReopensOnItsField()
		{
			using (Program oProgram = new Program())
			{
				// NewDrill(1) picks the second entry of the New dialog's list. The field size
				// checked here is checked again after reopening, to show that the field choice is
				// kept in the file.
				oProgram.NewDrill(1);
				Assert.Equal("Untitled*", oProgram.View.Text);
				Assert.Equal(new Size(560, 580), oProgram.View.Field.FieldSize);
				// The ball is dropped on the player's own spot, and after reopening the test
				// checks that the player owns it.
				oProgram.Drop("Offence 1", new PointF(200, 200));
				oProgram.Drop("Ball", new PointF(200, 200));
				string sPath = Sport.TempFile(".spro");
				// With a path set and IsNew cleared, File > Save writes to that path with no file
				// dialog. No file dialog answer is queued, and the helper closes any dialog it was
				// not told to answer and counts that as a failure.
				oProgram.Drill.FilePath = sPath;
				oProgram.Drill.IsNew = false;
				oProgram.Menu("File", "Save");
				Assert.False(oProgram.Drill.IsDirty);
				oProgram.Menu("File", "Close");
				// With the only drill closed, the start page is the active tabbed document again.
				Assert.IsType<StartPageForm>(oProgram.Main.DockingPanel.ActiveTabbedDocument);

				// ProcessFileOpen is called directly rather than through a file dialog. Settle
				// then waits until the opened document's timer is disabled, because until then
				// View could still be the start page.
				oProgram.Main.ProcessFileOpen(sPath);
				oProgram.Settle();
				Assert.Equal(1, oProgram.Drill.Data.FieldHeader.FieldId);
				Assert.Equal(new Size(560, 580), oProgram.View.Field.FieldSize);
				FieldData.Item oPlayer = oProgram.ItemAt(new PointF(200, 200), enItemType.Player);
				Assert.Equal("Offence 1", oPlayer.Name);
				Assert.Equal(oPlayer.ItemId, oProgram.ItemAt(new PointF(200, 200), enItemType.Ball).OwnerId);
				// Opening the file puts it first in the recent-file list that is kept in the
				// application settings.
				Assert.Equal(sPath, oProgram.Main.AppSettings.GetValue("RecentFile.1"));
			}
		}

		/// <summary>
		/// Returns the line item whose point lies within two field points of the point given.
		/// ItemAt takes the last such item, so a newer line to the same point wins, and Last throws
		/// when there is none.
		/// </summary>
		private static FieldData.ItemLine LineTo(Program oProgram, PointF pointEnd)
		{
			return (FieldData.ItemLine)oProgram.ItemAt(pointEnd, enItemType.Line);
		}

		[Fact]
		public void DrawnPassOffersTheHitLinesAndHandsTheBallToTheReceiver()
		{
			using (Program oProgram = new Program())
			{
				oProgram.NewDrill(0);
				PointF pointP1 = new PointF(200, 200), pointP2 = new PointF(500, 300), pointRun = new PointF(300, 450);
				oProgram.Drop("Offence 1", pointP1);
				oProgram.Drop("Offence 2", pointP2);
				// The ball lies on Offence 1, so a line drawn from that player starts at the ball
				// holder.
				oProgram.Drop("Ball", pointP1);
				oProgram.Menu("Mode", "Draw", "Draw Line");

				List<string> alShown = new List<string>();
				// The answer is queued before the drag. When the pop-up menu comes up on release,
				// the timer copies its entry texts into alShown and clicks Pass.
				oProgram.AnswerMenu(alShown, "Pass");
				oProgram.Drag(pointP1, pointP2);
				// A line from the ball holder offers exactly these two entries, in this order.
				Assert.Equal(new[] { "Pass", "Shot" }, alShown);
				FieldData.Item oP1 = oProgram.ItemAt(pointP1, enItemType.Player);
				FieldData.Item oP2 = oProgram.ItemAt(pointP2, enItemType.Player);
				FieldData.Item oBall = oProgram.Drill.Data.Items.GetItemsByType(enItemType.Ball)[0] as FieldData.Item;
				// Single also shows that the pass added exactly one Hit line.
				FieldData.ItemLine oPass = (FieldData.ItemLine)oProgram.Drill.Data.Items.Cast<FieldData.Item>().Single(i => i is FieldData.ItemLine && ((FieldData.ItemLine)i).LineType.BaseType == enBaseLineType.Hit);
				Assert.Equal("Pass", oPass.LineType.Name);
				Assert.Equal(oP1.ItemId, oPass.OwnerId);
				// the receive line stands hidden at the receiver, and the ball goes over with the pass
				FieldData.ItemLine oReceive = (FieldData.ItemLine)oProgram.Drill.Data.Items.Cast<FieldData.Item>().Single(i => i is FieldData.ItemLine && ((FieldData.ItemLine)i).LineType.BaseType == enBaseLineType.Receive);
				Assert.True(oReceive.Hidden);
				Assert.Equal(oP2.ItemId, oReceive.OwnerId);
				// Same rather than Equal: the receive line holds the receiver's own point object,
				// not an equal copy.
				Assert.Same(oP2.ItemPoint, oReceive.ItemPoint);
				// One of the pass's target associations carries the dropped ball, and that
				// association is what ties the ball to the pass.
				Assert.Contains(oProgram.Drill.Data.Associations.GetTargetItems(oPass).Cast<FieldData.ItemAssociation>(), a => a.Ball == oBall);

				// a player without the ball chooses among the run lines; the choice can be left
				PointF pointP3 = new PointF(700, 150);
				oProgram.Drop("Offence 3", pointP3);
				// An answer with no path closes the menu unchosen. The next check shows that no
				// line was left ending at the run point.
				oProgram.AnswerMenu(null);
				oProgram.Drag(pointP3, pointRun);
				Assert.DoesNotContain(oProgram.Drill.Data.Items.Cast<FieldData.Item>(), i => i.ItemType == enItemType.Line && i.ItemPoint.PointX == pointRun.X);
				alShown.Clear();
				oProgram.AnswerMenu(alShown, "Screen");
				oProgram.Drag(pointP3, pointRun);
				// A player without the ball is offered Run and Screen instead of Pass and Shot.
				Assert.Equal(new[] { "Run", "Screen" }, alShown);
				Assert.Equal("Screen", LineTo(oProgram, pointRun).LineType.Name);
			}
		}

		/// <summary>
		/// Returns the one association of the given mode that has the item as its source, or null
		/// when there is none. SingleOrDefault throws if there are several.
		/// </summary>
		private static FieldData.ItemAssociation Link(Program oProgram, FieldData.Item oSource, enAssoicationMode iMode)
		{
			return oProgram.Drill.Data.Associations.GetSourceItemsByMode(oSource, iMode).Cast<FieldData.ItemAssociation>().SingleOrDefault();
		}

		[Fact]
		public void DelayAndMarkingLinesJoinAPlayersRunToAnotherPlayer()
		{
			using (Program oProgram = new Program())
			{
				oProgram.NewDrill(0);
				PointF pointP1 = new PointF(200, 200), pointP2 = new PointF(500, 300), pointD1 = new PointF(260, 330), pointRun = new PointF(300, 450);
				oProgram.Drop("Offence 1", pointP1);
				oProgram.Drop("Offence 2", pointP2);
				oProgram.Drop("Defence 1", pointD1);
				oProgram.Menu("Mode", "Draw", "Draw Line");
				oProgram.AnswerMenu(null, "Run");
				oProgram.Drag(pointP1, pointRun);
				FieldData.Item oRun = LineTo(oProgram, pointRun);
				FieldData.Item oP2 = oProgram.ItemAt(pointP2, enItemType.Player);
				FieldData.Item oP1 = oProgram.ItemAt(pointP1, enItemType.Player);
				FieldData.Item oD1 = oProgram.ItemAt(pointD1, enItemType.Player);

				// The delay is dragged from the end of the run to a player, and it is stored with
				// the run line as source and the player as target.
				oProgram.Menu("Mode", "Draw", "Draw Delay Line");
				oProgram.Drag(pointRun, pointP2);
				Assert.Same(oP2, Link(oProgram, oRun, enAssoicationMode.Delay).TargetItem);
				// a delay from a player's run back to the same player is refused
				oProgram.Drag(pointRun, pointP1);
				// After the refused drag, no delay association has P1 as its source.
				Assert.Null(Link(oProgram, oP1, enAssoicationMode.Delay));

				// a marking, and clearing the field, change a saved drill
				oProgram.Drill.FilePath = Sport.TempFile(".spro");
				oProgram.Drill.IsNew = false;
				// This first Save clears the changed flag, so the IsDirty check below is caused by
				// the marking alone.
				oProgram.Menu("File", "Save");
				oProgram.Menu("Mode", "Draw", "Player Marking");
				// The marking is dragged from the defender to the attacker, which gives a Tag
				// association from D1 to P1.
				oProgram.Drag(pointD1, pointP1);
				Assert.Same(oP1, Link(oProgram, oD1, enAssoicationMode.Tag).TargetItem);
				Assert.True(oProgram.Drill.IsDirty);
				oProgram.Menu("File", "Save");
				// The second Save brings up a dialog with a Yes button. Its answer is queued
				// before the menu is clicked.
				oProgram.AnswerDialog<Form>(f => Program.ButtonOf(f, "Yes").PerformClick());
				// Clear All empties the item list and marks the saved drill changed again.
				oProgram.Menu("Edit", "Clear All");
				Assert.Empty(oProgram.Drill.Data.Items);
				Assert.True(oProgram.Drill.IsDirty);
			}
		}

		[Fact]
		public void ItemMenuFacesRenamesAndChangesTheLineOfTheItemsAtAPoint()
		{
			using (Program oProgram = new Program())
			{
				oProgram.NewDrill(0);
				PointF pointP1 = new PointF(200, 200), pointP2 = new PointF(500, 300), pointP3 = new PointF(700, 450), pointZone = new PointF(700, 100);
				oProgram.Drop("Offence 1", pointP1);
				oProgram.Drop("Offence 2", pointP2);
				oProgram.Drop("Offence 3", pointP3);
				oProgram.Drop("Ball", pointP1);
				oProgram.Drop("Rectangle Zone", pointZone);
				oProgram.Menu("Mode", "Draw", "Draw Line");
				// Three passes are drawn: P1 to P2 carries the ball over, then P2 to P3 and P3
				// back to P2. That leaves two Hit lines ending at P2.
				foreach (PointF[] aPass in new[] { new[] { pointP1, pointP2 }, new[] { pointP2, pointP3 }, new[] { pointP3, pointP2 } })
				{
					oProgram.AnswerMenu(null, "Pass");
					oProgram.Drag(aPass[0], aPass[1]);
				}
				// The right-clicks below are made in Move mode.
				oProgram.Menu("Mode", "Move");
				FieldData.Item oP1 = oProgram.ItemAt(pointP1, enItemType.Player);

				// an entry of the menu comes back as its number
				List<string> alShown = new List<string>();
				// Direction > Left is reached through its submenu. Find walks each text of the
				// path down the drop-down items and throws if an entry is missing or hidden.
				oProgram.AnswerMenu(alShown, "Direction", "Left");
				oProgram.Click(pointP1, MouseButtons.Right);
				// The menu shown at P1 includes an entry for the player's own properties.
				Assert.Contains("Player Properties", alShown);
				Assert.True(oP1.IsFacing(FieldData.Item.enFacing.Left));
				// Two answers are queued in order: first the menu entry, then the properties
				// dialog that the entry opens.
				oProgram.AnswerMenu(null, "Player Properties");
				oProgram.AnswerDialog<ItemPropertiesForm>(f =>
				{
					// The dialog's first TextBox is taken to be the name field.
					f.Controls.OfType<TextBox>().First().Text = "Point Guard";
					f.AcceptButton.PerformClick();
				});
				oProgram.Click(pointP1, MouseButtons.Right);
				Assert.Equal("Point Guard", oP1.Name);

				// an entry for one of the passes into the point comes back with that line's id
				FieldData.ItemLine[] aPassesIn = oProgram.Drill.Data.Items.Cast<FieldData.Item>().OfType<FieldData.ItemLine>()
					.Where(l => l.LineType.BaseType == enBaseLineType.Hit && l.ItemPoint.PointX == pointP2.X).OrderBy(l => l.ItemId).ToArray();
				// The two lines are sorted by ItemId, so the assertion below can tell which one of
				// them changed.
				Assert.Equal(2, aPassesIn.Length);
				// Change Line > Pass(2) picks the second pass by the text of its entry. The queued
				// Shot answer then picks the new type from the menu that follows.
				oProgram.AnswerMenu(null, "Change Line", "Pass(2)");
				oProgram.AnswerMenu(null, "Shot");
				oProgram.Click(pointP2, MouseButtons.Right);
				// Only the second pass became a shot; the first one is still a pass.
				Assert.Equal(new[] { "Pass", "Shot" }, aPassesIn.Select(l => l.LineType.Name));

				oProgram.Menu("Mode", "Zone");
				// This point lies 40 field points right of and below the zone's drop point, so the
				// click lands inside the zone.
				PointF pointInZone = new PointF(pointZone.X + 40, pointZone.Y + 40);
				oProgram.Click(pointInZone, MouseButtons.Left);
				oProgram.AnswerMenu(null, "Zone Properties");
				oProgram.AnswerDialog<ZonePropertiesForm>(f =>
				{
					// The only NumericUpDown with a maximum of 255 is taken to be the alpha
					// control. The 128 set here is read back as the alpha of the zone colour.
					f.Controls.OfType<NumericUpDown>().Single(n => n.Maximum == 255).Value = 128;
					f.AcceptButton.PerformClick();
				});
				oProgram.Click(pointInZone, MouseButtons.Right);
				// ZoneColour is held as an ARGB integer, so Color.FromArgb turns it back into a
				// colour and exposes its alpha.
				Assert.Equal(128, Color.FromArgb(((FieldData.ItemZone)oProgram.ItemAt(pointZone, enItemType.Zone)).ZoneColour).A);
			}
		}

		[Fact]
		public void UndoRedoAndCopyPasteIntoASecondDrill()
		{
			using (Program oProgram = new Program())
			{
				oProgram.NewDrill(0);
				PointF pointP1 = new PointF(200, 200), pointMoved = new PointF(300, 260);
				oProgram.Drop("Offence 1", pointP1);
				FieldData.Item oP1 = oProgram.ItemAt(pointP1, enItemType.Player);
				// Dragging the player moves it. Undo puts it back at its drop point, and Redo
				// moves it again.
				oProgram.Drag(pointP1, pointMoved);
				Assert.Equal(pointMoved, TestDrill.Pos(oP1));
				oProgram.Menu("Edit", "Undo");
				Assert.Equal(pointP1, TestDrill.Pos(oP1));
				oProgram.Menu("Edit", "Redo");
				Assert.Equal(pointMoved, TestDrill.Pos(oP1));

				// The left click selects the moved player so that Copy has something to copy.
				oProgram.Click(pointMoved, MouseButtons.Left);
				oProgram.Menu("Edit", "Copy");
				FieldView oFirst = oProgram.View;
				// The second drill opens in a view of its own, and Paste goes into that active
				// view.
				oProgram.NewDrill(0);
				Assert.NotSame(oFirst, oProgram.View);
				oProgram.Menu("Edit", "Paste");
				// Only the copied player arrives, keeping its name, and pasting marks the new
				// drill changed.
				Assert.Equal(new[] { "Offence 1" }, oProgram.Drill.Data.Items.Cast<FieldData.Item>().Select(i => i.Name));
				Assert.True(oProgram.Drill.IsDirty);
			}
		}

		[Fact]
		public void ClosingAnUnsavedDrillAsksFirst()
		{
			using (Program oProgram = new Program())
			{
				oProgram.NewDrill(0);
				oProgram.Drop("Offence 1", new PointF(200, 200));
				FieldView oView = oProgram.View;
				// Cancel on the close question keeps the same view open.
				oProgram.AnswerDialog<Form>(f => f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Cancel").PerformClick());
				oProgram.Menu("File", "Close");
				Assert.Same(oView, oProgram.View);

				// a save that fails keeps the drill open and changed
				oProgram.Drill.FilePath = Path.Combine(Sport.TempFile(""), "drill.spro");
				oProgram.Drill.IsNew = false;
				// Yes to the close question tries to save. The failed save leaves the view open
				// and the drill changed.
				oProgram.AnswerDialog<Form>(f => Program.ButtonOf(f, "Yes").PerformClick());
				oProgram.Menu("File", "Close");
				Assert.Same(oView, oProgram.View);
				Assert.True(oProgram.Drill.IsDirty);

				// No discards the changes and closes the drill.
				oProgram.AnswerDialog<Form>(f => f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "No").PerformClick());
				oProgram.Menu("File", "Close");
				Assert.IsType<StartPageForm>(oProgram.Main.DockingPanel.ActiveTabbedDocument);

				// exit asks for each drill; the views go with their toolbars, none left to the finalizer
				oProgram.NewDrill(0);
				FieldView oSecond = oProgram.View;
				oProgram.NewDrill(0);
				// One No answer is queued for each of the two drills still open, since Exit asks
				// about each of them.
				for (int i = 0; i < 2; i++)
				{
					oProgram.AnswerDialog<Form>(f => Program.ButtonOf(f, "No").PerformClick());
				}
				oProgram.Menu("File", "Exit");
				Assert.True(oProgram.Main.IsDisposed);
				foreach (FieldView oClosed in new[] { oView, oSecond })
				{
					// Program.Field reads each closed view's private toolbar fields through
					// reflection, to check that they were disposed.
					Assert.True(Program.Field<Control>(oClosed, "toolBarField").IsDisposed);
					Assert.True(Program.Field<Control>(oClosed, "toolBarPlay").IsDisposed);
				}
			}
		}

		[Fact]
		public void SavedTemplateIsOfferedByNewAndOpensUntitled()
		{
			using (Program oProgram = new Program())
			{
				oProgram.NewDrill(1);
				oProgram.Drop("Offence 1", new PointF(200, 200));
				// The Save as Template dialog takes the template's name in its first text box.
				oProgram.AnswerDialog<SaveTemplateForm>(f =>
				{
					f.Controls.OfType<TextBox>().First().Text = "Press";
					f.AcceptButton.PerformClick();
				});
				oProgram.Menu("File", "Save as Template");
				// The template is written as Press.spro under Templates in the user data folder.
				// The drill itself keeps the Untitled path and stays changed.
				Assert.True(File.Exists(Path.Combine(Path.Combine(oProgram.Home.UserData, "Templates"), "Press.spro")));
				Assert.Equal("Untitled", oProgram.Drill.FilePath);
				Assert.True(oProgram.Drill.IsDirty);

				string[] asOffered = null;
				// The New dialog's list is read first, and then its last entry, the new template,
				// is chosen.
				oProgram.AnswerDialog<NewForm>(f =>
				{
					ListBox oList = f.Controls.OfType<ListBox>().First();
					asOffered = oList.Items.Cast<object>().Select(o => o.ToString()).ToArray();
					oList.SelectedIndex = oList.Items.Count - 1;
					f.AcceptButton.PerformClick();
				});
				oProgram.Menu("File", "New");
				// The template comes after the three built-in entries and is shown with a
				// Template: prefix.
				Assert.Equal(new[] { "Full Court", "Half Court", "Coach Plan", "Template: Press" }, asOffered);
				// A drill opened from a template is new and untitled, yet it keeps the template's
				// field and items.
				Assert.Equal("Untitled*", oProgram.View.Text);
				Assert.True(oProgram.Drill.IsNew);
				Assert.Equal(1, oProgram.Drill.Data.FieldHeader.FieldId);
				Assert.Equal("Offence 1", ((FieldData.Item)oProgram.Drill.Data.Items[0]).Name);
			}
		}
	}
}
