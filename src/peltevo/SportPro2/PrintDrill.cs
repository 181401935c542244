using System;
using System.Windows.Forms;
using System.Drawing;

using System.Drawing.Imaging;
using System.Drawing.Printing;

using peltevo.SportPro2;

namespace peltevo.SportPro2
{
	/*************************************************/
	/// <summary>
	/// Definition for a printed field - this class
	/// is intended to be called from a PrintPreview
	/// dialog and a console test.
	///
	/// - Use Calcs functions to find sizes, offsets
	/// 	and positions of the field to be Printed
	///
	///	- Then call Render, which returns an image 
	///		that can bee rendered to a PictureBox or
	///		Console for testing.
	///
	/// This class must be used as a component
	/// of the parent (IE: actual print function)
	/// 
	/// </summary>
	public class PrintDrill
	{

		// data associated with drill on the field
		private FieldData	oFieldData;

		// field parameters to be printed
		private FieldInfo	oFieldInfo;


		// set the size of the print page
		private Size		sizePage;

		// size of the field on the printed page, including line marks (eg tackle box)
		private Size		sizeFieldDisplay;

		// amount of field to offset from the ???
		private Point		pointFieldOffset;


		// position on the page to 'render' the field onto
		private Point		pointFieldPos;
		
		// area of the page available for bitmap imaging - ALWAYS to scale as per Print Preview
		private Rectangle	rectPageMargins;
		private Boolean		bShowMargins;


		// display comments on the printed page (at margins)
		private Boolean		bShowText;


		// allow the Field Lables to be printed
		private Boolean		bShowLabels = false;
		private Boolean		bShowLineLabels = false;
		private Boolean		bShowMakerLabels = false;
		private Boolean		bShowLines = false;


		// allow the user to print BW or Colour
		private Boolean		m_bColoured;
		private Boolean		m_bColourLines = false;

		private Boolean 	bIsPrinting = false;
		/// <summary>
		/// Passed to both the drill and the play renderers.
		/// </summary>
		public float LineWidth
		{
			get { return iLineWidth; }
			set { iLineWidth = value; }
		}
		#region "Properties"
		public FieldInfo Field {
			get {
				return oFieldInfo;
			}
			set {
				oFieldInfo = value;
			}
		}
		public FieldData Data {
			get {
				return oFieldData;
			}
			set {
				oFieldData = value;
			}
		}
		public Size PageSize {
			get {
				return sizePage;
			}
			set {
				sizePage = value;
			}
		}
		public Size FieldDisplay {
			get {
				return sizeFieldDisplay;
			}
			set {
				sizeFieldDisplay = value;
			}
		}
		public Point FieldOffset {
			get {
				return pointFieldOffset;
			}
			set {
				pointFieldOffset = value;
			}
		}
		public Point FieldPos {
			get {
				return pointFieldPos;
			}
			set {
				pointFieldPos = value;
			}
		}
		public Rectangle PageMargins {
			get {
				return rectPageMargins;
			}
			set {
				rectPageMargins = value;
			}
		}
		public Boolean ShowMargins {
			get {
				return bShowMargins;
			}
			set {
				bShowMargins = value;
			}
		}
		public Boolean ShowText {
			get {
				return bShowText;
			}
			set {
				bShowText = value;
			}
		}
		public float PageScale {
			get {
				return fPageScale;
			}
			set {
				fPageScale = value;
			}
		}
		public Color ColourBG {
			get {
				return colorBG;
			}
			set {
				colorBG = value;
			}
		}
		public Boolean  ColouredField {
			get {
				return m_bColoured;
			}
			set {
				m_bColoured = value;
			}
		}
		public Boolean ColourLines {
			get {
				return m_bColourLines;
			}
			set {
				m_bColourLines = value;
			}
		}
		public Boolean ShowLabels {
			get {
				return bShowLabels;
			}
			set {
				bShowLabels = value;
			}
		}
		public Boolean ShowLineLabels {
			get {
				return bShowLineLabels;
			}
			set {
				bShowLineLabels = value;
			}
		}
		public Boolean ShowMakerLabels {
			get {
				return bShowMakerLabels;
			}
			set {
				bShowMakerLabels = value;
			}
		}
		public Boolean ShowLines
		{
			get { return bShowLines; }
			set { bShowLines = value; }
		}
		public Color SelectColour {
			get {
				return colourSelect;
			}
			set {
				colourSelect = value;
			}
		}

