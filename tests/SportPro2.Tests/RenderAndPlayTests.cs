/*
 * Tests that draw a drill through PrintDrill and animate it through FieldLogicPlay, then check the
 * bitmaps by looking for known colours inside chosen rectangles. TestDrill supplies the field,
 * data, players and run line. Printer and Paint turn a drill or a play frame into a bitmap the
 * size of the field. The play tests call NextScreen to advance frames and read each frame back
 * with Paint.
 */
using System.Drawing;
using Xunit;

namespace peltevo.SportPro2.Tests
{
	public class RenderAndPlayTests
	{
		/// <summary>
		/// Colours the tests look for in rendered bitmaps. A search only matches if the drill's
		/// items are drawn in exactly these colours.
		/// </summary>
		static readonly Color Offence = Color.FromArgb(220, 20, 20);
		static readonly Color OffenceWithBall = Color.FromArgb(150, 0, 0);
		static readonly Color Defence = Color.FromArgb(20, 60, 220);
		static readonly Color Ball = Color.FromArgb(255, 140, 0);

		/// <summary>
		/// The page size and field display both equal the field size, and the scale is 1. This lets
		/// the tests compare item coordinates such as (200, 200) directly with pixel positions on
		/// the page. The lines are coloured, and SelectColour is set to Lime, which the label check
		/// below looks for.
		/// </summary>
		static PrintDrill Printer(TestDrill oDrill)
		{
			PrintDrill oPrint = new PrintDrill();
			oPrint.Field = oDrill.Field;
			oPrint.Data = oDrill.Data;
			oPrint.PageSize = oDrill.Field.FieldSize;
			oPrint.FieldDisplay = oDrill.Field.FieldSize;
			oPrint.PageScale = 1;
			oPrint.ShowText = false;
			oPrint.ColourLines = true;
			oPrint.FontFace = "Arial";
			oPrint.FontSize = 10;
			oPrint.LineWidth = 1;
			oPrint.SelectColour = Color.Lime;
			return oPrint;
		}

		/// <summary>
		/// Each call makes a new field-sized bitmap. The white clear ensures any searched colour
		/// comes from the play's own painting, which is drawn at offset (0, 0).
		/// </summary>
		static Bitmap Paint(TestDrill oDrill, FieldLogicPlay oPlay)
		{
			Bitmap oBmp = new Bitmap(oDrill.Field.FieldSize.Width, oDrill.Field.FieldSize.Height);
			using (Graphics g = Graphics.FromImage(oBmp))
			{
				g.Clear(Color.White);
				oPlay.OnPaint(g, new Point(0, 0));
			}
			return oBmp;
		}

		[Fact]
		public void PrintedDrillShowsItemsLinesAndOnlyVisibleLayers()
		{
			TestDrill oDrill = new TestDrill();
			PrintDrill oPrint = Printer(oDrill);
			Bitmap oPage = (Bitmap)oPrint.Render();

			// The ball carrier is searched only in a 60-pixel square around (200, 200), so other
			// items of the same colour can't match.
			Pixels.Near(new PointF(199.5f, 199.5f), Pixels.Find(oPage, OffenceWithBall, new Rectangle(170, 170, 60, 60)));
			Pixels.Near(new PointF(499.5f, 299.5f), Pixels.Find(oPage, Offence, new Rectangle(470, 270, 60, 60)));
			Assert.NotNull(Pixels.Find(oPage, Defence, new Rectangle(230, 170, 60, 60)));
			// The run is cast to ItemLine to read its line type. With ColourLines on, the run is
			// expected in that type's colour near its path.
			LineTypeInfo oRun = ((FieldData.ItemLine)oDrill.Run).LineType;
			Assert.NotNull(Pixels.Find(oPage, oRun.LineColourObj, new Rectangle(225, 125, 40, 40), 40));
			// Before labels are switched on, no Lime may appear in the strip just below the player
			// at (500, 300).
			Assert.Null(Pixels.Find(oPage, Color.Lime, new Rectangle(460, 318, 80, 30), 60));

			((FieldData.LayerItem)oDrill.Data.Layers[oDrill.Data.Layers.IndexOf(1)]).IsVisible = false;
			// After the layer found by IndexOf(1) is hidden, the defender is gone from its square.
			// With labels shown, Lime now appears in that strip.
			oPrint.ShowLabels = true;
			oPage = (Bitmap)oPrint.Render();
			Assert.Null(Pixels.Find(oPage, Defence, new Rectangle(230, 170, 60, 60)));
			Assert.NotNull(Pixels.Find(oPage, Color.Lime, new Rectangle(460, 318, 80, 30), 60));
		}

