/*
 * Tests the video library and the custom player toolbox through the running program. Each test
 * drives menus, buttons and modal dialogs on a Program instance. Dialog and menu answers are
 * registered before the action that opens them. Tiny generated files stand in for media and
 * pictures.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace peltevo.SportPro2.Tests
{
	public class VideoAndToolboxTests
	{
		/// <summary>
		/// A clip of a few bytes; an AVI one starts with the main header, 320 by 240.
		/// </summary>
		private static string Clip(string sExtension)
		{
			// The header is written with zero chunk sizes. After the 'avih' tag and its size of 56
			// come eight zero dwords (32 bytes), then width and height as little-endian 32-bit
			// integers. The .mpg clip gets the same bytes.
			string sFile = Sport.TempFile(sExtension);
			using (BinaryWriter oWriter = new BinaryWriter(File.Create(sFile)))
			{
				oWriter.Write(new byte[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F', 0, 0, 0, 0, (byte)'A', (byte)'V', (byte)'I', (byte)' ' });
				oWriter.Write(new byte[] { (byte)'L', (byte)'I', (byte)'S', (byte)'T', 0, 0, 0, 0, (byte)'h', (byte)'d', (byte)'r', (byte)'l' });
				oWriter.Write(new byte[] { (byte)'a', (byte)'v', (byte)'i', (byte)'h', 56, 0, 0, 0 });
				oWriter.Write(new byte[32]);
				oWriter.Write(320);
				oWriter.Write(240);
			}
			return sFile;
		}

		/// <summary>
		/// Opens the library window and adds the clips in the given order, each through a file
		/// dialog answered with that path. It returns the list control that shows them.
		/// </summary>
		private static ListView VideoList(Program oProgram, params string[] asClips)
		{
			oProgram.Menu("Window", "Show Video Library");
			foreach (string sClip in asClips)
			{
				oProgram.AnswerFileDialog(sClip);
				Assert.True(Program.Press(oProgram.Main.VideoLibrary, "Add a Media File"));
			}
			return Program.Named<ListView>(oProgram.Main.VideoLibrary, "listViewVideo");
		}

		[Fact]
		public void VideoListIsReorderedKeptInTheDrillAndMarksAGoneFile()
		{
			using (Program oProgram = new Program())
			{
				oProgram.NewDrill(0);
				string sAvi = Clip(".avi"), sMpg = Clip(".mpg"), sGone = Clip(".avi");
				ListView oList = VideoList(oProgram, sAvi, sMpg, sGone);
				// two neighbours move down together, and up again
				oList.Items[0].Selected = true;
				oList.Items[1].Selected = true;
				Assert.True(Program.Press(oProgram.Main.VideoLibrary, "Move Down"));
				Assert.Equal(new[] { sGone, sAvi, sMpg }, oProgram.Drill.Data.VideoLibrary.Cast<FieldData.VideoItem>().Select(v => v.Filename));
				oList.Items[1].Selected = true;
				oList.Items[2].Selected = true;
				Assert.True(Program.Press(oProgram.Main.VideoLibrary, "Move Up"));
				oList.Items[1].Selected = true;
				Assert.True(Program.Press(oProgram.Main.VideoLibrary, "Move Up"));
				oList.Items[1].Selected = true;
				// The Yes answer is queued before Delete is pressed, so the confirmation box
				// Delete opens is closed with Yes.
				oProgram.AnswerDialog<Form>(f => Program.ButtonOf(f, "Yes").PerformClick());
				Assert.True(Program.Press(oProgram.Main.VideoLibrary, "Delete"));

				string sPath = Sport.TempFile(".spro");
				// A set path and IsNew false let Save write straight to sPath.
				oProgram.Drill.FilePath = sPath;
				oProgram.Drill.IsNew = false;
				oProgram.Menu("File", "Save");
				oProgram.Menu("File", "Close");
				// The clip is removed only after saving, so the reopened drill refers to a file
				// that no longer exists.
				File.Delete(sGone);
				oProgram.Main.ProcessFileOpen(sPath);
				oProgram.Settle();

				Assert.Equal(new[] { sMpg, sGone }, oProgram.Drill.Data.VideoLibrary.Cast<FieldData.VideoItem>().Select(v => v.Filename));
				// The present clip keeps image 0, while the missing one is shown with image 1.
				Assert.Equal(new[] { 0, 1 }, oList.Items.Cast<ListViewItem>().Select(i => i.ImageIndex));
			}
		}

		[Fact]
		public void VideoOpensInItsTabThatPlaysPausesAndStops()
		{
			using (Program oProgram = new Program())
			{
				oProgram.NewDrill(0);
				string sAvi = Clip(".avi");
				ListView oList = VideoList(oProgram, sAvi);
				oList.Items[0].Selected = true;
				// OnItemActivate is protected, so it is invoked by reflection to act as if the
				// selected item were activated, without real mouse or key input.
				typeof(ListView).GetMethod("OnItemActivate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(oList, new object[] { EventArgs.Empty });
				oProgram.Settle();
				VideoView oView = Assert.IsType<VideoView>(oProgram.Main.DockingPanel.ActiveTabbedDocument);
				Assert.Equal(Path.GetFileName(sAvi), oView.Text);

				oProgram.Menu("Play", "Play");
				Assert.True(oProgram.MenuEntry("Play", "Play").Checked);
				oProgram.Menu("Play", "Pause");
				Assert.True(oProgram.MenuEntry("Play", "Pause").Checked);
				oProgram.Menu("Play", "Stop");
				Assert.True(oProgram.MenuEntry("Play", "Stop").Checked);
				// Once stopped, Pause can no longer be chosen.
				Assert.False(oProgram.MenuEntry("Play", "Pause").Enabled);
			}
		}

		/// <summary>
		/// A 32 by 32 PNG filled with one colour, so the drawn player can later be found by that
		/// colour on the field.
		/// </summary>
		private static string Picture(Color colour)
		{
			string sFile = Sport.TempFile(".png");
			using (Bitmap oBmp = new Bitmap(32, 32))
			using (Graphics oGr = Graphics.FromImage(oBmp))
			using (FileStream oFile = File.Create(sFile))
			{
				oGr.Clear(colour);
				oBmp.Save(oFile, ImageFormat.Png);
			}
			return sFile;
		}

		[Fact]
		public void UserPlayerJoinsTheToolboxIsDroppedKeptAndRemoved()
		{
			using (Program oProgram = new Program())
			{
				oProgram.NewDrill(0);
				ListView oPlayers = Program.Named<ListView>(Program.Named<ToolBoxForm>(oProgram.Main, "ToolBoxForm"), "listViewPlayer");
				string sPicture = Picture(Color.Purple), sWithBall = Picture(Color.Orange);
				// The Add answer is queued before the context menu is shown at the next step, and
				// the image dialog is filled in and accepted.
				oProgram.AnswerMenu(null, "Add");
				oProgram.AnswerDialog<ToolboxImageForm>(f =>
				{
					ImageInfo oItem = (ImageInfo)Program.Named<PropertyGrid>(f, "propertyGridItem").SelectedObject;
					oItem.Title = "Star";
					oItem.MainFile = sPicture;
					oItem.BallFile = sWithBall;
					f.AcceptButton.PerformClick();
				});
				oPlayers.ContextMenuStrip.Show(oPlayers, new Point(10, 10));
				Assert.True(Program.Until(() => oPlayers.Items.Cast<ListViewItem>().Any(i => i.Text == "Star"), 30));
				ListViewItem oStar = oPlayers.Items.Cast<ListViewItem>().Single(i => i.Text == "Star");
				// A new user image gets an id above the control's UserImageId.
				Assert.True(((ImageInfo)oStar.Tag).Id > oProgram.Main.SportCtrl.UserImageId);
				oProgram.Drop("Star", new PointF(200, 200));
				Assert.NotNull(Pixels.Find(oProgram.Field(), Color.Purple, 10));

				// A second StartForm is a fresh start of the program, so finding the item here
				// shows the toolbox entry was stored and reloaded with its ball picture.
				using (StartForm oRestarted = new StartForm())
				{
					oRestarted.Show();
					ImageInfoImage oKept = (ImageInfoImage)Assert.Single(oRestarted.SportCtrl.CustomToolbox.Cast<ImageInfo>());
					Assert.Equal("Star", oKept.Title);
					Assert.Equal(Color.Orange.ToArgb(), ((Bitmap)oKept.BallImage).GetPixel(1, 1).ToArgb());
				}

				oStar.Selected = true;
				oProgram.AnswerMenu(null, "Remove");
				oProgram.AnswerDialog<Form>(f => Program.ButtonOf(f, "Yes").PerformClick());
				oPlayers.ContextMenuStrip.Show(oPlayers, new Point(10, 10));
				Assert.True(Program.Until(() => !oPlayers.Items.Cast<ListViewItem>().Any(i => i.Text == "Star"), 30));
				// After removal the stored toolbox file in the user data folder no longer contains
				// the title.
				Assert.DoesNotContain("Star", File.ReadAllText(Path.Combine(oProgram.Home.UserData, "custom_toolbox.spdb")));
			}
		}
	}
}