		public Boolean IsPrinting {
			get {
				return bIsPrinting;
			}
			set {
				bIsPrinting = value;
			}
		}

		public String FontFace {
			get {
				return sFontFace;
			}
			set {
				sFontFace = value;
			}
		}
		public float FontSize {
			get {
				return fFontSize;
			}
			set {
				fFontSize = value;
			}
		}
		#endregion
		
		private Color colorBG;
		private Color colourSelect;
		private String sFontFace;
		private float fFontSize;

		// scales
		private float fPageScale;
		private float fFieldScale;
		private float iLineWidth;

		public PrintDrill()
		{
			bShowText = true;
			m_bColoured = true;

			bShowMargins = false;
			colorBG = Color.White;
			fFieldScale = 1;
			SelectColour = Color.White;

		}

		public Image Render()
		{	
			// The Graphics, pens, font and brush made here are disposed before returning. The caller
			// owns the returned bitmap.
			Bitmap			bmpPage = new Bitmap(sizePage.Width, sizePage.Height);
			Graphics		gfxPage = Graphics.FromImage(bmpPage);

			gfxPage.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			gfxPage.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			
			gfxPage.Clear(colorBG);

			if(ShowMargins)
			{
				Pen pMargin = new Pen(Color.LightGray, 1);
				gfxPage.DrawRectangle(pMargin, PageMargins);
				pMargin.Dispose();
				// Clipping keeps the field inside the margins only while ShowMargins is on. It is
				// reset before the text is drawn.
				gfxPage.SetClip(PageMargins);
			}

			// create the class used to render the fields for us
			RenderField oRenderField = new RenderField(oFieldInfo, pointFieldOffset);
			RenderObjects oRenderObjects = new RenderObjects();

			oRenderObjects.ShowLabels = ShowLabels;
			oRenderObjects.ShowLineLabels = ShowLineLabels;
			oRenderObjects.ShowMakerLabels = ShowMakerLabels;
			// Lines are always drawn on a drill, whatever ShowLines holds.
			oRenderObjects.ShowLines = true;
			oRenderObjects.FontFace = FontFace;
			oRenderObjects.FontSize = FontSize;
			oRenderObjects.LineWidth = LineWidth;
			oRenderObjects.IsPrinting = IsPrinting;
			
			if(ColouredField)
			{
				oRenderObjects.SelectColour = SelectColour;
			}
			else
			{
				// Black-and-white output forces the selection colour to black, so it still prints.
				oRenderObjects.SelectColour = Color.Black;
			}
			oRenderField.Coloured = ColouredField;
			oRenderObjects.ColouredLines = ColourLines;

			oRenderField.Render(sizeFieldDisplay);
			oRenderObjects.Render(oRenderField.FieldDC, oRenderField.FieldOffset, oFieldData);
			
			// printed bitmap size
			int	iPrintWidth = 0;
			int iPrintHeight = 0;
			// Scaled by the field scale from CalPercent, while RenderPlay scales by the page
			// scale.
			iPrintWidth = (int) Math.Round(sizeFieldDisplay.Width * fFieldScale);
			iPrintHeight = (int) Math.Round(sizeFieldDisplay.Height* fFieldScale);

			gfxPage.DrawImage((Image) oRenderField.FieldBMP, pointFieldPos.X, pointFieldPos.Y, iPrintWidth, iPrintHeight);
			gfxPage.ResetClip();

			// add a text section if need be
			if(ShowText)
			{
				// FieldHeader must be set on Data when ShowText is on, or this throws.
				RectangleF		txtBox	= TextPagePos(oFieldData.FieldHeader.VertPos, 
											oFieldData.FieldHeader.HorizPos,
											PageMargins.Location,
											PageMargins.Size);
									
				StringFormat		txtFormat = new StringFormat();

				txtFormat.LineAlignment = StringAlignment.Near;

				txtFormat.Trimming = StringTrimming.Word;

				// calculate the size of the comments text according the page size
				float			 iTextSize = 10 * fFieldScale * fPageScale;

				// clip comments to comments box
				gfxPage.SetClip(txtBox);

				// print the text
				using(Font fontText = new Font("Arial", iTextSize))
				using(SolidBrush brushText = new SolidBrush(Color.Black))
				{
					gfxPage.DrawString(oFieldData.FieldHeader.Comments,
						fontText, brushText, 
						txtBox, 
						txtFormat);
				}
				txtFormat.Dispose();


				// reset the clipping region
				gfxPage.ResetClip();
			}
			gfxPage.Dispose();

			
			return bmpPage;
		}


