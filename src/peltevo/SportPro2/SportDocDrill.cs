using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections;

namespace peltevo.SportPro2 {
    /// <summary>
    /// Contains the information about a Drill Document
    /// </summary>
    public class SportDocDrill : SportDoc {
        /// <summary>The control form for the view associated with the Drill Document</summary>
        private FieldView oFieldView;
        /// <summary>The Field Data (Players, Equipment and Lines) associated with the Drill Document</summary>
        private FieldData oFieldData;
        /// <summary>The Field Info (Field) associated with the Drill Document</summary>
        private FieldInfo oFieldInfo;

        /// <summary>The object used to print the pages of the document</summary>
        private System.Drawing.Printing.PrintDocument oPrintDoc;
        /// <summary>The metafiles of pages of the document to print</summary>
        private ArrayList alPrintImages;
        /// <summary>The index of the current page to print</summary>
        private int iPrintImageIndex;

        /// <summary>List of the Video Player associated with the Document</summary>
        private ArrayList alVideoDocs;

        /// <summary>Timer control to open the tabs</summary>
        private Timer oTimer;
         
        /// <summary>The Main Window of the application which holds the document</summary>
        public MainWindow MainWindow {
            get { return (MainWindow)this.oMainWindow; }
            set { this.oMainWindow = value; }
        }
        /// <summary>The Field Data (Players, Equipment and Lines) associated with the Drill Document</summary>
        public FieldData Data { get { return this.oFieldData; } }
        /// <summary>The Field Info (Field) associated with the Drill Document</summary>
        public FieldInfo Info { get { return this.oFieldInfo; } set { this.oFieldInfo = value; } }
        /// <summary>List of the Video Player associated with the Document</summary>
        public ArrayList VideoDocs { get { return this.alVideoDocs; } }

        /// <summary>
        /// The current active layer in the document
        /// </summary>
        public int CurrentLayer { get { return this.oFieldView.CurrentLayer; } }

        /// <summary>
        /// Constructor to create an instance of the SportDocDrill class
        /// </summary>
        public SportDocDrill()
            : base() {
            // Setup Print Variables
            // =====================
            this.oPrintDoc = new System.Drawing.Printing.PrintDocument();
            // Every page printed through oPrintDoc is drawn by Document_PrintPage from
            // alPrintImages, so that list must be filled before oPrintDoc.Print is called.
            this.oPrintDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.Document_PrintPage);

            this.alVideoDocs = new ArrayList();

            this.oTimer = new Timer();
            // Each tick stops the timer, so every Start in New or Open activates the field view
            // once, about 100 ms later.
            this.oTimer.Tick += new EventHandler(this.oTimer_Tick);

            // Null outside a print run.
            this.alPrintImages = null;
            this.iPrintImageIndex = 0;
        }

        /// <summary>
        /// Function to create a new drill document
        /// </summary>
        /// <param name="wnd">The parent window</param>
        public override bool New(object wnd) {
            bool bReturn = true;

            // Call Document Function
            // ======================
            this.FilePath = "Untitled";
            bReturn = base.New(wnd);

            // Setup Field Data
            // ================
            oFieldData = new FieldData();
            // A new document always starts with exactly one visible layer, id 0.
            FieldData.LayerItem oLayer = new FieldData.LayerItem();
            oLayer.LayerId = 0;
            oLayer.Name = "Base Layer";
            oLayer.IsVisible = true;
            oFieldData.Layers.Add(oLayer,false);

            // Document should be set to dirty.
            // ================================
            this.IsDirty = true;

            // Setup Field View
            // ================
            this.oFieldView = new FieldView(oFieldInfo, this.MainWindow.SportCtrl);
            // New never assigns oFieldInfo, so Info has to be set before New runs.
            this.oFieldView.Document = this;
            this.oFieldView.Manager = this.MainWindow.DockingPanel;
            this.oFieldView.OpenDocked(TD.SandDock.ContainerDockLocation.Document);

            this.oTimer.Interval = 100;
            this.oTimer.Start();
            return bReturn;
        }