		[Fact]
		public void PlayRunsTheLinePassesTheBallAndHonoursTheDelay()
		{
			TestDrill oDrill = new TestDrill();
			// the defender runs once the first player is at the end of his run
			FieldData.Item oChase = oDrill.Line(oDrill.D1, enBaseLineType.Move, 260, 450, null);
			// A Delay association from the run to D1 makes D1's chase wait on the run.
			oDrill.Data.AddAssociation(oDrill.Run, oDrill.D1, null, false, enAssoicationMode.Delay);
			FieldLogicPlay oPlay = new FieldLogicPlay(oDrill.Data, oDrill.Field, null, null);
			oPlay.ShowLabels = false;

			// NextScreen returns false while the play still has frames. After five frames the
			// carrier has moved up and right, while the defender has not moved from (260, 200).
			for (int i = 0; i < 5; i++)
			{
				Assert.False(oPlay.NextScreen());
			}
			Bitmap oFrame = Paint(oDrill, oPlay);
			PointF? pointP1 = Pixels.Find(oFrame, OffenceWithBall);
			Assert.True(pointP1.Value.X > 205 && pointP1.Value.Y < 195, "the player runs up the curve with the ball");
			Pixels.Near(new PointF(259.5f, 199.5f), Pixels.Find(oFrame, Defence));
			// The drill data keeps P1 at x = 200, so the play moves only what is drawn, not the
			// stored item point.
			Assert.Equal(200f, oDrill.P1.ItemPoint.PointX);

			bool bBallFlew = false;
			bool bDefenderWaited = true;
			int iTicks = 0;
			// The loop runs until NextScreen reports the end. The 1000-tick cap turns a play that
			// never ends into a failed test rather than a hang.
			while (!oPlay.NextScreen())
			{
				Assert.True(++iTicks < 1000, "the play ends");
				// Only every fourth frame is painted and checked.
				if (iTicks % 4 != 0)
				{
					continue;
				}
				oFrame = Paint(oDrill, oPlay);
				PointF? pointBall = Pixels.Find(oFrame, Ball, new Rectangle(280, 130, 240, 190));
				// A ball seen between x 320 and 480 counts as a pass in flight between the two
				// offence players.
				bBallFlew |= pointBall.HasValue && pointBall.Value.X > 320 && pointBall.Value.X < 480;
				PointF? pointDefender = Pixels.Find(oFrame, Defence, new Rectangle(220, 160, 80, 320));
				// If the defender is already below y 205 while the carrier is still in the upper
				// area of the run, the defender did not wait for the run to finish.
				if (pointDefender.Value.Y > 205 && Pixels.Find(oFrame, OffenceWithBall, new Rectangle(170, 100, 140, 120)).HasValue)
				{
					bDefenderWaited = false;
				}
			}
			Assert.True(bBallFlew);
			Assert.True(bDefenderWaited);
			// In the final frame the carrier is near (700, 300) and the defender is at its chase
			// end (260, 450). No loose ball colour remains.
			oFrame = Paint(oDrill, oPlay);
			Pixels.Near(new PointF(699.5f, 299.5f), Pixels.Find(oFrame, OffenceWithBall));
			Pixels.Near(new PointF(259.5f, 449.5f), Pixels.Find(oFrame, Defence));
			Assert.Null(Pixels.Find(oFrame, Ball));
		}

		/// <summary>
		/// RenderPlay draws the play's current state, so two calls ten frames apart must differ.
		/// </summary>
		[Fact]
		public void PlayFramesChangeAsThePlayGoesOn()
		{
			TestDrill oDrill = new TestDrill();
			PrintDrill oPrint = Printer(oDrill);
			FieldLogicPlay oPlay = new FieldLogicPlay(oDrill.Data, oDrill.Field, null, null);
			Bitmap oFirst = (Bitmap)oPrint.RenderPlay(oPlay, true, true);
			for (int i = 0; i < 10; i++)
			{
				oPlay.NextScreen();
			}
			Bitmap oLater = (Bitmap)oPrint.RenderPlay(oPlay, true, true);

			Pixels.Near(new PointF(199.5f, 199.5f), Pixels.Find(oFirst, OffenceWithBall, new Rectangle(170, 170, 60, 60)));
			// After ten frames the carrier has left the 20-pixel square around its start but is
			// still drawn somewhere on the page.
			Assert.Null(Pixels.Find(oLater, OffenceWithBall, new Rectangle(190, 190, 20, 20)));
			Assert.NotNull(Pixels.Find(oLater, OffenceWithBall));
		}
	}
}