		//render a play according to scale etc
		public Image RenderPlay(FieldLogicPlay oFieldLogicPlay, Boolean  bShowBG, Boolean  bShowPlay)
		{	
			// A 32-bit ARGB page lets a play with no background stay transparent for overlaying.
			Bitmap			bmpPage = new Bitmap(sizePage.Width, sizePage.Height, PixelFormat.Format32bppArgb);
			Graphics		gfxPage = Graphics.FromImage(bmpPage);
			
			gfxPage.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			gfxPage.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

			// transparent
			if(bShowBG)
			{
				gfxPage.Clear(colorBG);
			}
			else
			{
				gfxPage.Clear(Color.Transparent);
			}

			// blank aux page - allow for transparency
			Bitmap			bmpPlay = new Bitmap(sizeFieldDisplay.Width, sizeFieldDisplay.Height, PixelFormat.Format32bppArgb);
			Graphics		gfxPlay = Graphics.FromImage(bmpPlay);

			gfxPlay.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			gfxPlay.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			gfxPlay.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

			gfxPlay.Clear(Color.Transparent);

			// create the class used to render the fields for us
			RenderField oRenderField = new RenderField(oFieldInfo, pointFieldOffset);
	
			// The play is given this renderer, presumably to map positions with the same field
			// offset.
			oFieldLogicPlay.Render = oRenderField;
			oRenderField.Coloured = ColouredField;

			if(bShowBG)
			{
				oRenderField.Render(sizeFieldDisplay);
				// The background alone carries lines only when ShowLines is set. Labels and owners
				// are switched off so they appear only with the play.
				if(!bShowPlay)
				{
					if(ShowLines)
					{
						oFieldLogicPlay.ShowLabels = false;
						oFieldLogicPlay.ShowLineLabels = ShowLineLabels;
						oFieldLogicPlay.ShowMakerLabels = false;
						oFieldLogicPlay.ShowLines = ShowLines;
						oFieldLogicPlay.ShowOwners = false;
						oFieldLogicPlay.FontFace =FontFace;
						oFieldLogicPlay.FontSize = FontSize;
						oFieldLogicPlay.LineWidth = LineWidth;
						oFieldLogicPlay.OnPaint(oRenderField.FieldDC, oRenderField.FieldOffset);
					}
				}
			}

			if(bShowPlay)
			{
				oFieldLogicPlay.ShowLabels = ShowLabels;
				oFieldLogicPlay.ShowLineLabels = ShowLineLabels;
				oFieldLogicPlay.ShowMakerLabels = ShowMakerLabels;
				// Lines drawn with the play need the background too. Without it, only the play's
				// marks show.
				oFieldLogicPlay.ShowLines = ShowLines && bShowBG;
				oFieldLogicPlay.ShowOwners = true;
				oFieldLogicPlay.FontFace =FontFace;
				oFieldLogicPlay.FontSize = FontSize;
				oFieldLogicPlay.LineWidth = LineWidth;
				oFieldLogicPlay.OnPaint(gfxPlay, oRenderField.FieldOffset);
			}

			// printed bitmap size
			int	iPrintWidth = 0;
			int iPrintHeight = 0;
			// The play layer and the field share one scaled size and position, so they line up.
			iPrintWidth = (int) Math.Round(sizeFieldDisplay.Width * fPageScale);
			iPrintHeight = (int) Math.Round(sizeFieldDisplay.Height* fPageScale);

			if(bShowBG)
			{
				gfxPage.DrawImage((Image) oRenderField.FieldBMP, pointFieldPos.X, pointFieldPos.Y, iPrintWidth, iPrintHeight);
			}
			if(bShowPlay)
			{
				gfxPage.DrawImage((Image) bmpPlay, pointFieldPos.X, pointFieldPos.Y, iPrintWidth, iPrintHeight);
			}
			gfxPlay.Dispose();
			bmpPlay.Dispose();
			gfxPage.Dispose();


			return bmpPage;
		}