        /// <summary>
        /// Function to open a drill document from the given file
        /// </summary>
        /// <param name="wnd">The parent window</param>
        /// <param name="sFilename">File path of the drill document to open</param>
        public override bool Open(object wnd, string sFilename) {
            bool bReturn = true;

            // Call Base Open Function
            // =======================
            base.Open(wnd, sFilename);

            // Try to Load the drill document
            // ==============================
            this.oFieldData = new FieldData();
            // ImageScale is optional and defaults to 1. float.Parse uses the current culture and
            // throws on text it cannot read.
            float scale = 1;
            if (this.MainWindow.AppSettings.GetValue("ImageScale") != null) {
                scale = float.Parse(this.MainWindow.AppSettings.GetValue("ImageScale"));
            }
            if (this.Data.Open(sFilename, this.MainWindow.SportCtrl, scale)) {
                // The document works on a Copy() of the sport's field entry found by the header's
                // FieldId, not on the shared entry. The return value of base.Open is not checked.
                this.oFieldInfo = ((FieldInfo)this.MainWindow.SportCtrl.Info.Fields[this.Data.FieldHeader.FieldId]).Copy();

                this.oFieldView = new FieldView(this.oFieldInfo, this.MainWindow.SportCtrl);
                this.oFieldView.Document = this;
                this.oFieldView.Manager = this.MainWindow.DockingPanel;
                this.oFieldView.DocOpen();
                this.oFieldView.OpenDocked(TD.SandDock.ContainerDockLocation.Document);

                this.oTimer.Interval = 100;
                this.oTimer.Start();
            } else {
                // Only a failure that is not a version mismatch returns false. The version case
                // shows a message and still returns true, without creating a view.
                if (this.Data.RequiresNewerVersion) {
                    MessageBox.Show("This document requires a newer version of " + this.MainWindow.GetAppName(enAppNameType.Full));
                } else {
                    bReturn = false;
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Function to save the current document
        /// </summary>
        /// <param name="iType">The type of save being performed</param>
        public override bool Save(SportDoc.enSaveType iType) {
            // Starts false, so a cancelled Save As dialog or any other save type returns false and
            // leaves IsNew unchanged.
            bool bReturn = false;

            // Handle Each Type of Save
            // ========================
            switch (iType) {
                case SportDoc.enSaveType.Save:          // Save Event (Ctrl + S)
                    // Save the data in the current document
                    // =====================================
                    bReturn = this.Data.Save(this.FilePath);
                    if (bReturn) this.IsDirty = false;
                    break;
                case SportDoc.enSaveType.SaveAs:        // Save As Event (Ctrl + Alt + S)
                    SaveFileDialog oSaveDialog = new SaveFileDialog();
                    oSaveDialog.Filter = this.MainWindow.SportCtrl.Info.Name + " Field (*." + this.MainWindow.SportCtrl.Info.FieldExtension + ")|*." + this.MainWindow.SportCtrl.Info.FieldExtension;
                    oSaveDialog.DefaultExt = this.MainWindow.SportCtrl.Info.FieldExtension;
                    // FileName may carry a "*" marker, which is stripped wherever the name becomes
                    // a title or a file name.
                    oSaveDialog.FileName = this.FileName.Replace("*","") + "." + this.MainWindow.SportCtrl.Info.FieldExtension;

                    DialogResult oResult = oSaveDialog.ShowDialog();
                    if (oResult == DialogResult.OK) {
                        // Save the data into the new file
                        // ===============================
                        bReturn = this.Data.Save(oSaveDialog.FileName);
                        if (bReturn) {
                            this.FilePath = oSaveDialog.FileName;
                            this.IsDirty = false;
                        }
                    }
                    break;
            }

            // Check if the save is successful
            // ===============================
            if (bReturn) {
                // IsNew is cleared only when Data.Save reported success.
                this.IsNew = false;
            }

            // Return the results of the save
            // ==============================
            return bReturn;
        }

        /// <summary>
        /// Close the current document
        /// </summary>
        /// <returns>A boolean identifying true if the document is to be closed; False if the document should not be closed</returns>
        public override bool Close() {
            // Never vetoes closing.
            bool bReturn = true;

            
            return bReturn;
        }

        /// <summary>
        /// Function to handle the tick of the timer object
        /// </summary>
        private void oTimer_Tick(object sender, EventArgs e) {
            // Runs only after OpenDocked has returned in New or Open, because the timer is started
            // after it.
            this.oFieldView.Activate();
            if (sender is Timer) {
                ((Timer)sender).Stop();
            }
        }

        /// <summary>
        /// Function to print the current document
        /// </summary>
        public override bool Print() {
            // Display a Print Dialog box to obtain the printing options
            // =========================================================
            PrintDialog oPrintDialog = new PrintDialog();
            oPrintDialog.Document = this.oPrintDoc;
            // Page ranges and selection are turned off because every stream in the page list is
            // always printed, starting from the first.
            oPrintDialog.AllowSelection = false;
            oPrintDialog.AllowSomePages = false;

            if (oPrintDialog.ShowDialog(this.MainWindow) == DialogResult.OK) {
                PrintPreviewForm oForm = new PrintPreviewForm();
                oForm.FieldTitle = this.FileName.Replace("*","");
                oForm.AppSettings = ((MainWindow)this.oMainWindow).AppSettings;
                oForm.Document = this.oPrintDoc;
                oForm.Data = this.Data.Copy();
                oForm.Info = this.Info.Copy();
                oForm.SelectColour = this.MainWindow.SportCtrl.Info.SelectColourObj;
                oForm.FontFace = this.MainWindow.AppSettings.GetValue("FontFace", "Arial");
                oForm.FontSize = int.Parse(this.MainWindow.AppSettings.GetValue("FontSize", "8"));

                // The preview form is not shown here; it only renders the pages as streams. The
                // index is reset before printing because Document_PrintPage advances it page by
                // page.
                this.alPrintImages = oForm.Print();
                this.iPrintImageIndex = 0;
                this.oPrintDoc.Print();
                // The page list is held only for the duration of one print run.
                this.alPrintImages = null;
            }
            // Returns true whether or not the print dialog was confirmed.
            return true;
        }

        /// <summary>
        /// Function to display a preview of the document to print
        /// </summary>
        public override bool PrintPreview() {
            // Display the Print Preview Form
            // ==============================
            PrintPreviewForm oForm = new PrintPreviewForm();
            oForm.FieldTitle = this.FileName.Replace("*", "");
            oForm.AppSettings = this.MainWindow.AppSettings;
            oForm.Document = this.oPrintDoc;
            oForm.Data = this.Data.Copy();
            oForm.Info = this.Info.Copy();
            oForm.SelectColour = this.MainWindow.SportCtrl.Info.SelectColourObj;
            oForm.FontFace = this.MainWindow.AppSettings.GetValue("FontFace", "Arial");
            oForm.FontSize = int.Parse(this.MainWindow.AppSettings.GetValue("FontSize", "8"));
            oForm.ShowDialog();
            return true;
        }

        /// <summary>
        /// Function to set up the page for printing
        /// </summary>
        public override bool PageSetup() {
            // Display the form to setup the page
            // ==================================
            PrintWithPreview oForm = new PrintWithPreview();
            oForm.AppSettings = ((MainWindow)this.oMainWindow).AppSettings;
            oForm.Document = this.oPrintDoc;
            oForm.Data = this.Data.Copy();
            oForm.Info = this.Info.Copy();
            // Only the position, scale, rotation, colour and section fields are taken back from
            // the form's copy; any other change made in the form is dropped.
            if (oForm.ShowDialog(this.MainWindow) == DialogResult.OK) {
                // Update the document if the Print With Preview Form return OK
                // =============================================================
                this.Data.FieldHeader.HorizPos = oForm.Data.FieldHeader.HorizPos;
                this.Data.FieldHeader.VertPos = oForm.Data.FieldHeader.VertPos;
                this.Data.FieldHeader.PrintScale = oForm.Data.FieldHeader.PrintScale;
                this.Data.FieldHeader.PrintRotation = oForm.Data.FieldHeader.PrintRotation;
                this.Data.FieldHeader.ColouredField = oForm.Data.FieldHeader.ColouredField;
                this.Data.FieldHeader.ColourLines = oForm.Data.FieldHeader.ColourLines;
                this.Data.FieldHeader.SectionLeft = oForm.Data.FieldHeader.SectionLeft;
                this.Data.FieldHeader.SectionTop = oForm.Data.FieldHeader.SectionTop;
                this.Data.FieldHeader.SectionWidth = oForm.Data.FieldHeader.SectionWidth;
                this.Data.FieldHeader.SectionHeight = oForm.Data.FieldHeader.SectionHeight;

                // The document is modified
                // ========================
                this.IsDirty = true;
            }

            return true;
        }

        /// <summary>
        /// Function to draw the given page to print
        /// </summary>
        public override void Document_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e) {
            // Get the Page Data as a picture and Print it
            // ===========================================
            Image oMetafile = Image.FromStream((Stream)this.alPrintImages[this.iPrintImageIndex]);
            e.Graphics.DrawImage(oMetafile, e.PageBounds);
            // Needs at least one stream in alPrintImages. HasMorePages stays true until every
            // stream has been drawn, one per page, each stretched to the full page bounds.
            this.iPrintImageIndex++;
            e.HasMorePages = (this.iPrintImageIndex < this.alPrintImages.Count);
        }

        /// <summary>
        /// Function to undo the last action
        /// </summary>
        public override bool Undo() {
            // Undo and Redo are not handled at document level and always report false.
            return false;
        }

        /// <summary>
        /// Function to redo the last action
        /// </summary>
        public override bool Redo() {
            return false;
        }

        /// <summary>
        /// Function to activate the document
        /// </summary>
        public override void ActivateDocument() {
            base.ActivateDocument();
            
            this.MainWindow.LoadLayout(enLayoutType.Field);

            // Setup the Toolbox
            // =================
            if (this.MainWindow.ToolBox.Parent != null) {
                if (this.MainWindow.ToolBox.DockSituation == TD.SandDock.DockSituation.Floating) {
                    this.MainWindow.ToolBox.Open();
                }
            } else {
                if (!this.MainWindow.ToolBox.Collapsed) {
                    this.MainWindow.ToolBox.Tag = true;
                    this.MainWindow.ToolBox.OpenDocked(TD.SandDock.ContainerDockLocation.Left);
                }
            }

            // Setup the Comments Control
            // ==========================
            if (this.MainWindow.Comments.Parent != null) {
                if (this.MainWindow.Comments.DockSituation == TD.SandDock.DockSituation.Floating) {
                    this.MainWindow.Comments.Open();
                }
            } else {
                if (!this.MainWindow.Comments.Collapsed) {
                    this.MainWindow.Comments.Tag = true;
                    this.MainWindow.Comments.OpenDocked(TD.SandDock.ContainerDockLocation.Right);
                }
            }

            // Setup the Layers Control
            // ========================
            if (this.MainWindow.LayerOpen) {
                if (this.MainWindow.LayersInfo.Parent != null) {
                    if (!this.MainWindow.LayersInfo.IsOpen) {
                        this.MainWindow.LayersInfo.Open();
                    }
                } else {
                    if (!this.MainWindow.LayersInfo.Collapsed) {
                        this.MainWindow.LayersInfo.Tag = true;
                        this.MainWindow.LayersInfo.OpenDocked(TD.SandDock.ContainerDockLocation.Bottom);
                    }
                }
            }

            // Setup the Video Control
            // =======================
            if (this.MainWindow.VideoOpen) {
                if(this.MainWindow.VideoLibrary.Parent != null) {
                    if(!this.MainWindow.VideoLibrary.IsOpen) {
                        this.MainWindow.VideoLibrary.Open();
                    }
                } else {
                    if (!this.MainWindow.VideoLibrary.Collapsed) {
                        this.MainWindow.VideoLibrary.Tag = true;
                        this.MainWindow.VideoLibrary.OpenDocked(TD.SandDock.ContainerDockLocation.Bottom);
                    }
                }
            }

            // Setup Comments Field
            // ====================
            this.MainWindow.Comments.Document = this;
            this.MainWindow.Comments.DocumentChanged();

            // Setup the Layers Info
            // =====================
            this.MainWindow.LayersInfo.Document = this;
            this.MainWindow.LayersInfo.ShowLayers();

            // Setup the Video Library
            // =======================
            this.MainWindow.VideoLibrary.Document = this;
            this.MainWindow.VideoLibrary.ShowVideos();

            this.oFieldView.ViewActive();
        }

        /// <summary>
        /// Function to setup the document to deactivate
        /// </summary>
        public override void DeactivateDocument(bool bClose) {
            base.DeactivateDocument(bClose);

            // Setup the Data for Deactivation
            // ===============================
            if (bClose) {
                // The layout is saved before the panels are closed, so it still records them as
                // they were. The layout is saved only when the document is closing.
                this.MainWindow.SaveLayout(enLayoutType.Field);

                // Setup the Toolbox
                this.MainWindow.ToolBox.Close();

                // Setup the Comments Control
                this.MainWindow.Comments.Close();

                // Setup the Layers Control
                this.MainWindow.LayersInfo.Close();

                // Setup the Videos Control
                this.MainWindow.VideoLibrary.Close();
            }

            // Deactivate the View
            // ===================
            this.oFieldView.ViewDeactivate();
        }

        /// <summary>
        /// Function be be called when the document is forced to update the view
        /// </summary>
        public override void UpdateView() {
            base.UpdateView();

            this.oFieldView.UpdateFieldRender();
        }

        /// <summary>
        /// Function to notify a layer has been changed in the document
        /// </summary>
        /// <param name="iLayerId">Id of the layer that has changed</param>
        public void LayerChanged(int iLayerId) {
            this.oFieldView.LayerChanged(iLayerId);
        }

        /// <summary>
        /// Function to set the access of the menu when the video player is active
        /// </summary>
        /// <param name="bActive">Boolean identifying whether the menu's are to be set to active</param>
        public override void SetTabbedViewMenu(bool bActive) {
            this.oFieldView.SetMenuWhenPlaying(bActive);
        }

        /// <summary>
        /// Function to check whether the document returns true to printing being enabled
        /// </summary>
        /// <returns>Evaluation to whether or not printing is enabled</returns>
        public override bool CanPrint() {
            // Printing and print preview both need at least one installed printer.
            return System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count > 0;
        }

        /// <summary>
        /// Function to check whether the document returns true to print previewing being enabled
        /// </summary>
        /// <returns>Evaluation to whether or not print previwing is enabled</returns>
        public override bool CanPrintPreview() {
            return System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count > 0;
        }

        /// <summary>
        /// Function to check whether the document returns true to saving being enabled
        /// </summary>
        /// <returns>Evaluation to whether or not saving is enabled</returns>
        public override bool CanSave() {
            return true;
        }

        /// <summary>
        /// Word export writes the title, then a PNG of the field section, then the header comments.
        /// </summary>
        public void Export2Word(String sPath) {
            Norvera.Word.WordDocumentFormat format = Norvera.Word.WordDocumentFormat.A4;
            Norvera.Word.WordDocument doc = new Norvera.Word.WordDocument(format);

            Font oTitleFont = new Font("Arial", 16, FontStyle.Bold);
            Font oHeaderOneFont = new Font("Arial", 14, FontStyle.Bold);
            Font oHeaderTwoFont = new Font("Arial", 12, FontStyle.Bold);
            Font oBodyFont = new Font("Arial", 12, FontStyle.Regular);
            
            doc.SetTextAlign(Norvera.Word.WordTextAlign.Left);
            doc.SetFont(oTitleFont);
            doc.WriteLine(this.FileName.Replace("*",""));
            doc.WriteLine();

            if(!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\PelteVo Software\\spro.tmp")) {
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\PelteVo Software\\spro.tmp");
            }

            // The tick count keeps repeated exports of the same drill from writing to the same
            // temporary PNG.
            String sTempPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\PelteVo Software\\spro.tmp\\" + this.FileName.Replace("*", "") + "-" + DateTime.Now.Ticks + ".png";
            this.SaveFieldToImage(sTempPath, System.Drawing.Imaging.ImageFormat.Png);
            doc.SetTextAlign(Norvera.Word.WordTextAlign.Center);
            doc.PutImage(sTempPath, 72);
            doc.WriteLine();
            doc.WriteLine();

            doc.SetTextAlign(Norvera.Word.WordTextAlign.Left);
            doc.SetFont(oBodyFont);
            doc.Write(this.Data.FieldHeader.Comments);
            doc.WriteLine();

            doc.SaveToFile(sPath);
        }

        public void Export2HTML(String sPath) {
            String sHTML = "";
            String sNewLine = "\r\n";

            sHTML += "<html>" + sNewLine;
            sHTML += "<head>" + sNewLine;
            sHTML += "<title>" + sNewLine;
            sHTML += this.FileName.Replace("*","") + sNewLine;
            sHTML += "</title>" + sNewLine;
            sHTML += "</head>" + sNewLine;
            sHTML += "<body>" + sNewLine;
            sHTML += "<h1>" + this.FileName.Replace("*","") + "</h1>" + sNewLine;

            FileInfo oFile = new FileInfo(sPath);
            if (!Directory.Exists(oFile.DirectoryName + "\\images")) {
                Directory.CreateDirectory(oFile.DirectoryName + "\\images");
            }
            this.SaveFieldToImage(oFile.DirectoryName + "\\images\\" + this.FileName.Replace("*","") + ".png", System.Drawing.Imaging.ImageFormat.Png);
            sHTML += "<p align='center'>" + sNewLine;
            sHTML += "<a href='images/" + this.FileName.Replace("*","") + ".png'>";
            // The page shows the image at 250 pixels wide and links to the full-size file.
            sHTML += "<img src='images/" + this.FileName.Replace("*","") + ".png' width='250' border='0'/>";
            sHTML += "</a>" + sNewLine;
            sHTML += "</p>" + sNewLine;

            // Only "\r\n" pairs become <br/>; a lone "\n" passes through unchanged. The text is
            // HTML-encoded, so markup in it shows as text.
            sHTML += System.Net.WebUtility.HtmlEncode(this.Data.FieldHeader.Comments).Replace(sNewLine,"<br/>");

            sHTML += "</body>" + sNewLine;
            sHTML += "</html>" + sNewLine;

            // StreamWriter(string) replaces any existing file and writes UTF-8.
            StreamWriter oWriter = new StreamWriter(sPath);
            oWriter.Write(sHTML);
            oWriter.Close();
        }

        /// <summary>
        /// Sets up the same preview form as Print, but hands the output path to Export instead of
        /// printing.
        /// </summary>
        public void Export2PDF(String sPath) {
            PrintPreviewForm oForm = new PrintPreviewForm();
            oForm.FieldTitle = this.FileName.Replace("*", "");
            oForm.AppSettings = ((MainWindow)this.oMainWindow).AppSettings;
            oForm.Document = this.oPrintDoc;
            oForm.Data = this.Data.Copy();
            oForm.Info = this.Info.Copy();
            oForm.SelectColour = this.MainWindow.SportCtrl.Info.SelectColourObj;
            oForm.FontFace = this.MainWindow.AppSettings.GetValue("FontFace", "Arial");
            oForm.FontSize = int.Parse(this.MainWindow.AppSettings.GetValue("FontSize", "8"));
            oForm.Export(sPath);
        }

        /// <summary>
        /// Renders only the section of the field stored in the header, at scale 1, whatever the
        /// on-screen zoom. SectionLeft/Top/Width/Height are fractions of the field size. For
        /// example, on a field 800 wide, SectionWidth 0.5 gives an image 400 wide, and SectionLeft
        /// 0.25 shifts the drawing by -200.
        /// </summary>
        public void SaveFieldToImage(String sPath, ImageFormat imgFormat) {
            PrintDrill oPrint = new PrintDrill();
            RectangleF oSegmentField = new RectangleF(this.Data.FieldHeader.SectionLeft, this.Data.FieldHeader.SectionTop, this.Data.FieldHeader.SectionWidth, this.Data.FieldHeader.SectionHeight);

            // These three settings have no default here. Boolean.Parse throws on a missing value
            // or on text other than True/False.
            oPrint.ShowLabels = Boolean.Parse(this.MainWindow.AppSettings.GetValue("ShowLabelPlayers"));
            oPrint.ShowLineLabels = Boolean.Parse(this.MainWindow.AppSettings.GetValue("ShowLabelLines"));
            oPrint.ShowMakerLabels = Boolean.Parse(this.MainWindow.AppSettings.GetValue("ShowLabelMakers"));
            oPrint.ColouredField = this.Data.FieldHeader.ColouredField;
            oPrint.ColourLines = this.Data.FieldHeader.ColourLines;
            oPrint.SelectColour = this.MainWindow.SportCtrl.Info.SelectColourObj;
            oPrint.ShowLines = true;
            oPrint.FontFace = this.MainWindow.AppSettings.GetValue("FontFace", "Arial");
            oPrint.FontSize = int.Parse(this.MainWindow.AppSettings.GetValue("FontSize", "8"));
            oPrint.LineWidth = float.Parse(this.MainWindow.AppSettings.GetValue("LineWidth", "1"));
            oPrint.ShowMargins = false;
            oPrint.ShowText = false;
            
            // Scaling and rotation below act on the Copy() results held by oPrint, not on the
            // document's own oFieldData and oFieldInfo.
            oPrint.Data = this.oFieldData.Copy();
            oPrint.Field = this.oFieldInfo.Copy();
            oPrint.Data.Scale(1);
            oPrint.Field.ScaleField(1);

            // Rotate the field to match the desired rotation
            // ==============================================
            if (oPrint.Field.Rotation != this.Data.FieldHeader.PrintRotation) {
                oPrint.Field.Rotate();
            }

            // The field is rotated first, so Data.Rotate receives the field size after rotation.
            // Each Rotate runs at most once, and only when its own rotation differs from
            // PrintRotation.
            if (oPrint.Data.FieldHeader.Rotation != this.Data.FieldHeader.PrintRotation) {
                oPrint.Data.Rotate(oPrint.Field.FieldSize);
            }

            // Worked example: FieldSize 800x600 with section (0.25, 0, 0.5, 1) gives FieldDisplay
            // 400x600 and FieldOffset (-200, 0).
            oPrint.FieldDisplay = new Size(
                (int)Math.Round(oSegmentField.Width * oPrint.Field.FieldSize.Width),
                (int)Math.Round(oSegmentField.Height * oPrint.Field.FieldSize.Height));
            oPrint.FieldOffset = new Point(
                -(int)Math.Round(oSegmentField.Left * oPrint.Field.FieldSize.Width),
                -(int)Math.Round(oSegmentField.Top * oPrint.Field.FieldSize.Height));
            oPrint.PageScale = 1;
            oPrint.FieldPos = new Point(0, 0);
            // The page is exactly the displayed section, placed at the origin, so the saved image
            // holds nothing but that section.
            oPrint.PageSize = oPrint.FieldDisplay;

            Image oMeta = oPrint.Render();
            using (FileStream oFile = File.Create(sPath)) {
                oMeta.Save(oFile, imgFormat);
            }
        }

        /// <summary>
        /// Returns true only when no open video view shows an item with the same VideoId. The
        /// search stops at the first match. Every entry must be a VideoView whose Document is a
        /// SportDocVideo.
        /// </summary>
        public Boolean IsVideoOpen(FieldData.VideoItem oItem) {
            int i = 0;
            Boolean bFound = false;

            while (!bFound && i < this.alVideoDocs.Count) {
                VideoView oView = (VideoView)this.alVideoDocs[i];
                if (((SportDocVideo)oView.Document).VideoItem.VideoId == oItem.VideoId) {
                    bFound = true;
                }
                i++;
            }
            return !bFound;
        }

        public void UndoReset() {
            this.Data.UndoReset();
            // The view's undo-list handler is called directly with null sender and arguments, as
            // after any change to the undo list.
            this.oFieldView.UndoList_OnAdd(null, null);
        }

        /// <summary>
        /// Function to update the icon size on the document
        /// </summary>
        /// <param name="fSize">The size of the icons</param>
        public override void UpdateIconSize(float fSize) {
            // The icon size is the field's PixelScale times fSize, applied against the header's
            // scale. For example, PixelScale 2 and fSize 1.5 pass 3. The view is then redrawn.
            this.oFieldData.Items.SetImageSizePercent(this.oFieldData.FieldHeader.Scale, this.oFieldInfo.PixelScale * fSize);
            this.UpdateView();
        }
    }
}
