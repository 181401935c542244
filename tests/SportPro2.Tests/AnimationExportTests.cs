/*
 * Drives the program through its export menus and checks the files it writes: an AVI and a
 * compressed SWF of a one-pass drill, read chunk by chunk and tag by tag against the frame count
 * its play yields; a batch export of saved drills; and SWF tags and actions written and read back.
 * PassDrill builds the drill and counts its frames by playing it. Export registers the dialog's
 * answer before the menu is clicked, then waits for the progress window to go. Each test that
 * opens the program makes its own Program and its own temporary paths.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using SwfDotNet.IO;
using SwfDotNet.IO.ByteCode.Actions;
using SwfDotNet.IO.Tags;
using SwfDotNet.IO.Tags.Types;
using Xunit;
using Assert = Xunit.Assert;
using Asset = SwfDotNet.IO.Tags.Types.Assert;

namespace peltevo.SportPro2.Tests
{
	public class AnimationExportTests
	{
		/// <summary>
		/// The ball starts on the first player at P1, so the pass line drawn from P1 to P2 runs
		/// from the ball carrier to the second player.
		/// </summary>
		static readonly PointF P1 = new PointF(200, 200), P2 = new PointF(500, 300);

		/// <summary>
		/// A new drill with a pass from the first player to the second; the frames its play
		/// takes, the first included.
		/// </summary>
		private static Program PassDrill(out int iFrames)
		{
			Program oProgram = new Program();
			oProgram.NewDrill(0);
			oProgram.Drop("Offence 1", P1);
			oProgram.Drop("Offence 2", P2);
			oProgram.Drop("Ball", P1);
			oProgram.Menu("Mode", "Draw", "Draw Line");
			oProgram.AnswerMenu(null, "Pass");
			oProgram.Drag(P1, P2);
			oProgram.Drill.Data.FieldHeader.Comments = "Quick pass";
			FieldData oData = oProgram.Drill.Data.Copy();
			FieldLogicPlay oPlay = new FieldLogicPlay(oData, oProgram.View.Field.Copy(), null, null);
			// The opening screen counts before any step, and each NextScreen call adds one, the
			// last included: if the third call returns true, the count goes 1, 2, 3, then 4 after
			// the loop.
			iFrames = 1;
			while (!oPlay.NextScreen())
			{
				iFrames++;
			}
			iFrames++;
			return oProgram;
		}

		/// <summary>
		/// Export > AVI or Flash, answered with the output file, the compression and the button
		/// given.
		/// </summary>
		private static void Export(Program oProgram, string sMenu, string sPath, bool bCompression, string sButton)
		{
			// The answer has to be registered before the menu item that opens the dialog is
			// clicked.
			oProgram.AnswerDialog<ExportAnimationForm>(f =>
			{
				Program.Named<TextBox>(f, "textBoxOutput").Text = sPath;
				Program.Named<CheckBox>(f, "checkBoxCompression").Checked = bCompression;
				Program.ButtonOf(f, sButton).PerformClick();
			});
			oProgram.Menu("File", "Export", sMenu);
			// The export runs in a progress window, so the test waits, with a limit of 60, until
			// none is open before it reads the file.
			Assert.True(Program.Until(() => !Application.OpenForms.OfType<ExportProgressForm>().Any(), 60));
		}

		/// <summary>
		/// Reads a four-character code, the tag that names each RIFF chunk and list.
		/// </summary>
		private static string Chunk(BinaryReader oReader)
		{
			return Encoding.ASCII.GetString(oReader.ReadBytes(4));
		}

		[Fact]
		public void AviHoldsOneFrameForEachStepOfThePlay()
		{
			int iFrames;
			using (Program oProgram = PassDrill(out iFrames))
			{
				foreach (bool bCompression in new[] { false, true })
				{
					string sPath = Sport.TempFile(".avi");
					Export(oProgram, "AVI", sPath, bCompression, "Export");
					using (BinaryReader oReader = new BinaryReader(File.OpenRead(sPath)))
					{
						Assert.Equal("RIFF", Chunk(oReader));
						// A RIFF size counts everything after the eight bytes of the tag and the
						// size itself.
						Assert.Equal(oReader.BaseStream.Length - 8, oReader.ReadInt32());
						Assert.Equal("AVI LIST", Chunk(oReader) + Chunk(oReader));
						oReader.ReadInt32();
						Assert.Equal("hdrlavih", Chunk(oReader) + Chunk(oReader));
						oReader.ReadInt32();
						// a frame lasts the speed of 10 times 10 ms
						Assert.Equal(100000, oReader.ReadInt32());
						// After the microseconds per frame, the main AVI header holds the maximum
						// byte rate, the padding granularity and the flags, then the total frame
						// count.
						oReader.ReadBytes(12);
						Assert.Equal(iFrames, oReader.ReadInt32());
						// The initial frames, the stream count and the suggested buffer size come
						// before the width and height.
						oReader.ReadBytes(12);
						Assert.Equal(new Size(640, 480), new Size(oReader.ReadInt32(), oReader.ReadInt32()));

						// The movi list is expected right after the 12-byte RIFF header, the
						// 8-byte header of the hdrl list and that list's 192 bytes.
						oReader.BaseStream.Position = 12 + 8 + 192;
						Assert.Equal("LIST", Chunk(oReader));
						int iMovi = oReader.ReadInt32();
						Assert.Equal("movi", Chunk(oReader));
						// The list size counts the movi code just read, hence the 4 taken off.
						long lEnd = oReader.BaseStream.Position + iMovi - 4;
						int iChunks = 0;
						while (oReader.BaseStream.Position < lEnd)
						{
							// Uncompressed frames of stream 0 are tagged 00db and compressed ones
							// 00dc.
							Assert.Equal(bCompression ? "00dc" : "00db", Chunk(oReader));
							int iLength = oReader.ReadInt32();
							// Chunk bodies are padded to an even length, so an odd length reads
							// one byte more.
							byte[] abFrame = oReader.ReadBytes(iLength + iLength % 2);
							if (bCompression)
							{
								// A compressed frame is a JPEG image, which starts with the FF D8
								// marker.
								Assert.Equal(new byte[] { 0xFF, 0xD8 }, abFrame.Take(2));
							}
							else
							{
								// Each 24-bit row is 640 × 3 = 1920 bytes, a multiple of 4 and so
								// unpadded, and 480 rows make 921600 bytes.
								Assert.Equal(640 * 3 * 480, iLength);
							}
							iChunks++;
						}
						Assert.Equal(iFrames, iChunks);
						Assert.Equal("idx1", Chunk(oReader));
						// The index has one 16-byte entry for each frame.
						Assert.Equal(16 * iFrames, oReader.ReadInt32());
					}
				}
			}
		}

		[Fact]
		public void SwfHasTheBackgroundThenAFrameForEachStepAndGoesByMail()
		{
			int iFrames;
			using (Program oProgram = PassDrill(out iFrames))
			{
				string sMail = Sport.TempFile("");
				// The mail is written as a file into this folder; the variable is cleared in
				// finally so later tests don't write into it.
				Environment.SetEnvironmentVariable("SPORTPRO2_MAIL_DIR", sMail);
				string sPath = Sport.TempFile(".swf");
				try
				{
					Export(oProgram, "Flash", sPath, true, "Export To Email");
				}
				finally
				{
					Environment.SetEnvironmentVariable("SPORTPRO2_MAIL_DIR", null);
				}

				byte[] abFile = File.ReadAllBytes(sPath);
				// CWS marks a zlib-compressed SWF: the first 8 bytes stay plain, and bytes 4 to 7
				// give the whole file's length once inflated, checked against the header plus the
				// inflated rest.
				Assert.Equal("CWS", Encoding.ASCII.GetString(abFile, 0, 3));
				MemoryStream oBody = new MemoryStream();
				oBody.Write(abFile, 0, 8);
				new InflaterInputStream(new MemoryStream(abFile, 8, abFile.Length - 8)).CopyTo(oBody);
				Assert.Equal(BitConverter.ToUInt32(abFile, 4), (uint)oBody.Length);
				oBody.Position = 8;
				BufferedBinaryReader oReader = new BufferedBinaryReader(oBody);
				// The stage size is a rectangle in twips, 20 to a pixel; the frame rate is skipped
				// and the frame count follows.
				Rect oFrame = new Rect();
				oFrame.ReadData(oReader);
				oReader.ReadUInt16();
				Assert.Equal(iFrames, oReader.ReadUInt16());

				List<int> alCodes = new List<int>();
				List<BaseTag> alTags = new List<BaseTag>();
				while (oBody.Position < oBody.Length)
				{
					long lStart = oBody.Position;
					RecordHeader oHeader = new RecordHeader();
					oHeader.ReadData(oReader);
					alCodes.Add(oHeader.TagCode);
					long lNext = oBody.Position + oHeader.TagLength;
					BaseTag oTag = oHeader.TagCode == 9 ? new SetBackgroundColorTag() : oHeader.TagCode == 20 ? new DefineBitsLosslessTag() : oHeader.TagCode == 2 ? new DefineShapeTag() : oHeader.TagCode == 26 ? (BaseTag)new PlaceObject2Tag() : null;
					if (oTag != null)
					{
						// Each known tag is read again from its record start and must end exactly
						// where the header's length says.
						oBody.Position = lStart;
						oTag.ReadData(6, oReader);
						Assert.Equal(lNext, oBody.Position);
						alTags.Add(oTag);
					}
					oBody.Position = lNext;
				}
				// The movie opens with the background colour, the bitmap, the shape and its
				// placement; then come one tag of code 1 and one of code 36 per frame, one fewer
				// of code 28, and a closing 0.
				Assert.Equal(new[] { 9, 20, 2, 26 }, alCodes.Take(4));
				Assert.Equal(0, alCodes.Last());
				Assert.Equal(iFrames, alCodes.Count(c => c == 1));
				Assert.Equal(iFrames, alCodes.Count(c => c == 36));
				Assert.Equal(iFrames - 1, alCodes.Count(c => c == 28));
				DefineBitsLosslessTag oBackground = (DefineBitsLosslessTag)alTags[1];
				// A stage width of 12800 twips, for example, needs a background 640 pixels wide.
				Assert.Equal(oFrame.XMax / 20, oBackground.Width);
				// The shape draws bitmap 1, and the first placement puts character 2 on the stage.
				Assert.Equal(1, ((DefineShapeTag)alTags[2]).BitmapId);
				Assert.Equal(2, ((PlaceObject2Tag)alTags[3]).CharacterId);

				// Single fails unless exactly one message was written.
				string sMessage = File.ReadAllText(Directory.GetFiles(sMail, "*.eml").Single());
				Assert.Contains("Quick pass", sMessage);
				Assert.Contains("filename=\"" + Path.GetFileName(sPath) + "\"", sMessage);
			}
		}

		[Fact]
		public void BatchWritesEverySelectedOutputForEachDrill()
		{
			using (Program oProgram = new Program())
			{
				string sSource = Sport.TempFile("");
				Directory.CreateDirectory(sSource);
				foreach (string sName in new[] { "fast break", "press", "zone" })
				{
					oProgram.NewDrill(1);
					oProgram.Drop("Offence 1", P1);
					oProgram.Drill.FilePath = Path.Combine(sSource, sName + ".spro");
					oProgram.Drill.IsNew = false;
					oProgram.Menu("File", "Save");
				}
				string sTarget = Path.Combine(sSource, "out");
				oProgram.AnswerDialog<ExportBatch>(f =>
				{
					Program.Named<TextBox>(f, "textBoxSourceFolder").Text = sSource;
					Program.Named<TextBox>(f, "textBoxTargetFolder").Text = sTarget;
					foreach (string sBox in new[] { "checkBoxFlash", "checkBoxPDF", "checkBoxImage", "checkBoxThumbnail" })
					{
						Program.Named<CheckBox>(f, sBox).Checked = true;
					}
					Program.Named<Button>(f, "buttonOK").PerformClick();
				});
				oProgram.Menu("File", "Export Batch");
				// Both lists are sorted, so only the set of names counts.
				string[] asMade = Directory.GetFiles(sTarget).Select(Path.GetFileName).OrderBy(s => s).ToArray();
				// A space in a drill's name becomes an underscore, and each drill yields an HTML
				// page besides the four checked outputs, the thumbnail as a _tn.png.
				string[] asWanted = new[] { "fast_break", "press", "zone" }
					.SelectMany(s => new[] { s + ".html", s + ".pdf", s + ".png", s + ".swf", s + "_tn.png" }).OrderBy(s => s).ToArray();
				Assert.Equal(asWanted, asMade);
				using (FileStream oThumb = File.OpenRead(Path.Combine(sTarget, "press_tn.png")))
				{
					Assert.Equal(new Size(150, 150), Image.FromStream(oThumb).Size);
				}
			}
		}

		[Fact]
		public void FragmentTagsAndActionsWriteWhatTheyReadBack()
		{
			// UpdateData builds each tag's whole record, header included, so the five Data arrays
			// written back to back read back tag by tag.
			List<BaseTag> alWritten = new List<BaseTag>
			{
				new SetBackgroundColorTag(10, 20, 30),
				new ShowFrameTag(),
				new RemoveObject2Tag(7),
				new ImportAssetsTag("library.swf", new[] { new Asset(3, "Ball"), new Asset(4, "Cone") }),
				new SoundStreamHeadTag(3, 1, 1, 2, 3, 1, 1, 1152, -40)
			};
			MemoryStream oStream = new MemoryStream();
			foreach (BaseTag oTag in alWritten)
			{
				oTag.UpdateData(6);
				oStream.Write(oTag.Data, 0, oTag.Data.Length);
			}
			oStream.Position = 0;
			BufferedBinaryReader oReader = new BufferedBinaryReader(oStream);
			SetBackgroundColorTag oColour = new SetBackgroundColorTag();
			oColour.ReadData(6, oReader);
			Assert.Equal(new byte[] { 10, 20, 30 }, new[] { oColour.RGB.Red, oColour.RGB.Green, oColour.RGB.Blue });
			new ShowFrameTag().ReadData(6, oReader);
			RemoveObject2Tag oRemove = new RemoveObject2Tag();
			oRemove.ReadData(6, oReader);
			Assert.Equal(7, oRemove.Depth);
			// The import's start is kept so that its header can be read again.
			long lImportAt = oStream.Position;
			ImportAssetsTag oImport = new ImportAssetsTag();
			oImport.ReadData(6, oReader);
			Assert.Equal(57, oImport.TagCode);
			Assert.Equal("library.swf", oImport.Url);
			Assert.Equal(new[] { "Ball", "Cone" }, oImport.ExportedCharacters.Cast<Asset>().Select(a => a.Name));
			// the record's length is the body's, so the next tag starts where it says
			oStream.Position = lImportAt;
			RecordHeader oImportHeader = new RecordHeader();
			oImportHeader.ReadData(oReader);
			oStream.Position += oImportHeader.TagLength;
			SoundStreamHeadTag oSound = new SoundStreamHeadTag();
			oSound.ReadData(6, oReader);
			Assert.Equal(new uint[] { 3, 1, 1, 2, 3, 1, 1 }, new[] { oSound.PlaybackSoundRate, oSound.PlaybackSoundSize, oSound.PlaybackSoundType, oSound.StreamSoundCompression, oSound.StreamSoundRate, oSound.StreamSoundSize, oSound.StreamSoundType });
			Assert.Equal(1152, oSound.StreamSoundSampleCount);
			Assert.Equal(-40, oSound.LatencySeek);
			// Every byte written has been read, so the sound tag ends exactly at the end of the
			// stream.
			Assert.Equal(oStream.Length, oStream.Position);

			// a text of glyph records comes back, its colours with alpha
			DefineText2Tag oText = new DefineText2Tag();
			oText.CharacterId = 12;
			oText.TextBounds = new Rect(-20, 400, 0, 240);
			// Five glyph bits hold indexes up to 31, enough for 17; seven signed advance bits hold
			// −64 to 63, enough for 60 and −12.
			oText.GlyphBits = 5;
			oText.AdvanceBits = 7;
			TextRecord oRecord = new TextRecord(2, 240, new RGBA(1, 2, 3, 128), 10, 200);
			oRecord.GlyphEntries.Add(new GlyphEntry(17, 60));
			oRecord.GlyphEntries.Add(new GlyphEntry(3, -12));
			oText.TextRecords.Add(oRecord);
			oText.UpdateData(6);
			DefineText2Tag oTextRead = new DefineText2Tag();
			oTextRead.ReadData(6, new BufferedBinaryReader(new MemoryStream(oText.Data)));
			// A negative XMin checks that the bounds come back with their sign.
			Assert.Equal(-20, oTextRead.TextBounds.XMin);
			TextRecord oRecordRead = (TextRecord)Assert.Single(oTextRead.TextRecords);
			Assert.Equal(128, ((RGBA)oRecordRead.TextColor).Alpha);
			Assert.Equal(new[] { 17, 60, 3, -12 }, oRecordRead.GlyphEntries.Cast<GlyphEntry>().SelectMany(g => new[] { (int)g.GlyphIndex, g.GlyphAdvance }));

			// an action record is its code byte
			foreach (BaseAction oAction in new BaseAction[] { new ActionBitRShift(), new ActionStringAdd(), new ActionEndTryBlock() })
			{
				MemoryStream oCode = new MemoryStream();
				oAction.Compile(new BinaryWriter(oCode));
				// ByteCount must agree with the number of bytes Compile writes.
				Assert.Equal(oAction.ByteCount, (int)oCode.Length);
			}
			MemoryStream oShift = new MemoryStream();
			new ActionBitRShift().Compile(new BinaryWriter(oShift));
			Assert.Equal(new byte[] { 0x64 }, oShift.ToArray());
		}
	}
}