		/// <summary>
		/// Divides the page by the field size, so both field dimensions must be non-zero. Modes
		/// other than 2, 3 and 4 use the full page. Landscape fits the height first and falls back
		/// to the width if the field would overflow. Example: page 1000x700 with a 1200x600 field
		/// gives 700/600 ≈ 1.167, then 1200*1.167 = 1400 &gt; 1000, so the scale becomes 1000/1200
		/// ≈ 0.833 and the result is 1000x500.
		/// </summary>
		public Size CalPercent(int iScaleMode, float fPercentage, Size pageSize, Boolean bLandscape, Size fieldSize)
		{
			float		fFieldScale = 0;
			float		fPageWidth = 0;
			float		fPageHeight = 0;	

			// get the available page size (print preview full screen general page size)
			fPageWidth = pageSize.Width;
			fPageHeight = pageSize.Height;

			// if in epson mode, then reduce the size of the field
			// by 50% so that the field markers are not over printed
			// will also keep the field in the correct (ratio) proportions
			switch(iScaleMode)
			{
				case 2:
					// figure/marks only. (two/four to a page)
					// 25% reduction on ideal print size
					fPageWidth = pageSize.Width * 0.75F;
					fPageHeight = pageSize.Height * 0.75F;
					break;

				case 3:
					// two to a page mode
					// 50% reduction on ideal print size
					fPageWidth = pageSize.Width * 0.5F;
					fPageHeight = pageSize.Height * 0.5F;
					break;

				case 4:
					// four to a page mode
					// 75% reduction on ideal print size
					fPageWidth = pageSize.Width * 0.25F;
					fPageHeight = pageSize.Height * 0.25F;
					break;
			}
				
			// Our field is a landscape field (wider than higher, so our Print
			// properties and values will mostly be in a landscape display)
			// BUT, if the printer prints as a portrait page, we initialy print as
			// a portrait page, then Rotate 90 degrees and print to the printer

			if (bLandscape)
			{
				// landscape

				fFieldScale = fPageHeight / fieldSize.Height;

				// need to check to make sure the field (with this scale)
				// is within the available page space

				if (fieldSize.Width * fFieldScale > fPageWidth)
				{
					fFieldScale = fPageWidth / fieldSize.Width;
				}
			}

			else 
			{
				// portrait

				fFieldScale = fPageWidth / fieldSize.Width;

				// need to check to make sure the field (with this scale)
				// is within the available page space

				if (fieldSize.Height * fFieldScale > fPageHeight)
				{
					fFieldScale = fPageHeight / fieldSize.Height;
				}
			}

			// we now have a small number in 'fScale' that we will apply
			// to the width and height of the picture to resize it so that the images
			// is a suitable size


			this.fFieldScale = fFieldScale;
			// create a BMP and area to hold the new, resized, image
			Size		sizeField = new Size((int) Math.Round(fieldSize.Width * fFieldScale), (int) Math.Round(fieldSize.Height * fFieldScale));
			return sizeField;
		}


