/*
 * Checks a drill's exports (JPEG, Word, PDF, HTML), its page setup window and its printed page.
 * The drill, from DrillWithComments, has one offence player at (200, 200) and two lines of
 * comments. Each dialog is answered through the Program helper's queue, and each answer is queued
 * before the click that opens its dialog. Answers for dialogs opened from inside another dialog
 * are queued within the outer answer for the same reason. Pictures are judged by finding colours
 * in boxes of their pixels.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Divelements.Navisight;
using Xunit;

namespace peltevo.SportPro2.Tests
{
	public class PrintAndExportTests
	{
		/// <summary>
		/// The offence player's colour as searched for in the pictures.
		/// </summary>
		static readonly Color Offence = Color.FromArgb(220, 20, 20);

		private static Program DrillWithComments()
		{
			Program oProgram = new Program();
			oProgram.NewDrill(0);
			oProgram.Drop("Offence 1", new PointF(200, 200));
			oProgram.Drill.Data.FieldHeader.Comments = "Fast break\r\nthen shoot";
			return oProgram;
		}

		private static Bitmap Picture(string sPath)
		{
			using (FileStream oFile = File.OpenRead(sPath))
			{
				// The image is copied into a new Bitmap because an image loaded from a stream
				// needs that stream kept open, and this stream closes on return.
				return new Bitmap(Image.FromStream(oFile));
			}
		}

		[Fact]
		public void ExportWritesImageWordPdfAndHtml()
		{
			using (Program oProgram = DrillWithComments())
			{
				string sFolder = Sport.TempFile("");
				Directory.CreateDirectory(sFolder);

				string sImage = Path.Combine(sFolder, "drill.jpg");
				oProgram.AnswerFileDialog(sImage);
				oProgram.Menu("File", "Export", "Image");
				using (FileStream oFile = File.OpenRead(sImage))
				{
					// A JPEG file begins with the bytes FF D8.
					Assert.Equal(0xFF, oFile.ReadByte());
					Assert.Equal(0xD8, oFile.ReadByte());
				}
				Bitmap oImage = Picture(sImage);
				// The exported picture has the field's size, and the player is found within the 40
				// by 40 box round (200, 200).
				Assert.Equal(oProgram.View.Field.FieldSize, oImage.Size);
				Assert.NotNull(Pixels.Find(oImage, Offence, new Rectangle(180, 180, 40, 40), 40));

				string sWord = Path.Combine(sFolder, "drill.doc");
				oProgram.AnswerFileDialog(sWord);
				oProgram.Menu("File", "Export", "Word");
				string sRtf = File.ReadAllText(sWord);
				Assert.StartsWith("{\\rtf1", sRtf);
				Assert.Contains("\\pngblip", sRtf);
				Assert.Contains("Fast break", sRtf);

				string sPdf = Path.Combine(sFolder, "drill.pdf");
				oProgram.AnswerFileDialog(sPdf);
				oProgram.Menu("File", "Export", "PDF");
				// Read as ASCII so that the PDF's text keywords can be matched.
				string sPdfText = Encoding.ASCII.GetString(File.ReadAllBytes(sPdf));
				Assert.StartsWith("%PDF", sPdfText);
				// the page drawn as one picture, on a page of the printer's paper (letter without one)
				Assert.Contains("/Subtype/Image", sPdfText);
				// The last two MediaBox numbers are width and height; height above width means
				// portrait.
				System.Text.RegularExpressions.Match oBox = System.Text.RegularExpressions.Regex.Match(sPdfText, @"/MediaBox\[0 0 ([0-9.]+) ([0-9.]+)\]");
				Assert.True(oBox.Success);
				Assert.True(double.Parse(oBox.Groups[2].Value) > double.Parse(oBox.Groups[1].Value), "a portrait page");

				string sHtml = Path.Combine(sFolder, "drill.html");
				// Appended after then shoot, so the escaped markup must follow those words in the
				// page.
				oProgram.Drill.Data.FieldHeader.Comments += " <b>fast</b>";
				oProgram.AnswerFileDialog(sHtml);
				oProgram.Menu("File", "Export", "HTML");
				Assert.Contains("<img src='images/Untitled.png'", File.ReadAllText(sHtml));
				// markup in the comments shows as text
				Assert.Contains("then shoot &lt;b&gt;fast&lt;/b&gt;", File.ReadAllText(sHtml));
				// The picture is written into an images folder beside the page and has the field's
				// size.
				Assert.Equal(oProgram.View.Field.FieldSize, Picture(Path.Combine(Path.Combine(sFolder, "images"), "Untitled.png")).Size);
			}
		}

		[Fact]
		public void PageSetupKeepsTheMarginsAndTakesTheLayoutAndTheFieldAreaChosen()
		{
			using (Program oProgram = DrillWithComments())
			{
				// Set inside the dialog's answer and compared after the dialog has closed.
				Margins oBefore = null, oAfter = null;
				oProgram.AnswerDialog<PrintWithPreview>(f =>
				{
					// the paper dialog, left with OK
					PageSetupDialog oPaper = Program.Field<PageSetupDialog>(f, "pageSetupDialog1");
					// Cloned so that the value seen before is kept apart from the settings the
					// paper dialog works on.
					oBefore = (Margins)oPaper.PageSettings.Margins.Clone();
					// Queued before the Page Setup click. That click blocks while the paper dialog
					// is open, until the helper's timer clicks OK.
					oProgram.AnswerDialog<Form>(p => Program.ButtonOf(p, "OK").PerformClick());
					Program.ButtonOf(f, "Page Setup").PerformClick();
					oAfter = oPaper.PageSettings.Margins;

					// the first layout, then the last one at the bottom of the bar
					ButtonBar oBar = Program.Named<ButtonBar>(f, "buttonBar1");
					Program.Mouse(oBar, "OnMouseClick", new Point(oBar.ClientSize.Width / 2, 10), MouseButtons.Left);
					Program.Mouse(oBar, "OnMouseClick", new Point(oBar.ClientSize.Width / 2, oBar.ClientSize.Height - 10), MouseButtons.Left);

					// the top half of the upright field
					Program.Named<ComboBox>(f, "comboBoxOrientation").SelectedIndex = (int)enFieldRotation.Vertical;
					oProgram.AnswerDialog<PrintAreaForm>(a =>
					{
						// rectSelection is the whole field before the drag. The drag moves its
						// bottom edge from 2 above the bottom up to the middle, leaving the top
						// half.
						Rectangle rectAll = Program.Field<Rectangle>(a, "rectSelection");
						PictureBox oPicture = Program.Named<PictureBox>(a, "pictureBox1");
						Point pointBottom = new Point(rectAll.Left + rectAll.Width / 2, rectAll.Bottom - 2);
						Program.Mouse(oPicture, "OnMouseDown", pointBottom, MouseButtons.Left);
						Program.Mouse(oPicture, "OnMouseMove", new Point(pointBottom.X, rectAll.Top + rectAll.Height / 2), MouseButtons.Left);
						Program.Mouse(oPicture, "OnMouseUp", new Point(pointBottom.X, rectAll.Top + rectAll.Height / 2), MouseButtons.Left);
						Program.ButtonOf(a, "OK").PerformClick();
					});
					Program.ButtonOf(f, "Field Area").PerformClick();
					Program.ButtonOf(f, "OK").PerformClick();
				});
				oProgram.Menu("File", "Page Setup");

				Assert.Equal(oBefore, oAfter);
				FieldData.Header oHeader = oProgram.Drill.Data.FieldHeader;
				// The choices land in the header: VertPos 1, a vertical print rotation, and a
				// section at the top left that is full width and about half height.
				Assert.Equal(1, oHeader.VertPos);
				Assert.Equal(enFieldRotation.Vertical, oHeader.PrintRotation);
				Assert.Equal(new[] { 0f, 0f, 1f }, new[] { oHeader.SectionLeft, oHeader.SectionTop, oHeader.SectionWidth });
				Assert.InRange(oHeader.SectionHeight, 0.49f, 0.51f);
			}
		}

		[Fact]
		public void PrintedPageHasTheTitleTheFieldSectionAndTheCommentsWhereThePageSetupPutsThem()
		{
			using (Program oProgram = DrillWithComments())
			{
				FieldData.Header oHeader = oProgram.Drill.Data.FieldHeader;
				// Filled inside the answer, which closes the preview form before PrintPreview
				// returns.
				Bitmap oPreview = null;
				oProgram.AnswerDialog<PrintPreviewForm>(f =>
				{
					// Copied so the picture outlives the form after it closes.
					oPreview = new Bitmap(f.Controls.OfType<PictureBox>().Single().Image);
					f.Close();
				});
				oProgram.Drill.PrintPreview();
				// a portrait page at 150 dots an inch, the title in the top margin
				Assert.InRange(oPreview.Width, 1200, 1300);
				Assert.True(oPreview.Height > oPreview.Width);
				Assert.NotNull(Pixels.Find(oPreview, Color.Black, new Rectangle(500, 40, 200, 100), 60));
				// This box of 975 by 200 from (150, 150) sits below the title. No black here means
				// no comments are printed with the default page setup.
				Rectangle rectText = new Rectangle(150, 150, 975, 200);
				Assert.Null(Pixels.Find(oPreview, Color.Black, rectText, 60));
				Assert.NotNull(Pixels.Find(oPreview, Offence, new Rectangle(150, 150, 975, 1350), 40));

				// the comments go on the page when the layout leaves room for them, and the
				// section chosen fills the field's place
				oHeader.VertPos = 2;
				oHeader.SectionWidth = 0.5f;
				// A preview form built directly from copies of the drill's data and info, so that
				// Print can be called and its pages read as streams.
				PrintPreviewForm oForm = new PrintPreviewForm();
				oForm.FieldTitle = "Press";
				oForm.AppSettings = oProgram.Main.AppSettings;
				oForm.Data = oProgram.Drill.Data.Copy();
				oForm.Info = oProgram.Drill.Info.Copy();
				oForm.FontFace = "Arial";
				oForm.FontSize = 8;
				// Exactly one page, returned as a stream holding an image.
				Stream oPage = (Stream)Assert.Single(oForm.Print());
				Bitmap oPrinted = new Bitmap(Image.FromStream(oPage));
				Assert.NotNull(Pixels.Find(oPrinted, Color.Black, rectText, 60));
				PointF pointPlayer = Pixels.Find(oPrinted, Offence, 40).Value;
				PointF pointWhole = Pixels.Find(oPreview, Offence, 40).Value;
				Assert.True(pointPlayer.Y > pointWhole.Y, "the field lies lower, under the comments");
			}
		}
	}
}
