/*
 * Exports every field file in a chosen source folder to a target folder as images, thumbnails, PDF
 * and Flash, running the loop on a BackgroundWorker so the dialog stays responsive. The Start
 * button validates both folders, packs the on-screen options into a positional string array and
 * hands it to RunWorkerAsync. DoWork unpacks that array and calls GetFiles. GetFiles opens each
 * file, brings field and data into print rotation, optionally computes an auto-sized section, and
 * then calls each selected exporter. SportCtrl and AppSettings must be assigned before Start,
 * because the worker reads both throughout the batch.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.IO;

using peltevo.Configuration;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Summary description for ExportBatch.
	/// </summary>
	public class ExportBatch : System.Windows.Forms.Form
	{
		/// <summary>
		/// Supplies the field file extension, the field definitions looked up by id, and the
		/// selection colour used by the exporters; it is set through SportCtrl and never created
		/// here.
		/// </summary>
		private SportController oSportCtrl = null;
		private ApplicationSettings	oAppSettings = null;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxSourceFolder;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxTargetFolder;
		private System.Windows.Forms.CheckBox checkBoxFlash;
		private System.Windows.Forms.CheckBox checkBoxImage;
		private System.Windows.Forms.CheckBox checkBoxThumbnail;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox checkBoxPDF;
		private System.Windows.Forms.Button buttonFileSelectOutput;
		private System.Windows.Forms.Button buttonTarget;
		private System.Windows.Forms.ComboBox comboBoxImageFormat;
		private System.Windows.Forms.ComboBox comboBoxThumbnailFormat;
		private System.Windows.Forms.TextBox textBoxThumbnailSize;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.RadioButton radioButtonPageSetup;
		private System.Windows.Forms.RadioButton radioButtonAuto;
		private System.Windows.Forms.CheckBox checkBoxColourLines;
		private System.Windows.Forms.CheckBox checkBoxColour;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// Runs GetFiles off the UI thread; progress reporting and cancellation are enabled on it,
		/// and its three events are wired to the handlers below.
		/// </summary>
		private System.ComponentModel.BackgroundWorker backgroundWorker1;

		/// <summary>
		/// Gets or sets the "Sport" controller object
		/// </summary>
		public SportController SportCtrl
		{
			get { return oSportCtrl; }
			set { oSportCtrl = value; }
		}

		/// <summary>
		/// Gets or sets the application settings object
		/// </summary>
		public ApplicationSettings AppSettings
		{
			get { return oAppSettings; }
			set { oAppSettings = value; }
		}

		/// <summary>
		/// component constructor
		/// </summary>
		public ExportBatch()
		{
			InitializeComponent();
		}

		/// <summary>
		/// called when the Start/Stop button is pressed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The button caption doubles as the run state: "&Start" means idle and "&Stop" means a
			// batch is running, so these literals must match the captions exactly, including the
			// mnemonic ampersand.
			if (buttonOK.Text == "&Start")
			{
				bool bGo = true;
				// Both checks run independently, so a blank source and a blank target produce two
				// message boxes in a row before nothing starts.
				if ((textBoxSourceFolder.Text.Trim().Length == 0)||(!Directory.Exists(textBoxSourceFolder.Text)))
				{
					bGo = false;
					System.Windows.Forms.MessageBox.Show(this, "Please select a vaild source folder.");
				}
				if (textBoxTargetFolder.Text.Trim().Length == 0)
				{
					bGo = false;
					System.Windows.Forms.MessageBox.Show(this, "Please select a vaild target folder.");
				}
				// The target folder is created only after every check has passed; CreateDirectory
				// also creates any missing parent folders.
				if (bGo && !Directory.Exists(textBoxTargetFolder.Text))
				{
					Directory.CreateDirectory(textBoxTargetFolder.Text);
				}
				if (bGo)
				{
					// The order of this array is a contract with backgroundWorker1_DoWork, which
					// reads it by index 0 to 11. Booleans travel as "True"/"False" and are read
					// back with bool.Parse. Format names are lowercased, for example "JPG" to
					// "jpg", to match the switch cases and the file extension in GetFiles.
					// SelectedItem is non-null here because ExportBatch_Load selects the first
					// entry.
					string[] strArgs = new string[] {
													textBoxSourceFolder.Text, 
													textBoxTargetFolder.Text, 
													comboBoxImageFormat.SelectedItem.ToString().ToLower(),
													comboBoxThumbnailFormat.SelectedItem.ToString().ToLower(),
													checkBoxFlash.Checked.ToString(), 
													checkBoxImage.Checked.ToString(), 
													checkBoxThumbnail.Checked.ToString(), 
													checkBoxPDF.Checked.ToString(), 
													checkBoxColour.Checked.ToString(), 
													checkBoxColourLines.Checked.ToString(), 
													radioButtonAuto.Checked.ToString(),
													textBoxThumbnailSize.Text
													};
					backgroundWorker1.RunWorkerAsync(strArgs);
					// Flipping the caption after starting routes the next click to the Stop
					// branch.
					buttonOK.Text ="&Stop";
				}
			}
			else if (buttonOK.Text == "&Stop")
			{
				// CancelAsync only raises CancellationPending, which GetFiles checks before each
				// file, so the file in progress finishes all its exports first. Disabling the
				// button prevents a restart while the worker winds down, and RunWorkerCompleted
				// then closes the form.
				backgroundWorker1.CancelAsync();
				buttonOK.Enabled = false;
				buttonOK.Text ="&Start";
			}
		}

		/// <summary>
		/// called when the Close button is pressed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		

		/// <summary>
		/// Read all files from a folder, with the given export options 
		/// and write them to the given destionation folder
		/// </summary>
		/// <param name="sSourcePath">source folder</param>
		/// <param name="sDestPath">destination folder</param>
		/// <param name="sImageFormat">image export format - bmp, png, gif, jpg</param>
		/// <param name="sThumbFormat">thumbnail export format - bmp, png, gif, jpg</param>
		/// <param name="bFlash">export as flash</param>
		/// <param name="bImage">export as field image</param>
		/// <param name="bThumb">export as thumbnail image</param>
		/// <param name="bPDF">export as PDF</param>
		/// <param name="bFieldColour">whether to colour the field</param>
		/// <param name="bLinesColour">whether to coloure the lines</param>
		/// <param name="bUseAuto">calculated auto rect or use page setup</param>
		/// <param name="iThumbSize">thumbnail image size</param>
		private void GetFiles(string sSourcePath, string sDestPath, string sImageFormat, string sThumbFormat, bool bFlash, bool bImage, 
					bool bThumb, bool bPDF, bool bFieldColour, bool bLinesColour, bool bUseAuto, int iThumbSize)
		{
			DirectoryInfo oSource = new DirectoryInfo(sSourcePath);
			// Only the top level of the source folder is searched, for files ending in the sport's
			// field extension taken from SportCtrl.Info.
			FileInfo[] oFiles = oSource.GetFiles("*." + SportCtrl.Info.FieldExtension);

			int iCount = 0;
			foreach(FileInfo oFile in oFiles)
			{
				// Cancellation is polled once per file, before any work on it begins.
				if (backgroundWorker1.CancellationPending) break;

				// A file that fails to open is skipped, but it is still counted below, so progress
				// still reaches 100.
				FieldData oFieldData = OpenDrill(oFile.FullName);
				if (oFieldData != null)
				{
					// The field definition is fetched by the id in the file's header. The
					// exporters then work on the result of Copy, scaled by the scale stored in
					// that header.
					FieldInfo oFieldInfo = (FieldInfo)SportCtrl.Info.Fields[oFieldData.FieldHeader.FieldId];
					oFieldInfo = (FieldInfo)oFieldInfo.Copy();
					oFieldInfo.ScaleField(oFieldData.FieldHeader.Scale);

					// The dialog's colour choices override whatever the file stored; every
					// exporter reads these two flags back from the header.
					oFieldData.FieldHeader.ColouredField = bFieldColour;
					oFieldData.FieldHeader.ColourLines = bLinesColour;

					// The field is rotated before the data because the data rotation takes the
					// field's FieldSize as its argument.
					if (oFieldInfo.Rotation != oFieldData.FieldHeader.PrintRotation) oFieldInfo.Rotate();
					if (oFieldData.FieldHeader.Rotation != oFieldData.FieldHeader.PrintRotation) oFieldData.Rotate(oFieldInfo.FieldSize);

					// Strips the extension and turns spaces into underscores for the output base
					// path. For example, "Week 1.abc" becomes "Week 1" and then "<target>\Week_1";
					// the PDF title keeps the spaces.
					string sFilename = oFile.Name.Substring(0, oFile.Name.Length-oFile.Extension.Length);
					string sPath = sDestPath + "\\" + sFilename.Replace(" ", "_");

					// With auto size on, the section covers the used area plus a margin of 20
					// units times the field scale on every side, stored as fractions of the field
					// size. Example: field 1000x500, used rect (100,50,400,200), scale 1, inflates
					// to (80,30,440,240), giving the section (0.08,0.06,0.44,0.48). With auto size
					// off, the section already stored in the header is used.
					if (bUseAuto)
					{
						RectangleF rectUsed = oFieldData.Points.GetUsedFieldRect();
						rectUsed.Inflate(20 * oFieldInfo.Scale, 20 * oFieldInfo.Scale);

						RectangleF rectSection = new RectangleF(rectUsed.Left / oFieldInfo.FieldSize.Width,
															rectUsed.Top / oFieldInfo.FieldSize.Height,
															rectUsed.Width / oFieldInfo.FieldSize.Width, 
															rectUsed.Height / oFieldInfo.FieldSize.Height);

						oFieldData.FieldHeader.SectionLeft = rectSection.Left;
						oFieldData.FieldHeader.SectionTop = rectSection.Top;
						oFieldData.FieldHeader.SectionWidth = rectSection.Width;
						oFieldData.FieldHeader.SectionHeight = rectSection.Height;
					}

					if (bImage)
					{
						// PNG is the fallback when the format string matches no case. The
						// lowercased combo entries (png, bmp, gif, jpg, tiff) all match, and the
						// same string becomes the file extension, so TIFF files end in ".tiff".
						System.Drawing.Imaging.ImageFormat imgFormat = System.Drawing.Imaging.ImageFormat.Png;
						switch(sImageFormat)
						{
							case "png": imgFormat = System.Drawing.Imaging.ImageFormat.Png; break;
							case "jpg": imgFormat = System.Drawing.Imaging.ImageFormat.Jpeg; break;
							case "bmp": imgFormat = System.Drawing.Imaging.ImageFormat.Bmp; break;
							case "gif": imgFormat = System.Drawing.Imaging.ImageFormat.Gif; break;
							case "tiff": imgFormat = System.Drawing.Imaging.ImageFormat.Tiff; break;
						}
						SaveFieldToImage(sPath + "." + sImageFormat, imgFormat, oFieldData, oFieldInfo);
					}

					if (bThumb)
					{
						System.Drawing.Imaging.ImageFormat imgFormat = System.Drawing.Imaging.ImageFormat.Png;
						switch(sThumbFormat)
						{
							case "png": imgFormat = System.Drawing.Imaging.ImageFormat.Png; break;
							case "jpg": imgFormat = System.Drawing.Imaging.ImageFormat.Jpeg; break;
							case "bmp": imgFormat = System.Drawing.Imaging.ImageFormat.Bmp; break;
							case "gif": imgFormat = System.Drawing.Imaging.ImageFormat.Gif; break;
							case "tiff": imgFormat = System.Drawing.Imaging.ImageFormat.Tiff; break;
						}
						// Thumbnails share the base name with an "_tn" suffix, so image and
						// thumbnail in the same format do not collide.
						SaveFieldToImageThumbnail(sPath + "_tn." + sThumbFormat, iThumbSize, imgFormat, oFieldData, oFieldInfo);
					}

					if (bPDF)
					{
						Export2PDF(sPath + ".pdf", oFile.Name.Substring(0, oFile.Name.Length - oFile.Extension.Length), oFieldData, oFieldInfo);
					}
					if (bFlash)
					{
						// Flash export always asks for HTML output as well.
						ExportSWF(sPath + ".swf", true, oFieldData, oFieldInfo);
					}
				}

				iCount += 1;
				// Percent done is truncated, not rounded: with 3 files the reports are 33, 66 and
				// 100. An empty folder never enters the loop, so there is no division by a zero
				// length.
				backgroundWorker1.ReportProgress((int)((float)iCount / (float)oFiles.Length * 100.0f));
			}
		}

		/// <summary>
		/// Open and DRILL field file and avoid all checks
		/// </summary>
		/// <param name="sFilename">DRILL Filename</param>
		/// <returns>opened file (or null if failed)</returns>
		private FieldData OpenDrill(string sFilename)
		{
			// ImageScale defaults to 1 when the setting is absent; a present value goes through
			// float.Parse with the current culture, and an unparsable value throws out of the
			// worker.
			FieldData oFieldData = new FieldData();
			float fImageScale = 1f;
			if (AppSettings.GetValue("ImageScale") != null)
				fImageScale = float.Parse(AppSettings.GetValue("ImageScale"));

			// A false result from FieldData.Open turns into null, which GetFiles treats as "skip
			// this file".
			if (!oFieldData.Open(sFilename, SportCtrl, fImageScale))
				return null;

			// Every opened file has its VertPos forced to 0 before it is exported.
			oFieldData.FieldHeader.VertPos = 0;
			return oFieldData;
		}

		/// <summary>
		/// exports the field to flash
		/// </summary>
		/// <param name="sFilename">filename including path</param>
		/// <param name="bHTML">output HTML</param>
		/// <param name="oFieldData">field data to export</param>
		/// <param name="oFieldInfo">field info to export (should be scaled to match the field data)</param>
		private void ExportSWF(string sFilename, bool bHTML, FieldData oFieldData, FieldInfo oFieldInfo)
		{
			// Configures an ExportProgressForm for Flash output and shows it modally, so this call
			// returns only once that form has closed.
			ExportProgressForm frm = new ExportProgressForm(AppSettings);
			// The section is held as fractions of the field size; it is either the auto-computed
			// one or the one already in the header.
			RectangleF rectSection = new RectangleF(oFieldData.FieldHeader.SectionLeft, oFieldData.FieldHeader.SectionTop, 
													oFieldData.FieldHeader.SectionWidth, oFieldData.FieldHeader.SectionHeight);

			frm.ExportType = enExport.Flash;
			frm.Filename = sFilename;
			frm.Speed = 8;
			// Data and field info are copied and then both doubled in scale, so the Flash output
			// is drawn at twice the size of the inputs.
			frm.Data = oFieldData.Copy();

			frm.Info = oFieldInfo.Copy();
			frm.Data.Scale(2);
			frm.Info.ScaleField(2);

			// The rotation check runs again on the doubled copies, still against the original
			// header's PrintRotation; the field goes first because data rotation needs its
			// FieldSize.
			if (frm.Info.Rotation != oFieldData.FieldHeader.PrintRotation) frm.Info.Rotate();
			if (frm.Data.FieldHeader.Rotation != oFieldData.FieldHeader.PrintRotation) frm.Data.Rotate(frm.Info.FieldSize);

			frm.PrintDrill.ShowLines = true;
			// The label switches come from settings and default to "true" when the setting is
			// missing; bool.Parse throws on any other text.
			frm.PrintDrill.ShowLabels = bool.Parse(oAppSettings.GetValue("ShowLabelPlayers", "true"));
			frm.PrintDrill.ShowLineLabels = bool.Parse(oAppSettings.GetValue("ShowLabelLines", "true"));
			frm.PrintDrill.ShowMakerLabels = bool.Parse(oAppSettings.GetValue("ShowLabelMakers", "true"));
			frm.PrintDrill.FontFace = oAppSettings.GetValue("FontFace", "Arial");
			frm.PrintDrill.FontSize = int.Parse(oAppSettings.GetValue("FontSize", "8"));
			frm.PrintDrill.LineWidth = float.Parse(oAppSettings.GetValue("LineWidth", "1"));
			// Fractions times the doubled field size give pixels. The negative offset moves the
			// section's top-left to the origin: left 0.08 on a 2000-wide field gives an x offset
			// of -160. The page size is then set equal to the display size.
			frm.PrintDrill.FieldDisplay = new Size((int)Math.Round(rectSection.Width * frm.Info.FieldSize.Width), (int)Math.Round(rectSection.Height * frm.Info.FieldSize.Height));
			frm.PrintDrill.FieldOffset = new Point(-(int)Math.Round(rectSection.Left * frm.Info.FieldSize.Width), -(int)Math.Round(rectSection.Top * frm.Info.FieldSize.Height));
			frm.PrintDrill.PageSize = frm.PrintDrill.FieldDisplay;
			frm.PrintDrill.ColouredField = oFieldData.FieldHeader.ColouredField;
			frm.PrintDrill.ColourLines = oFieldData.FieldHeader.ColourLines;
			frm.Compression = true;
			frm.SelectColour = SportCtrl.Info.SelectColourObj;
			frm.HTML = bHTML;
			frm.ShowDialog();
		}

		/// <summary>
		/// exports the field with the given settings to PDF
		/// </summary>
		/// <param name="sPath">filename to export PDF (including path)</param>
		/// <param name="sTitle">title of the PDF (normally field filename)</param>
		/// <param name="oFieldData">data to use in export</param>
		/// <param name="oFieldInfo">field info (should be sized in correct scale)</param>
		public void Export2PDF(string sPath, string sTitle, FieldData oFieldData, FieldInfo oFieldInfo)
		{
			// PrintPreviewForm receives a fresh PrintDocument, copies of data and field, the title
			// and font settings; Export then writes the PDF to sPath.
			PrintPreviewForm oPPF = new PrintPreviewForm();
			PrintDocument oPD = new PrintDocument();

			oPPF.FieldTitle = sTitle;
			oPPF.AppSettings = this.AppSettings;
			oPPF.Document = oPD;
			oPPF.Data = (FieldData)oFieldData.Copy();
			oPPF.Info = (FieldInfo)oFieldInfo.Copy();
			// The sport's selection colour is stored as an ARGB integer and converted to a Color
			// here.
			oPPF.SelectColour = System.Drawing.Color.FromArgb(this.SportCtrl.Info.SelectColour);

			oPPF.FontFace = AppSettings.GetValue("FontFace", "Arial");
			oPPF.FontSize = int.Parse(AppSettings.GetValue("FontSize", "8"));
			oPPF.Export(sPath);
		}

		/// <summary>
		/// save the field and data does as an image
		/// </summary>
		/// <param name="sPath">file path to save the image</param>
		/// <param name="imgFormat">image format to use</param>
		/// <param name="oFieldData">field data</param>
		/// <param name="oFieldInfo">field info (should be scaled correctly)</param>
		public void SaveFieldToImage(string sPath, System.Drawing.Imaging.ImageFormat imgFormat, FieldData oFieldData, FieldInfo oFieldInfo)
		{
			// Follows the same steps as ExportSWF, with fixed display options: player labels and
			// lines on; line labels, maker labels, margins and text off.
			PrintDrill oPrint = new PrintDrill();
			RectangleF rectSection = new RectangleF(oFieldData.FieldHeader.SectionLeft, oFieldData.FieldHeader.SectionTop, 
													oFieldData.FieldHeader.SectionWidth, oFieldData.FieldHeader.SectionHeight);

			oPrint.ShowLabels = true;
			oPrint.ShowLineLabels = false;
			oPrint.ShowMakerLabels = false;
			oPrint.ShowLines = true;
			oPrint.ShowMargins = false;
			oPrint.ShowText = false;
			oPrint.FontFace = AppSettings.GetValue("FontFace", "Arial");
			oPrint.FontSize = int.Parse(AppSettings.GetValue("FontSize", "8"));
			oPrint.ColouredField = oFieldData.FieldHeader.ColouredField;
			oPrint.ColourLines = oFieldData.FieldHeader.ColourLines;
			oPrint.LineWidth = float.Parse(AppSettings.GetValue("LineWidth", "1"));
			oPrint.Data = (FieldData)oFieldData.Copy();
			oPrint.Field = (FieldInfo)oFieldInfo.Copy();
			// Data and field are doubled in scale on the copies, so the image has twice the pixel
			// dimensions of the section at the passed-in scale.
			oPrint.Data.Scale(2);
			oPrint.Field.ScaleField(2);

			if (oPrint.Field.Rotation != oFieldData.FieldHeader.PrintRotation) oPrint.Field.Rotate();
			if (oPrint.Data.FieldHeader.Rotation != oFieldData.FieldHeader.PrintRotation) oPrint.Data.Rotate(oPrint.Field.FieldSize);

			// The display size and the negative offset crop the render to the section, computed
			// exactly as in ExportSWF.
			oPrint.FieldDisplay = new Size((int)Math.Round(rectSection.Width * oPrint.Field.FieldSize.Width), 
											(int)Math.Round(rectSection.Height * oPrint.Field.FieldSize.Height));
			oPrint.FieldOffset = new Point(-(int)Math.Round(rectSection.Left * oPrint.Field.FieldSize.Width), 
											-(int)Math.Round(rectSection.Top * oPrint.Field.FieldSize.Height));

			// A page scale of 1 with the page size equal to the display size makes the rendered
			// bitmap exactly the section's pixel size, positioned at the origin.
			oPrint.PageScale = 1;
			oPrint.FieldPos = new Point(0,0);
			oPrint.PageSize = oPrint.FieldDisplay;

			// Any existing file at the target path is removed before a new one is created.
			if (System.IO.File.Exists(sPath))
				System.IO.File.Delete(sPath);

			using (FileStream oFile = File.Create(sPath))
			{
				oPrint.Render().Save(oFile, imgFormat);
			}
		}

		/// <summary>
		/// save the field and data does as an image
		/// </summary>
		/// <param name="sThumb">file path to save the image</param>
		/// <param name="iMax">max line size</param>
		/// <param name="imgFormat">image format to use</param>
		/// <param name="oFieldData">field data</param>
		/// <param name="oFieldInfo">field info (should be scaled correctly)</param>
		public void SaveFieldToImageThumbnail(string sThumb, int iMax, System.Drawing.Imaging.ImageFormat imgFormat, FieldData oFieldData, FieldInfo oFieldInfo)
		{
			// Renders exactly as SaveFieldToImage does and then fits the result into an iMax by
			// iMax square via CreateIcon.
			PrintDrill oPrint = new PrintDrill();
			RectangleF rectSection = new RectangleF(oFieldData.FieldHeader.SectionLeft, oFieldData.FieldHeader.SectionTop, 
				oFieldData.FieldHeader.SectionWidth, oFieldData.FieldHeader.SectionHeight);

			oPrint.ShowLabels = true;
			oPrint.ShowLineLabels = false;
			oPrint.ShowMakerLabels = false;
			oPrint.ShowLines = true;
			oPrint.ShowMargins = false;
			oPrint.ShowText = false;
			oPrint.FontFace = AppSettings.GetValue("FontFace", "Arial");
			oPrint.FontSize = int.Parse(AppSettings.GetValue("FontSize", "8"));
			oPrint.ColouredField = oFieldData.FieldHeader.ColouredField;
			oPrint.ColourLines = oFieldData.FieldHeader.ColourLines;
			oPrint.LineWidth = float.Parse(AppSettings.GetValue("LineWidth", "1"));
			oPrint.Data = (FieldData)oFieldData.Copy();
			oPrint.Field = (FieldInfo)oFieldInfo.Copy();
			oPrint.Data.Scale(2);
			oPrint.Field.ScaleField(2);

			if (oPrint.Field.Rotation != oFieldData.FieldHeader.PrintRotation) oPrint.Field.Rotate();
			if (oPrint.Data.FieldHeader.Rotation != oFieldData.FieldHeader.PrintRotation) oPrint.Data.Rotate(oPrint.Field.FieldSize);

			oPrint.FieldDisplay = new Size((int)Math.Round(rectSection.Width * oPrint.Field.FieldSize.Width), 
				(int)Math.Round(rectSection.Height * oPrint.Field.FieldSize.Height));
			oPrint.FieldOffset = new Point(-(int)Math.Round(rectSection.Left * oPrint.Field.FieldSize.Width), 
				-(int)Math.Round(rectSection.Top * oPrint.Field.FieldSize.Height));

			oPrint.PageScale = 1;
			oPrint.FieldPos = new Point(0,0);
			oPrint.PageSize = oPrint.FieldDisplay;

			// A size of 0, which DoWork passes when the size text does not parse, makes new Bitmap
			// throw inside CreateIcon; that error surfaces in RunWorkerCompleted.
			using (FileStream oFile = File.Create(sThumb))
			{
				CreateIcon(iMax, iMax, oPrint.Render()).Save(oFile, imgFormat);
			}
		}

		/// <summary>
		/// resize an image to a square image of the give dimentions
		/// </summary>
		/// <param name="iW">max width of the square sides</param>
		/// <param name="iH">max height of the square sides</param>
		/// <param name="oImgSource">original image</param>
		/// <returns>resized image</returns>
		public Image CreateIcon(int iW, int iH, Image oImgSource)
		{
			// The 32bpp ARGB bitmap starts fully transparent, so the letterbox area around the
			// scaled image stays transparent in formats that keep alpha.
			Bitmap myBitmap = new Bitmap(iW, iH, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			Graphics g = Graphics.FromImage(myBitmap);
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			int iX, iY;
			float fScale = 0.0f;
			// Scales by the longer side so the whole image fits. Example: 400x200 into 150x150
			// gives scale 0.375, size 150x75, and offset (0,37), which centres the image
			// vertically.
			if (oImgSource.Width >= oImgSource.Height)
				fScale = (float)myBitmap.Width / (float)oImgSource.Width;
			else
				fScale = (float)myBitmap.Height / (float)oImgSource.Height;

			float fW = (float)oImgSource.Width * fScale ;
			float fH = (float)oImgSource.Height * fScale;

			iX = (myBitmap.Width - (int)Math.Round(fW)) / 2;
			iY = (myBitmap.Height - (int)Math.Round(fH)) / 2;

			g.DrawImage(oImgSource, iX, iY, fW, fH); 
			// Only the Graphics object is disposed; the caller receives and owns the bitmap.
			g.Dispose();

			return myBitmap;
		}

		/// <summary>
		/// read a file from disk as a string
		/// </summary>
		/// <param name="sFile">full path of file to read</param>
		/// <returns>string content of the file</returns>
		private string ReadFile(string sFile)
		{
			// Reads the whole file at once; StreamReader picks the encoding from a byte-order mark
			// and otherwise defaults to UTF-8.
			StreamReader oReader = new StreamReader(sFile);
			string sFileContent = oReader.ReadToEnd();
			oReader.Close();
			return sFileContent;
		}

		/// <summary>
		/// write a text file to disk
		/// </summary>
		/// <param name="sFile">full path of file to write</param>
		/// <param name="sText">text content of the file</param>
		private void WriteFile(string sFile, string sText)
		{
			// Overwrites any existing file, writing UTF-8 without a byte-order mark.
			StreamWriter oWriter = new StreamWriter(sFile);
			oWriter.Write(sText);
			oWriter.Close();
		}

		/// <summary>
		/// called when the form loads
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ExportBatch_Load(object sender, System.EventArgs e)
		{
			// Selecting index 0 (PNG) in both lists guarantees SelectedItem is non-null when Start
			// builds the argument array.
			comboBoxImageFormat.SelectedIndex = 0;
			comboBoxThumbnailFormat.SelectedIndex = 0;
		}

		/// <summary>
		/// select the source folder, and fill in the target folder if empty
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonFileSelectOutput_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog oOpen = new FolderBrowserDialog();
			if (oOpen.ShowDialog(this) == DialogResult.OK)
			{
				textBoxSourceFolder.Text = oOpen.SelectedPath;
				// The "\output" subfolder default is filled in only while the target box is still
				// empty, so a target the user typed is never replaced.
				if (textBoxTargetFolder.Text.Length == 0) textBoxTargetFolder.Text = oOpen.SelectedPath + "\\output";
			}
		}

		/// <summary>
		/// select the output folder
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button1_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog oOpen = new FolderBrowserDialog();
			if (oOpen.ShowDialog(this) == DialogResult.OK)
			{
				textBoxTargetFolder.Text = oOpen.SelectedPath;
			}
		}

		/// <summary>
		/// when leaving the source folder textbox, check the target and fill it in if empty
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void textBoxSourceFolder_Leave(object sender, System.EventArgs e)
		{
			// Applies the same "\output" default when the user types a source path instead of
			// browsing for one.
			if ((textBoxSourceFolder.Text.Length > 0)&&(textBoxTargetFolder.Text.Length == 0))
				textBoxTargetFolder.Text = textBoxSourceFolder.Text + "\\output";
		}

		/// <summary>
		/// do our processing in the background thread
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			int iThumbSize = 0;
			try
			{
				// Index 11 holds the raw thumbnail-size text; text that does not parse leaves the
				// size at 0.
				iThumbSize = int.Parse(((string[])e.Argument)[11]);
			}
			catch{}

			// Indices 0 to 3 are folders and formats, 4 to 10 are the option flags in the order
			// GetFiles declares them, and index 11 is the thumbnail size parsed above.
			GetFiles(((string[])e.Argument)[0], ((string[])e.Argument)[1], ((string[])e.Argument)[2], ((string[])e.Argument)[3], 
				bool.Parse(((string[])e.Argument)[4]), bool.Parse(((string[])e.Argument)[5]), bool.Parse(((string[])e.Argument)[6]), 
				bool.Parse(((string[])e.Argument)[7]), bool.Parse(((string[])e.Argument)[8]), bool.Parse(((string[])e.Argument)[9]),
				bool.Parse(((string[])e.Argument)[10]), iThumbSize);
		}

		/// <summary>
		/// called on the UI thread to update its progress bar with teh control progress
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void backgroundWorker1_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// Reported values run from 0 to 100, which matches the progress bar's default range.
			progressBar1.Value = e.ProgressPercentage;
		}

		/// <summary>
		/// called after the worker thread complete is processing
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Error is set when GetFiles threw; the form closes in every case, including after a
			// cancel, so another batch needs a freshly opened dialog.
			if (e.Error != null) System.Windows.Forms.MessageBox.Show(this, e.Error.Message);
			this.Close();
		}

		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose call; base.Dispose runs in both
			// cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.checkBoxPDF = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxSourceFolder = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxTargetFolder = new System.Windows.Forms.TextBox();
			this.checkBoxFlash = new System.Windows.Forms.CheckBox();
			this.checkBoxImage = new System.Windows.Forms.CheckBox();
			this.checkBoxThumbnail = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonFileSelectOutput = new System.Windows.Forms.Button();
			this.buttonTarget = new System.Windows.Forms.Button();
			this.comboBoxImageFormat = new System.Windows.Forms.ComboBox();
			this.comboBoxThumbnailFormat = new System.Windows.Forms.ComboBox();
			this.textBoxThumbnailSize = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.radioButtonPageSetup = new System.Windows.Forms.RadioButton();
			this.radioButtonAuto = new System.Windows.Forms.RadioButton();
			this.checkBoxColourLines = new System.Windows.Forms.CheckBox();
			this.checkBoxColour = new System.Windows.Forms.CheckBox();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label5 = new System.Windows.Forms.Label();
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.SuspendLayout();
			// 
			// checkBoxPDF
			// 
			this.checkBoxPDF.AutoSize = true;
			this.checkBoxPDF.Location = new System.Drawing.Point(90, 146);
			this.checkBoxPDF.Name = "checkBoxPDF";
			this.checkBoxPDF.Size = new System.Drawing.Size(47, 17);
			this.checkBoxPDF.TabIndex = 7;
			this.checkBoxPDF.Text = "PDF";
			this.checkBoxPDF.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 33);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(73, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Source Folder";
			// 
			// textBoxSourceFolder
			// 
			this.textBoxSourceFolder.Location = new System.Drawing.Point(91, 26);
			this.textBoxSourceFolder.Name = "textBoxSourceFolder";
			this.textBoxSourceFolder.Size = new System.Drawing.Size(287, 20);
			this.textBoxSourceFolder.TabIndex = 0;
			this.textBoxSourceFolder.Leave += new System.EventHandler(this.textBoxSourceFolder_Leave);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.Location = new System.Drawing.Point(248, 309);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 13;
			this.buttonOK.Text = "&Start";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(329, 309);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 14;
			this.buttonCancel.Text = "&Close";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 59);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(70, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Target Folder";
			// 
			// textBoxTargetFolder
			// 
			this.textBoxTargetFolder.Location = new System.Drawing.Point(91, 52);
			this.textBoxTargetFolder.Name = "textBoxTargetFolder";
			this.textBoxTargetFolder.Size = new System.Drawing.Size(287, 20);
			this.textBoxTargetFolder.TabIndex = 2;
			// 
			// checkBoxFlash
			// 
			this.checkBoxFlash.AutoSize = true;
			this.checkBoxFlash.Location = new System.Drawing.Point(90, 123);
			this.checkBoxFlash.Name = "checkBoxFlash";
			this.checkBoxFlash.Size = new System.Drawing.Size(51, 17);
			this.checkBoxFlash.TabIndex = 6;
			this.checkBoxFlash.Text = "Flash";
			this.checkBoxFlash.UseVisualStyleBackColor = true;
			// 
			// checkBoxImage
			// 
			this.checkBoxImage.AutoSize = true;
			this.checkBoxImage.Location = new System.Drawing.Point(90, 169);
			this.checkBoxImage.Name = "checkBoxImage";
			this.checkBoxImage.Size = new System.Drawing.Size(55, 17);
			this.checkBoxImage.TabIndex = 8;
			this.checkBoxImage.Text = "Image";
			this.checkBoxImage.UseVisualStyleBackColor = true;
			// 
			// checkBoxThumbnail
			// 
			this.checkBoxThumbnail.AutoSize = true;
			this.checkBoxThumbnail.Location = new System.Drawing.Point(90, 192);
			this.checkBoxThumbnail.Name = "checkBoxThumbnail";
			this.checkBoxThumbnail.Size = new System.Drawing.Size(75, 17);
			this.checkBoxThumbnail.TabIndex = 10;
			this.checkBoxThumbnail.Text = "Thumbnail";
			this.checkBoxThumbnail.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 84);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(76, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Export Options";
			// 
			// buttonFileSelectOutput
			// 
			this.buttonFileSelectOutput.Location = new System.Drawing.Point(384, 26);
			this.buttonFileSelectOutput.Name = "buttonFileSelectOutput";
			this.buttonFileSelectOutput.Size = new System.Drawing.Size(24, 20);
			this.buttonFileSelectOutput.TabIndex = 1;
			this.buttonFileSelectOutput.Text = "...";
			this.buttonFileSelectOutput.Click += new System.EventHandler(this.buttonFileSelectOutput_Click);
			// 
			// buttonTarget
			// 
			this.buttonTarget.Location = new System.Drawing.Point(384, 52);
			this.buttonTarget.Name = "buttonTarget";
			this.buttonTarget.Size = new System.Drawing.Size(24, 20);
			this.buttonTarget.TabIndex = 3;
			this.buttonTarget.Text = "...";
			this.buttonTarget.Click += new System.EventHandler(this.button1_Click);
			// 
			// comboBoxImageFormat
			// 
			this.comboBoxImageFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxImageFormat.FormattingEnabled = true;
			this.comboBoxImageFormat.Items.AddRange(new object[] {
            "PNG",
            "BMP",
            "GIF",
            "JPG",
            "TIFF"});
			this.comboBoxImageFormat.Location = new System.Drawing.Point(177, 165);
			this.comboBoxImageFormat.Name = "comboBoxImageFormat";
			this.comboBoxImageFormat.Size = new System.Drawing.Size(77, 21);
			this.comboBoxImageFormat.TabIndex = 9;
			// 
			// comboBoxThumbnailFormat
			// 
			this.comboBoxThumbnailFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxThumbnailFormat.FormattingEnabled = true;
			this.comboBoxThumbnailFormat.Items.AddRange(new object[] {
            "PNG",
            "BMP",
            "GIF",
            "JPG",
            "TIFF"});
			this.comboBoxThumbnailFormat.Location = new System.Drawing.Point(177, 188);
			this.comboBoxThumbnailFormat.Name = "comboBoxThumbnailFormat";
			this.comboBoxThumbnailFormat.Size = new System.Drawing.Size(77, 21);
			this.comboBoxThumbnailFormat.TabIndex = 11;
			// 
			// textBoxThumbnailSize
			// 
			this.textBoxThumbnailSize.Location = new System.Drawing.Point(260, 188);
			this.textBoxThumbnailSize.MaxLength = 4;
			this.textBoxThumbnailSize.Name = "textBoxThumbnailSize";
			this.textBoxThumbnailSize.Size = new System.Drawing.Size(57, 20);
			this.textBoxThumbnailSize.TabIndex = 12;
			this.textBoxThumbnailSize.Text = "150";
			this.textBoxThumbnailSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(323, 191);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(34, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Pixels";
			// 
			// radioButtonPageSetup
			// 
			this.radioButtonPageSetup.AutoSize = true;
			this.radioButtonPageSetup.Checked = true;
			this.radioButtonPageSetup.Location = new System.Drawing.Point(144, 100);
			this.radioButtonPageSetup.Name = "radioButtonPageSetup";
			this.radioButtonPageSetup.Size = new System.Drawing.Size(103, 17);
			this.radioButtonPageSetup.TabIndex = 4;
			this.radioButtonPageSetup.TabStop = true;
			this.radioButtonPageSetup.Text = "Use Page Setup";
			this.radioButtonPageSetup.UseVisualStyleBackColor = true;
			// 
			// radioButtonAuto
			// 
			this.radioButtonAuto.AutoSize = true;
			this.radioButtonAuto.Location = new System.Drawing.Point(267, 100);
			this.radioButtonAuto.Name = "radioButtonAuto";
			this.radioButtonAuto.Size = new System.Drawing.Size(73, 17);
			this.radioButtonAuto.TabIndex = 5;
			this.radioButtonAuto.Text = "Auto Size ";
			this.radioButtonAuto.UseVisualStyleBackColor = true;
			// 
			// checkBoxColourLines
			// 
			this.checkBoxColourLines.Checked = true;
			this.checkBoxColourLines.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxColourLines.Location = new System.Drawing.Point(182, 215);
			this.checkBoxColourLines.Name = "checkBoxColourLines";
			this.checkBoxColourLines.Size = new System.Drawing.Size(112, 24);
			this.checkBoxColourLines.TabIndex = 16;
			this.checkBoxColourLines.Text = "Colour Lines";
			// 
			// checkBoxColour
			// 
			this.checkBoxColour.Checked = true;
			this.checkBoxColour.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxColour.Location = new System.Drawing.Point(90, 215);
			this.checkBoxColour.Name = "checkBoxColour";
			this.checkBoxColour.Size = new System.Drawing.Size(86, 24);
			this.checkBoxColour.TabIndex = 15;
			this.checkBoxColour.Text = "Colour Field";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(15, 272);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(389, 23);
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 17;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(12, 256);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(76, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "Export Options";
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.WorkerReportsProgress = true;
			this.backgroundWorker1.WorkerSupportsCancellation = true;
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
			this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
			this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
			// 
			// ExportBatch
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(416, 344);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.checkBoxColourLines);
			this.Controls.Add(this.checkBoxColour);
			this.Controls.Add(this.radioButtonAuto);
			this.Controls.Add(this.radioButtonPageSetup);
			this.Controls.Add(this.textBoxThumbnailSize);
			this.Controls.Add(this.comboBoxThumbnailFormat);
			this.Controls.Add(this.comboBoxImageFormat);
			this.Controls.Add(this.buttonTarget);
			this.Controls.Add(this.buttonFileSelectOutput);
			this.Controls.Add(this.checkBoxPDF);
			this.Controls.Add(this.checkBoxThumbnail);
			this.Controls.Add(this.checkBoxImage);
			this.Controls.Add(this.checkBoxFlash);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxTargetFolder);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBoxSourceFolder);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportBatch";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Batch Export";
			this.Load += new System.EventHandler(this.ExportBatch_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
