/*
 * Previews how the selected section of a field will sit on the printed page, and lets the user
 * change orientation, colours, layout position, margins and section. The caller assigns
 * AppSettings, Data, Info and Document before showing the form. Load turns the field to the print
 * rotation and calls PrintLayout. PrintLayout picks the layout images, print scale and layout
 * button, then UpdateFieldImage renders the section with a PrintDrill into imgField and sets the
 * scaled page rectangle that Paint draws into. Each handler writes its choice straight into the
 * shared FieldData header and rebuilds the preview.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing.Printing;
using peltevo.Configuration;
using Divelements.Navisight;


namespace peltevo.SportPro2
{
	public class PrintWithPreview : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBoxPage;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonDone;
		private System.Windows.Forms.Button buttonPageSetup;
		private System.ComponentModel.Container components = null;
		private System.Drawing.Printing.PrintDocument printDoc;
		private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
		private FieldData oData;
		private FieldInfo oFieldInfo;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox comboBoxOrientation;
		private System.Windows.Forms.CheckBox checkBoxColour;
		private System.Windows.Forms.Button buttonPrintArea;
		/// <summary>
		/// Section of the field to print, held as fractions of the field size from 0 to 1, and
		/// multiplied by FieldSize wherever pixels are needed.
		/// </summary>
		private System.Drawing.RectangleF rectSelection;
		private Divelements.Navisight.ButtonBar buttonBar1;
		private Divelements.Navisight.NavigationButton navigationButtonLayout1;
		private Divelements.Navisight.NavigationButton navigationButtonLayout2;
		private Divelements.Navisight.NavigationButton navigationButtonLayout3;
		/// <summary>
		/// Last rendered preview; it stays null until UpdateFieldImage first runs, and Paint skips
		/// drawing while it is null.
		/// </summary>
		private System.Drawing.Image imgField;
		/// <summary>
		/// Scaled page rectangle, centred in the picture box; its size is also the page size passed
		/// to the renderer.
		/// </summary>
		private System.Drawing.Rectangle pageScale;
		private ApplicationSettings oAppSettings;
		private System.Windows.Forms.CheckBox checkBoxColourLines;

		public ApplicationSettings AppSettings
		{
			get{ return oAppSettings; }
			set{ oAppSettings = value; }
		}

		/// <summary>
		/// The object itself is kept, so every change this form makes to its header, scale and
		/// rotation reaches the caller.
		/// </summary>
		public FieldData Data
		{
			set { oData = value; }
			get { return oData; }
		}

		public FieldInfo Info
		{
			set { oFieldInfo = value; }
			get { return oFieldInfo; }
		}

		/// <summary>
		/// Given to the page setup dialog on Load, so it must be set before the form is shown.
		/// </summary>
		public PrintDocument Document 
		{
			set { printDoc = value; }
			get { return printDoc; }
		}

		public PrintWithPreview()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintWithPreview));
			this.pictureBoxPage = new System.Windows.Forms.PictureBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonDone = new System.Windows.Forms.Button();
			this.buttonPageSetup = new System.Windows.Forms.Button();
			this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
			this.label5 = new System.Windows.Forms.Label();
			this.comboBoxOrientation = new System.Windows.Forms.ComboBox();
			this.checkBoxColour = new System.Windows.Forms.CheckBox();
			this.buttonPrintArea = new System.Windows.Forms.Button();
			this.buttonBar1 = new Divelements.Navisight.ButtonBar();
			this.navigationButtonLayout1 = new Divelements.Navisight.NavigationButton();
			this.navigationButtonLayout2 = new Divelements.Navisight.NavigationButton();
			this.navigationButtonLayout3 = new Divelements.Navisight.NavigationButton();
			this.checkBoxColourLines = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPage)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxPage
			// 
			this.pictureBoxPage.Location = new System.Drawing.Point(161, 12);
			this.pictureBoxPage.Name = "pictureBoxPage";
			this.pictureBoxPage.Size = new System.Drawing.Size(264, 275);
			this.pictureBoxPage.TabIndex = 0;
			this.pictureBoxPage.TabStop = false;
			this.pictureBoxPage.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxPage_Paint);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(350, 333);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "&Cancel";
			// 
			// buttonDone
			// 
			this.buttonDone.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonDone.Location = new System.Drawing.Point(269, 333);
			this.buttonDone.Name = "buttonDone";
			this.buttonDone.Size = new System.Drawing.Size(75, 23);
			this.buttonDone.TabIndex = 3;
			this.buttonDone.Text = "O&K";
			// 
			// buttonPageSetup
			// 
			this.buttonPageSetup.Location = new System.Drawing.Point(188, 333);
			this.buttonPageSetup.Name = "buttonPageSetup";
			this.buttonPageSetup.Size = new System.Drawing.Size(75, 23);
			this.buttonPageSetup.TabIndex = 2;
			this.buttonPageSetup.Text = "Page Setup";
			this.buttonPageSetup.Click += new System.EventHandler(this.buttonPageSetup_Click);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(196, 293);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(93, 24);
			this.label5.TabIndex = 6;
			this.label5.Text = "Field Orientation";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxOrientation
			// 
			this.comboBoxOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxOrientation.ItemHeight = 13;
			this.comboBoxOrientation.Items.AddRange(new object[] {
																 "Horizontal",
																 "Vertical"});
			this.comboBoxOrientation.Location = new System.Drawing.Point(289, 293);
			this.comboBoxOrientation.Name = "comboBoxOrientation";
			this.comboBoxOrientation.Size = new System.Drawing.Size(136, 21);
			this.comboBoxOrientation.TabIndex = 1;
			this.comboBoxOrientation.SelectedIndexChanged += new System.EventHandler(this.comboBoxOrientation_SelectedIndexChanged);
			// 
			// checkBoxColour
			// 
			this.checkBoxColour.Checked = true;
			this.checkBoxColour.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxColour.Location = new System.Drawing.Point(12, 293);
			this.checkBoxColour.Name = "checkBoxColour";
			this.checkBoxColour.Size = new System.Drawing.Size(86, 24);
			this.checkBoxColour.TabIndex = 0;
			this.checkBoxColour.Text = "Colour Field";
			this.checkBoxColour.CheckedChanged += new System.EventHandler(this.checkBoxColour_CheckedChanged);
			// 
			// buttonPrintArea
			// 
			this.buttonPrintArea.Location = new System.Drawing.Point(107, 333);
			this.buttonPrintArea.Name = "buttonPrintArea";
			this.buttonPrintArea.Size = new System.Drawing.Size(75, 23);
			this.buttonPrintArea.TabIndex = 1;
			this.buttonPrintArea.Text = "&Field Area";
			this.buttonPrintArea.Click += new System.EventHandler(this.buttonPrintArea_Click);
			// 
			// buttonBar1
			// 
			this.buttonBar1.AutoScrollMinSize = new System.Drawing.Size(0, 221);
			this.buttonBar1.BackColor = System.Drawing.Color.White;
			this.buttonBar1.Buttons.AddRange(new Divelements.Navisight.NavigationButton[] {
																							  this.navigationButtonLayout1,
																							  this.navigationButtonLayout2,
																							  this.navigationButtonLayout3});
			this.buttonBar1.Location = new System.Drawing.Point(12, 12);
			this.buttonBar1.Name = "buttonBar1";
			this.buttonBar1.Size = new System.Drawing.Size(143, 275);
			this.buttonBar1.TabIndex = 0;
			// 
			// navigationButtonLayout1
			// 
			this.navigationButtonLayout1.Image = (System.Drawing.Image)Properties.Resources.layout1;
			this.navigationButtonLayout1.Tag = "0";
			this.navigationButtonLayout1.Text = "";
			this.navigationButtonLayout1.Activate += new System.EventHandler(this.navigationButtonLayout_Activate);
			// 
			// navigationButtonLayout2
			// 
			this.navigationButtonLayout2.Image = (System.Drawing.Image)Properties.Resources.layout2;
			this.navigationButtonLayout2.Tag = "2";
			this.navigationButtonLayout2.Text = "";
			this.navigationButtonLayout2.Activate += new System.EventHandler(this.navigationButtonLayout_Activate);
			// 
			// navigationButtonLayout3
			// 
			this.navigationButtonLayout3.Image = (System.Drawing.Image)Properties.Resources.layout5;
			this.navigationButtonLayout3.Tag = "1";
			this.navigationButtonLayout3.Text = "";
			this.navigationButtonLayout3.Activate += new System.EventHandler(this.navigationButtonLayout_Activate);
			// 
			// checkBoxColourLines
			// 
			this.checkBoxColourLines.Checked = true;
			this.checkBoxColourLines.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxColourLines.Location = new System.Drawing.Point(104, 293);
			this.checkBoxColourLines.Name = "checkBoxColourLines";
			this.checkBoxColourLines.Size = new System.Drawing.Size(86, 24);
			this.checkBoxColourLines.TabIndex = 0;
			this.checkBoxColourLines.Text = "Colour Lines";
			this.checkBoxColourLines.CheckedChanged += new System.EventHandler(this.checkBoxColourLines_CheckedChanged);
			// 
			// PrintWithPreview
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(437, 368);
			this.Controls.Add(this.buttonBar1);
			this.Controls.Add(this.buttonPrintArea);
			this.Controls.Add(this.checkBoxColourLines);
			this.Controls.Add(this.checkBoxColour);
			this.Controls.Add(this.buttonPageSetup);
			this.Controls.Add(this.comboBoxOrientation);
			this.Controls.Add(this.buttonDone);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.pictureBoxPage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintWithPreview";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Page Setup";
			this.Load += new System.EventHandler(this.PrintWithPreview_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPage)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void PrintWithPreview_Load(object sender, System.EventArgs e)
		{
			pageSetupDialog1.Document = printDoc;
	
			// set the rectSelection with the area that was previously selected
			rectSelection = new RectangleF(oData.FieldHeader.SectionLeft,
				oData.FieldHeader.SectionTop, oData.FieldHeader.SectionWidth,
				oData.FieldHeader.SectionHeight);

			// set 1:1 scaling for display size of field
			oData.Scale(1);
			oFieldInfo.ScaleField(1);

			// setting the orientation and colour options
			if (oFieldInfo.Rotation != oData.FieldHeader.PrintRotation)
			{
				oFieldInfo.Rotate();
			}
			if (oData.FieldHeader.Rotation != oData.FieldHeader.PrintRotation)
			{
				// Receives the field size after any rotation of the info just above, so these two
				// checks keep their order.
				oData.Rotate(oFieldInfo.FieldSize);
			}
			// The enum value is used as the index into the two items, Horizontal and Vertical;
			// setting it can raise SelectedIndexChanged, which rotates only if the info's rotation
			// still differs.
			comboBoxOrientation.SelectedIndex =
				(int)oData.FieldHeader.PrintRotation;
			// If either check box changes here, its CheckedChanged handler renders once before the
			// PrintLayout call below.
			checkBoxColour.Checked = oData.FieldHeader.ColouredField;
			checkBoxColourLines.Checked = oData.FieldHeader.ColourLines;
			
			// update page options sent out to printer
			PrintLayout();
		}

		private void pictureBoxPage_Paint(object sender,
			System.Windows.Forms.PaintEventArgs e)
		{
			// on repaint of the section picture box, redraw the section of
			// the field that is to be printed onto the page
			Graphics gPage = e.Graphics;

			gPage.SmoothingMode = SmoothingMode.HighQuality;
			if (imgField != null)
			{
				gPage.DrawImage(imgField, this.pageScale);
			}
		}

		/// <summary>
		/// Builds a fresh PrintDrill from the display settings and the current header, sizes and
		/// offsets it to the selection, fits the page into the picture box, places the field inside
		/// the margins, and stores the rendered bitmap in imgField; callers invalidate the picture
		/// box to show it.
		/// </summary>
		private void UpdateFieldImage()
		{
			// create new PrintDrill object so that it is not using any
			// resources from this form and assign defaults before rendering

			PrintDrill oDrill = new PrintDrill();
			// Boolean.Parse throws FormatException unless the stored value reads True or False, in
			// any letter case.
			oDrill.ShowLabels = Boolean.Parse(
				oAppSettings.GetValue("ShowLabelPlayers"));
			oDrill.ShowLineLabels = Boolean.Parse(
				oAppSettings.GetValue("ShowLabelLines"));
			oDrill.ShowMakerLabels = Boolean.Parse(
				oAppSettings.GetValue("ShowLabelMakers"));
			oDrill.ShowLines = Boolean.Parse(
				oAppSettings.GetValue("ShowLinesPlay"));
			oDrill.FontFace = oAppSettings.GetValue("FontFace", "Arial");
			// The size is parsed as a whole number and only then cast, so a setting such as 8.5
			// fails to parse.
			oDrill.FontSize = (Single)
				(Int32.Parse(oAppSettings.GetValue("FontSize", "8")));
			oDrill.ShowMargins = true;
			oDrill.ColouredField = oData.FieldHeader.ColouredField;
			oDrill.ColourLines = oData.FieldHeader.ColourLines;
			oDrill.LineWidth =
				(Single)Single.Parse(oAppSettings.GetValue("LineWidth", "1"));
			oDrill.Data = oData; // type FieldData
			oDrill.Field = oFieldInfo; // type FieldInfo

			// calculate field size of selection
			oDrill.FieldDisplay = new Size(
				(int)Math.Round(rectSelection.Width * oFieldInfo.FieldSize.Width),
				(int)Math.Round(rectSelection.Height * oFieldInfo.FieldSize.Height));
			// calculate offset of selection for player data translation
			oDrill.FieldOffset = new Point(-(int)Math.Round(
				rectSelection.Left * oFieldInfo.FieldSize.Width),
				-(int)Math.Round(rectSelection.Top * oFieldInfo.FieldSize.Height));

			float fScalePerc = 0.0f;
			// Portrait example: a 264x275 picture box and an 850x1100 page give 274/1100, about
			// 0.249; the page then draws as 212x274 and is offset by (26, 0) to centre it.
			fScalePerc = PagePercent(pictureBoxPage.Size,
				pageSetupDialog1.PageSettings.Bounds.Size,
				pageSetupDialog1.PageSettings.Landscape);
			this.pageScale = PageSize(fScalePerc,
				pageSetupDialog1.PageSettings.Bounds.Size);
			// Uses only the page size, before centring, so the margin rectangle is relative to the
			// page corner, not to the picture box.
			Rectangle rectMargin = PageArea(fScalePerc, pageScale.Size,
				pageSetupDialog1.PageSettings.Margins);
			Point pt = new Point((pictureBoxPage.Size.Width - pageScale.Width) / 2,
				(pictureBoxPage.Size.Height - pageScale.Height) / 2);
			pageScale.Offset(pt);

			// calculate position of drill based on dropdown box selections
			oDrill.FieldPos = oDrill.FieldPagePos(oData.FieldHeader.VertPos, oData.FieldHeader.HorizPos,
				oDrill.CalPercent(oData.FieldHeader.PrintScale, fScalePerc, rectMargin.Size,
				pageSetupDialog1.PageSettings.Landscape, oDrill.FieldDisplay),
				rectMargin.Location, rectMargin.Size);
			oDrill.PageScale = fScalePerc;
			oDrill.PageSize = pageScale.Size;
			oDrill.PageMargins = rectMargin;

			// Text is hidden when the position set by the layout buttons (horizontal in landscape,
			// vertical in portrait) is 1, the third button's value.
			if (pageSetupDialog1.PageSettings.Landscape)
			{
				if (oData.FieldHeader.HorizPos != 1) oDrill.ShowText = true;
				else oDrill.ShowText = false;
			}
			else
			{
				if (oData.FieldHeader.VertPos != 1) oDrill.ShowText = true;
				else oDrill.ShowText = false;
			}

			imgField = oDrill.Render();
		}

		/// <summary>
		/// A landscape page is fitted by width and a portrait page by height less one pixel; e.g.
		/// 264/1100 gives 0.24, so a 1100x850 page previews at 264x204.
		/// </summary>
		private float PagePercent(Size displaySize, Size pageSize, bool bLandscape)
		{	// size of the page by the size of the preview screen
			float fReturn = 0.0f;
			if (bLandscape)
			{
				fReturn = (float)displaySize.Width / (float)pageSize.Width;
			}
			else
			{
				fReturn = (float)(displaySize.Height-1) / (float)pageSize.Height;
			}
			return fReturn;
		}

		private Rectangle PageSize(float fPercent, Size pageSize)
		{	// calculate page size on page
			Rectangle rectReturn = new Rectangle(0, 0, 
				(int)Math.Round((double)(pageSize.Width * fPercent)),
				(int)Math.Round((double)(pageSize.Height * fPercent)));
			return rectReturn;
		}

		/// <summary>
		/// Each margin is scaled, and the area inside them is returned; e.g. margins of 100 at
		/// 0.249 become 25, so a 212x274 page gives (25, 25, 162, 224).
		/// </summary>
		private Rectangle PageArea(float fPercent, Size pageSize, Margins pageMargins)
		{	// calculate printed size of page
			int iLeft = (int)Math.Round((double)(pageMargins.Left * fPercent));
			int iTop = (int)Math.Round((double)(pageMargins.Top * fPercent));
			int iRight = (int)Math.Round((double)(pageMargins.Right * fPercent)) + iLeft;
			int iBottom = (int)Math.Round((double)(pageMargins.Bottom  * fPercent)) + iTop;

			Rectangle rectReturn = new Rectangle(iLeft, iTop, 
				pageSize.Width - iRight, pageSize.Height - iBottom);
			return rectReturn;
		}

		/// <summary>
		/// Whether the page setup dialog is Mono's, which converts the margins itself.
		/// </summary>
		internal static bool MonoDialog
		{
			get { return Type.GetType("Mono.Runtime") != null; }
		}

		/// <summary>
		/// Mono's page setup dialog shows the margins in whole millimetres in metric regions, else
		/// in tenths of an inch, and gives back what it shows. A margin that comes back as it was
		/// shown keeps its own value, so OK without a change changes nothing.
		/// </summary>
		internal static void KeepShownMargins(Margins oBefore, Margins oAfter)
		{
			// Outside Mono the returned margins are left as they are. Where the old and new value
			// of a side show as the same figure, the old exact value is put back; e.g. 100 is kept
			// when the dialog returns 99, since both show as 25 mm.
			if (MonoDialog)
			{
				oAfter.Left = Shown(oAfter.Left) == Shown(oBefore.Left) ? oBefore.Left : oAfter.Left;
				oAfter.Right = Shown(oAfter.Right) == Shown(oBefore.Right) ? oBefore.Right : oAfter.Right;
				oAfter.Top = Shown(oAfter.Top) == Shown(oBefore.Top) ? oBefore.Top : oAfter.Top;
				oAfter.Bottom = Shown(oAfter.Bottom) == Shown(oBefore.Bottom) ? oBefore.Bottom : oAfter.Bottom;
			}
		}

		/// <summary>
		/// A margin as Mono's dialog shows it, converted with the units that dialog takes.
		/// </summary>
		private static int Shown(int iMargin)
		{
			// Reading a margin in hundredths of an inch as thousandths scales the result down
			// tenfold, giving whole millimetres or tenths of an inch; a one-inch margin of 100
			// gives 25 or 10.
			return PrinterUnitConvert.Convert(iMargin, PrinterUnit.ThousandthsOfAnInch,
				RegionInfo.CurrentRegion.IsMetric ? PrinterUnit.TenthsOfAMillimeter : PrinterUnit.Display);
		}

		private void buttonPageSetup_Click(object sender, System.EventArgs e)
		{
			// The Windows page setup dialog reads the margins as millimetres in metric regions;
			// Mono's dialog converts hundredths of an inch itself, so there they stay as they are.
			bool bMetric = RegionInfo.CurrentRegion.IsMetric && !MonoDialog;
			// convert the standard margins over for metric regions
			if (bMetric)
			{
				// Each margin is scaled up by about 2.54 before the dialog opens, e.g. 100 becomes
				// 254; Cancel divides it back.
				pageSetupDialog1.PageSettings.Margins.Top =
					(int)Math.Round((double)
					pageSetupDialog1.PageSettings.Margins.Top * 2.54000000259);
				pageSetupDialog1.PageSettings.Margins.Bottom =
					(int)Math.Round((double)
					pageSetupDialog1.PageSettings.Margins.Bottom * 2.54000000259);
				pageSetupDialog1.PageSettings.Margins.Left =
					(int)Math.Round((double)
					pageSetupDialog1.PageSettings.Margins.Left * 2.54000000259);
				pageSetupDialog1.PageSettings.Margins.Right =
					(int)Math.Round((double)
					pageSetupDialog1.PageSettings.Margins.Right * 2.54000000259);
			}

			// Taken after any metric scaling and before the dialog edits the same Margins object,
			// so KeepShownMargins has the values as shown to compare with.
			Margins oShown = (Margins)pageSetupDialog1.PageSettings.Margins.Clone();
			// show dialog and only update the preview if the user clicked on OK
			if (pageSetupDialog1.ShowDialog() == DialogResult.OK)
			{
				KeepShownMargins(oShown, pageSetupDialog1.PageSettings.Margins);
				PrintLayout();
				buttonBar1.Refresh();
				pictureBoxPage.Invalidate();
				pictureBoxPage.Update();
			}
			else
				if (bMetric)
				{
					// convert the margins back for metric regions
					pageSetupDialog1.PageSettings.Margins.Top = (int)Math.Round((double)
						pageSetupDialog1.PageSettings.Margins.Top / 2.54000000259);
					// Dividing undoes the scaling exactly: rounding x*2.54 moves it by at most
					// 0.5, which divides to under 0.2, e.g. 33 to 84 and back to 33.
					pageSetupDialog1.PageSettings.Margins.Bottom = (int)Math.Round((double)
						pageSetupDialog1.PageSettings.Margins.Bottom / 2.54000000259);
					pageSetupDialog1.PageSettings.Margins.Left = (int)Math.Round((double)
						pageSetupDialog1.PageSettings.Margins.Left / 2.54000000259);
					pageSetupDialog1.PageSettings.Margins.Right = (int)Math.Round((double)
						pageSetupDialog1.PageSettings.Margins.Right / 2.54000000259);
				}
				else
				{
					PrintLayout();
					buttonBar1.Refresh();
					pictureBoxPage.Invalidate();
					pictureBoxPage.Update();
				}
		}

		/// <summary>
		/// Writes the chosen orientation to the header; nothing else happens when the field info is
		/// already in that rotation.
		/// </summary>
		private void comboBoxOrientation_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			oData.FieldHeader.PrintRotation =
				(enFieldRotation)comboBoxOrientation.SelectedIndex;
			if (oFieldInfo.Rotation != oData.FieldHeader.PrintRotation)
			{
				oFieldInfo.Rotate();
				oData.Rotate(oFieldInfo.FieldSize);
				// update the field rectangle so it is correct for the new orientation
				if (oData.FieldHeader.PrintRotation ==
					enFieldRotation.Vertical)
				{
					// Example: (0.1, 0.2, 0.3, 0.4) turning vertical gives fTemp 0.6 and (0.2,
					// 0.6, 0.4, 0.3); turning back gives 1 - 0.9 = 0.1 and the first rectangle
					// again, so the two branches undo each other.
					float fTemp = 1 - (rectSelection.Left + rectSelection.Width);
					rectSelection = new RectangleF(
						rectSelection.Top, fTemp,
						rectSelection.Height, rectSelection.Width);
				}
				else
				{
					float fTemp = 1 - (rectSelection.Top + rectSelection.Height);
					rectSelection = new RectangleF(
						fTemp, rectSelection.Left,
						rectSelection.Height, rectSelection.Width);
				}
				oData.FieldHeader.SectionLeft = rectSelection.Left;
				oData.FieldHeader.SectionTop = rectSelection.Top;
				oData.FieldHeader.SectionWidth = rectSelection.Width;
				oData.FieldHeader.SectionHeight = rectSelection.Height;
				// False leaves the layout buttons as they are; the image is still rendered at the
				// end of PrintLayout.
				PrintLayout(false);
				pictureBoxPage.Invalidate();
				pictureBoxPage.Update();
			}
		}

		private void checkBoxColour_CheckedChanged(object sender, System.EventArgs e)
		{
			oData.FieldHeader.ColouredField = checkBoxColour.Checked;
			UpdateFieldImage();
			pictureBoxPage.Invalidate();
			pictureBoxPage.Update();
		}

		private void checkBoxColourLines_CheckedChanged(object sender, System.EventArgs e)
		{
			oData.FieldHeader.ColourLines = checkBoxColourLines.Checked;
			UpdateFieldImage();
			pictureBoxPage.Invalidate();
			pictureBoxPage.Update();
		}

		private void buttonPrintArea_Click(object sender, System.EventArgs e)
		{
			// open the print area selector and assign the the correct options 
			PrintAreaForm dialogArea = new PrintAreaForm();
			// The area dialog works on copies, so nothing it changes reaches oData or oFieldInfo;
			// only the selection comes back, and only on OK.
			dialogArea.Data = oData.Copy();
			dialogArea.Info = oFieldInfo.Copy();
			if (oData.FieldHeader.PrintRotation == 
				enFieldRotation.Vertical)
			{
				// The selection is handed over in the property of the print orientation and read
				// back from the same one below.
				dialogArea.SelectionVertical = rectSelection;
			}
			else
			{
				dialogArea.SelectionHorizontal = rectSelection;
			}

			// only save the results if the user selected OK
			if (dialogArea.ShowDialog(this) == DialogResult.OK)
			{
				if (oData.FieldHeader.PrintRotation == 
					enFieldRotation.Vertical)
				{
					rectSelection = dialogArea.SelectionVertical;
				}
				else
				{
					rectSelection = dialogArea.SelectionHorizontal;
				}
				// PrintLayout reads rectSelection and not the header section, so rendering before
				// these fields are saved gives the same image.
				PrintLayout(false);
				oData.FieldHeader.SectionLeft = rectSelection.Left;
				oData.FieldHeader.SectionTop = rectSelection.Top;
				oData.FieldHeader.SectionWidth = rectSelection.Width;
				oData.FieldHeader.SectionHeight = rectSelection.Height;
				pictureBoxPage.Invalidate();
				pictureBoxPage.Update();
			}
		}

		/// <summary>
		/// The tags map the buttons to positions: first 0, second 2, third 1. The position goes to
		/// HorizPos in landscape and to VertPos in portrait, and the other one is set to 1.
		/// </summary>
		private void navigationButtonLayout_Activate(object sender, System.EventArgs e)
		{
			// set the default three layout choices and store in data as int
			this.navigationButtonLayout1.Checked = false;
			this.navigationButtonLayout2.Checked = false;
			this.navigationButtonLayout3.Checked = false;
			((NavigationButton)sender).Checked = true;
			if (pageSetupDialog1.PageSettings.Landscape)
			{
				oData.FieldHeader.HorizPos = Int32.Parse(
					((NavigationButton)sender).Tag.ToString());
				oData.FieldHeader.VertPos = 1;
			}
			else
			{
				oData.FieldHeader.HorizPos = 1;
				oData.FieldHeader.VertPos = Int32.Parse(
					((NavigationButton)sender).Tag.ToString());
			}
			// only update the preview if
			// this is not initial set up (i.e. the event args are null)
			if (e != null)
			{
				PrintLayout(false);
				pictureBoxPage.Invalidate();
				pictureBoxPage.Update();
			}
		}

		/// <summary>
		/// Lays out with the layout button reselected from the header; used on Load and after the
		/// page setup dialog.
		/// </summary>
		private void PrintLayout()
		{
			PrintLayout(true);
		}

		/// <summary>
		/// Example: a 400x200 field with a full selection gives a 400x200 section; on a landscape
		/// page it is wider than tall, so PrintScale becomes 3, unless HorizPos is 1, which sets it
		/// back to 0. A position outside 0 to 2 selects no button.
		/// </summary>
		private void PrintLayout(bool bSetButton)
		{
			// calculate the proportions of the field to print
			Size szSection = new Size(
				(int)Math.Round(rectSelection.Width * oFieldInfo.FieldSize.Width),
				(int)Math.Round(rectSelection.Height * oFieldInfo.FieldSize.Height));

			// set the display of the three radio buttons and automatically
			// check the last one selected by the user
			if (pageSetupDialog1.PageSettings.Landscape)
			{
				this.navigationButtonLayout1.Image =
					(Image)Properties.Resources.layout3;
				this.navigationButtonLayout2.Image =
					(Image)Properties.Resources.layout4;
				this.navigationButtonLayout3.Image =
					(Image)Properties.Resources.layout6;
				if (szSection.Width > szSection.Height)
				{
					oData.FieldHeader.PrintScale = 3;
				}
				else
				{
					oData.FieldHeader.PrintScale = 0;
				}
				if (oData.FieldHeader.HorizPos == 0) 
				{
					if (bSetButton)
					{
						this.navigationButtonLayout_Activate(
							this.navigationButtonLayout1, null);
					}
				}
				else
				if (oData.FieldHeader.HorizPos == 1)
				{
					if (bSetButton)
					{
						this.navigationButtonLayout_Activate(
							this.navigationButtonLayout3, null);
					}
					oData.FieldHeader.PrintScale = 0;
				}
				else
				if (oData.FieldHeader.HorizPos == 2)
				{
					if (bSetButton)
					{
						this.navigationButtonLayout_Activate(
							this.navigationButtonLayout2, null);
					}
				}
			}
			else
			{
				this.navigationButtonLayout1.Image =
					(Image)Properties.Resources.layout1;
				this.navigationButtonLayout2.Image =
					(Image)Properties.Resources.layout2;
				this.navigationButtonLayout3.Image =
					(Image)Properties.Resources.layout5;
				if (szSection.Height > szSection.Width)
				{
					oData.FieldHeader.PrintScale = 3;
				}
				else
				{
					oData.FieldHeader.PrintScale = 0;
				}
				if (oData.FieldHeader.VertPos == 0)
				{
					if (bSetButton)
					{
						this.navigationButtonLayout_Activate(
							this.navigationButtonLayout1, null);
					}
				}
				else
				if (oData.FieldHeader.VertPos == 1)
				{
					if (bSetButton)
					{
						this.navigationButtonLayout_Activate(
							this.navigationButtonLayout3, null);
					}
					oData.FieldHeader.PrintScale = 0;
				}
				else
				if (oData.FieldHeader.VertPos == 2)
				{
					if (bSetButton)
					{
						this.navigationButtonLayout_Activate(
							this.navigationButtonLayout2, null);
					}
				}
			}
			UpdateFieldImage();
		}
	}
}
