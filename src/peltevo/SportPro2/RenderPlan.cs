using System;
using System.Drawing;
using System.Drawing.Printing;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Used to render a plan as a document.
	/// </summary>
	public class RenderPlan
	{
		/// <summary>
		///  Plan data sections being rendered 
		/// </summary>
		private PlanData oData;

		/// <summary>
		///  Used to track the current section that is being rendered 
		/// </summary>
		private int iCurrentSection;

		/// <summary>
		///  Used to track the current drill that is being rendered 
		/// </summary>
		private int iCurrentDrill;

		/// <summary>
		/// Number of lines between paragraphs
		/// </summary>
		private int iLineSpace;

		/// <summary>
		/// Number of lines between columns
		/// </summary>
		private int iColSpace;

		/// <summary>
		///  Maintains the Y state between print page events. 
		/// </summary>
		private float fCurrentY;

		/// <summary>
		/// Current Page number
		/// </summary>
		private int iPageCount;

		/// <summary>
		/// The SportPro controller
		/// </summary>
		private SportController oSportCtrl;

		/// <summary>
		/// Used for situation where we cross page boundaries and need to
		/// know what char to start printing at, this is used in the Header,
		///	Section and Drill functions.
		/// </summary>
		private int iFirstChar;

		/// <summary>
		/// Used to maintain the printing state of the document
		/// </summary>
		private enPlanPrinted iPrinted;

		public PlanData Data
		{
			get
			{
				return this.oData;
			}
			set
			{
				this.oData = value;
			}
		}

		public int CurrentSection
		{
			get
			{
				return this.iCurrentSection;
			}
			set
			{
				this.iCurrentSection = value;
			}
		}

		public int CurrentDrill
		{
			get
			{
				return this.iCurrentDrill;
			}
			set
			{
				this.iCurrentDrill = value;
			}
		}

		public int PageCount
		{
			get
			{
				return this.iPageCount;
			}
			set
			{
				this.iPageCount = value;
			}
		}

		public SportController SportCtrl
		{
			get
			{
				return this.oSportCtrl;
			}
			set
			{
				this.oSportCtrl = value;
			}
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public RenderPlan()
		{
			// Section index stays -1 until the header finishes and sets it to 0, so RenderPage
			// cannot start sections before the plan title and description are printed.
			this.iCurrentSection = -1;
			this.iPageCount = 1;
			this.iLineSpace = 15;
			this.iColSpace = 10;
			this.iFirstChar = 0;
			// Printing starts in the Plan state and then moves through the Plan, Section, Drill
			// states. The state, the current section and drill, iFirstChar and fCurrentY all carry
			// over between print page events.
			this.iPrinted = enPlanPrinted.Plan;
		}

		/// <summary>
		/// Prints a page
		/// </summary>
		/// <param name="e">Graphical data</param>
		public bool RenderPage(Graphics g, PrintPageEventArgs e)
		{
			bool bWorkInProgress = false;

			// nothing has printed call the header function
			if (this.iPrinted == enPlanPrinted.Plan) 
			{
				bWorkInProgress = this.RenderHeader(g, e.MarginBounds);
				if (!bWorkInProgress)
				{
					this.iPrinted = enPlanPrinted.Section;
				}
			}

			// if something is printed, there is a section to print, and this is not the last page
			// then call the print Section function
			if (!bWorkInProgress && this.CurrentSection != -1) 
			{

				// A true result from a render call means the page is full, so the loop ends and
				// the current section, drill and character position are resumed on the next page.
				while (!bWorkInProgress)
				{
					// keep printing sections untill we reach the last section or the page is full
					if (this.CurrentSection >= this.oData.Sections.Count || e.Cancel) 
					{
						break;
					}
					PlanData.Section oSection = (PlanData.Section) this.oData.Sections[this.CurrentSection];

					// print the section title
					if (this.iPrinted == enPlanPrinted.Section) 
					{
						bWorkInProgress = this.RenderSection(g, e.MarginBounds, oSection, e);

						// if Drills are to follow then set the printed state to render drills
						if (!bWorkInProgress && oSection.Drills.Count > 0) 
						{
							this.iPrinted = enPlanPrinted.Drill;
							this.CurrentDrill = 0;
							this.iFirstChar = 0;
						} 
					} 
	   
					// if printing drills, go ahead and print a drill
					if (this.iPrinted == enPlanPrinted.Drill) 
					{
						// CurrentDrill is only advanced inside RenderDrill, once a drill's
						// comments have been fully printed. A drill that spills over is rendered
						// again from iFirstChar on the next page.
						PlanData.Drill oDrill = (PlanData.Drill) oSection.Drills[this.CurrentDrill];
						bWorkInProgress = this.RenderDrill(g, e.MarginBounds, oDrill);

						// no more drills set printing state back to render sections
						if (this.CurrentDrill >= oSection.Drills.Count) 
						{
							this.iPrinted = enPlanPrinted.Section;
							// the section is complete even when the page is full
							if (bWorkInProgress)
							{
								this.iFirstChar = 0;
								this.CurrentSection++;
							}
						}
					}
					// if the page is not full then go to the next section
					if (this.iPrinted == enPlanPrinted.Section && !bWorkInProgress) 
					{
						this.iFirstChar = 0;
						this.CurrentSection++;
					}
				}
			}
			return bWorkInProgress;
		}

		/// <summary>
		/// Prints the Header for a plan
		/// </summary>
		/// <param name="g">Where to draw the text</param>
		/// <param name="rectPage">Printing area on the page</param>
		private bool RenderHeader(Graphics g, Rectangle rectPage) 
		{
			bool bWorkInProgress = false;
			Font fontTitle = new Font("Arial", 16, FontStyle.Bold);
			Font fontBody = new Font("Arial", 12, FontStyle.Regular);
			SolidBrush br = new SolidBrush(Color.Black);
			StringFormat format = new StringFormat();
			SizeF sizeTitle = new SizeF(0f, 0f);

			// set up string alignment objects
			format.LineAlignment = StringAlignment.Near;
			format.Trimming = StringTrimming.Word;

			float fheight;
			// if this is the first char then print the title
			if (this.iFirstChar == 0) 
			{
				// place us at the top of the page
				this.fCurrentY = rectPage.Top;
				// calculate the size of the title
				sizeTitle = g.MeasureString(oData.Title, fontTitle, rectPage.Width, format);
				// The description gets the page height minus the title and two line spaces. For
				// example, with a height of 1000, a title of 25 and a line space of 15, that is
				// 1000 - 40 - 15 = 945.
				fheight = rectPage.Height - (sizeTitle.Height + this.iLineSpace);
				fheight -= this.iLineSpace;
			}
			else 
			{
				// A continued description has no title on the page, so it gets the full printable
				// height.
				fheight = rectPage.Height;
			}
			// draw some text on the graphics object
			string strText = oData.Description.Substring(this.iFirstChar, oData.Description.Length - this.iFirstChar);
			int iLast;
			int iLastLine;
			// iLast receives the number of characters that fit in the given area. It is used both
			// to detect overflow and to advance iFirstChar.
			SizeF sizeDesc = g.MeasureString(strText, 
				fontBody, 
				new SizeF(rectPage.Width, fheight),
				format,
				out iLast,
				out iLastLine);

			// determine if we have come to the end of the text or if a new page is required
			if ((this.iFirstChar + iLast) < oData.Description.Length) 
			{
				bWorkInProgress = true;
			} 
   
			g.SetClip(rectPage);

			// draw the title first
			if (this.iFirstChar == 0) 
			{
				g.DrawString(this.oData.Title, fontTitle, br, rectPage.Left, fCurrentY);
				// move the current y position down the height of the title.
				this.fCurrentY += (sizeTitle.Height + this.iLineSpace);
				// Adds the gap below the title so the following content starts below the
				// description.
				sizeDesc.Height += (this.iLineSpace);
			}

			// draw the description
			RectangleF rectDesc = new RectangleF(rectPage.Left, this.fCurrentY, sizeDesc.Width, sizeDesc.Height);
			g.DrawString(oData.Description.Substring(this.iFirstChar, iLast), fontBody, br, rectDesc, format);

			g.ResetClip();

			// record what char was printed for next time
			this.iFirstChar += iLast;

			if (bWorkInProgress) 
			{
				// The next page starts from the top margin and resumes at iFirstChar.
				this.fCurrentY = rectPage.Top;
			} 
			else 
			{
				// The header is finished, so section rendering starts at the first section and at
				// the first character.
				this.CurrentSection = 0;
				this.iFirstChar = 0;
				// set the fCurrentY variable so section printing can go ahead from this point.
				this.fCurrentY += (sizeDesc.Height + this.iLineSpace);
				if (this.fCurrentY < rectPage.Top) 
				{
					this.fCurrentY = rectPage.Top;
				}
			}
			return bWorkInProgress;
		}

		/// <summary>
		/// Renders a Section
		/// </summary>
		/// <param name="g">Where to draw the text</param>
		/// <param name="rectPage">Printing area on the page</param>
		/// <param name="oSection">What to print</param>
		private bool RenderSection(Graphics g, Rectangle rectPage, PlanData.Section oSection, PrintPageEventArgs e) 
		{
			bool bWorkInProgress = false;
			bool bPrintDesc = false;
			Font fontTitle = new Font("Arial", 14, FontStyle.Bold);
			Font fontBody = new Font("Arial", 12, FontStyle.Regular);
			SolidBrush brush = new SolidBrush(Color.Black);
			StringFormat format = new StringFormat();
			SizeF sizeTitle = new SizeF(0f, 0f);

			// set up string alignment objects
			format.LineAlignment = StringAlignment.Near;
			format.Trimming = StringTrimming.Word;

			float fheight;
			// if this is the first character in the description, then
			// print the title
			if (this.iFirstChar == 0) 
			{
				sizeTitle = g.MeasureString(oSection.Title, fontTitle, rectPage.Width, format);
				// This height budget accounts for space already used on the page. For example,
				// with a top of 100, fCurrentY of 400, a title of 22 and a line space of 15: 1000
				// - (300 + 22 + 15) - 15 = 648.
				fheight = rectPage.Height - (this.fCurrentY - rectPage.Top + sizeTitle.Height + iLineSpace);
				fheight -= this.iLineSpace;
			}
			else 
			{
				fheight = rectPage.Height;
			}
			// draw some text on the graphics object
			string strText = oSection.Description.Substring(iFirstChar, oSection.Description.Length - iFirstChar);
			int iLast;
			int iLastLine;
			SizeF sizeDesc = g.MeasureString(strText, 
				fontBody, 
				new SizeF(rectPage.Width, fheight),
				format,
				out iLast,
				out iLastLine);

			// If the title and one line space do not fit below fCurrentY, nothing is drawn and the
			// whole section moves to the next page.
			if (this.fCurrentY + sizeTitle.Height + iLineSpace > (rectPage.Top + rectPage.Height)) 
			{
				// no more room on this page, need a new one
				bWorkInProgress = true;
			} 
			else 
			{
				bPrintDesc = true;
			}


			// if the last char printed does not equal the entire document
			// then we need to print it on another page
			if (this.iFirstChar + iLast < oSection.Description.Length) 
			{
				bWorkInProgress = true;
			} 

			// only print if there is new text that can fit on the current
			// page.
			if (bPrintDesc) 
			{
				g.SetClip(rectPage);

				// draw the title on the page for the first character printed
				if (this.iFirstChar == 0) 
				{
					g.DrawString(oSection.Title, fontTitle, brush, rectPage.Left, this.fCurrentY);
					// move the current y position down the height of the title.
					this.fCurrentY += (sizeTitle.Height + this.iLineSpace);
					sizeDesc.Height += (this.iLineSpace);
				}

				// draw the description
				RectangleF rectDesc = new RectangleF(rectPage.Left, fCurrentY, sizeDesc.Width, sizeDesc.Height);
				g.DrawString(oSection.Description.Substring(this.iFirstChar, iLast), fontBody, brush, rectDesc, format);
				g.ResetClip();
				// record what char was printed for next time
				this.iFirstChar += iLast;
			}
      
			if (bWorkInProgress) 
			{
				// start over on a new page
				this.fCurrentY = rectPage.Top;
			} 
			else 
			{
				// set the fCurrentY variable so Drills know where to start
				this.fCurrentY += (sizeDesc.Height + this.iLineSpace);
				// If the description pushed the position past the bottom, the drills start on a
				// fresh page.
				if (this.fCurrentY > (rectPage.Top + rectPage.Height)) 
				{
					this.fCurrentY = rectPage.Top;
					bWorkInProgress = true;
				}
			}
			return bWorkInProgress;
		}

		/// <summary>
		/// Renders a Drill item in a data section
		/// </summary>
		/// <param name="g">Where to draw the text</param>
		/// <param name="rectPage">Printing area on the page</param>
		/// <param name="oDrill">What to print</param>
		private bool RenderDrill(Graphics g, Rectangle rectPage, PlanData.Drill oDrill) 
		{

			bool bWorkInProgress = false;
			bool bPrintDesc = false;
			Font fontTitle = new Font("Arial", 12, FontStyle.Bold);
			Font fontBody = new Font("Arial", 12, FontStyle.Regular);
			SolidBrush brush = new SolidBrush(Color.Black);
			StringFormat format = new StringFormat();
			SizeF sizeTitle = new SizeF(0f, 0f);
			SizeF sizeDesc = new SizeF(0f, 0f);

			// Splits the width into two columns with a gap between them: comment text on the left,
			// field diagram on the right. The division is integer division, so a width of 650
			// gives 325 - 5 = 320.
			float fColumns = rectPage.Width/2 - (this.iColSpace/2);

			// set up string alignment objects
			format.LineAlignment = StringAlignment.Near;
			format.Trimming = StringTrimming.Word;


			float fheight;
			// if this is the first character in the description, then
			// print the title
			if (this.iFirstChar == 0) 
			{
				sizeTitle = g.MeasureString(oDrill.FileName, fontTitle, (int) Math.Round(fColumns), format);
				fheight = rectPage.Height - (this.fCurrentY - rectPage.Top + sizeTitle.Height + iLineSpace);
				fheight -= this.iLineSpace;
			}
			else
			{
				fheight = rectPage.Height;
			}
			int iLast = 0;
			// can I print a minimum of 200 pixles in the remaining area
			if (fheight >= 200) 
			{

				// draw some text on the graphics object
				string strText = oDrill.Comments.Substring(this.iFirstChar, oDrill.Comments.Length - this.iFirstChar);
				int iLastLine;
				sizeDesc = g.MeasureString(strText, 
					fontBody, 
					new SizeF((int) Math.Round(fColumns), fheight),
					format,
					out iLast,
					out iLastLine);
				bPrintDesc = true;

				// if the last char printed does not equal the entire document
				// then we need to print it on another page
				if (this.iFirstChar + iLast < oDrill.Comments.Length) 
				{
					bWorkInProgress = true;
				} 
				else 
				{
					// A drill whose comments fit completely is padded to 200 in height, which
					// gives the diagram area a minimum height.
					if (sizeDesc.Height < 200) 
					{
						sizeDesc.Height = 200;
					}
				}
			} 
			else 
			{
				bWorkInProgress = true;
			}

			// only print if there is new text that can fit on the current
			// page.
			if (bPrintDesc) 
			{

				if (this.iFirstChar == 0) 
				{
					g.DrawString(oDrill.FileName, fontTitle, brush, rectPage.Left, this.fCurrentY);
					// move the current y position down the height of the title.
					this.fCurrentY += (sizeTitle.Height + this.iLineSpace);
					sizeDesc.Height += (this.iLineSpace);
				}

				// draw the description
				RectangleF rectDesc = new RectangleF(rectPage.Left, fCurrentY, sizeDesc.Width, sizeDesc.Height);
				g.DrawString(oDrill.Comments.Substring(this.iFirstChar, iLast), fontBody, brush, rectDesc, format);
				// record what char was printed for next time
				this.iFirstChar += iLast;

				Pen pen = new Pen(Color.Black, 1f);
				// The field area sits in the right column and starts at fCurrentY, which has
				// already been moved below the title. Its height is the title, the line space and
				// the description height together.
				Rectangle rectFieldArea = new Rectangle((int) Math.Round(rectPage.Left + fColumns + this.iColSpace),
					(int) Math.Round(this.fCurrentY),
					(int) Math.Round(fColumns),
					(int) Math.Round(sizeTitle.Height + this.iLineSpace + sizeDesc.Height));

				// print the field diagram
				this.RenderField(g, rectPage, oDrill, rectFieldArea);
			}

			if (bWorkInProgress) 
			{
				// start over on a new page
				this.fCurrentY = rectPage.Top;
			} 
			else 
			{
				// set the fCurrentY variable so Drills know where to start
				this.fCurrentY += (sizeDesc.Height + this.iLineSpace);
				// Only a completed drill advances the drill index and resets the character
				// position.
				this.CurrentDrill ++;
				this.iFirstChar = 0;
				if (this.fCurrentY > (rectPage.Top + rectPage.Height)) 
				{
					this.fCurrentY = rectPage.Top;
					bWorkInProgress = true;
				}
			}
			return bWorkInProgress;
		}

		/// <summary>
		/// Renders a field
		/// </summary>
		/// <param name="g">Where to draw the text</param>
		/// <param name="rectPage">Printing area on the page</param>
		/// <param name="oDrill">What to print</param>
		/// <param name="rectFieldArea">Printing area of the field</param>
		private void RenderField(Graphics g, Rectangle rectPage, PlanData.Drill oDrill, Rectangle rectFieldArea) 
		{
			PrintDrill oField = new PrintDrill();
			FieldData oFieldData = new FieldData();

			// open the field file
			if (oFieldData.Open(oDrill.File, oSportCtrl, 1.0f)) 
			{
				// Takes a copy of the field info so the scaling and rotation below work on the
				// copy.
				FieldInfo oFieldInfo = ((FieldInfo) this.oSportCtrl.Info.Fields[(oFieldData.FieldHeader.FieldId)]).Copy();
    
				// scale the field data and info structures if the drill scale does not equal the field
				// file scale
				if (oFieldData.FieldHeader.Scale != oDrill.FieldScale) 
				{
					// scale the field info
					oFieldInfo.ScaleField(oDrill.FieldScale);

					// scale the field data
					oFieldData.Scale(oDrill.FieldScale);
				}

				// check to see if the drill is the same ish to the current field file
				if (oDrill.Rotation != oFieldData.FieldHeader.Rotation) 
				{
					// rotate the field info
					oFieldInfo.Rotate();
					// The data is rotated using the field size from the already-rotated info.
					oFieldData.Rotate(oFieldInfo.FieldSize);
				}

				// get page size
				oField.FieldDisplay = 
					new Size((int) Math.Round(oDrill.FieldW * oFieldInfo.FieldSize.Width),
					(int) Math.Round(oDrill.FieldH * oFieldInfo.FieldSize.Height));
				// FieldX and FieldY are fractions of the field size. They are negated to give the
				// offset of the visible part.
				oField.FieldOffset = 
					new Point((int) Math.Round(-oDrill.FieldX * oFieldInfo.FieldSize.Width),
					(int) Math.Round(-oDrill.FieldY * oFieldInfo.FieldSize.Height));

				// calculate page scale
				// if page is landscape
				if (rectFieldArea.Width >= rectFieldArea.Height) 
				{
					// fit the image to the height
					oField.PageScale = 
						(float) rectFieldArea.Height / (float) oField.FieldDisplay.Height;
      
					// check for overfill
					if (oField.FieldDisplay.Width * oField.PageScale > rectFieldArea.Width) 
					{
						oField.PageScale = 
							(float) rectFieldArea.Width / (float) oField.FieldDisplay.Width;
					}
				}
				else 
				{
					// fit the image to the width
					oField.PageScale = 
						(float) rectFieldArea.Width / (float) oField.FieldDisplay.Width;
      
					// check for overfill
					if (oField.FieldDisplay.Height * oField.PageScale > rectFieldArea.Height) 
					{
						oField.PageScale = 
							(float) rectFieldArea.Height / (float) oField.FieldDisplay.Height;
					}
				}

				// the page is already rotated/scaled
				oField.FieldPos = 
					new Point((int) Math.Round((rectFieldArea.Width - oField.FieldDisplay.Width * oField.PageScale) / 2f),
					(int) Math.Round((rectFieldArea.Height - oField.FieldDisplay.Height * oField.PageScale) / 2f));

				oField.Data = oFieldData;
				oField.Field = oFieldInfo;
				oField.PageSize = rectFieldArea.Size;
				g.DrawImage(oField.Render(), rectFieldArea);
			}
		}

		/// <summary>
		/// Calculate the printing location based on the field and page
		/// </summary>
		/// <param name="sizeClient">Available location on page</param>
		/// <param name="sizeField">Size of field diagram required on page</param>
		/// <returns>Printing area for field</returns>
		private Rectangle CalFieldAreaRect(Size sizeClient, Size sizeField) 
		{
			Rectangle rectField = new Rectangle();
			Point pointLoc = new Point();

			// calculate horizontal side in most cases this will be the one that is too small
			if (sizeField.Width <= sizeClient.Width) 
			{
				rectField.Width = sizeField.Width;
				pointLoc.X = (sizeClient.Width - sizeField.Width) / 2;
			} 
			else 
			{
				rectField.Width = sizeClient.Width;
				pointLoc.X = 0;
			}

			// do vertical side
			if (sizeField.Height <= sizeClient.Height) 
			{
				rectField.Height = sizeField.Height;
				pointLoc.Y = (sizeClient.Height - sizeField.Height) / 2;
			} 
			else 
			{
				rectField.Height = sizeClient.Height;
				pointLoc.Y = 0;
			}

			// combine data
			rectField.Location = pointLoc;
			return rectField;
		}

		/// <summary>
		/// Calculates a printed size of a paragraph
		/// </summary>
		/// <param name="g">Graphical Element</param>
		/// <param name="sText">Text to measure</param>
		/// <param name="fontBody">Font used for the text</param>
		/// <param name="sizePrintArea">Available print area on page</param>
		/// <returns>Size of the text</returns>
		private SizeF MeasureSlab(Graphics g, string sText, Font fontBody, SizeF sizePrintArea) 
		{
			StringFormat format = new StringFormat();
			// set up string alignment objects
			format.LineAlignment = StringAlignment.Near;
			format.Trimming = StringTrimming.Word;
			SizeF ret;
			int iLast;
			int iLines;

			ret = g.MeasureString(sText, fontBody, sizePrintArea, format, out iLast, out iLines);

			if (iLast < sText.Length) 
			{
				string strNew = sText.Substring(0, iLast);
				ret = g.MeasureString(strNew, fontBody, sizePrintArea, format, out iLast, out iLines);
			}

			return ret;
		}
	}
}
