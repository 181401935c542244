/*
 * Runs a modal dialog that previews a play diagram and exports it as an AVI or SWF animation,
 * optionally followed by an e-mail carrying the file. Load calls Scale and Rotate on the Data and
 * Info objects themselves, not on copies, then builds a PrintDrill preview that fits the field
 * into the picture box. Two forms of the chosen area are kept in step: rectSelection in preview
 * pixels, and rectSelectionPercent as fractions of the field. The zoom, orientation and video size
 * combos, mouse dragging and the Field Area dialog each update them. DoExport copies the data,
 * scales only the copies by fScale, and turns the selection into page size and field offset on the
 * progress form's renderer. It then shows that form and closes this one.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using peltevo.SportPro2.DataAccess;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;
using peltevo.Configuration;

namespace peltevo.SportPro2 {
	/// <summary>
	/// Dialog that previews a play diagram and exports it as AVI or SWF. Data, Info, AppSettings
	/// and ExportType must be set before the form is shown, because Load reads all of them.
	/// </summary>
	public class ExportAnimationForm : System.Windows.Forms.Form {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private TextBox textBoxOutput;
		private Button buttonFileSelectOutput;
		private Label label1;
		private TrackBar trackBarSpeed;
		private Label labelSpeed;
		private Label label3;
		public ComboBox comboBoxZoom;
		private Label label10;
		private ComboBox comboBoxRotation;
		private PictureBox pictureBox1;
		private Button buttonCancel;
		private Button buttonOK;
		private Label labelVideoSize;
		private ComboBox comboBoxVideoSize;
		private CheckBox checkBoxCompression;
		private CheckBox checkBoxShowMiscLabels;
		private CheckBox checkBoxShowLineLabels;
		private CheckBox checkBoxShowLabels;
		private CheckBox checkBoxShowLines;
		private Button buttonPrintArea;
		private Label labelSWFSize;
		/// <summary>
		/// Export scale from the Scale combo, such as 1.25 for "125%". It is applied only to the
		/// copies handed to the exporter, and the AVI selection size divides by it.
		/// </summary>
		private float fScale;
		private Button buttonExportToEmail;

		/// <summary>
		/// The caller's own objects. Load and the orientation handler call Scale and Rotate on
		/// these directly, and the export works on copies of them.
		/// </summary>
		FieldData oData;
		FieldInfo oFieldInfo;
		/// <summary>
		/// The whole picture box in its own pixels, from (0,0). The preview is drawn into it and
		/// the drag clamp keeps the selection inside it.
		/// </summary>
		Rectangle rectPage;
		/// <summary>
		/// The selection in preview pixels. Paint leaves it undimmed, and AVI export measures its
		/// offset from rectFieldArea.
		/// </summary>
		Rectangle rectSelection;
		Rectangle rectFieldArea;
		RectangleF rectSelectionPercent;
		PrintDrill oPrintDrill;
		enExport iExportType;
		string sFilename;
		/// <summary>
		/// True only between a MouseDown on an AVI preview and the next MouseUp.
		/// </summary>
		bool bMoveSelection = false;
		/// <summary>
		/// Offset of the grab point from the selection's top-left corner, recorded at MouseDown.
		/// </summary>
		Point pointDelta;
		peltevo.Configuration.ApplicationSettings oAppSettings = null;
		
		/// <summary>
		/// Passed on to the progress form by DoExport.
		/// </summary>
		Color colourSelect = Color.Red;

		public Color SelectColour {
			get { return colourSelect; }
			set { colourSelect = value; }
		}
		public peltevo.Configuration.ApplicationSettings AppSettings {
			set { oAppSettings = value; }
			get { return oAppSettings; }
		}

		public FieldData Data {
			get { return oData; }
			set { oData = value; }
		}
		public FieldInfo Info {
			get { return oFieldInfo; }
			set { oFieldInfo = value; }
		}
		public enExport ExportType {
			get { return iExportType; }
			set { iExportType = value; }
		}
		public string Filename {
			get { return sFilename; }
			set { sFilename = value; }
		}

		public ExportAnimationForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void ExportAnimationForm_Load(object sender, System.EventArgs e) {
			
			bMoveSelection = false;

			// Preview geometry is worked out at scale 1.0. Only the copies handed to the exporter
			// are scaled by fScale, so the preview never changes size with the Scale combo.
			oData.Scale(1.0f);
			oFieldInfo.ScaleField(1.0f);
			
			// Any other export type leaves the output box empty and the compression box as the
			// designer set it, which is visible.
			if (ExportType == enExport.AVI) {
				this.textBoxOutput.Text = Filename + ".avi";
				this.checkBoxCompression.Visible = true;
			} else if (ExportType == enExport.Flash) {
				this.textBoxOutput.Text = Filename + ".swf";
				this.checkBoxCompression.Visible = false;
			}

			// field must be rotated to convert coordinates
			if (oFieldInfo.Rotation != enFieldRotation.Vertical) {
				// Both objects are made vertical here so that they match the rotation combo, which
				// is set to index 1 further down.
				oFieldInfo.Rotate();
			}
			// field must be rotated to convert coordinates
			if (oData.FieldHeader.Rotation != enFieldRotation.Vertical) {
				// The field is rotated first, so this call receives the field size after the field
				// has already turned.
				oData.Rotate(oFieldInfo.FieldSize);
			}

			// preview
			rectPage = new Rectangle(new Point(0,0), pictureBox1.Size);
			// The preview renderer. The progress form has its own PrintDrill, which DoExport sets
			// up separately.
			oPrintDrill = new PrintDrill();
			// Boolean.Parse throws for any stored text other than true or false.
			this.checkBoxShowLabels.Checked = Boolean.Parse(oAppSettings.GetValue("ShowLabelPlayers"));
			this.checkBoxShowLineLabels.Checked = Boolean.Parse(oAppSettings.GetValue("ShowLabelLines"));
			this.checkBoxShowMiscLabels.Checked = Boolean.Parse(oAppSettings.GetValue("ShowLabelMakers"));
			this.checkBoxShowLines.Checked = Boolean.Parse(oAppSettings.GetValue("ShowLinesPlay"));
			oPrintDrill.ShowLabels = Boolean.Parse(oAppSettings.GetValue("ShowLabelPlayers"));
			oPrintDrill.ShowLineLabels = Boolean.Parse(oAppSettings.GetValue("ShowLabelLines"));
			oPrintDrill.ShowMakerLabels = Boolean.Parse(oAppSettings.GetValue("ShowLabelMakers"));
			oPrintDrill.ShowLines = Boolean.Parse(oAppSettings.GetValue("ShowLinesPlay"));
			oPrintDrill.FontFace = oAppSettings.GetValue("FontFace","Arial");
			// int.Parse and float.Parse throw if the stored text is not a number.
			oPrintDrill.FontSize = int.Parse(oAppSettings.GetValue("FontSize","8"));
			oPrintDrill.LineWidth = float.Parse(oAppSettings.GetValue("LineWidth","1"));
			oPrintDrill.Data = oData;
			oPrintDrill.Field = oFieldInfo;
			oPrintDrill.ShowText = false;
			oPrintDrill.ColourBG = SystemColors.Control;
			oPrintDrill.FieldPos = new Point(0,0);
			oPrintDrill.FieldOffset = new Point(0,0);
			oPrintDrill.PageScale = 1.0f;
			oPrintDrill.PageSize = this.rectPage.Size;

			// calaculate page scale
			oPrintDrill.PageScale = PrintDrill.PageScaleCal(this.rectPage.Size,oFieldInfo.FieldSize);
			// pos field on page
			oPrintDrill.FieldPos = new Point(this.rectPage.Width/2 - (int)Math.Round((float)oFieldInfo.FieldSize.Width*oPrintDrill.PageScale/2),this.rectPage.Height/2 - (int)Math.Round((float)oFieldInfo.FieldSize.Height*oPrintDrill.PageScale/2));
			oPrintDrill.FieldDisplay = new Size(oFieldInfo.FieldSize.Width, oFieldInfo.FieldSize.Height);
			// The field's size in preview pixels. For example, with PageScale 0.2 a 1000x800 field
			// gives 200x160, and the centring above in the 215x215 box puts FieldPos at (107-100,
			// 107-80) = (7, 27).
			Size sizeField = new Size((int)Math.Round(oPrintDrill.FieldDisplay.Width*oPrintDrill.PageScale),(int)Math.Round(oPrintDrill.FieldDisplay.Height*oPrintDrill.PageScale));
			// Field area in preview pixels. The export offsets are measured relative to this
			// rectangle.
			this.rectFieldArea = new Rectangle(oPrintDrill.FieldPos, sizeField);
			if (this.iExportType == enExport.AVI) {
				// The AVI selection starts at the page origin, sized for 640x480 at 100%. That
				// matches video size index 1, selected below.
				this.rectSelection = new Rectangle(0, 0, (int)Math.Round(640*oPrintDrill.PageScale),(int)Math.Round(480*oPrintDrill.PageScale));
				// The AVI selection is moved by dragging, so the Field Area button is hidden.
				this.buttonPrintArea.Visible = false;
				this.labelSWFSize.Visible = false;
			} else {
					// For Flash, the selection starts as the whole field.
					this.rectSelection = new Rectangle(oPrintDrill.FieldPos.X, oPrintDrill.FieldPos.Y, (int)Math.Round(oFieldInfo.FieldSize.Width*oPrintDrill.PageScale), (int)Math.Round(oFieldInfo.FieldSize.Height*oPrintDrill.PageScale));
				this.labelSWFSize.Visible = true;
				// Flash output size comes from the field and selection, so the video size combo is
				// hidden and the size label is shown near where it sits.
				this.comboBoxVideoSize.Visible = false;

				// The unscaled field size. The zoom handler replaces it with the scaled size when
				// index 3 is set below.
				this.labelSWFSize.Text = oPrintDrill.FieldDisplay.Width.ToString() + "x" + oPrintDrill.FieldDisplay.Height.ToString();
			}
			// The selection as fractions of the field (0..1). Flash export and the Field Area
			// dialog use this, not pixels.
			this.rectSelectionPercent = new RectangleF(0,0,1,1);
			// Must be set before the combo indexes change below. Their handlers divide by fScale,
			// and a zero value would give infinite sizes.
			fScale = 1.0f;
			// The rotation handler compares this index with (int)oFieldInfo.Rotation, so the
			// combo's item order must follow the enFieldRotation values. Index 1 matches the
			// vertical rotation forced above, so no rotation happens here.
			comboBoxRotation.SelectedIndex = 1;
			if (this.iExportType == enExport.AVI) {
				// Flash leaves this combo at -1. For AVI, setting it fires the video size handler,
				// which uses fScale 1.0.
				comboBoxVideoSize.SelectedIndex = 1;
			}
			// Index 3 is "100%". Setting it fires the zoom handler, which sizes the AVI selection
			// from the video size chosen just before.
			comboBoxZoom.SelectedIndex=3;
			oPrintDrill.CalPercent(0,1.0f,this.rectFieldArea.Size,false,oPrintDrill.FieldDisplay);
		}

		private void pictureBox1_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			// oPrintDrill stays null until Load runs, so an earlier paint shows only the black
			// background.
			if (oPrintDrill != null) {
				
				Graphics g = e.Graphics;
			
				// draw playfield
				g.DrawImage(oPrintDrill.Render(), this.rectPage);

				// gray out area not on page
				g.SetClip(this.rectSelection, System.Drawing.Drawing2D.CombineMode.Exclude);
				// Alpha 100 of 255 darkens everything outside the selection to about 40% black,
				// while the selection stays at full brightness.
				g.FillRectangle(new SolidBrush(Color.FromArgb(100, Color.Black)), this.rectPage);
				// Removes the exclusion so later drawing on this Graphics is not clipped.
				g.ResetClip();
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e) {
			DoExport();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e) {
			// The designer also gives this button DialogResult Cancel. Close then ends the modal
			// dialog.
			DialogResult = DialogResult.Cancel;
			Close();		
		}

		private void buttonFileSelectOutput_Click(object sender, System.EventArgs e) {
			SaveFileDialog svDialog = new SaveFileDialog();

			// Starts with an empty name, so the dialog does not suggest the current output path.
			svDialog.FileName = "";

			if (iExportType == enExport.AVI) {
				svDialog.Filter = "AVI Video (*.avi)|*.avi";
				svDialog.DefaultExt = ".avi";
			}  else if (iExportType == enExport.Flash) {
				svDialog.Filter = "Macromedia Flash (SWF)|*.swf";
				svDialog.DefaultExt = ".swf";
			}
			svDialog.CheckPathExists = true;
			DialogResult result = svDialog.ShowDialog();

			if (result == DialogResult.OK) {
				// Replaces the whole output path. If the user cancels, the box is left unchanged.
				textBoxOutput.Text = svDialog.FileName;
			}
		}

		private void comboBoxZoom_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (iExportType == enExport.AVI) {
				// "125%" parses to 1.25. A smaller scale makes the selection larger. For example,
				// 320x240 at 50% covers 640x480 field units, which is then multiplied by PageScale
				// for the preview.
				fScale = (float.Parse(comboBoxZoom.SelectedItem.ToString().Replace("%", "")) / 100.0f);
				Size videoSize = GetVideoSize(comboBoxVideoSize.SelectedIndex);
				int width = (int)Math.Round(((float)videoSize.Width / fScale) * oPrintDrill.PageScale);
				int height = (int)Math.Round(((float)videoSize.Height / fScale) * oPrintDrill.PageScale);
				// The top-left corner is kept, so a selection that grows can reach past the page
				// until it is dragged and the drag clamp applies. For example, 640x480 at 200%
				// covers 320x240 field units, which is 64x48 preview pixels at PageScale 0.2.
				this.rectSelection = new Rectangle(rectSelection.Left, rectSelection.Top, width, height);
				this.pictureBox1.Invalidate();
				this.pictureBox1.Update();
			}
			else {
				// Flash needs only the new scale here, for DoExport and the size label. The
				// selection itself does not change.
				fScale = (float.Parse(comboBoxZoom.SelectedItem.ToString().Replace("%", "")) / 100.0f);
			
				this.pictureBox1.Invalidate();
				this.pictureBox1.Update();
				// Output size of the SWF. For example, a field 1000 wide at 150% with a selection
				// width of 0.5 gives 750.
				labelSWFSize.Text = ((int)(oFieldInfo.FieldSize.Width * fScale * rectSelectionPercent.Width)).ToString()+"x"+((int)(oFieldInfo.FieldSize.Height * fScale * rectSelectionPercent.Height)).ToString();
			}
		}

		private void comboBoxRotation_SelectedIndexChanged(object sender, System.EventArgs e) {
			// Rotate() toggles, so it runs only when the chosen orientation differs from the
			// current one.
			if (comboBoxRotation.SelectedIndex != (int)oFieldInfo.Rotation) {
				oFieldInfo.Rotate();
				oData.Rotate(oFieldInfo.FieldSize);
				// Same layout steps as Load, repeated for the field's new width and height after
				// the turn.
				oPrintDrill.PageScale = PrintDrill.PageScaleCal(this.rectPage.Size,oFieldInfo.FieldSize);
				oPrintDrill.FieldPos = new Point(this.rectPage.Width/2 - (int)Math.Round((float)oFieldInfo.FieldSize.Width*oPrintDrill.PageScale/2),this.rectPage.Height/2 - (int)Math.Round((float)oFieldInfo.FieldSize.Height*oPrintDrill.PageScale/2));
				oPrintDrill.FieldDisplay = new Size(oFieldInfo.FieldSize.Width, oFieldInfo.FieldSize.Height);
				Size sizeField = new Size((int)Math.Round(oPrintDrill.FieldDisplay.Width*oPrintDrill.PageScale),(int)Math.Round(oPrintDrill.FieldDisplay.Height*oPrintDrill.PageScale));
				this.rectFieldArea = new Rectangle(oPrintDrill.FieldPos, sizeField);
				if (comboBoxRotation.SelectedIndex == 0) {
					// The fractions turn 90 degrees with the field. Width and height swap, and one
					// axis is mirrored. For example, left 0.1 with width 0.3 becomes top 1 - 0.4 =
					// 0.6.
					float w = (float)(1.0 - (rectSelectionPercent.Left + rectSelectionPercent.Width));
					this.rectSelectionPercent = new RectangleF(rectSelectionPercent.Top, w, rectSelectionPercent.Height, rectSelectionPercent.Width);
				} else {
					// The opposite turn. For example, top 0.2 with height 0.5 becomes left 1 - 0.7
					// = 0.3.
					float h = (float)(1.0 - (rectSelectionPercent.Top + rectSelectionPercent.Height));
					this.rectSelectionPercent = new RectangleF(h, rectSelectionPercent.Left, rectSelectionPercent.Height, rectSelectionPercent.Width);
				}
				// The AVI selection keeps its pixel position and size. Only Flash rebuilds it from
				// the fractions.
				if (iExportType == enExport.Flash) {
					this.rectSelection = new Rectangle(oPrintDrill.FieldPos.X + (int)Math.Round(oFieldInfo.FieldSize.Width * rectSelectionPercent.Left * oPrintDrill.PageScale),
						oPrintDrill.FieldPos.Y + (int)Math.Round(oFieldInfo.FieldSize.Height * rectSelectionPercent.Top * oPrintDrill.PageScale),
						(int)Math.Round(oFieldInfo.FieldSize.Width * rectSelectionPercent.Width * oPrintDrill.PageScale), 
						(int)Math.Round(oFieldInfo.FieldSize.Height * rectSelectionPercent.Height * oPrintDrill.PageScale));
				}
				oPrintDrill.CalPercent(0,1.0f,this.rectFieldArea.Size,false,oPrintDrill.FieldDisplay);
				this.pictureBox1.Invalidate();
				this.pictureBox1.Update();
				// This block runs only after a real orientation change, by which time the zoom
				// combo has an item. During Load, the index check above skips the block before
				// zoom is set, so SelectedItem is not read while it is null.
				fScale = (float.Parse(comboBoxZoom.SelectedItem.ToString().Replace("%", "")) / 100.0f);
				// The label is hidden for AVI but is updated anyway.
				labelSWFSize.Text = ((int)(oFieldInfo.FieldSize.Width * fScale * rectSelectionPercent.Width)).ToString()+"x"+((int)(oFieldInfo.FieldSize.Height * fScale * rectSelectionPercent.Height)).ToString();
				
			}
		}

		private void comboBoxVideoSize_SelectedIndexChanged(object sender, System.EventArgs e) {
			Size videoSize = GetVideoSize(comboBoxVideoSize.SelectedIndex);
			// The same sizing as the zoom handler: video pixels divided by scale gives field
			// units, and PageScale turns those into preview pixels.
			int width = (int)Math.Round(((float)videoSize.Width / fScale) * oPrintDrill.PageScale);
			int height = (int)Math.Round(((float)videoSize.Height / fScale) * oPrintDrill.PageScale);
			// Like the zoom handler, this keeps the top-left corner and changes only the size.
			this.rectSelection = new Rectangle(rectSelection.Left, rectSelection.Top, width, height);
			this.pictureBox1.Invalidate();
			this.pictureBox1.Update();


		}

		/// <summary>
		/// Indexes follow the comboBoxVideoSize item order. Any other index, including -1, returns
		/// 640x480.
		/// </summary>
		private Size GetVideoSize(int iIndex) {
			// Also the result for index 1 and for any index not listed below.
			Size sRes = new Size(640, 480);
			
			switch (iIndex) {
				case 0:
					sRes = new Size(320, 240);
					break;
				case 1:
					sRes = new Size(640, 480);
					break;
				case 2:
					sRes = new Size(720, 480);
					break;
				case 3:
					sRes = new Size(720, 486);
					break;
				case 4:
					sRes = new Size(720, 540);
					break;
				case 5:
					sRes = new Size(720, 576);
					break;
				case 6:
					sRes = new Size(1280, 720);
					break;
				case 7:
					sRes = new Size(1920, 1080);
					break;
				}

			return sRes;
		}

		private void pictureBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (this.bMoveSelection) {
				int left = 0;
				int top = 0;
				int width = 0;
				int height = 0;
				// pointDelta keeps the grab point under the cursor, so the box does not jump to
				// the mouse position.
				left = e.X - pointDelta.X;
				top = e.Y - pointDelta.Y;
				width = rectSelection.Width;
				height = rectSelection.Height;

				// keep selection on page
				if (left < rectPage.Left) left = rectPage.Left;
				if (top < rectPage.Top) top = rectPage.Top;
				// The right and bottom clamps run last. A selection larger than the page therefore
				// ends up with a negative left or top.
				if (left + width > rectPage.Right) left = rectPage.Right - width;
				if (top + height > rectPage.Bottom) top = rectPage.Bottom - height;

				// Only the position moves. Width and height stay as zoom and video size set them.
				this.rectSelection = new Rectangle(left, top, width, height);
				this.pictureBox1.Invalidate();
				this.pictureBox1.Update();
			}
		}

		private void pictureBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			// Only the AVI selection can be dragged. Flash uses the Field Area dialog instead.
			if (iExportType == enExport.AVI) {
				this.bMoveSelection = true;
				
				this.pointDelta = new Point(e.X - rectSelection.Left, e.Y - rectSelection.Top);
			}
		}
		private void pictureBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			// Ends a drag for either export type. For Flash it was never started.
			this.bMoveSelection = false;
		}

		/// <summary>
		/// Shared by all four check boxes, and it copies all four states each time. Load creates
		/// oPrintDrill before it sets the boxes from settings, so the calls this handler receives
		/// then find a renderer.
		/// </summary>
		private void checkBox_CheckedChanged(object sender, System.EventArgs e) {
			oPrintDrill.ShowLabels  = this.checkBoxShowLabels.Checked;
			oPrintDrill.ShowLineLabels = this.checkBoxShowLineLabels.Checked;
			oPrintDrill.ShowMakerLabels = this.checkBoxShowMiscLabels.Checked;
			oPrintDrill.ShowLines = this.checkBoxShowLines.Checked;
			this.pictureBox1.Invalidate();
			this.pictureBox1.Update();
		}

		private void buttonPrintArea_Click(object sender, System.EventArgs e) {
			PrintAreaForm printAreaForm = new PrintAreaForm();
			// The dialog gets copies, so nothing it does changes the preview objects.
			printAreaForm.Data = Data.Copy();
			printAreaForm.Info = Info.Copy();
			// Index 0 is Horizontal. The dialog holds a separate selection for each orientation.
			if (comboBoxRotation.SelectedIndex == 0) {
				printAreaForm.SelectionHorizontal = this.rectSelectionPercent;
			}  else {
				printAreaForm.SelectionVertical = this.rectSelectionPercent;
			}
			DialogResult printAreaResult = printAreaForm.ShowDialog(this);
			// On cancel both forms of the selection stay as they were.
			if (printAreaResult == DialogResult.OK) {
				if (comboBoxRotation.SelectedIndex == 0) {
					this.rectSelectionPercent = printAreaForm.SelectionHorizontal;
				}  else {
					this.rectSelectionPercent = printAreaForm.SelectionVertical;
				}
				// Fractions become preview pixels: FieldPos + FieldSize x fraction x PageScale.
				this.rectSelection = new Rectangle(oPrintDrill.FieldPos.X + (int)Math.Round(oFieldInfo.FieldSize.Width * rectSelectionPercent.Left * oPrintDrill.PageScale),
					oPrintDrill.FieldPos.Y + (int)Math.Round(oFieldInfo.FieldSize.Height * rectSelectionPercent.Top * oPrintDrill.PageScale),
					(int)Math.Round(oFieldInfo.FieldSize.Width * rectSelectionPercent.Width * oPrintDrill.PageScale), 
					(int)Math.Round(oFieldInfo.FieldSize.Height * rectSelectionPercent.Height * oPrintDrill.PageScale));
			}
			this.pictureBox1.Invalidate();
			this.pictureBox1.Update();

			// Runs whether or not the dialog returned OK. The size label is refreshed from the
			// current fractions.
			fScale = (float.Parse(comboBoxZoom.SelectedItem.ToString().Replace("%", "")) / 100.0f);
			labelSWFSize.Text = ((int)(oFieldInfo.FieldSize.Width * fScale * rectSelectionPercent.Width)).ToString()+"x"+((int)(oFieldInfo.FieldSize.Height * fScale * rectSelectionPercent.Height)).ToString();

		}

		private void buttonExportToEmail_Click(object sender, System.EventArgs e) {

			// DoExport has already closed this form by the time it returns true. The file is
			// checked again before it is attached.
			if (DoExport()) {
				if (File.Exists(textBoxOutput.Text.Trim())) {

					FileInfo fileinfo = new FileInfo(textBoxOutput.Text.Trim());

					// The attachment is added by full path, and SendMailPopup supplies the subject
					// and body.
					MAPI mapi = new MAPI();
					mapi.AddAttachment(fileinfo.FullName);

					string body = "";
					// The subject and the first body line are the file name without its extension,
					// so "drill.avi" gives "drill".
					body += fileinfo.Name.Substring(0, fileinfo.Name.Length - fileinfo.Extension.Length);
					body += "\r\n";
					// The body is the base name, a line break, then the play's comments.
					body += oData.FieldHeader.Comments;

					// sends the e-mail
					mapi.SendMailPopup(fileinfo.Name.Substring(0, fileinfo.Name.Length - fileinfo.Extension.Length), body);
				}
			}
		}
		/// <summary>
		/// Returns false when no output path is given or overwriting is declined. Otherwise it runs
		/// the progress dialog and closes with its result, returning true only for OK.
		/// </summary>
		private bool DoExport() {
			
			bool bRes = true;

			if (textBoxOutput.Text.Trim().Length > 0) {
				// check file exists
				if (File.Exists(textBoxOutput.Text.Trim())) {
					// Answering No leaves bRes false. The method then returns false without
					// exporting or closing.
					bRes = (MessageBox.Show(this, "File already exists. Do you want to overwrite?", "Export", MessageBoxButtons.YesNo) == DialogResult.Yes);
				}
				if (bRes) {
					// The progress form receives the app settings as well as everything set below.
					ExportProgressForm form = new ExportProgressForm(AppSettings);
					form.ExportType = ExportType;
					form.Filename = textBoxOutput.Text.Trim();
					// Trackbar value from 1 to 35, default 10.
					form.Speed = trackBarSpeed.Value;
					form.Data = oData.Copy();
					form.Info = oFieldInfo.Copy();
					// Only the copies are scaled, so oData stays at 1.0 for the preview.
					form.Data.Scale(fScale);
					form.Info.ScaleField(fScale);
					// The check boxes are read rather than the settings, so toggles made in this
					// dialog apply to the export.
					form.PrintDrill.ShowLabels  = this.checkBoxShowLabels.Checked;
					form.PrintDrill.ShowLineLabels = this.checkBoxShowLineLabels.Checked;
					form.PrintDrill.ShowMakerLabels = this.checkBoxShowMiscLabels.Checked;
					form.PrintDrill.ShowLines = this.checkBoxShowLines.Checked;
					// Font and line width are read from settings again, with the same defaults as
					// in Load.
					form.PrintDrill.FontFace = oAppSettings.GetValue("FontFace","Arial");
					form.PrintDrill.FontSize = int.Parse(oAppSettings.GetValue("FontSize","8"));
					form.PrintDrill.LineWidth = float.Parse(oAppSettings.GetValue("LineWidth","1"));
					
					if (iExportType == enExport.AVI) {
						Size videoSize = GetVideoSize(comboBoxVideoSize.SelectedIndex);
						// For AVI the page is the whole video frame, and the field is drawn at its
						// scaled size behind it.
						form.PrintDrill.PageSize = videoSize;
						form.PrintDrill.FieldDisplay = videoSize;
						// The selection's offset from the field area, as a fraction of the preview
						// width, times the scaled field width. For example, 50 px into a 200 px
						// area with a field 1200 wide gives 300.
						int xDelta = (int)Math.Round((float)(rectSelection.Left - rectFieldArea.Left) / (float)rectFieldArea.Width * form.Info.FieldSize.Width);
						int yDelta = (int)Math.Round((float)(rectSelection.Top - rectFieldArea.Top) / (float)rectFieldArea.Height * form.Info.FieldSize.Height);					
						// Negative, so the field shifts left and up and the selected corner lands
						// at the video origin.
						form.PrintDrill.FieldOffset = new Point(-xDelta, -yDelta);
					} else {
						// The SWF page is just the selected part of the scaled field. For example,
						// width fraction 0.5 of 1200 gives 600.
						form.PrintDrill.FieldDisplay = new Size((int)Math.Round(rectSelectionPercent.Width * form.Info.FieldSize.Width),
							(int)Math.Round(rectSelectionPercent.Height * form.Info.FieldSize.Height));
						// Negative, like the AVI offset. For example, left 0.25 of 1200 gives
						// -300, so the selected part starts at the page origin.
						form.PrintDrill.FieldOffset = new Point((int)Math.Round(rectSelectionPercent.Left * form.Info.FieldSize.Width) * -1,
							(int)Math.Round(rectSelectionPercent.Top * form.Info.FieldSize.Height) * -1);
						// The page matches the selected area exactly, so the SWF has no border.
						form.PrintDrill.PageSize = form.PrintDrill.FieldDisplay;

					}
					
					// For Flash this box is hidden but its value is still passed on.
					form.Compression = this.checkBoxCompression.Checked;
					form.SelectColour = this.SelectColour;
					// Set whatever the progress dialog returned.
					DialogResult = form.ShowDialog(this);
					bRes = (DialogResult == DialogResult.OK);
					// Closes this form whatever the progress form returned, so a failed or
					// cancelled export also closes it.
					Close();
				}
			}
			else {
				// Also reached when the path is only whitespace.
				MessageBox.Show(this, "Please select a outfile for the export.", "Export", MessageBoxButtons.OK);
				// Nothing is exported and the form stays open.
				bRes = false;
			}
			return bRes;
		}
	
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The item lists here set the indexes the code depends on: zoom index 3 is "100%", video
		/// size indexes match GetVideoSize, and rotation index 0 is "Horizontal". Speed runs from 1
		/// to 35 and starts at 10.
		/// </summary>
		private void InitializeComponent() {
			this.textBoxOutput = new System.Windows.Forms.TextBox();
			this.buttonFileSelectOutput = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.trackBarSpeed = new System.Windows.Forms.TrackBar();
			this.labelSpeed = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.comboBoxZoom = new System.Windows.Forms.ComboBox();
			this.label10 = new System.Windows.Forms.Label();
			this.comboBoxRotation = new System.Windows.Forms.ComboBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelVideoSize = new System.Windows.Forms.Label();
			this.comboBoxVideoSize = new System.Windows.Forms.ComboBox();
			this.checkBoxCompression = new System.Windows.Forms.CheckBox();
			this.checkBoxShowMiscLabels = new System.Windows.Forms.CheckBox();
			this.checkBoxShowLineLabels = new System.Windows.Forms.CheckBox();
			this.checkBoxShowLines = new System.Windows.Forms.CheckBox();
			this.checkBoxShowLabels = new System.Windows.Forms.CheckBox();
			this.buttonPrintArea = new System.Windows.Forms.Button();
			this.labelSWFSize = new System.Windows.Forms.Label();
			this.buttonExportToEmail = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.trackBarSpeed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// textBoxOutput
			// 
			this.textBoxOutput.Location = new System.Drawing.Point(318, 12);
			this.textBoxOutput.Name = "textBoxOutput";
			this.textBoxOutput.Size = new System.Drawing.Size(248, 20);
			this.textBoxOutput.TabIndex = 65;
			// 
			// buttonFileSelectOutput
			// 
			this.buttonFileSelectOutput.Location = new System.Drawing.Point(566, 12);
			this.buttonFileSelectOutput.Name = "buttonFileSelectOutput";
			this.buttonFileSelectOutput.Size = new System.Drawing.Size(24, 20);
			this.buttonFileSelectOutput.TabIndex = 66;
			this.buttonFileSelectOutput.Text = "...";
			this.buttonFileSelectOutput.Click += new System.EventHandler(this.buttonFileSelectOutput_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(248, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(62, 24);
			this.label1.TabIndex = 67;
			this.label1.Text = "Output File";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// trackBarSpeed
			// 
			this.trackBarSpeed.Location = new System.Drawing.Point(318, 119);
			this.trackBarSpeed.Maximum = 35;
			this.trackBarSpeed.Minimum = 1;
			this.trackBarSpeed.Name = "trackBarSpeed";
			this.trackBarSpeed.Size = new System.Drawing.Size(304, 45);
			this.trackBarSpeed.TabIndex = 70;
			this.trackBarSpeed.Value = 10;
			// 
			// labelSpeed
			// 
			this.labelSpeed.Location = new System.Drawing.Point(248, 119);
			this.labelSpeed.Name = "labelSpeed";
			this.labelSpeed.Size = new System.Drawing.Size(62, 24);
			this.labelSpeed.TabIndex = 74;
			this.labelSpeed.Text = "Speed";
			this.labelSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(248, 65);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(62, 24);
			this.label3.TabIndex = 73;
			this.label3.Text = "Scale";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxZoom
			// 
			this.comboBoxZoom.CausesValidation = false;
			this.comboBoxZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxZoom.Items.AddRange(new object[] {
															  "25%",
															  "50%",
															  "75%",
															  "100%",
															  "125%",
															  "150%",
															  "175%",
															  "200%",
															  "225%",
															  "250%",
															  "275%",
															  "300%",
															  "325%",
															  "350%",
															  "375%",
															  "400%",
															  "425%",
															  "450%",
															  "475%",
															  "500%"});
			this.comboBoxZoom.Location = new System.Drawing.Point(318, 65);
			this.comboBoxZoom.MaxLength = 3;
			this.comboBoxZoom.Name = "comboBoxZoom";
			this.comboBoxZoom.Size = new System.Drawing.Size(64, 21);
			this.comboBoxZoom.TabIndex = 69;
			this.comboBoxZoom.SelectedIndexChanged += new System.EventHandler(this.comboBoxZoom_SelectedIndexChanged);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(248, 38);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(62, 24);
			this.label10.TabIndex = 72;
			this.label10.Text = "Orientation";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxRotation
			// 
			this.comboBoxRotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRotation.Items.AddRange(new object[] {
																  "Horizontal",
																  "Vertical"});
			this.comboBoxRotation.Location = new System.Drawing.Point(318, 38);
			this.comboBoxRotation.Name = "comboBoxRotation";
			this.comboBoxRotation.Size = new System.Drawing.Size(192, 21);
			this.comboBoxRotation.TabIndex = 68;
			this.comboBoxRotation.SelectedIndexChanged += new System.EventHandler(this.comboBoxRotation_SelectedIndexChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Black;
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Location = new System.Drawing.Point(12, 12);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(215, 215);
			this.pictureBox1.TabIndex = 71;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
			this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
			this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
			this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(547, 236);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 76;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.Location = new System.Drawing.Point(466, 236);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 75;
			this.buttonOK.Text = "&Export";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// labelVideoSize
			// 
			this.labelVideoSize.Location = new System.Drawing.Point(230, 92);
			this.labelVideoSize.Name = "labelVideoSize";
			this.labelVideoSize.Size = new System.Drawing.Size(80, 24);
			this.labelVideoSize.TabIndex = 78;
			this.labelVideoSize.Text = "Size";
			this.labelVideoSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxVideoSize
			// 
			this.comboBoxVideoSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxVideoSize.Items.AddRange(new object[] {
																   "320x240",
																   "640x480",
																   "720x480",
																   "720x486",
																   "720x540",
																   "720x576",
																   "1280x720",
																   "1920x1080"});
			this.comboBoxVideoSize.Location = new System.Drawing.Point(318, 92);
			this.comboBoxVideoSize.Name = "comboBoxVideoSize";
			this.comboBoxVideoSize.Size = new System.Drawing.Size(130, 21);
			this.comboBoxVideoSize.TabIndex = 77;
			this.comboBoxVideoSize.SelectedIndexChanged += new System.EventHandler(this.comboBoxVideoSize_SelectedIndexChanged);
			// 
			// checkBoxCompression
			// 
			this.checkBoxCompression.AutoSize = true;
			this.checkBoxCompression.Checked = true;
			this.checkBoxCompression.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxCompression.Location = new System.Drawing.Point(388, 193);
			this.checkBoxCompression.Name = "checkBoxCompression";
			this.checkBoxCompression.Size = new System.Drawing.Size(108, 17);
			this.checkBoxCompression.TabIndex = 79;
			this.checkBoxCompression.Text = "Use Compression";
			this.checkBoxCompression.UseVisualStyleBackColor = true;
			// 
			// checkBoxShowMiscLabels
			// 
			this.checkBoxShowMiscLabels.AutoSize = true;
			this.checkBoxShowMiscLabels.Checked = true;
			this.checkBoxShowMiscLabels.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxShowMiscLabels.Location = new System.Drawing.Point(515, 170);
			this.checkBoxShowMiscLabels.Name = "checkBoxShowMiscLabels";
			this.checkBoxShowMiscLabels.Size = new System.Drawing.Size(115, 17);
			this.checkBoxShowMiscLabels.TabIndex = 80;
			this.checkBoxShowMiscLabels.Text = "Show Misc. Labels";
			this.checkBoxShowMiscLabels.UseVisualStyleBackColor = true;
			this.checkBoxShowMiscLabels.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// checkBoxShowLineLabels
			// 
			this.checkBoxShowLineLabels.AutoSize = true;
			this.checkBoxShowLineLabels.Checked = true;
			this.checkBoxShowLineLabels.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxShowLineLabels.Location = new System.Drawing.Point(388, 170);
			this.checkBoxShowLineLabels.Name = "checkBoxShowLineLabels";
			this.checkBoxShowLineLabels.Size = new System.Drawing.Size(110, 17);
			this.checkBoxShowLineLabels.TabIndex = 81;
			this.checkBoxShowLineLabels.Text = "Show Line Labels";
			this.checkBoxShowLineLabels.UseVisualStyleBackColor = true;
			this.checkBoxShowLineLabels.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// checkBoxShowLines
			// 
			this.checkBoxShowLines.AutoSize = true;
			this.checkBoxShowLines.Checked = true;
			this.checkBoxShowLines.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxShowLines.Location = new System.Drawing.Point(263, 170);
			this.checkBoxShowLines.Name = "checkBoxShowLines";
			this.checkBoxShowLines.Size = new System.Drawing.Size(81, 17);
			this.checkBoxShowLines.TabIndex = 82;
			this.checkBoxShowLines.Text = "Show Lines";
			this.checkBoxShowLines.UseVisualStyleBackColor = true;
			this.checkBoxShowLines.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// checkBoxShowLabels
			// 
			this.checkBoxShowLabels.AutoSize = true;
			this.checkBoxShowLabels.Checked = true;
			this.checkBoxShowLabels.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxShowLabels.Location = new System.Drawing.Point(263, 193);
			this.checkBoxShowLabels.Name = "checkBoxShowLabels";
			this.checkBoxShowLabels.Size = new System.Drawing.Size(119, 17);
			this.checkBoxShowLabels.TabIndex = 83;
			this.checkBoxShowLabels.Text = "Show Player Labels";
			this.checkBoxShowLabels.UseVisualStyleBackColor = true;
			this.checkBoxShowLabels.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// buttonPrintArea
			// 
			this.buttonPrintArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonPrintArea.Location = new System.Drawing.Point(281, 236);
			this.buttonPrintArea.Name = "buttonPrintArea";
			this.buttonPrintArea.Size = new System.Drawing.Size(75, 23);
			this.buttonPrintArea.TabIndex = 84;
			this.buttonPrintArea.Text = "&Field Area";
			this.buttonPrintArea.Click += new System.EventHandler(this.buttonPrintArea_Click);
			// 
			// labelSWFSize
			// 
			this.labelSWFSize.AutoSize = true;
			this.labelSWFSize.Location = new System.Drawing.Point(321, 98);
			this.labelSWFSize.Name = "labelSWFSize";
			this.labelSWFSize.Size = new System.Drawing.Size(35, 13);
			this.labelSWFSize.TabIndex = 85;
			this.labelSWFSize.Text = "label2";
			this.labelSWFSize.Visible = false;
			// 
			// buttonExportToEmail
			// 
			this.buttonExportToEmail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExportToEmail.Location = new System.Drawing.Point(362, 236);
			this.buttonExportToEmail.Name = "buttonExportToEmail";
			this.buttonExportToEmail.Size = new System.Drawing.Size(98, 23);
			this.buttonExportToEmail.TabIndex = 86;
			this.buttonExportToEmail.Text = "&Export To Email";
			this.buttonExportToEmail.Click += new System.EventHandler(this.buttonExportToEmail_Click);
			// 
			// ExportAnimationForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(634, 271);
			this.Controls.Add(this.buttonExportToEmail);
			this.Controls.Add(this.labelSWFSize);
			this.Controls.Add(this.buttonPrintArea);
			this.Controls.Add(this.checkBoxShowLabels);
			this.Controls.Add(this.checkBoxShowLines);
			this.Controls.Add(this.checkBoxShowLineLabels);
			this.Controls.Add(this.checkBoxShowMiscLabels);
			this.Controls.Add(this.checkBoxCompression);
			this.Controls.Add(this.comboBoxVideoSize);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.trackBarSpeed);
			this.Controls.Add(this.labelSpeed);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.comboBoxZoom);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.comboBoxRotation);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.textBoxOutput);
			this.Controls.Add(this.buttonFileSelectOutput);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.labelVideoSize);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportAnimationForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export";
			this.Load += new System.EventHandler(this.ExportAnimationForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.trackBarSpeed)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
