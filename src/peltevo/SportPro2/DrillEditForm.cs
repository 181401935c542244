/*
 * Lets the user attach a field file to a drill, choose its orientation and visible section, add
 * comments, and see a scaled preview. Callers set SportCtrl, and optionally Drill, before showing
 * the form. On load, an existing drill's file is reopened through OpenField, and the drill's own
 * section and rotation are then put back. OpenField, the rotation handler and the area button
 * write the section and rotation straight into oDrill, and they keep rectSelection, oFieldInfo and
 * oFieldData in the same orientation. After a change, UpdateFieldImage renders a bitmap into
 * imgField, and the paint handler only copies that bitmap to the screen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static peltevo.SportPro2.PlanData;
using System.Drawing.Printing;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Summary description for DrillEditForm.
	/// </summary>
	public class DrillEditForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buttonFileSelect;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxFile;
		/// <summary>
		/// The drill being edited. A caller sets it through the Drill property before the form
		/// loads and reads it back after OK; if it is null at load, a blank Drill is created.
		/// </summary>
		private Drill oDrill;
		public Drill Drill
		{
            get { return oDrill; } set { oDrill = value; }
		}
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Stays false until a field file opens successfully. While it is false, painting is
        /// skipped and the Field Area button does nothing.
        /// </summary>
        private bool bFieldOpen;
        private System.Windows.Forms.PictureBox pictureBoxPage;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox comboBoxRotation;
        /// <summary>
        /// Must be set before the form loads with a drill or a file is picked, because OpenField
        /// and the file filter both read it.
        /// </summary>
        private SportController oSportCtrl = null;
        public SportController SportCtrl
        {
            get { return oSportCtrl; } set { oSportCtrl = value; }
        }
        /// <summary>
        /// A private copy of the sport's field definition, rescaled to 2 and rotated to match the
        /// combo. Changing it never touches the shared definition.
        /// </summary>
        private FieldInfo oFieldInfo;
        private System.Windows.Forms.Button buttonFieldSetup;
        /// <summary>
        /// The opened file's contents. It is rotated together with oFieldInfo so the preview and
        /// the field size always agree.
        /// </summary>
        private FieldData oFieldData;
        /// <summary>
        /// Visible section as fractions of oFieldInfo.FieldSize in the current orientation; (0, 0,
        /// 1, 1) is the whole field.
        /// </summary>
        private RectangleF rectSelection;

		public DrillEditForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // The preview and the area button stay inactive until a file opens.
            bFieldOpen = false;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrillEditForm));
            this.textBoxFile = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonFileSelect = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBoxPage = new System.Windows.Forms.PictureBox();
            this.label10 = new System.Windows.Forms.Label();
            this.comboBoxRotation = new System.Windows.Forms.ComboBox();
            this.buttonFieldSetup = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPage)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxFile
            // 
            this.textBoxFile.Location = new System.Drawing.Point(96, 8);
            this.textBoxFile.Name = "textBoxFile";
            this.textBoxFile.ReadOnly = true;
            this.textBoxFile.Size = new System.Drawing.Size(402, 20);
            this.textBoxFile.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 24);
            this.label2.TabIndex = 17;
            this.label2.Text = "File";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonFileSelect
            // 
            this.buttonFileSelect.Location = new System.Drawing.Point(504, 8);
            this.buttonFileSelect.Name = "buttonFileSelect";
            this.buttonFileSelect.Size = new System.Drawing.Size(24, 20);
            this.buttonFileSelect.TabIndex = 1;
            this.buttonFileSelect.Text = "...";
            this.buttonFileSelect.Click += new System.EventHandler(this.buttonFileSelect_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(456, 370);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(368, 370);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "O&K";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Location = new System.Drawing.Point(96, 259);
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxDescription.Size = new System.Drawing.Size(432, 96);
            this.textBoxDescription.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 256);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 24);
            this.label3.TabIndex = 23;
            this.label3.Text = "Comments";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBoxPage
            // 
            this.pictureBoxPage.BackColor = System.Drawing.Color.White;
            this.pictureBoxPage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxPage.Location = new System.Drawing.Point(169, 61);
            this.pictureBoxPage.Name = "pictureBoxPage";
            this.pictureBoxPage.Size = new System.Drawing.Size(208, 192);
            this.pictureBoxPage.TabIndex = 25;
            this.pictureBoxPage.TabStop = false;
            this.pictureBoxPage.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(8, 34);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(80, 24);
            this.label10.TabIndex = 40;
            this.label10.Text = "Orientation";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxRotation
            // 
            this.comboBoxRotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRotation.Items.AddRange(new object[] {
            "Horizontal",
            "Vertical"});
            this.comboBoxRotation.Location = new System.Drawing.Point(96, 34);
            this.comboBoxRotation.Name = "comboBoxRotation";
            this.comboBoxRotation.Size = new System.Drawing.Size(192, 21);
            this.comboBoxRotation.TabIndex = 1;
            this.comboBoxRotation.SelectedIndexChanged += new System.EventHandler(this.comboBoxRotation_SelectedIndexChanged);
            // 
            // buttonFieldSetup
            // 
            this.buttonFieldSetup.Location = new System.Drawing.Point(294, 32);
            this.buttonFieldSetup.Name = "buttonFieldSetup";
            this.buttonFieldSetup.Size = new System.Drawing.Size(75, 23);
            this.buttonFieldSetup.TabIndex = 2;
            this.buttonFieldSetup.Text = "&Field Area";
            this.buttonFieldSetup.Click += new System.EventHandler(this.buttonFieldSetup_Click);
            // 
            // DrillEditForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(544, 408);
            this.ControlBox = false;
            this.Controls.Add(this.buttonFieldSetup);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.comboBoxRotation);
            this.Controls.Add(this.pictureBoxPage);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.textBoxFile);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonFileSelect);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DrillEditForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Fields";
            this.Load += new System.EventHandler(this.DrillEditForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void DrillEditForm_Load(object sender, System.EventArgs e)
		{
			// If OpenField fails here, the controls stay empty, bFieldOpen stays false and the
			// preview stays blank white.
			if(oDrill != null)
			{
                // OpenField overwrites oDrill's section and rotation with the file header's
                // values, so the drill's own values are kept here and restored below.
                RectangleF rectSaved = new RectangleF(oDrill.FieldX, oDrill.FieldY, oDrill.FieldW, oDrill.FieldH);
                enFieldRotation eSavedRotation = oDrill.Rotation;
                bFieldOpen = OpenField(oDrill.File);
                if (bFieldOpen)
                {   // Load field 
                    textBoxFile.Text = oDrill.File;
                    textBoxDescription.Text = oDrill.Comments;
                    // Must be set before SelectedIndex: changing the index can fire
                    // comboBoxRotation_SelectedIndexChanged, which transforms rectSelection.
                    rectSelection = new RectangleF(oDrill.FieldX, oDrill.FieldY, oDrill.FieldW, oDrill.FieldH);
                    comboBoxRotation.SelectedIndex = (int)eSavedRotation;
                    // Drops whatever the change handler may have derived from the file's section,
                    // while keeping the rotation it applied to oFieldInfo and oFieldData.
                    rectSelection = rectSaved;
                    oDrill.FieldX = rectSaved.Left;
                    oDrill.FieldY = rectSaved.Top;
                    oDrill.FieldW = rectSaved.Width;
                    oDrill.FieldH = rectSaved.Height;
                    oDrill.Rotation = eSavedRotation;
                    // Renders once the orientation is final; the form's first paint then draws the
                    // image.
                    UpdateFieldImage();
                }
            }
            else
            {
                // A new drill starts with the whole field selected, so the area form opens on the
                // full field.
                oDrill = new Drill();
                rectSelection = new RectangleF(0, 0, 1, 1);
            }
		}


		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Set before Close so a modal ShowDialog returns OK. The section values were already
			// written into oDrill by the handlers as the user changed them.
			DialogResult = DialogResult.OK;
            oDrill.File = textBoxFile.Text;
            oDrill.Comments = textBoxDescription.Text;
            // Matches OpenField, which brings every opened field to scale 2.
            oDrill.FieldScale = 2;
            // The combo items are in the same order as enFieldRotation, so the index casts
            // straight to the enum.
            oDrill.Rotation = (enFieldRotation)comboBoxRotation.SelectedIndex;
            this.Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Only the dialog result is set. Section and rotation values that the handlers already
			// wrote into oDrill are not reverted here.
			DialogResult = DialogResult.Cancel;
			this.Close();
		}

        private void buttonFileSelect_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            // For an extension "xyz", the filter reads "<sport name> Field (*.xyz)|*.xyz", so only
            // that sport's field files are listed.
            openFileDialog1.Filter = oSportCtrl.Info.Name + " Field (*." + oSportCtrl.Info.FieldExtension + ")|*." + oSportCtrl.Info.FieldExtension;
            openFileDialog1.FileName = "";
            openFileDialog1.DefaultExt = "." + oSportCtrl.Info.FieldExtension;
            openFileDialog1.CheckFileExists = true;
            openFileDialog1.CheckPathExists = true;
            DialogResult dialogResult = openFileDialog1.ShowDialog();

            if (dialogResult == DialogResult.OK)
            {   // open field file

                textBoxFile.Text = openFileDialog1.FileName;
                // The chosen path is shown even when opening fails, but bFieldOpen then blocks
                // painting and the area button.
                bFieldOpen = OpenField(textBoxFile.Text);
                if (bFieldOpen)
                {
                    // A newly picked file brings its own stored section, which replaces any
                    // earlier selection.
                    rectSelection = new RectangleF(oDrill.FieldX, oDrill.FieldY, oDrill.FieldW, oDrill.FieldH);
                    // If the file was vertical, this fires the change handler, which rotates the
                    // field back to horizontal.
                    comboBoxRotation.SelectedIndex = (int)enFieldRotation.Horizontal;
                    textBoxDescription.Text = oFieldData.FieldHeader.Comments;
                    UpdateFieldImage();
                }
       
            }
            // Repaints whatever the outcome, so a failed open clears the old preview.
            pictureBoxPage.Invalidate();
            pictureBoxPage.Update();

        }


        private bool OpenField(string sFile)
        {
            // A fresh FieldData replaces the previous one on every call. On failure, oFieldInfo
            // still holds the previous file's definition.
            oFieldData = new FieldData();
            if (oFieldData.Open(sFile, oSportCtrl, 1))
            {
                // The file's FieldId indexes the sport's field list. Copy keeps the scaling and
                // rotation below off the shared entry.
                oFieldInfo = ((FieldInfo)oSportCtrl.Info.Fields[oFieldData.FieldHeader.FieldId]).Copy();
                // The preview and saved drill use scale 2, so a file stored at another scale is
                // rescaled here.
                if (oFieldData.FieldHeader.Scale != 2)
                {
                    oFieldInfo.ScaleField(2);
                    oFieldData.Scale(2);
                }

                // Rotate oFieldInfo before setting the combo. The change handler rotates again
                // whenever the index differs from oFieldInfo.Rotation.
                if (oFieldData.FieldHeader.Rotation != enFieldRotation.Horizontal)
                {
                    // Any rotation other than Horizontal counts as vertical. One Rotate call
                    // matches the info to the file, so the combo change right after sees no
                    // disagreement and does not rotate again.
                    oFieldInfo.Rotate();
                    comboBoxRotation.SelectedIndex = (int)enFieldRotation.Vertical;
                }

                // The file header's section and rotation become the drill's, which is why Load
                // saves the drill's values first.
                oDrill.FieldX = oFieldData.FieldHeader.SectionLeft;
                oDrill.FieldY = oFieldData.FieldHeader.SectionTop;
                oDrill.FieldW = oFieldData.FieldHeader.SectionWidth;
                oDrill.FieldH = oFieldData.FieldHeader.SectionHeight;
                oDrill.Rotation = oFieldData.FieldHeader.Rotation;
                textBoxDescription.Text = oFieldData.FieldHeader.Comments;

            }
            else
            {
                return false;
            }

            return true;
        }

        private void pictureBox1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Before any file opens there is nothing to draw, and the white background shows.
            if (bFieldOpen)
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                // imgField stays null until UpdateFieldImage has run.
                if (imgField != null)
                {
                    // The image is rendered at pictureBoxPage.Size, and the client rectangle
                    // excludes the border, so it is drawn slightly reduced.
                    g.DrawImage(imgField, pictureBoxPage.ClientRectangle);
                }

            }

        }

        private void comboBoxRotation_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Guards index changes made before any field has been opened.
            if (oFieldInfo == null)
            {
                return;
            }

            // Only rotates when the combo and the field disagree. This keeps the programmatic
            // index changes in OpenField from rotating twice.
            if (comboBoxRotation.SelectedIndex != (int)oFieldInfo.Rotation)
            {
                oFieldInfo.Rotate();
                // The data is rotated after the info, so it receives the field size in the new
                // orientation.
                oFieldData.Rotate(oFieldInfo.FieldSize);
                if (oFieldInfo.Rotation == enFieldRotation.Horizontal)
                {
                    // Turning back to horizontal: (x, y, w, h) becomes (y, 1 - (x + w), h, w). For
                    // example, (0.4, 0.1, 0.4, 0.3) becomes (0.1, 0.2, 0.3, 0.4).
                    float f = 1 - (rectSelection.Left + rectSelection.Width);
                    rectSelection = new RectangleF(rectSelection.Top, f, rectSelection.Height, rectSelection.Width);
                }
                else
                {
                    // Turning to vertical: (x, y, w, h) becomes (1 - (y + h), x, h, w). For
                    // example, (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.1, 0.4, 0.3), which the other
                    // branch maps back.
                    float f = 1 - (rectSelection.Top + rectSelection.Height);
                    rectSelection = new RectangleF(f, rectSelection.Left, rectSelection.Height, rectSelection.Width);
                }

                // Each change of orientation writes the converted section straight into the drill.
                oDrill.FieldX = rectSelection.Left;
                oDrill.FieldY = rectSelection.Top;
                oDrill.FieldW = rectSelection.Width;
                oDrill.FieldH = rectSelection.Height;
                oDrill.Rotation = (enFieldRotation)comboBoxRotation.SelectedIndex;

                UpdateFieldImage();
                pictureBoxPage.Invalidate();
                pictureBoxPage.Update();
            }

        }

        private void buttonFieldSetup_Click(object sender, System.EventArgs e)
        {
            // Without an open field there is no data or info to hand to the area form.
            if (!bFieldOpen)
            {
                return;
            }

            PrintAreaForm oForm = new PrintAreaForm();
            // Copies are passed so that a cancelled area dialog leaves this form's field
            // untouched.
            oForm.Data = oFieldData.Copy();
            oForm.Info = oFieldInfo.Copy();
            // The area form gets the selection in the property for the current orientation, and it
            // is read back from the same one.
            if (oDrill.Rotation == enFieldRotation.Horizontal)
            {
                oForm.SelectionHorizontal = rectSelection;
            }
            else
            {
                oForm.SelectionVertical = rectSelection;
            }

            DialogResult dr = oForm.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                if (oDrill.Rotation == enFieldRotation.Horizontal)
                {
                    // On OK the edited section replaces rectSelection and is copied into the
                    // drill. On cancel both are left as they were.
                    rectSelection = oForm.SelectionHorizontal;
                }
                else
                {
                    rectSelection = oForm.SelectionVertical;
                }

                oDrill.FieldX = rectSelection.Left;
                oDrill.FieldY = rectSelection.Top;
                oDrill.FieldW = rectSelection.Width;
                oDrill.FieldH = rectSelection.Height;
            }

            // Re-rendered even after a cancel, which only redraws the same selection.
            UpdateFieldImage();
            pictureBoxPage.Invalidate();
            pictureBoxPage.Update();

        }

        /// <summary>
        /// Bitmap produced by UpdateFieldImage and drawn by the paint handler. Callers must
        /// invalidate the picture box afterwards to show a new one.
        /// </summary>
        private Image imgField;
        private void UpdateFieldImage()
        {
            // This local PrintDrill hides the form's oDrill field inside this method.
            PrintDrill oDrill = new PrintDrill();
            oDrill.ShowMargins = false;
            oDrill.ColouredField = true;
            oDrill.ColourLines = true;

            // Calculate page viewport
            Rectangle rectPage = new Rectangle(new Point(0, 0), pictureBoxPage.Size);

            // Set up print image with the field data
            oDrill.Data = oFieldData;
            oDrill.Field = oFieldInfo;

            // The display size is the selected part of the field in field units. For a 1000x600
            // field and selection (0.25, 0, 0.5, 1), it is 500x600 and FieldOffset is (-250, 0).
            oDrill.FieldDisplay = new Size((int)Math.Round(rectSelection.Width * oFieldInfo.FieldSize.Width),
                                                (int)Math.Round(rectSelection.Height * oFieldInfo.FieldSize.Height));
            oDrill.FieldOffset = new Point(-(int)Math.Round(rectSelection.Left * (float)oFieldInfo.FieldSize.Width), -(int)Math.Round(rectSelection.Top * (float)oFieldInfo.FieldSize.Height));

            // The page scale is in screen pixels per field unit for the selected part.
            oDrill.PageScale = 1.0f;
            // Fit the selection inside the box, trying the shorter box side first. For a 208x192
            // box: 192 / 600 = 0.32, and 500 * 0.32 = 160 fits within 208.
            if (rectPage.Width >= rectPage.Height)
            {
                oDrill.PageScale = (float)rectPage.Height / (float)oDrill.FieldDisplay.Height;
                if (oDrill.FieldDisplay.Width * oDrill.PageScale > rectPage.Width)
                {
                    oDrill.PageScale = (float)rectPage.Width / (float)oDrill.FieldDisplay.Width;
                }
            }
            else
            {
                oDrill.PageScale = (float)rectPage.Width / (float)oDrill.FieldDisplay.Width;
                if (oDrill.FieldDisplay.Height * oDrill.PageScale > rectPage.Height)
                {
                    oDrill.PageScale = (float)rectPage.Height / (float)oDrill.FieldDisplay.Height;
                }
            }

            // Centre the field on the page
            oDrill.FieldPos = new Point((int)Math.Round((rectPage.Width - oDrill.FieldDisplay.Width * oDrill.PageScale) / 2.0f),
                                                (int)Math.Round((rectPage.Height - oDrill.FieldDisplay.Height * oDrill.PageScale) / 2.0f));
            // In the 208x192 example, the scaled field is 160x192, so FieldPos is ((208 - 160) /
            // 2, 0) = (24, 0).
            oDrill.PageSize = rectPage.Size;

            // Called after FieldPos and PageSize are set, since all the layout values are passed
            // in together.
            oDrill.CalPercent(0, 1.0f, rectPage.Size, false, oDrill.FieldDisplay);

            // Rendering happens here and not in Paint, so repaints only copy the stored image.
            imgField = oDrill.Render();

        }

    }
}