		// return pos of the field
		public Point FieldPagePos(int iVert, int iHoriz, Size fieldSize, Point pageOffset, Size pageSize)
		{
			int		iLeft = 0;
			int		iTop = 0;

			// Integer halves, so an odd page dimension loses one pixel. Top, Bottom, Left and
			// Right centre the field inside one half of the page, and Middle centres it across the
			// whole page. Example: page height 700, field height 300, offset 0: Top gives
			// (350-300)/2 = 25, Bottom gives 350+25 = 375.
			int		pgHeightHalf = (pageSize.Height / 2);
			int		pgWidthHalf = (pageSize.Width / 2);

			

			// then top/bottom
			switch(iVert)
			{
				// Any other iVert or iHoriz value leaves that coordinate at 0 and ignores the page
				// offset. A field larger than the half page gives a negative inset.
				case (int) enMarginVert.Top:
					iTop = pageOffset.Y + ((pgHeightHalf - fieldSize.Height) / 2);
					break;
				case (int) enMarginVert.Middle:
					iTop = pageOffset.Y + ((pageSize.Height - fieldSize.Height) / 2);
					break;
				case (int) enMarginVert.Bottom:
					iTop = pageOffset.Y + pgHeightHalf + ((pgHeightHalf - fieldSize.Height) / 2);
					break;
			}

			// first right/left/middle
			switch(iHoriz)
			{
				case (int) enMarginHoriz.Left:
					iLeft = pageOffset.X + ((pgWidthHalf - fieldSize.Width) / 2);
					break;
				case (int) enMarginHoriz.Middle:
					iLeft = pageOffset.X + ((pageSize.Width - fieldSize.Width) / 2);
					break;
				case (int) enMarginHoriz.Right:
					iLeft = pageOffset.X + pgWidthHalf + ((pgWidthHalf - fieldSize.Width) / 2);
					break;
			}



			// explicitly state the position to draw the field
			return new Point(iLeft, iTop);
		}

		/// <summary>
		/// based on FieldPagePos - but slightly smaller, and placed
		/// on the opposite half of the page to the field
		/// </summary>
		/// <param name="iVert"></param>
		/// <param name="iHoriz"></param>
		/// <param name="pageOffset"></param>
		/// <param name="pageSize"></param>
		/// <returns></returns>
		public RectangleF TextPagePos(int iVert, int iHoriz, Point pageOffset, Size pageSize)
		{
			float		iLeft = pageOffset.X;
			float		iTop = pageOffset.Y;
			float		iWidth = pageSize.Width / 2;
			float		iHeight = pageSize.Height / 2F;

			// page margin and padding to allow text & data
			float		iPagePad = 50 * fPageScale;

			// then top/bottom
			switch(iVert)
			{
				case (int) enMarginVert.Bottom:
					iTop = pageOffset.Y;
					iHeight = iHeight - iPagePad;
					break;
				
				case (int) enMarginVert.Top:
					iTop = pageOffset.Y + iHeight + iPagePad;
					iHeight = iHeight - iPagePad;
					break;
			}

			// first right/left/middle
			switch(iHoriz)
			{
				case (int) enMarginHoriz.Right:
					iWidth = iWidth - iPagePad;
					iLeft = pageOffset.X;
					break;

				case (int) enMarginHoriz.Left:
					iLeft = pageOffset.X + iWidth + iPagePad;
					iWidth = iWidth - iPagePad;
					break;
			}



			// explicitly state the position to draw the field
			return new RectangleF(iLeft, iTop, iWidth, iHeight);
		}

