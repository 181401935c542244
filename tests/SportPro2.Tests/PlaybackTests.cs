/*
 * Drives the drill editor through the Program helper to check playback, full-screen playing, zoom
 * keys, layers and label options. Results are judged mostly by colours in snapshots of the field.
 * PassDrill builds the shared scene of a pass from P1 to P2. Holds and Shows look for a colour in
 * a small box round a point, and Dark counts near-black pixels in a rectangle. Answers for pop-up
 * menus and dialogs are queued with AnswerMenu or AnswerDialog before the action that opens them,
 * because that action blocks until the helper's timer answers.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace peltevo.SportPro2.Tests
{
	public class PlaybackTests
	{
		/// <summary>
		/// These are the RGB colours searched for on the field: an offence player, an offence
		/// player holding the ball, a defence player, and the ball.
		/// </summary>
		static readonly Color Offence = Color.FromArgb(220, 20, 20);
		static readonly Color OffenceWithBall = Color.FromArgb(150, 0, 0);
		static readonly Color Defence = Color.FromArgb(20, 60, 220);
		static readonly Color Ball = Color.FromArgb(255, 140, 0);
		static readonly PointF P1 = new PointF(200, 200), P2 = new PointF(500, 300);

		/// <summary>
		/// A new drill: two offence players, the first with the ball, and a pass to the second.
		/// </summary>
		private static Program PassDrill()
		{
			Program oProgram = new Program();
			oProgram.NewDrill(0);
			oProgram.Drop("Offence 1", P1);
			oProgram.Drop("Offence 2", P2);
			oProgram.Drop("Ball", P1);
			oProgram.Menu("Mode", "Draw", "Draw Line");
			// Queued before the drag, since the line type menu the drag brings up is answered by
			// the helper's timer choosing Pass.
			oProgram.AnswerMenu(null, "Pass");
			oProgram.Drag(P1, P2);
			oProgram.Menu("Mode", "Move");
			return oProgram;
		}

		private static bool Holds(Bitmap oField, PointF pointPlayer)
		{
			// A 16×16 box centred on the player; finding the with-ball colour there means that
			// player holds the ball.
			return Pixels.Find(oField, OffenceWithBall, new Rectangle((int)pointPlayer.X - 8, (int)pointPlayer.Y - 8, 16, 16)) != null;
		}

		private static int Dark(Bitmap oField, Rectangle rect)
		{
			int iCount = 0;
			for (int x = rect.Left; x < rect.Right; x++)
			{
				for (int y = rect.Top; y < rect.Bottom; y++)
				{
					// Brightness under 0.2 counts as dark, which picks out label text on the light
					// field.
					iCount += oField.GetPixel(x, y).GetBrightness() < 0.2 ? 1 : 0;
				}
			}
			return iCount;
		}

		private static bool Shows(Bitmap oField, Color colour, PointF pointAt)
		{
			return Pixels.Find(oField, colour, new Rectangle((int)pointAt.X - 4, (int)pointAt.Y - 4, 8, 8)) != null;
		}

		[Fact]
		public void PlayPassesTheBallLocksEditingAndLoops()
		{
			using (Program oProgram = PassDrill())
			{
				oProgram.Menu("Play", "Play");
				Assert.False(oProgram.MenuEntry("Mode", "Move").Enabled);
				// Pause is checked once the play has reached its end, and the wait for this lasts
				// up to 20 seconds.
				Assert.True(Program.Until(() => oProgram.MenuEntry("Play", "Pause").Checked, 20), "the play ends");
				Bitmap oField = oProgram.Field();
				Assert.True(Holds(oField, P2), "the receiver has the ball");
				Assert.False(Holds(oField, P1));

				oProgram.Menu("Play", "Stop");
				Assert.True(oProgram.MenuEntry("Mode", "Move").Enabled);
				Assert.True(Holds(oProgram.Field(), P1), "back at the start");

				// with Loop on, the pass is played again after the end
				oProgram.Menu("Options", "Playing", "Loop");
				// The Loop choice is kept in the application settings as the text True.
				Assert.Equal("True", oProgram.Main.AppSettings.GetValue("PlayLoop"));
				oProgram.Menu("Play", "Play");
				// This box runs from (410, 240) to (480, 300). The pass line from (200, 200) to
				// (500, 300) crosses it at y 270 to 293, so the ball is caught in flight just
				// before it arrives.
				Rectangle rectNearP2 = new Rectangle((int)P2.X - 90, (int)P2.Y - 60, 70, 60);
				Assert.True(Program.Until(() => Pixels.Find(oProgram.Field(), Ball, rectNearP2) != null, 20), "the ball flies to the receiver");
				Assert.True(Program.Until(() => Holds(oProgram.Field(), P1), 20), "the play starts again");
				// With looping on, Pause is not checked at the end, because the play keeps going.
				Assert.False(oProgram.MenuEntry("Play", "Pause").Checked);
				oProgram.Menu("Play", "Stop");
			}
		}

		[Fact]
		public void FullScreenPlaysTheDrillAndEscapeClosesIt()
		{
			using (Program oProgram = PassDrill())
			{
				oProgram.Menu("View", "Full Screen");
				// Exactly one full-screen form must be open. Its field is the only child control
				// with a context menu.
				DrillFullScreenForm oFull = Application.OpenForms.OfType<DrillFullScreenForm>().Single();
				Control oField = oFull.Controls.Cast<Control>().Single(c => c.ContextMenuStrip != null);
				// Queued before the menu is shown, so the helper's timer clicks Play once the menu
				// is up.
				oProgram.AnswerMenu(null, "Play");
				oField.ContextMenuStrip.Show(oField, new Point(10, 10));
				Assert.True(Program.Until(() => Pixels.Find(Program.Snapshot(oField), OffenceWithBall) != null && !oField.ContextMenuStrip.Visible, 30));
				PointF pointFirst = Pixels.Find(Program.Snapshot(oField), OffenceWithBall).Value;
				// The receiver stands 300 field points right of the passer. The with-ball colour
				// moving more than 50 pixels right shows the pass arrived, without assuming the
				// full-screen scale.
				Assert.True(Program.Until(() => { PointF? pointNow = Pixels.Find(Program.Snapshot(oField), OffenceWithBall); return pointNow != null && pointNow.Value.X > pointFirst.X + 50; }, 20), "the ball reaches the receiver");

				// Escape is sent as a key down and a key up on the form itself, through Control's
				// protected handlers.
				MethodInfo oKeyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
				MethodInfo oKeyUp = typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic);
				oKeyDown.Invoke(oFull, new object[] { new KeyEventArgs(Keys.Escape) });
				oKeyUp.Invoke(oFull, new object[] { new KeyEventArgs(Keys.Escape) });
				Program.Pump();
				Assert.True(oFull.IsDisposed || !oFull.Visible);
			}
		}

		[Fact]
		public void ZoomKeysStepUpToTheLargestZoomAndBackDown()
		{
			using (Program oProgram = new Program())
			{
				oProgram.NewDrill(0);
				MethodInfo oKeyUp = typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic);
				// Fourteen Ctrl+Plus presses are expected to reach the largest scale, 16, and stay
				// there. One Ctrl+Minus then steps down to 12.
				for (int i = 0; i < 14; i++)
				{
					oKeyUp.Invoke(oProgram.View, new object[] { new KeyEventArgs(Keys.Control | Keys.Oemplus) });
				}
				Assert.Equal(16f, oProgram.View.Field.Scale);
				oKeyUp.Invoke(oProgram.View, new object[] { new KeyEventArgs(Keys.Control | Keys.OemMinus) });
				Assert.Equal(12f, oProgram.View.Field.Scale);
			}
		}

		[Fact]
		public void LayersHideAndOrderTheirItemsAndAreSavedWithTheDrill()
		{
			using (Program oProgram = new Program())
			{
				oProgram.NewDrill(0);
				oProgram.Drop("Offence 1", P1);
				oProgram.Menu("Window", "Show Layers");
				LayerInfoForm oLayers = oProgram.Main.DockingPanel.GetDockControls().OfType<LayerInfoForm>().Single();
				ListView oList = oLayers.Controls.OfType<ListView>().Single();
				Assert.True(Program.Press(oLayers, "Add Layer"));
				// The defence player dropped next is asserted to be on Layers[0], the layer
				// matching this first list entry.
				oList.Items[0].Selected = true;
				Program.Pump();
				PointF pointOver = new PointF(P1.X + 10, P1.Y);
				oProgram.Drop("Defence 1", pointOver);
				FieldData.Item oDefence = oProgram.ItemAt(pointOver, enItemType.Player);
				Assert.Equal(((FieldData.LayerItem)oProgram.Drill.Data.Layers[0]).LayerId, oDefence.ItemPoint.LayerId);
				// P1 plus 5 lies between the two players, whose centres are 10 points apart, so
				// both cover it. The colour found shows which player is drawn on top.
				PointF pointShared = new PointF(P1.X + 5, P1.Y);
				Assert.True(Shows(oProgram.Field(), Defence, pointShared));

				// the lower layer's items go under
				Assert.True(Program.Press(oLayers, "Move Layer Down"));
				Assert.True(Shows(oProgram.Field(), Offence, pointShared));

				// on a field that lets a pass rebound, the rebound's point lies on the pass's layer
				oProgram.View.Field.CanExtendHitLine = true;
				PointF pointFrom = new PointF(700, 100), pointTo = new PointF(700, 450);
				oProgram.Drop("Offence 3", pointFrom);
				oProgram.Drop("Ball", pointFrom);
				oProgram.Drop("Offence 4", pointTo);
				oProgram.Menu("Mode", "Draw", "Draw Line");
				oProgram.AnswerMenu(null, "Pass");
				oProgram.Drag(pointFrom, pointTo);
				oProgram.Menu("Mode", "Move");
				// Queued before the right click on the pass's end, whose menu offers Line To
				// Rebound.
				oProgram.AnswerMenu(null, "Line To Rebound");
				oProgram.Click(pointTo, MouseButtons.Right);
				// The pass is the only line whose base type is Hit.
				FieldData.ItemLine oPass = oProgram.Drill.Data.Items.Cast<FieldData.Item>().OfType<FieldData.ItemLine>().Single(l => l.LineType.BaseType == enBaseLineType.Hit);
				Assert.Equal(enLineMode.Rebound, oPass.LineMode);
				Assert.Equal(oDefence.ItemPoint.LayerId, oPass.CurvePoint.LayerId);

				// a hidden layer is not drawn
				oList.Items.Cast<ListViewItem>().Single(i => i.Text == "Layer 2").Checked = false;
				Program.Pump();
				Bitmap oField = oProgram.Field();
				// This box spans 30 points right of the defence player's centre and 10 above and
				// below it, away from the offence player at P1.
				Assert.Null(Pixels.Find(oField, Defence, new Rectangle((int)pointOver.X, (int)pointOver.Y - 10, 30, 20)));

				string sPath = Sport.TempFile(".spro");
				// With a path set and IsNew cleared, File > Save must not bring up a file dialog.
				// None is queued, and the helper fails any dialog left unanswered.
				oProgram.Drill.FilePath = sPath;
				oProgram.Drill.IsNew = false;
				oProgram.Menu("File", "Save");
				oProgram.Menu("File", "Close");
				// Settle waits until the reopened document's view is active before its layers are
				// read.
				oProgram.Main.ProcessFileOpen(sPath);
				oProgram.Settle();
				// The layer names, in order, and the hidden state of Layer 2 come back from the
				// file.
				Assert.Equal(new[] { "Base Layer", "Layer 2" }, oProgram.Drill.Data.Layers.Cast<FieldData.LayerItem>().Select(l => l.Name));
				Assert.Equal(new[] { true, false }, oProgram.Drill.Data.Layers.Cast<FieldData.LayerItem>().Select(l => l.IsVisible));
			}
		}

		[Fact]
		public void LabelIconSizeAndFontOptionsRedrawTheDrills()
		{
			using (Program oProgram = new Program())
			{
				oProgram.NewDrill(0);
				oProgram.Drop("Offence 1", P1);
				FieldData.Item oFirst = oProgram.ItemAt(P1, enItemType.Player);
				// A second drill with the same player at the same point, so the options are also
				// checked on a drill that is not in front.
				oProgram.NewDrill(1);
				oProgram.Drop("Offence 1", P1);
				FieldData.Item oSecond = oProgram.ItemAt(P1, enItemType.Player);
				// This box starts at (120, 221) and is 160 wide and 60 high, under the player at
				// P1 where its name is drawn.
				Rectangle rectLabel = new Rectangle((int)P1.X - 80, (int)P1.Y + 21, 160, 60);
				int iLabel = Dark(oProgram.Field(), rectLabel);
				Assert.True(iLabel > 20, "the player's name is shown");

				// The Players entry toggles: the first click hides the names, leaving no dark
				// pixels, and the second shows them again.
				oProgram.Menu("Options", "Labels", "Players");
				Assert.Equal(0, Dark(oProgram.Field(), rectLabel));
				oProgram.Menu("Options", "Labels", "Players");

				int iWidth = ((ImageInfoImage)oFirst.GetImageInfo()).MainImageScale.Width;
				oProgram.AnswerDialog<ImageSizeForm>(f =>
				{
					// The size spin box is the one whose maximum is 200. Setting it to 200 is
					// expected to double the icon width, within a pixel, in both drills.
					f.Controls.OfType<NumericUpDown>().Single(n => n.Maximum == 200).Value = 200;
					f.AcceptButton.PerformClick();
				});
				oProgram.Menu("Options", "Labels", "Field Icon Size");
				Assert.InRange(((ImageInfoImage)oFirst.GetImageInfo()).MainImageScale.Width, 2 * iWidth - 1, 2 * iWidth + 1);
				Assert.InRange(((ImageInfoImage)oSecond.GetImageInfo()).MainImageScale.Width, 2 * iWidth - 1, 2 * iWidth + 1);

				// Font size 20 is stored as the FontSize setting and must at least double the dark
				// pixels under the player.
				oProgram.AnswerDialog<FontProperties>(f =>
				{
					f.Controls.OfType<NumericUpDown>().Single().Value = 20;
					f.AcceptButton.PerformClick();
				});
				oProgram.Menu("Options", "Labels", "Font Set Up");
				Assert.Equal("20", oProgram.Main.AppSettings.GetValue("FontSize"));
				Assert.True(Dark(oProgram.Field(), rectLabel) > 2 * iLabel, "the name is written larger");
			}
		}
	}
}
