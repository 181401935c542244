/*
 * Shows a modal dialog where the user picks the part of a field to print, over a scaled preview in
 * a picture box. On load it scales the field and its data to 1 and turns them vertical. It then
 * fits and centres the field in the box and turns any stored fractional selection into a pixel
 * rectangle. The mouse handlers resize the selection by eight grab handles or drag it whole,
 * always inside the field area; Full Field and Auto Size replace it. OK turns the pixel selection
 * back into fractions of the field area. Callers read these through SelectionVertical, or through
 * SelectionHorizontal, which turns them a quarter turn. Info and Data must be set before the form
 * loads, because Load dereferences both.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
    public class PrintAreaForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonFullField;
        private System.Windows.Forms.Button buttonAuto;

        private FieldInfo oFieldInfo;
        private FieldData oFieldData;
        /// <summary>
        /// Picture box area in pixels with origin 0,0, set on Load; the rendered preview is
        /// stretched into it.
        /// </summary>
        private Rectangle rectPage;
        /// <summary>
        /// Current selection in picture-box pixels; the mouse handlers and Full Field keep it
        /// inside rectFieldArea.
        /// </summary>
        private Rectangle rectSelection;
        private PrintDrill oPrintDrill;
        /// <summary>
        /// On-screen rectangle of the scaled, centred field; every conversion between fractions and
        /// pixels is relative to it.
        /// </summary>
        private Rectangle rectFieldArea;
        /// <summary>
        /// Index of the grabbed handle cast to the enum; the cast relies on enum values 0 to 7
        /// following the order of the array from GetZoneGrabHandles.
        /// </summary>
        private enZoneGrabHandle iSelectedHandle;
        /// <summary>
        /// Selection as fractions of the field's width and height in vertical orientation; a zero
        /// width or height means no selection has been made.
        /// </summary>
        private RectangleF rectSelectedPercentage;

        /// <summary>
        /// Drag mode: bHandleSelected means resize, bMoveSelection means move; MouseDown sets one
        /// of them and MouseUp clears both.
        /// </summary>
        private bool bHandleSelected;
        private bool bMoveSelection;
        /// <summary>
        /// Offset from the selection's top-left corner to the press point, so a move keeps the
        /// grabbed spot under the cursor.
        /// </summary>
        private Point pointDelta;

        /// <summary>
        /// Einige freigegebene Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonFullField = new System.Windows.Forms.Button();
            this.buttonAuto = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(366, 395);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(222, 431);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "O&K";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(303, 431);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonFullField
            // 
            this.buttonFullField.Location = new System.Drawing.Point(141, 430);
            this.buttonFullField.Name = "buttonFullField";
            this.buttonFullField.Size = new System.Drawing.Size(75, 23);
            this.buttonFullField.TabIndex = 3;
            this.buttonFullField.Text = "&Full Field";
            this.buttonFullField.UseVisualStyleBackColor = true;
            this.buttonFullField.Click += new System.EventHandler(this.buttonFullField_Click);
            // 
            // buttonAuto
            // 
            this.buttonAuto.Location = new System.Drawing.Point(60, 430);
            this.buttonAuto.Name = "buttonAuto";
            this.buttonAuto.Size = new System.Drawing.Size(75, 23);
            this.buttonAuto.TabIndex = 4;
            this.buttonAuto.Text = "&Auto Size";
            this.buttonAuto.UseVisualStyleBackColor = true;
            this.buttonAuto.Click += new System.EventHandler(this.buttonAuto_Click);
            // 
            // PrintAreaForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(392, 466);
            this.Controls.Add(this.buttonAuto);
            this.Controls.Add(this.buttonFullField);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintAreaForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Field Print Area";
            this.Load += new System.EventHandler(this.PrintAreaForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion


        public FieldInfo Info
        {
            get { return oFieldInfo; }
            set { oFieldInfo = value; }
        }

        public FieldData Data
        {
            get { return oFieldData; }
            set { oFieldData = value; }
        }

        public RectangleF SelectionVertical
        {
            get { return rectSelectedPercentage; }
            set { rectSelectedPercentage = value; }
        }

        /// <summary>
        /// Gives the vertical fractions turned a quarter turn. Example: vertical (0.1, 0.2, 0.3,
        /// 0.4) reads as (0.2, 1-(0.1+0.3)=0.6, 0.4, 0.3). The setter inverts this, so (0.2, 0.6,
        /// 0.4, 0.3) stores (1-(0.6+0.3)=0.1, 0.2, 0.3, 0.4) again.
        /// </summary>
        public RectangleF SelectionHorizontal
        {
            get
            {
                float y = 1F - (rectSelectedPercentage.Left + rectSelectedPercentage.Width);
                return (new RectangleF(rectSelectedPercentage.Top, y, rectSelectedPercentage.Height, rectSelectedPercentage.Width));
            }
            set
            {
                float x = 1F - (value.Top + value.Height);
                rectSelectedPercentage = new RectangleF(x, value.Left, value.Height, value.Width);
            }
        }

        public PrintAreaForm()
        {
            InitializeComponent();
            bHandleSelected = false;
            // The zero rectangle makes Load start with the whole field selected unless a caller
            // sets a selection first.
            rectSelectedPercentage = new RectangleF(0F, 0F, 0F, 0F);
        }

        /// <summary>
        /// Scaling and rotating come first because PageScale, FieldPos and rectFieldArea are all
        /// derived from FieldSize in vertical orientation; data rotation is passed the field size.
        /// </summary>
        private void PrintAreaForm_Load(object sender, EventArgs e)
        {
            oFieldData.Scale(1F);
            oFieldInfo.ScaleField(1F);

            // Adjust Orientation
            if (oFieldInfo.Rotation != enFieldRotation.Vertical)
            {
                oFieldInfo.Rotate();
            }
            if (oFieldData.FieldHeader.Rotation != enFieldRotation.Vertical)
                oFieldData.Rotate(oFieldInfo.FieldSize);

            oPrintDrill = new PrintDrill();
            rectPage = new Rectangle(new Point(0, 0), pictureBox1.Size);
            oPrintDrill.ShowText = false;
            oPrintDrill.ColourBG = SystemColors.Control;
            oPrintDrill.FieldPos = new Point(0, 0);
            oPrintDrill.FieldOffset = new Point(0, 0);
            oPrintDrill.PageScale = 1F;

            // Scales by the page's shorter side, then falls back to the other side if the field
            // would overflow. With the 366x395 box the portrait branch runs: a 200x100 field gets
            // 366/200 = 1.83, and 100*1.83 = 183 fits the height.
            if (rectPage.Width >= rectPage.Height)
            {
                // Landscape
                oPrintDrill.PageScale = (float)rectPage.Height / (float)oFieldInfo.FieldSize.Height;
                // if scaling factor too much to fit field width
                if (oFieldInfo.FieldSize.Width * oPrintDrill.PageScale > rectPage.Width)
                {
                    oPrintDrill.PageScale = (float)rectPage.Width / (float)oFieldInfo.FieldSize.Width;
                }
            }
            else
            {
                // Portrait
                oPrintDrill.PageScale = (float)rectPage.Width / (float)oFieldInfo.FieldSize.Width;
                // if scaling factor too much to fit field height
                if (oFieldInfo.FieldSize.Height * oPrintDrill.PageScale > rectPage.Height)
                {
                    oPrintDrill.PageScale = (float)rectPage.Height / (float)oFieldInfo.FieldSize.Height;
                }
            }
            // Centres the field. For the 200x100 example: x = 183 - round(183) = 0, y = 197 -
            // round(91.5) = 105.
            oPrintDrill.FieldPos = new Point((rectPage.Width / 2) - (int)Math.Round((float)oFieldInfo.FieldSize.Width * oPrintDrill.PageScale / 2),
                                             (rectPage.Height / 2) - (int)Math.Round((float)oFieldInfo.FieldSize.Height * oPrintDrill.PageScale / 2));

            oPrintDrill.Data = oFieldData;
            oPrintDrill.Field = oFieldInfo;
            oPrintDrill.PageSize = rectPage.Size;

            oPrintDrill.FieldDisplay = new Size(oFieldInfo.FieldSize.Width, oFieldInfo.FieldSize.Height);
            Size fieldSize = new Size((int)Math.Round(oPrintDrill.FieldDisplay.Width * oPrintDrill.PageScale), (int)Math.Round(oPrintDrill.FieldDisplay.Height * oPrintDrill.PageScale));
            rectFieldArea = new Rectangle(oPrintDrill.FieldPos, fieldSize);

            oPrintDrill.CalPercent(0, 1F, rectPage.Size, false, oPrintDrill.FieldDisplay);
            // With no stored selection the whole field area is selected.
            if (rectSelectedPercentage.Width == 0 || rectSelectedPercentage.Height == 0)
            {
                rectSelection = new Rectangle(oPrintDrill.FieldPos, fieldSize);
            }
            else
            {
                float x = 0;
                float y = 0;
                float width = 0;
                float height = 0;

                // Fractions to pixels. For a field area at (0,105) sized 366x183, Left 0.25 gives
                // x = 91.5, which Math.Round turns into 92.
                x = rectFieldArea.Left + (rectSelectedPercentage.Left * rectFieldArea.Width);
                y = rectFieldArea.Top + (rectSelectedPercentage.Top * rectFieldArea.Height);
                width = rectSelectedPercentage.Width * rectFieldArea.Width;
                height = rectSelectedPercentage.Height * rectFieldArea.Height;

                rectSelection = new Rectangle((int)Math.Round(x), (int)Math.Round(y), (int)Math.Round(width), (int)Math.Round(height));
            }
        }

        /// <summary>
        /// Draws the preview, then dims the field area except the selection by excluding the
        /// selection from the clip before filling. Finally it draws the eight handles over it.
        /// </summary>
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.DrawImage(oPrintDrill.Render(), rectPage);
            g.SetClip(rectSelection, CombineMode.Exclude);
            g.FillRectangle(new SolidBrush(Color.FromArgb(100, Color.Black)), rectFieldArea);
            g.ResetClip();

            Rectangle[] rcGrab = GetZoneGrabHandles(rectSelection);
            foreach (Rectangle rcT in rcGrab)
            {
                ControlPaint.DrawGrabHandle(g, rcT, true, true);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Reverses the conversion done in Load. The result is a fraction of rectFieldArea, so it
        /// does not depend on the preview's pixel size. Example: selection left 92 in an area at 0
        /// with width 366 gives about 0.251.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            float x = 0;
            float y = 0;
            float width = 0;
            float height = 0;

            x = (float)(rectSelection.Left - rectFieldArea.Left) / (float)rectFieldArea.Width;
            y = (float)(rectSelection.Top - rectFieldArea.Top) / (float)rectFieldArea.Height;
            width = (float)rectSelection.Width / (float)rectFieldArea.Width;
            height = (float)rectSelection.Height / (float)rectFieldArea.Height;

            rectSelectedPercentage = new RectangleF(x, y, width, height);
            Close();
        }

        /// <summary>
        /// Returns the index 0 to 7 of the first handle whose square, widened by 5 pixels to the
        /// right and downward, holds the point, or -1 otherwise. As a side effect it sets the
        /// cursor, choosing SizeAll for -1 even outside the selection.
        /// </summary>
        private int IsMouseOverGrabHandle(Point e)
        {
            bool bIsHandle = false;
            int iHandle = 0;
            Rectangle[] rcGrab = GetZoneGrabHandles(rectSelection);
            while (!bIsHandle && iHandle < rcGrab.Length)
            {
                if (e.X >= rcGrab[iHandle].Left && e.X <= (rcGrab[iHandle].Right + 5) &&
                    e.Y >= rcGrab[iHandle].Top && e.Y <= (rcGrab[iHandle].Bottom + 5))
                {
                    bIsHandle = true;
                    SetZoneCursor((enZoneGrabHandle)iHandle);
                }
                else
                {
                    iHandle++;
                }
            }
            if (!bIsHandle)
            {
                iHandle = -1;
                SetZoneCursor(enZoneGrabHandle.All);
            }
            return (iHandle);
        }

        /// <summary>
        /// Returns eight 4x4 squares in this order: top-left, top, top-right, left, right,
        /// bottom-left, bottom, bottom-right. Edge handles move back by 2, half of iSize, to centre
        /// them on the edge midpoint.
        /// </summary>
        private Rectangle[] GetZoneGrabHandles(Rectangle zoneRect)
        {
            int iSize = 4;
            Rectangle[] zoneGrabHandles = new Rectangle[]{
           new Rectangle( zoneRect.Left, zoneRect.Top, iSize, iSize),
           new Rectangle(zoneRect.Left + zoneRect.Width/2 - 2, zoneRect.Top , iSize, iSize),
           new Rectangle( zoneRect.Right-iSize, zoneRect.Top , iSize, iSize),
           new Rectangle( zoneRect.Left, zoneRect.Top + zoneRect.Height/2 - 2 , iSize, iSize),
           new Rectangle( zoneRect.Right-iSize, zoneRect.Top + zoneRect.Height/2 - 2 , iSize, iSize),
           new Rectangle( zoneRect.Left,zoneRect.Bottom-iSize , iSize, iSize),
           new Rectangle(zoneRect.Left + zoneRect.Width/2 - 2 ,zoneRect.Bottom-iSize , iSize, iSize),
           new Rectangle(zoneRect.Right-iSize,zoneRect.Bottom-iSize , iSize, iSize)};

            return (zoneGrabHandles);
        }

        /// <summary>
        /// A press not on a handle starts a move, even if it falls outside the selection. Example:
        /// a press at (120,150) with the selection's corner at (100,130) stores a delta of (20,20).
        /// </summary>
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            iSelectedHandle = (enZoneGrabHandle)IsMouseOverGrabHandle(new Point(e.X, e.Y));
            if ((int)iSelectedHandle != -1)
            {
                bHandleSelected = true;
            }
            else
            {
                bMoveSelection = true;
                pointDelta = new Point(e.X - rectSelection.Left, e.Y - rectSelection.Top);
            }
        }

        /// <summary>
        /// Resizing moves only the edges tied to the handle and stops them at the opposite edge, so
        /// width and height never go below 0. It then clamps every edge to rectFieldArea.
        /// </summary>
        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            if (bHandleSelected)
            {
                int x1 = 0;
                int y1 = 0;
                int x2 = 0;
                int y2 = 0;

                x1 = rectSelection.Left;
                y1 = rectSelection.Top;
                x2 = rectSelection.Right;
                y2 = rectSelection.Bottom;

                switch (iSelectedHandle)
                {
                    case enZoneGrabHandle.TopLeft:
                        x1 = e.X;
                        y1 = e.Y;
                        if (x1 > x2) x1 = x2;
                        if (y1 > y2) y1 = y2;
                        break;

                    case enZoneGrabHandle.Top:
                        y1 = e.Y;
                        if (y1 > y2) y1 = y2;
                        break;

                    case enZoneGrabHandle.TopRight:
                        x2 = e.X;
                        y1 = e.Y;
                        if (x1 > x2) x2 = x1;
                        if (y1 > y2) y1 = y2;
                        break;

                    case enZoneGrabHandle.Left:
                        x1 = e.X;
                        if (x1 > x2) x1 = x2;
                        break;

                    case enZoneGrabHandle.Right:
                        x2 = e.X;
                        if (x1 > x2) x2 = x1;
                        break;

                    case enZoneGrabHandle.BottomLeft:
                        x1 = e.X;
                        y2 = e.Y;
                        if (x1 > x2) x1 = x2;
                        if (y1 > y2) y2 = y1;
                        break;

                    case enZoneGrabHandle.Bottom:
                        y2 = e.Y;
                        if (y1 > y2) y2 = y1;
                        break;

                    case enZoneGrabHandle.BottomRight:
                        x2 = e.X;
                        y2 = e.Y;
                        if (x1 > x2) x2 = x1;
                        if (y1 > y2) y2 = y1;

                        break;
                }
                // do not move outside border
                if (x1 < rectFieldArea.Left) x1 = rectFieldArea.Left;
                if (y1 < rectFieldArea.Top) y1 = rectFieldArea.Top;
                if (x2 > rectFieldArea.Right) x2 = rectFieldArea.Right;
                if (y2 > rectFieldArea.Bottom) y2 = rectFieldArea.Bottom;

                // Rebuilt from corners, so any size change from clamping is taken in.
                rectSelection = new Rectangle(x1, y1, x2 - x1, y2 - y1);
            }
            else if (bMoveSelection)
            {
                int x1 = 0;
                int y1 = 0;
                int width = 0;
                int height = 0;

                // With the delta of (20,20), dragging to (200,200) places the corner at (180,180)
                // before clamping. Moving keeps the size, and only the position is clamped to the
                // field area.
                x1 = e.X - pointDelta.X;
                y1 = e.Y - pointDelta.Y;
                width = rectSelection.Width;
                height = rectSelection.Height;

                // do not move outside border
                if (x1 < rectFieldArea.Left) x1 = rectFieldArea.Left;
                if (y1 < rectFieldArea.Top) y1 = rectFieldArea.Top;
                if (x1 + width > rectFieldArea.Right) x1 = rectFieldArea.Right - width;
                if (y1 + height > rectFieldArea.Bottom) y1 = rectFieldArea.Bottom - height;

                rectSelection = new Rectangle(x1, y1, width, height);
            }
            else
            {
                // No drag is active, so this only updates the cursor for hover feedback.
                IsMouseOverGrabHandle(new Point(e.X, e.Y));
            }


            // Update paints the invalidated area at once rather than waiting for the message
            // queue, so the overlay follows the mouse. This runs on every move, hover included.
            pictureBox1.Invalidate();
            pictureBox1.Update();
        }

        /// <summary>
        /// Ends any drag; the selection stays where the last MouseMove left it.
        /// </summary>
        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            bHandleSelected = false;
            bMoveSelection = false;
        }

        private void buttonFullField_Click(object sender, EventArgs e)
        {
            // Selects the whole field area; rectSelectedPercentage changes only when OK is
            // pressed.
            rectSelection = new Rectangle(rectFieldArea.Location, rectFieldArea.Size);
            pictureBox1.Invalidate();
            pictureBox1.Update();
        }

        /// <summary>
        /// Maps a handle to a resize cursor with the matching direction: All gives SizeAll and None
        /// gives Default. Any other value leaves the cursor as it was.
        /// </summary>
        public void SetZoneCursor(enZoneGrabHandle iHandle)
        {
            enZoneGrabHandle handle = iHandle;
            switch (handle)
            {
                case enZoneGrabHandle.All:
                    pictureBox1.Cursor = Cursors.SizeAll;
                    break;
                case enZoneGrabHandle.None:
                    pictureBox1.Cursor = Cursors.Default;
                    break;
                case enZoneGrabHandle.TopLeft:
                case enZoneGrabHandle.BottomRight:
                    pictureBox1.Cursor = Cursors.SizeNWSE;
                    break;
                case enZoneGrabHandle.Top:
                case enZoneGrabHandle.Bottom:
                    pictureBox1.Cursor = Cursors.SizeNS;
                    break;
                case enZoneGrabHandle.BottomLeft:
                case enZoneGrabHandle.TopRight:
                    pictureBox1.Cursor = Cursors.SizeNESW;
                    break;
                case enZoneGrabHandle.Left:
                case enZoneGrabHandle.Right:
                    pictureBox1.Cursor = Cursors.SizeWE;
                    break;

            }
        }

        /// <summary>
        /// Selects the used part of the field plus a margin. It takes the used rectangle in field
        /// units, grows each side by 20 times the field's Scale, and turns that into fractions of
        /// FieldSize and then into pixels. Example: with Scale 1, (50,60,100,80) becomes
        /// (30,40,140,120).
        /// </summary>
        private void buttonAuto_Click(object sender, EventArgs e)
        {
            float x = 0;
            float y = 0;
            float width = 0;
            float height = 0;

            // get used field
            RectangleF rectFinal = Data.Points.GetUsedFieldRect();

            // extend selection
            rectFinal.Inflate(20F * oFieldInfo.Scale, 20F * oFieldInfo.Scale);
            float leftrect = rectFinal.Left;
            float toprect = rectFinal.Top;
            float widthrect = rectFinal.Width;
            float heightrect = rectFinal.Height;
            float pagesizewidth = oFieldInfo.FieldSize.Width;
            float pagesizeheight = oFieldInfo.FieldSize.Height;
            rectSelectedPercentage = new RectangleF(leftrect / pagesizewidth, toprect / pagesizeheight, widthrect / pagesizewidth, heightrect / pagesizeheight);

            // calculate real selection
            x = rectFieldArea.Left + (rectSelectedPercentage.Left * rectFieldArea.Width);
            y = rectFieldArea.Top + (rectSelectedPercentage.Top * rectFieldArea.Height);
            width = rectSelectedPercentage.Width * rectFieldArea.Width;
            height = rectSelectedPercentage.Height * rectFieldArea.Height;

            rectSelection = new Rectangle((int)Math.Round(x), (int)Math.Round(y), (int)Math.Round(width), (int)Math.Round(height));
            pictureBox1.Invalidate();
            pictureBox1.Update();
        }
    }
}
