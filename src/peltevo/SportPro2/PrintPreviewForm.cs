/*
 * Builds one page image of a drill and uses it in three ways: Load shows it in a zoomed picture
 * box, Print returns it as one PNG stream, and Export stretches it over a one-page PDF. RenderPage
 * works on the results of Copy on Data and Info. It brings them to scale 1 and the print rotation,
 * then hands them, with the page size and margins from GetPage, to a PrintDrill that draws the
 * field. The title is drawn afterwards into the top margin. Data, Info and AppSettings must be set
 * before any of these calls; Document may stay null.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using peltevo.Configuration;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace peltevo.SportPro2
{
	/// <summary>
	/// A drill's printed page: the field section laid out as the page setup previews it, with
	/// the drill's title above and its comments beside or below. The page is shown, printed as
	/// page pictures or written as a PDF; printing and the PDF need neither the form shown nor
	/// the UI thread, nor an installed printer.
	/// </summary>
	public class PrintPreviewForm : System.Windows.Forms.Form
	{
		// pixels for each hundredth of an inch on the page: 150 dpi
		private const float PageResolution = 1.5f;

		private PictureBox pictureBoxPage;
		private Button buttonClose;
		private string sFieldTitle = "";
		private ApplicationSettings oAppSettings;
		/// <summary>
		/// May be null; GetPage then reads the default page of a new PrintDocument.
		/// </summary>
		private PrintDocument oDocument;
		private FieldData oData;
		private FieldInfo oInfo;
		private Color colourSelect = Color.Black;
		private string sFontFace = "Arial";
		private int iFontSize = 8;

		public string FieldTitle
		{
			get { return sFieldTitle; }
			set { sFieldTitle = value; }
		}

		public ApplicationSettings AppSettings
		{
			get { return oAppSettings; }
			set { oAppSettings = value; }
		}

		public PrintDocument Document
		{
			get { return oDocument; }
			set { oDocument = value; }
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

		public Color SelectColour
		{
			get { return colourSelect; }
			set { colourSelect = value; }
		}

		public string FontFace
		{
			get { return sFontFace; }
			set { sFontFace = value; }
		}

		public int FontSize
		{
			get { return iFontSize; }
			set { iFontSize = value; }
		}

		public PrintPreviewForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The pages as PNG pictures, one stream for each page.
		/// </summary>
		public ArrayList Print()
		{
			// The list always holds one element. The stream is rewound so the caller can read it
			// at once, and the caller keeps ownership of it.
			ArrayList alPages = new ArrayList();
			MemoryStream oStream = new MemoryStream();
			using (Image oPage = RenderPage())
			{
				oPage.Save(oStream, ImageFormat.Png);
			}
			oStream.Position = 0;
			alPages.Add(oStream);
			return alPages;
		}

		/// <summary>
		/// Writes the page as a one-page PDF.
		/// </summary>
		public void Export(string sPath)
		{
			Size sizePage;
			Margins oMargins;
			bool bLandscape;
			// Only the page size is used here; the margins are already drawn into the picture.
			GetPage(out sizePage, out oMargins, out bLandscape);
			using (PdfDocument oPdf = new PdfDocument())
			{
				oPdf.Info.Title = sFieldTitle;
				PdfPage oPdfPage = oPdf.AddPage();
				// hundredths of an inch to points
				oPdfPage.Width = XUnit.FromPoint(sizePage.Width * 0.72);
				oPdfPage.Height = XUnit.FromPoint(sizePage.Height * 0.72);
				MemoryStream oStream = (MemoryStream)Print()[0];
				using (XGraphics g = XGraphics.FromPdfPage(oPdfPage))
				using (XImage oImage = XImage.FromStream(oStream))
				{
					// The 150 dpi picture is stretched over the whole PDF page, so its margins
					// land where the page setup placed them.
					g.DrawImage(oImage, 0, 0, oPdfPage.Width.Point, oPdfPage.Height.Point);
				}
				using (FileStream oFile = File.Create(sPath))
				{
					oPdf.Save(oFile);
				}
			}
		}

		/// <summary>
		/// The page of the document's printer; without a printer, a letter page with margins of
		/// an inch. Sizes in hundredths of an inch, as the page setup keeps them.
		/// </summary>
		private void GetPage(out Size sizePage, out Margins oMargins, out bool bLandscape)
		{
			try
			{
				// Reading the page settings with no printer installed throws
				// InvalidPrinterException, which drops to the letter-page fallback below.
				PageSettings oPage = (oDocument ?? new PrintDocument()).DefaultPageSettings;
				// Landscape swaps the paper's width and height, so a letter page in landscape is
				// 1100 by 850.
				sizePage = oPage.Landscape ? new Size(oPage.PaperSize.Height, oPage.PaperSize.Width) : new Size(oPage.PaperSize.Width, oPage.PaperSize.Height);
				oMargins = oPage.Margins;
				bLandscape = oPage.Landscape;
			}
			catch (InvalidPrinterException)
			{
				sizePage = new Size(850, 1100);
				oMargins = new Margins(100, 100, 100, 100);
				bLandscape = false;
			}
		}

		/// <summary>
		/// Lays the page out as the page setup's preview does, at the page resolution.
		/// </summary>
		private Image RenderPage()
		{
			Size sizePage;
			Margins oMargins;
			bool bLandscape;
			GetPage(out sizePage, out oMargins, out bLandscape);

			// Scaling and rotation below act on these copies, not on the Data and Info fields.
			FieldData oPageData = oData.Copy();
			FieldInfo oPageInfo = oInfo.Copy();
			oPageData.Scale(1);
			oPageInfo.ScaleField(1);
			// The field info is rotated first, because the data is then rotated with the field
			// size read after that step; each is rotated only when its rotation differs from the
			// print rotation.
			if (oPageInfo.Rotation != oPageData.FieldHeader.PrintRotation)
			{
				oPageInfo.Rotate();
			}
			if (oPageData.FieldHeader.Rotation != oPageData.FieldHeader.PrintRotation)
			{
				oPageData.Rotate(oPageInfo.FieldSize);
			}
			// The section is scaled by the field size below. A section 0.5 wide at left 0.25 on a
			// field 400 wide gives a display 200 wide, with an offset of -100, which moves the
			// section's left edge to the origin.
			RectangleF rectSection = new RectangleF(oPageData.FieldHeader.SectionLeft, oPageData.FieldHeader.SectionTop, oPageData.FieldHeader.SectionWidth, oPageData.FieldHeader.SectionHeight);

			PrintDrill oDrill = new PrintDrill();
			// Settings come back as text and are parsed here; a value that Boolean.Parse or
			// Single.Parse can't read throws.
			oDrill.ShowLabels = Boolean.Parse(oAppSettings.GetValue("ShowLabelPlayers", "True"));
			oDrill.ShowLineLabels = Boolean.Parse(oAppSettings.GetValue("ShowLabelLines", "True"));
			oDrill.ShowMakerLabels = Boolean.Parse(oAppSettings.GetValue("ShowLabelMakers", "True"));
			oDrill.ShowLines = Boolean.Parse(oAppSettings.GetValue("ShowLinesPlay", "True"));
			oDrill.LineWidth = Single.Parse(oAppSettings.GetValue("LineWidth", "1"));
			oDrill.FontFace = sFontFace;
			oDrill.FontSize = iFontSize;
			oDrill.SelectColour = colourSelect;
			oDrill.IsPrinting = true;
			oDrill.ShowMargins = false;
			oDrill.ColouredField = oPageData.FieldHeader.ColouredField;
			oDrill.ColourLines = oPageData.FieldHeader.ColourLines;
			oDrill.Data = oPageData;
			oDrill.Field = oPageInfo;
			oDrill.FieldDisplay = new Size(
				(int)Math.Round(rectSection.Width * oPageInfo.FieldSize.Width),
				(int)Math.Round(rectSection.Height * oPageInfo.FieldSize.Height));
			oDrill.FieldOffset = new Point(
				-(int)Math.Round(rectSection.Left * oPageInfo.FieldSize.Width),
				-(int)Math.Round(rectSection.Top * oPageInfo.FieldSize.Height));

			// Page sizes are in hundredths of an inch, so a letter page of 850 by 1100 renders at
			// 1275 by 1650 pixels, and a one-inch margin is 150 pixels.
			Size sizePixels = new Size((int)Math.Round(sizePage.Width * PageResolution), (int)Math.Round(sizePage.Height * PageResolution));
			int iLeft = (int)Math.Round(oMargins.Left * PageResolution);
			int iTop = (int)Math.Round(oMargins.Top * PageResolution);
			// The area inside the margins: on that page it starts at 150, 150 and measures 975 by
			// 1350.
			Rectangle rectMargins = new Rectangle(iLeft, iTop,
				sizePixels.Width - iLeft - (int)Math.Round(oMargins.Right * PageResolution),
				sizePixels.Height - iTop - (int)Math.Round(oMargins.Bottom * PageResolution));
			// The field's place on the page comes from the stored vertical and horizontal
			// positions and the print scale, fitted inside the margin rectangle.
			oDrill.FieldPos = oDrill.FieldPagePos(oPageData.FieldHeader.VertPos, oPageData.FieldHeader.HorizPos,
				oDrill.CalPercent(oPageData.FieldHeader.PrintScale, PageResolution, rectMargins.Size, bLandscape, oDrill.FieldDisplay),
				rectMargins.Location, rectMargins.Size);
			oDrill.PageScale = PageResolution;
			oDrill.PageSize = sizePixels;
			oDrill.PageMargins = rectMargins;
			// position 1 leaves no room for the comments, as in the page setup
			oDrill.ShowText = (bLandscape ? oPageData.FieldHeader.HorizPos : oPageData.FieldHeader.VertPos) != 1;

			// The caller owns the returned image: Print disposes it after saving, and Load hands
			// it to the picture box.
			Image oPage = oDrill.Render();
			using (Graphics g = Graphics.FromImage(oPage))
			using (Font oTitleFont = new Font("Arial", 16 * PageResolution, FontStyle.Bold, GraphicsUnit.Pixel))
			{
				// the title stands in the top margin, over the field
				StringFormat oFormat = new StringFormat();
				oFormat.Alignment = StringAlignment.Center;
				oFormat.LineAlignment = StringAlignment.Center;
				// The title is centred in the strip between the page top and the top margin,
				// across the margin width.
				g.DrawString(sFieldTitle, oTitleFont, Brushes.Black, new RectangleF(rectMargins.Left, 0, rectMargins.Width, rectMargins.Top), oFormat);
			}
			return oPage;
		}

		private void PrintPreviewForm_Load(object sender, EventArgs e)
		{
			Text = "Print Preview - " + sFieldTitle;
			// The page is rendered again on each load, so the preview follows the printer's page
			// settings at that moment.
			pictureBoxPage.Image = RenderPage();
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pictureBoxPage = new System.Windows.Forms.PictureBox();
			this.buttonClose = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPage)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxPage
			// 
			this.pictureBoxPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBoxPage.BackColor = System.Drawing.SystemColors.ControlDark;
			this.pictureBoxPage.Location = new System.Drawing.Point(8, 8);
			this.pictureBoxPage.Name = "pictureBoxPage";
			this.pictureBoxPage.Size = new System.Drawing.Size(456, 580);
			this.pictureBoxPage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBoxPage.TabStop = false;
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(389, 596);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.Text = "&Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// PrintPreviewForm
			// 
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(472, 627);
			this.Controls.Add(this.pictureBoxPage);
			this.Controls.Add(this.buttonClose);
			this.MinimizeBox = false;
			this.Name = "PrintPreviewForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Print Preview";
			this.Load += new System.EventHandler(this.PrintPreviewForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPage)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
