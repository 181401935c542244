/*
 * Writes a drill's animation to an AVI or SWF file, one rendered frame per step of the play.
 * Showing the form starts the export on the UI thread. Export sets up the shared PrintDrill and a
 * FieldLogicPlay, then hands them to WriteAvi or WriteSwf. Each writer calls NextFrame before
 * every frame, and NextFrame pumps messages so the Cancel click can set bCancel. Data and Info
 * must be set before the form is shown. A cancelled or failed export deletes the partial file.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using peltevo.Configuration;
using SwfDotNet.IO;
using SwfDotNet.IO.Tags;
using SwfDotNet.IO.Tags.Types;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Writes a drill's animation as an AVI or SWF file, frame by frame as the play runs, with
	/// a progress bar and Cancel. It starts when shown and closes itself when done, so it works
	/// from the batch export's worker as well.
	/// </summary>
	public class ExportProgressForm : System.Windows.Forms.Form
	{
		// a play that never comes to its end is cut off here
		private const int MaxFrames = 20000;

		private ProgressBar progressBarFrames;
		private Label labelFrame;
		private Button buttonCancel;
		private ApplicationSettings oAppSettings;
		private enExport iExportType = enExport.AVI;
		private string sFilename = "";
		private int iSpeed = 10;
		private FieldData oData;
		private FieldInfo oInfo;
		/// <summary>
		/// Callers may set up this drill through PrintDrill before showing the form. Export then
		/// replaces its data, field, colour, scale and position, so other settings the caller made
		/// are kept.
		/// </summary>
		private PrintDrill oPrintDrill = new PrintDrill();
		private bool bCompression;
		private Color colourSelect = Color.Black;
		private bool bHTML;
		/// <summary>
		/// Set by the Cancel click, which only runs during Application.DoEvents in NextFrame, and
		/// read between frames.
		/// </summary>
		private bool bCancel;

		public enExport ExportType
		{
			get { return iExportType; }
			set { iExportType = value; }
		}

		public string Filename
		{
			get { return sFilename; }
			set { sFilename = value; }
		}

		/// <summary>
		/// The play speed, 1 to 35, as the player's: a frame lasts Speed x 10 ms at scale 1.
		/// </summary>
		public int Speed
		{
			get { return iSpeed; }
			set { iSpeed = value; }
		}

		public FieldData Data
		{
			get { return oData; }
			set { oData = value; }
		}

		public FieldInfo Info
		{
			get { return oInfo; }
			set { oInfo = value; }
		}

		public PrintDrill PrintDrill
		{
			get { return oPrintDrill; }
		}

		/// <summary>
		/// MJPEG frames in the AVI, a compressed SWF.
		/// </summary>
		public bool Compression
		{
			get { return bCompression; }
			set { bCompression = value; }
		}

		public Color SelectColour
		{
			get { return colourSelect; }
			set { colourSelect = value; }
		}

		/// <summary>
		/// With the SWF, an HTML page that shows it.
		/// </summary>
		public bool HTML
		{
			get { return bHTML; }
			set { bHTML = value; }
		}

		public ExportProgressForm(ApplicationSettings oSettings)
		{
			oAppSettings = oSettings;
			InitializeComponent();
		}

		private void ExportProgressForm_Shown(object sender, EventArgs e)
		{
			Text = "Exporting " + Path.GetFileName(sFilename);
			try
			{
				Export();
				// Setting DialogResult on a modal form also ends its modal loop, and Close covers
				// a form that is not modal.
				DialogResult = bCancel ? DialogResult.Cancel : DialogResult.OK;
			}
			catch (Exception ex)
			{
				Logging.ProcessExpetion(ex);
				DialogResult = DialogResult.Abort;
			}
			// Any result other than OK leaves a half-written file, so it is removed. Abort comes
			// from an exception and Cancel from the button.
			if (DialogResult != DialogResult.OK && File.Exists(sFilename))
			{
				File.Delete(sFilename);
			}
			Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			bCancel = true;
		}

		/// <summary>
		/// Runs the play to its end, handing each frame to the file being written.
		/// </summary>
		private void Export()
		{
			oPrintDrill.Data = oData;
			oPrintDrill.Field = oInfo;
			oPrintDrill.SelectColour = colourSelect;
			// Scale 1 and an empty position make every frame the same size from the page origin,
			// and PageSize then gives that size to both writers.
			oPrintDrill.PageScale = 1;
			oPrintDrill.FieldPos = Point.Empty;
			FieldLogicPlay oPlay = new FieldLogicPlay(oData, oInfo, new RenderField(oInfo, oPrintDrill.FieldOffset), null);
			oPlay.SelectColour = colourSelect;
			// the player's tick, within 1 to 60 frames a second
			float fFrameMs = Math.Max(1000f / 60, Math.Min(1000, iSpeed * 10 / oData.FieldHeader.Scale));

			// fFrameMs is clamped to 1000/60 to 1000 ms. Speed 10 at scale 1 gives 100 ms, while
			// speed 1 at scale 2 gives 5 ms, which becomes about 16.7 ms.
			using (FileStream oFile = File.Create(sFilename))
			{
				if (iExportType == enExport.AVI)
				{
					WriteAvi(oFile, oPlay, fFrameMs);
				}
				else
				{
					WriteSwf(oFile, oPlay, fFrameMs);
				}
			}
			// The page is only written for a Flash export that ran to its end.
			if (iExportType == enExport.Flash && bHTML && !bCancel)
			{
				WriteHtml();
			}
		}

		/// <summary>
		/// Shows the frame count and lets Cancel through; true while the export goes on.
		/// </summary>
		private bool NextFrame(int iFrame)
		{
			labelFrame.Text = "Frame " + (iFrame + 1);
			// The bar has a maximum of 100, so it fills and starts again every 100 frames. Frame 0
			// shows 1, frame 99 shows 100 and frame 100 shows 1 again.
			progressBarFrames.Value = (iFrame % 100) + 1;
			Application.DoEvents();
			// True for frames 0 to 19999, so at most MaxFrames frames are written.
			return !bCancel && iFrame < MaxFrames;
		}

		#region AVI
		/// <summary>
		/// A RIFF AVI: one video stream of uncompressed 24-bit frames, or of JPEG frames with
		/// Compression; the counts and sizes are filled in at the end.
		/// </summary>
		private void WriteAvi(FileStream oFile, FieldLogicPlay oPlay, float fFrameMs)
		{
			Size sizeFrame = oPrintDrill.PageSize;
			// Each DIB row is padded up to a multiple of four bytes. For example, a width of 101
			// gives 303 bytes of colour and a stride of 304.
			int iStride = (sizeFrame.Width * 3 + 3) & ~3;
			// A 100 ms frame is 100000 microseconds. The stream header below uses this as its
			// scale against a rate of 1000000, which gives 10 frames a second.
			int iMicroSec = (int)Math.Round(fFrameMs * 1000);
			BinaryWriter w = new BinaryWriter(oFile);
			ArrayList alIndex = new ArrayList();

			w.Write(Encoding.ASCII.GetBytes("RIFF"));
			w.Write(0);
			w.Write(Encoding.ASCII.GetBytes("AVI LIST"));
			// The size of the hdrl list: 4 for its name, 64 for avih, 12 for the strl list header,
			// 64 for strh and 48 for strf.
			w.Write(4 + 64 + 12 + 64 + 48);
			w.Write(Encoding.ASCII.GetBytes("hdrlavih"));
			w.Write(56);
			w.Write(iMicroSec);
			w.Write(0);
			w.Write(0);
			// has an index
			w.Write(0x10);
			// The frame count is not known yet. Its position is kept so the count can be written
			// after the loop, and lLengthAt below is kept the same way.
			long lTotalFramesAt = oFile.Position;
			w.Write(0);
			w.Write(0);
			w.Write(1);
			w.Write(iStride * sizeFrame.Height);
			w.Write(sizeFrame.Width);
			w.Write(sizeFrame.Height);
			w.Write(new byte[16]);
			w.Write(Encoding.ASCII.GetBytes("LIST"));
			w.Write(4 + 64 + 48);
			w.Write(Encoding.ASCII.GetBytes("strlstrh"));
			w.Write(56);
			w.Write(Encoding.ASCII.GetBytes("vids"));
			w.Write(Encoding.ASCII.GetBytes(bCompression ? "MJPG" : "DIB "));
			w.Write(0);
			w.Write(0);
			w.Write(0);
			w.Write(iMicroSec);
			w.Write(1000000);
			w.Write(0);
			long lLengthAt = oFile.Position;
			w.Write(0);
			w.Write(iStride * sizeFrame.Height);
			w.Write(-1);
			// JPEG frames vary in size, so the sample size is 0 for them. DIB frames all have the
			// stride times the height.
			w.Write(bCompression ? 0 : iStride * sizeFrame.Height);
			w.Write((short)0);
			w.Write((short)0);
			w.Write((short)sizeFrame.Width);
			w.Write((short)sizeFrame.Height);
			w.Write(Encoding.ASCII.GetBytes("strf"));
			w.Write(40);
			// A 40-byte bitmap header with a positive height, which is why Dib stores the rows
			// bottom-up.
			w.Write(40);
			w.Write(sizeFrame.Width);
			w.Write(sizeFrame.Height);
			w.Write((short)1);
			w.Write((short)24);
			w.Write(bCompression ? BitConverter.ToInt32(Encoding.ASCII.GetBytes("MJPG"), 0) : 0);
			w.Write(iStride * sizeFrame.Height);
			w.Write(new byte[16]);
			w.Write(Encoding.ASCII.GetBytes("LIST"));
			// Points at the size field of the movi list. The index offsets are measured from the
			// movi name just after it, 4 bytes further on.
			long lMoviAt = oFile.Position;
			w.Write(0);
			w.Write(Encoding.ASCII.GetBytes("movi"));

			string sChunk = bCompression ? "00dc" : "00db";
			int iFrame = 0;
			bool bDone = false;
			// When NextScreen reports the end, the loop runs once more to write that last screen
			// before it breaks.
			while (NextFrame(iFrame))
			{
				byte[] abFrame;
				using (Image oFrame = oPrintDrill.RenderPlay(oPlay, true, true))
				{
					abFrame = bCompression ? Jpeg(oFrame) : Dib(oFrame, iStride);
				}
				// The first frame chunk starts 4 bytes after the movi name, so its index offset is
				// 4. The index stores the length without padding.
				alIndex.Add(new int[] { (int)(oFile.Position - lMoviAt - 4), abFrame.Length });
				w.Write(Encoding.ASCII.GetBytes(sChunk));
				w.Write(abFrame.Length);
				w.Write(abFrame);
				// RIFF chunks start on even offsets, so an odd-length frame gets one padding byte.
				if (abFrame.Length % 2 == 1)
				{
					w.Write((byte)0);
				}
				iFrame++;
				if (bDone)
				{
					break;
				}
				bDone = oPlay.NextScreen();
			}
			long lMoviEnd = oFile.Position;

			w.Write(Encoding.ASCII.GetBytes("idx1"));
			w.Write(16 * alIndex.Count);
			foreach (int[] aEntry in alIndex)
			{
				w.Write(Encoding.ASCII.GetBytes(sChunk));
				// a key frame
				w.Write(0x10);
				w.Write(aEntry[0]);
				w.Write(aEntry[1]);
			}
			long lEnd = oFile.Position;
			// The RIFF size leaves out the 8 bytes of its own name and size field.
			oFile.Position = 4;
			w.Write((int)(lEnd - 8));
			oFile.Position = lTotalFramesAt;
			w.Write(iFrame);
			oFile.Position = lLengthAt;
			w.Write(iFrame);
			oFile.Position = lMoviAt;
			w.Write((int)(lMoviEnd - lMoviAt - 4));
			// The file position goes back to the end so the flush and the close leave the index in
			// place.
			oFile.Position = lEnd;
			w.Flush();
		}

		/// <summary>
		/// The frame as a DIB: rows of blue, green and red from the bottom up, each a multiple of
		/// four bytes.
		/// </summary>
		private static byte[] Dib(Image oFrame, int iStride)
		{
			byte[] abDib = new byte[iStride * oFrame.Height];
			// Drawing onto a 24-bit bitmap converts any source format to three bytes per pixel,
			// stored blue, green, red in memory.
			using (Bitmap oRgb = new Bitmap(oFrame.Width, oFrame.Height, PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(oRgb))
				{
					g.DrawImageUnscaled(oFrame, 0, 0);
				}
				BitmapData oBits = oRgb.LockBits(new Rectangle(Point.Empty, oRgb.Size), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
				for (int y = 0; y < oFrame.Height; y++)
				{
					// Bitmap row y is written to DIB row Height-1-y. Only Width*3 bytes are
					// copied, so the row padding stays zero.
					System.Runtime.InteropServices.Marshal.Copy(new IntPtr(oBits.Scan0.ToInt64() + (long)y * oBits.Stride), abDib, (oFrame.Height - 1 - y) * iStride, oFrame.Width * 3);
				}
				oRgb.UnlockBits(oBits);
			}
			return abDib;
		}

		private static byte[] Jpeg(Image oFrame)
		{
			ImageCodecInfo oJpeg = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
			EncoderParameters oQuality = new EncoderParameters(1);
			oQuality.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
			// JPEG is written from a 24-bit copy of the frame, at quality 90.
			using (Bitmap oRgb = new Bitmap(oFrame.Width, oFrame.Height, PixelFormat.Format24bppRgb))
			using (MemoryStream oStream = new MemoryStream())
			{
				using (Graphics g = Graphics.FromImage(oRgb))
				{
					g.DrawImageUnscaled(oFrame, 0, 0);
				}
				oRgb.Save(oStream, oJpeg, oQuality);
				return oStream.ToArray();
			}
		}
		#endregion

		#region SWF
		/// <summary>
		/// A SWF movie: the field and lines as a background bitmap, then for each frame a
		/// transparent bitmap of the players and balls replacing the one before.
		/// </summary>
		private void WriteSwf(FileStream oFile, FieldLogicPlay oPlay, float fFrameMs)
		{
			Size sizeFrame = oPrintDrill.PageSize;
			ushort iWidth = (ushort)sizeFrame.Width;
			ushort iHeight = (ushort)sizeFrame.Height;
			// SWF measures in twips, 20 to a pixel. A 100 ms frame gives 10 frames a second.
			SwfWriter oSwf = new SwfWriter(oFile, 6, bCompression, new Rect(0, iWidth * 20, 0, iHeight * 20), 1000f / fFrameMs);
			oSwf.Write(new SetBackgroundColorTag(0, 0, 0));
			using (Image oBackground = oPrintDrill.RenderPlay(oPlay, true, false))
			{
				oSwf.Write(new DefineBitsLosslessTag(1, iWidth, iHeight, Pixels(oBackground, false)));
			}
			oSwf.Write(new DefineShapeTag(2, 1, iWidth, iHeight));
			// The background sits at depth 1 and each frame's layer at depth 2, so the layer is
			// always drawn over it.
			oSwf.Write(new PlaceObject2Tag(1, 2, false));

			int iFrame = 0;
			bool bDone = false;
			while (NextFrame(iFrame))
			{
				// Frame 0 uses bitmap 3 and shape 4, frame 1 uses bitmap 5 and shape 6. The last
				// allowed frame, 19999, reaches 40002, which is still within a ushort.
				ushort iBitmapId = (ushort)(3 + 2 * iFrame);
				using (Image oLayer = oPrintDrill.RenderPlay(oPlay, false, true))
				{
					oSwf.Write(new DefineBitsLossless2Tag(iBitmapId, iWidth, iHeight, Pixels(oLayer, true)));
				}
				oSwf.Write(new DefineShapeTag((ushort)(iBitmapId + 1), iBitmapId, iWidth, iHeight));
				// Frame 0 has nothing at depth 2 yet, so only later frames remove the previous
				// layer.
				if (iFrame > 0)
				{
					oSwf.Write(new RemoveObject2Tag(2));
				}
				oSwf.Write(new PlaceObject2Tag(2, (ushort)(iBitmapId + 1), false));
				oSwf.Write(new ShowFrameTag());
				iFrame++;
				if (bDone)
				{
					break;
				}
				bDone = oPlay.NextScreen();
			}
			// The movie is finished here, before the using block in Export closes the file.
			oSwf.Close();
		}

		/// <summary>
		/// The picture's pixels as the lossless bitmap tags keep them: 0, red, green, blue; or
		/// with alpha, alpha and the colour multiplied by it.
		/// </summary>
		private static byte[] Pixels(Image oImage, bool bAlpha)
		{
			using (Bitmap oArgb = new Bitmap(oImage))
			{
				BitmapData oBits = oArgb.LockBits(new Rectangle(Point.Empty, oArgb.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				byte[] abBgra = new byte[oArgb.Width * oArgb.Height * 4];
				for (int y = 0; y < oArgb.Height; y++)
				{
					// The 32-bit ARGB rows are copied without their stride padding, as blue,
					// green, red, alpha per pixel.
					System.Runtime.InteropServices.Marshal.Copy(new IntPtr(oBits.Scan0.ToInt64() + (long)y * oBits.Stride), abBgra, y * oArgb.Width * 4, oArgb.Width * 4);
				}
				oArgb.UnlockBits(oBits);
				byte[] abPixels = new byte[abBgra.Length];
				for (int i = 0; i < abBgra.Length; i += 4)
				{
					// For example, a red pixel with alpha 128 becomes 128, 128, 0, 0. Without
					// alpha, the colour is kept and the first byte is 0.
					int iAlpha = bAlpha ? abBgra[i + 3] : 255;
					abPixels[i] = bAlpha ? (byte)iAlpha : (byte)0;
					abPixels[i + 1] = (byte)(abBgra[i + 2] * iAlpha / 255);
					abPixels[i + 2] = (byte)(abBgra[i + 1] * iAlpha / 255);
					abPixels[i + 3] = (byte)(abBgra[i] * iAlpha / 255);
				}
				return abPixels;
			}
		}

		/// <summary>
		/// A page beside the movie that shows it at its size.
		/// </summary>
		private void WriteHtml()
		{
			// The page refers to the movie by file name only, so the two files must stay in the
			// same folder.
			string sMovie = Path.GetFileName(sFilename);
			Size sizeFrame = oPrintDrill.PageSize;
			string sSize = "width=\"" + sizeFrame.Width + "\" height=\"" + sizeFrame.Height + "\"";
			StringBuilder sbHtml = new StringBuilder();
			sbHtml.Append("<html>\r\n<head>\r\n<title>").Append(Path.GetFileNameWithoutExtension(sFilename)).Append("</title>\r\n</head>\r\n<body>\r\n");
			sbHtml.Append("<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" ").Append(sSize).Append(">\r\n");
			sbHtml.Append("<param name=\"movie\" value=\"").Append(sMovie).Append("\"/>\r\n");
			sbHtml.Append("<embed src=\"").Append(sMovie).Append("\" type=\"application/x-shockwave-flash\" ").Append(sSize).Append("/>\r\n");
			sbHtml.Append("</object>\r\n</body>\r\n</html>\r\n");
			File.WriteAllText(Path.ChangeExtension(sFilename, ".html"), sbHtml.ToString());
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// The Shown event starts the export. CancelButton lets Escape raise the same click as the
		/// Cancel button.
		/// </summary>
		private void InitializeComponent()
		{
			this.progressBarFrames = new System.Windows.Forms.ProgressBar();
			this.labelFrame = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// progressBarFrames
			// 
			this.progressBarFrames.Location = new System.Drawing.Point(12, 12);
			this.progressBarFrames.Maximum = 100;
			this.progressBarFrames.Name = "progressBarFrames";
			this.progressBarFrames.Size = new System.Drawing.Size(296, 20);
			// 
			// labelFrame
			// 
			this.labelFrame.Location = new System.Drawing.Point(12, 40);
			this.labelFrame.Name = "labelFrame";
			this.labelFrame.Size = new System.Drawing.Size(200, 20);
			this.labelFrame.Text = "Frame 1";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(233, 38);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// ExportProgressForm
			// 
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(320, 72);
			this.Controls.Add(this.progressBarFrames);
			this.Controls.Add(this.labelFrame);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportProgressForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Exporting";
			this.Shown += new System.EventHandler(this.ExportProgressForm_Shown);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