		/// <summary>
		/// Calculate a field clipping size by selecting a scale and increasing or decreasing
		/// the FieldSize.Width or FieldSize.Height by that factor and returning
		/// a clipping size according to the scale, that works with the field width and
		/// displan/clip rules in the FieldStruct class
		/// </summary>
		/// <param name="iIndex"></param>
		/// <returns></returns>
		public Size CalClipping(int iIndex)
		{
			Size		clipSize = new Size(0,0);
			float		fWidthScale = 1;
			float		fHeightScale = 1;

			switch(Field.Rotation)
			{
				case enFieldRotation.Horizontal:
				{
					switch(iIndex)
					{
						case 0:			// full width
							fWidthScale = 1;
							break;
						case 1:			// 2/3
							fWidthScale = (float) 0.66;
							break;
						case 2:			// 1/2
							fWidthScale = (float) 0.5;
							break;
						case 3:			// 1/3
							fWidthScale = (float) 0.33;
							break;
					}
				}
					break;

				case enFieldRotation.Vertical:
				{
					switch(iIndex)
					{
						case 0:			// full width
							fHeightScale = 1;
							break;
						case 1:			// 2/3
							fHeightScale = (float) 0.66;
							break;
						case 2:			// 1/2
							fHeightScale = (float) 0.5;
							break;
						case 3:			// 1/3
							fHeightScale = (float) 0.33;
							break;
					}
				}
					break;
			}

			// calculate the size according to the ratio of the 
			// width/height of the field clipping size * the size of the
			// relevant scale property
			clipSize = new Size((int) Math.Round(Field.FieldSize.Width * fWidthScale), (int) Math.Round(Field.FieldSize.Height * fHeightScale));
			
			return clipSize;
		}

		/// <summary>
		/// Cal pos returns the point on the field display at which
		/// the display should be offset so that the area selected
		/// in the dropdown instructs the Render function to start
		/// drawing that part of the image
		/// </summary>
		/// <returns></returns>
		public Point CalPos(int iIndex)
		{
			int				iLeft = 0;
			int				iTop = 0;
			

			switch(iIndex)
			{
				case 0:
					iLeft = 0;
					iTop = 0;
					break;

				case 1:
				{
					switch(Field.Rotation)
					{
						case enFieldRotation.Horizontal:
							iLeft = -((Field.FieldSize.Width - FieldDisplay.Width) / 2);
							iTop = 0;
							break;
						case enFieldRotation.Vertical:
							iLeft = 0;
							iTop = -((Field.FieldSize.Height - FieldDisplay.Height) / 2);
							break;
					}
				}
					break;

				case 2:
				{
					switch(Field.Rotation)
					{
						case enFieldRotation.Horizontal:
							iLeft = FieldDisplay.Width - Field.FieldSize.Width;
							iTop = 0;
							break;
						case enFieldRotation.Vertical:
							iLeft = 0;
							iTop = FieldDisplay.Height - Field.FieldSize.Height;
							break;
					}
				}
					break;
			}

			return new Point(iLeft, iTop);
		}

		/// <summary>
		/// Orientation is judged from the page itself, not from a flag, and the result is never
		/// written to any field. Example: page 800x600 with a 400x200 field gives 600/200 = 3, then
		/// 400*3 = 1200 &gt; 800, so the scale is 2.
		/// </summary>
		public static float  PageScaleCal(Size sizePage, Size sizeField)
		{
			float		fFieldScale = 1;
		
			if(sizePage.Width >= sizePage.Height)
			{
				// landscape
				fFieldScale = ((float) sizePage.Height / (float) sizeField.Height);
				// test to see if width is beyond the print page

				if(sizeField.Width * fFieldScale > sizePage.Width)
				{
					fFieldScale = ((float) sizePage.Width / sizeField.Width);
				}
			}
			else
			{
				// portrait
				fFieldScale = ((float) sizePage.Width / (float) sizeField.Width);
				if(sizeField.Height * fFieldScale > sizePage.Height)
				{
					fFieldScale = ((float) sizePage.Height / (float) sizeField.Height);
				}
			}

			return fFieldScale;
		}
	}
}
