/*
 * Shows a training plan document as a local report, inside a docked view with its own menu and
 * toolbar. The constructor keeps the document, builds the controls and links the page setup dialog
 * to the print document. On load and on every refresh, CreateDrillImages renders each drill's
 * field to a PNG file and attaches it to the drill. LoadReportDef then rebuilds the report from
 * embedded RDLC definitions, sized by the dialog's shared PageSettings. While the report is
 * processed, LocalReport_SubreportProcessing supplies each section's drills. ViewActive and
 * ViewDeactivate merge and unmerge the view's menu with the main window's menu.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TD.SandBar;
using TD.SandDock;
using Microsoft.Reporting.WinForms;

namespace peltevo.SportPro2
{
    public class TrainingPlanView : DockDocument
    {
        private TD.SandBar.MenuBarItem menuBarItem3;
        private TD.SandBar.MenuBar menuBarPlanner;
        private TD.SandBar.ToolBar toolBarPlanner;
        private System.ComponentModel.IContainer components;
        private MenuButtonItem menuButtonItem1;
        private Microsoft.Reporting.WinForms.ReportViewer reportViewerPlan;
        private System.Windows.Forms.BindingSource bindingSourcePlanData;
        private System.Windows.Forms.BindingSource bindingSourcePlanSection;
        public TD.SandBar.MenuBarItem menuItemFile;
        private MenuButtonItem menuButtonItemExport;
        private MenuButtonItem menuButtonItemWord;
        private MenuButtonItem menuButtonItemPDF;
        private MenuButtonItem menuButtonItemHTML;
        private System.Drawing.Printing.PrintDocument printDocument;
        private PageSetupDialog oPageDialog;
        private int iSectionIndex;

        public TrainingPlanView(SportDoc oDoc)
        {
            Document = oDoc;
            InitializeComponent();
            // The resource name must match an embedded resource in the entry assembly.
            this.TabImage = Image.FromStream(Assembly.GetEntryAssembly().GetManifestResourceStream("peltevo.SportPro2.Data.doc_plan.png"));
            oPageDialog = new PageSetupDialog();
            // Linking the dialog to printDocument gives oPageDialog.PageSettings, which every
            // LoadReportDef call uses to size the report.
            oPageDialog.Document = printDocument;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuBarPlanner = new TD.SandBar.MenuBar();
            this.menuItemFile = new TD.SandBar.MenuBarItem();
            this.menuButtonItemExport = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemWord = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPDF = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemHTML = new TD.SandBar.MenuButtonItem();
            this.menuBarItem3 = new TD.SandBar.MenuBarItem();
            this.menuButtonItem1 = new TD.SandBar.MenuButtonItem();
            this.toolBarPlanner = new TD.SandBar.ToolBar();
            this.reportViewerPlan = new Microsoft.Reporting.WinForms.ReportViewer();
            this.bindingSourcePlanSection = new System.Windows.Forms.BindingSource(this.components);
            this.bindingSourcePlanData = new System.Windows.Forms.BindingSource(this.components);
            this.printDocument = new System.Drawing.Printing.PrintDocument();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourcePlanSection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourcePlanData)).BeginInit();
            this.SuspendLayout();
            // 
            // menuBarPlanner
            // 
            this.menuBarPlanner.AllowMerge = true;
            this.menuBarPlanner.Guid = new System.Guid("6efbd8f4-0ec5-4fac-ba47-f6ed3a37a2ff");
            this.menuBarPlanner.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuItemFile,
            this.menuBarItem3});
            this.menuBarPlanner.Location = new System.Drawing.Point(0, 0);
            this.menuBarPlanner.Name = "menuBarPlanner";
            this.menuBarPlanner.OwnerForm = null;
            this.menuBarPlanner.Size = new System.Drawing.Size(775, 21);
            this.menuBarPlanner.TabIndex = 0;
            this.menuBarPlanner.Text = "Planner Menu";
            this.menuBarPlanner.Visible = false;
            // 
            // menuItemFile
            // 
            this.menuItemFile.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
						this.menuButtonItemExport});
            this.menuItemFile.Text = "&File";
            // 
            // menuButtonItemExport
            // 
            this.menuButtonItemExport.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
						this.menuButtonItemWord,this.menuButtonItemPDF,
						this.menuButtonItemHTML});
            this.menuButtonItemExport.MergeAction = TD.SandBar.ItemMergeAction.Insert;
            this.menuButtonItemExport.MergeIndex = 4;
            this.menuButtonItemExport.Text = "&Export";
            // 
            // menuButtonItemWord
            // 
            this.menuButtonItemWord.Text = "&Word";
            this.menuButtonItemWord.Activate += new System.EventHandler(this.menuButtonItemExport_Activate);
            // 
            // menuButtonItemPDF
            // 
            this.menuButtonItemPDF.Text = "&PDF";
            this.menuButtonItemPDF.Activate += new System.EventHandler(this.menuButtonItemExport_Activate);
            // 
            // menuButtonItemHTML
            // 
            this.menuButtonItemHTML.Text = "&HTML";
            this.menuButtonItemHTML.Activate += new System.EventHandler(this.menuButtonItemExport_Activate);
            // 
            // menuBarItem3
            // 
            this.menuBarItem3.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
						this.menuButtonItem1});
            this.menuBarItem3.MergeAction = TD.SandBar.ItemMergeAction.Remove;
            this.menuBarItem3.MergeIndex = 2;
            this.menuBarItem3.Text = "&View";
            this.menuBarItem3.Visible = false;
            // 
            // menuButtonItem1
            // 
            this.menuButtonItem1.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.menuButtonItem1.Text = "Update";
            this.menuButtonItem1.Activate += new System.EventHandler(this.menuButtonItem1_Activate);
            // 
            // toolBarPlanner
            // 
            this.toolBarPlanner.AllowMerge = true;
            this.toolBarPlanner.Guid = new System.Guid("228eb10c-d012-4dc7-acc4-93c89ae26843");
            this.toolBarPlanner.Location = new System.Drawing.Point(0, 21);
            this.toolBarPlanner.Name = "toolBarPlanner";
            this.toolBarPlanner.Size = new System.Drawing.Size(775, 18);
            this.toolBarPlanner.TabIndex = 1;
            this.toolBarPlanner.Text = "Planner Toolbar";

            //
            // reportViewerPlan
            //
            this.reportViewerPlan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportViewerPlan.LocalReport.EnableExternalImages = true;
            this.reportViewerPlan.LocalReport.ReportEmbeddedResource = "peltevo.SportPro2.Forms.Plan.FainingPlanPlan";
            this.reportViewerPlan.Location = new System.Drawing.Point(0, 39);
            this.reportViewerPlan.Name = "reportViewerPlan";
            this.reportViewerPlan.ShowBackButton = false;
            this.reportViewerPlan.ShowDocumentMapButton = false;
            this.reportViewerPlan.ShowExportButton = false;
            this.reportViewerPlan.ShowFindControls = false;
            this.reportViewerPlan.ShowPrintButton = false;
            this.reportViewerPlan.ShowPromptAreaButton = false;
            this.reportViewerPlan.Size = new System.Drawing.Size(775, 361);
            this.reportViewerPlan.TabIndex = 2;
            // 
            // bindingSourcePlanSection
            // 
            this.bindingSourcePlanSection.DataSource = typeof(peltevo.SportPro2.PlanData.Section);
            // 
            // bindingSourcePlanData
            // 
            this.bindingSourcePlanData.DataSource = typeof(peltevo.SportPro2.PlanData);
            // 
            // TrainingPlanView
            // 
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Controls.Add(this.reportViewerPlan);
            this.Controls.Add(this.toolBarPlanner);
            this.Controls.Add(this.menuBarPlanner);
            this.Name = "TrainingPlanView";
            this.Size = new System.Drawing.Size(775, 400);
            this.Text = "TrainingPlanView";
            this.Click += new System.EventHandler(this.TrainingPlanView_Click);
            this.Closing += new TD.SandDock.DockControlClosingEventHandler(this.TrainingPlanView_Closing);
            this.Load += new System.EventHandler(this.TrainingPlanView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourcePlanSection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourcePlanData)).EndInit();
            this.ResumeLayout(false);
        }

        private void TrainingPlanView_Load(object sender, System.EventArgs e)
        {
            this.Text = Document.FileName;
            if (Document != null)
            {
                this.Text = Document.FileName;
                // Keeps the view's title in step with the document, through
                // Document_OnIsDirtyChanged.
                Document.OnIsDirtyChanged += new EventHandler(Document_OnIsDirtyChanged);
            }
            // Images are rendered before the report is loaded, so the drill image files exist when
            // the report binds. UpdateView then repeats both steps.
            CreateDrillImages();
            LoadReportDef(oPageDialog.PageSettings);
            UpdateView();
        }

        private void LocalReport_SubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            // The SectionId parameter is used as a position in data.Sections, not matched against
            // a stored id. For example, a value of 2 selects the third section. Int32.Parse throws
            // if the value is not an integer.
            iSectionIndex = Int32.Parse(e.Parameters["SectionId"].Values[0].ToString());
            PlanData data = ((SportDocTrainingPlan)Document).Data;
            BindingSource DataBinds = new BindingSource();
            DataBinds.DataSource = ((peltevo.SportPro2.PlanData.Section)(data.Sections[iSectionIndex])).Drills;
            // The data source name must match the dataset name the Drill subreport expects.
            e.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("peltevo_SportPro2_Drill", DataBinds));
        }

        private void TrainingPlanView_Click(object sender, System.EventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// Layout is suspended around the merge so the top bar lays out once. Each call should be
        /// paired with ViewDeactivate, which undoes the merge.
        /// </summary>
        public void ViewActive()
        {
            ((MainWindow)Document.MainWindow).BarTop.SuspendLayout();
            SandBarManager.Merge(menuBarPlanner, ((MainWindow)Document.MainWindow).MainMenuBar);
            ((MainWindow)Document.MainWindow).BarTop.ResumeLayout();
            this.Focus();
        }

        public void ViewDeactivate()
        {
            ((MainWindow)Document.MainWindow).BarTop.SuspendLayout();
            SandBarManager.UndoMerge(menuBarPlanner);

            ((MainWindow)Document.MainWindow).BarTop.ResumeLayout();
        }

        private void menuButtonItem1_Activate(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// If the document is dirty, Yes saves it: a new document goes through SaveAs, any other
        /// through Save. A failed save or Cancel keeps the view open, and No closes without saving.
        /// The plan tree is closed only when the close goes ahead.
        /// </summary>
        private void TrainingPlanView_Closing(object sender, DockControlClosingEventArgs e)
        {
            if (Document.IsDirty)
            {
                DialogResult result = MessageBox.Show("Do you want to Save changes to '" + Document.FileName + "'?",
                    ((MainWindow)Document.MainWindow).SportCtrl.Info.Name, MessageBoxButtons.YesNoCancel);

                if (result == DialogResult.Yes)
                {
                    if (Document.IsNew)
                    {
                        if (!Document.Save(SportDoc.enSaveType.SaveAs))
                        {
                            e.Cancel = true;
                        }
                    }
                    else
                    {
                        if (!Document.Save(SportDoc.enSaveType.Save))
                        {
                            e.Cancel = true;
                        }
                    }
                }
                else if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
            if (!e.Cancel)
            {
                ((MainWindow)Document.MainWindow).PlanTree.Close();
            }
        }

        private void Document_OnIsDirtyChanged(object sender, EventArgs e)
        {
            this.Text = Document.FileName;
        }

        /// <summary>
        /// One handler serves the Word, PDF and HTML items and tells them apart by sender. Drill
        /// images are rendered again first, so exports show the current field data.
        /// </summary>
        private void menuButtonItemExport_Activate(object sender, System.EventArgs e)
        {
            PlanData data = ((SportDocTrainingPlan)Document).Data;
            CreateDrillImages();
            if (sender == menuButtonItemWord)
            {
                SaveFileDialog saveWordDialog = new SaveFileDialog();
                saveWordDialog.Filter = "Microsoft Word Document (*.doc)|*.doc";
                saveWordDialog.DefaultExt = ".doc";
                // Asterisks are removed from the document name before the extension is added. For
                // example, "Plan*" becomes "Plan.doc".
                saveWordDialog.FileName = Document.FileName.Replace("*", "") + ".doc";

                DialogResult result = saveWordDialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    data.WriteDate2RTF(saveWordDialog.FileName);
                }
            }
            else if (sender == menuButtonItemHTML)
            {
                SaveFileDialog saveHtmlDialog = new SaveFileDialog();
                saveHtmlDialog.Filter = "HTML (*.html)|*.html";
                saveHtmlDialog.DefaultExt = ".html";
                saveHtmlDialog.FileName = Document.FileName.Replace("*", "") + ".html";

                DialogResult result = saveHtmlDialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    data.WriteDate2HTML(saveHtmlDialog.FileName);
                }
            }
            else if (sender == menuButtonItemPDF)
            {
                SaveFileDialog savePdfDialog = new SaveFileDialog();
                savePdfDialog.Filter = "Portable Document Format (*.pdf)|*.pdf";
                savePdfDialog.DefaultExt = ".pdf";
                savePdfDialog.FileName = Document.FileName.Replace("*", "") + ".pdf";

                DialogResult result = savePdfDialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    Warning[] warnings;
                    string[] streams;
                    string mimeType, encoding, extension;
                    byte[] pdfBytes;

                    // Render the report
                    pdfBytes = reportViewerPlan.LocalReport.Render("PDF", null, out mimeType, out encoding, out extension, out streams, out warnings);

                    // FileMode.Create overwrites any file that already has the chosen name.
                    FileStream fs = new FileStream(savePdfDialog.FileName, FileMode.Create);
                    fs.Write(pdfBytes, 0, pdfBytes.Length);
                    fs.Close();



                }
            }
        }
        public void Print()
        {
            reportViewerPlan.PrintDialog();
        }
        public void PrintPreview()
        {

        }

        public void PageSetup()
        {
            // In metric regions margins are multiplied by 2.54 before the Windows dialog opens,
            // and divided back only on cancel. For example, 100 becomes 254 and returns to 100. On
            // OK the dialog's values are kept. Mono's dialog converts hundredths of an inch itself.
            bool bMetric = System.Globalization.RegionInfo.CurrentRegion.IsMetric == true && !PrintWithPreview.MonoDialog;
            if (bMetric)
            {
                oPageDialog.PageSettings.Margins.Top = (int)(Math.Round((double)oPageDialog.PageSettings.Margins.Top * 2.54000000259));
                oPageDialog.PageSettings.Margins.Bottom = (int)(Math.Round((double)oPageDialog.PageSettings.Margins.Bottom * 2.54000000259));
                oPageDialog.PageSettings.Margins.Left = (int)(Math.Round((double)oPageDialog.PageSettings.Margins.Left * 2.54000000259));
                oPageDialog.PageSettings.Margins.Right = (int)(Math.Round((double)oPageDialog.PageSettings.Margins.Right * 2.54000000259));
            }
            // The snapshot is taken after any metric scaling, so it holds the margins the dialog
            // starts with.
            System.Drawing.Printing.Margins oShown = (System.Drawing.Printing.Margins)oPageDialog.PageSettings.Margins.Clone();
            // Only a metric cancel restores the margins and returns. A cancel in a non-metric
            // region continues, so the report is still reloaded.
            if (oPageDialog.ShowDialog() != DialogResult.OK && bMetric)
            {
                oPageDialog.PageSettings.Margins.Top = (int)(Math.Round((double)oPageDialog.PageSettings.Margins.Top / 2.54000000259));
                oPageDialog.PageSettings.Margins.Bottom = (int)(Math.Round((double)oPageDialog.PageSettings.Margins.Bottom / 2.54000000259));
                oPageDialog.PageSettings.Margins.Left = (int)(Math.Round((double)oPageDialog.PageSettings.Margins.Left / 2.54000000259));
                oPageDialog.PageSettings.Margins.Right = (int)(Math.Round((double)oPageDialog.PageSettings.Margins.Right / 2.54000000259));
                return;
            }
            PrintWithPreview.KeepShownMargins(oShown, oPageDialog.PageSettings.Margins);

            // UpdateView calls LoadReportDef again with the same settings, so the report ends up
            // built from the new margins.
            LoadReportDef(oPageDialog.PageSettings);
            UpdateView();
        }
        /// <summary>
        /// Rebuilds images and the report definition from the current page settings, resets the
        /// section index, switches to print layout and re-renders.
        /// </summary>
        public void UpdateView()
        {
            CreateDrillImages();
            LoadReportDef(oPageDialog.PageSettings);
            iSectionIndex = 0;
            reportViewerPlan.SetDisplayMode(DisplayMode.PrintLayout);
            reportViewerPlan.RefreshReport();

        }


        /// <summary>
        /// For each drill in each section, the field file is opened at scale 1. If opening fails,
        /// the drill is skipped and no image is made for it.
        /// </summary>
        private void CreateDrillImages()
        {
            string tmpFileAdd;
            PlanData data = ((SportDocTrainingPlan)Document).Data;
            SportController sportCtrl = ((MainWindow)Document.MainWindow).SportCtrl;
            foreach (PlanData.Section section in data.Sections)
            {
                foreach (PlanData.Drill DrillEntry in section.Drills)
                {
                    PrintDrill oPrintDrill = new PrintDrill();
                    FieldData fieldData = new FieldData();
                    if (fieldData.Open(DrillEntry.File, sportCtrl, 1f))
                    {
                        // The scale and rotation changes below are applied to the result of
                        // Copy(), not to the entry in sportCtrl.Info.Fields.
                        FieldInfo fieldInfo = ((FieldInfo)sportCtrl.Info.Fields[fieldData.FieldHeader.FieldId]).Copy();
                        // The field data is first brought back to scale 1 and horizontal rotation.
                        // The drill's own scale and rotation are then applied from that fixed
                        // starting point.
                        if (fieldData.FieldHeader.Scale != 1f)
                        {
                            fieldData.Scale(1f);
                        }
                        if (fieldData.FieldHeader.Rotation != enFieldRotation.Horizontal)
                        {
                            fieldData.Rotate(fieldInfo.FieldSize);
                        }
                        if (fieldData.FieldHeader.Scale != DrillEntry.FieldScale)
                        {
                            fieldInfo.ScaleField(DrillEntry.FieldScale);
                            fieldData.Scale(DrillEntry.FieldScale);
                        }
                        if (DrillEntry.Rotation != fieldData.FieldHeader.Rotation)
                        {
                            fieldInfo.Rotate();

                            fieldData.Rotate(fieldInfo.FieldSize);
                        }
                        // FieldW, FieldH, FieldX and FieldY are multiplied by the field size. For
                        // example, FieldW 0.5 with width 1000 gives a display width of 500, and
                        // FieldX 0.25 gives an offset of -250. The page is the same size as the
                        // displayed area.
                        oPrintDrill.FieldDisplay = new Size((int)Math.Round((DrillEntry.FieldW * fieldInfo.FieldSize.Width)), (int)Math.Round((DrillEntry.FieldH * fieldInfo.FieldSize.Height)));
                        oPrintDrill.FieldOffset = new Point(-(int)Math.Round((DrillEntry.FieldX * fieldInfo.FieldSize.Width)), -(int)Math.Round((DrillEntry.FieldY * fieldInfo.FieldSize.Height)));
                        Size tmpPageSize = new Size(oPrintDrill.FieldDisplay.Width, oPrintDrill.FieldDisplay.Height);
                        oPrintDrill.PageScale = 1;
                        oPrintDrill.FieldPos = new Point(0, 0);
                        oPrintDrill.Data = fieldData;
                        oPrintDrill.Field = fieldInfo;
                        oPrintDrill.PageSize = tmpPageSize;

                        tmpFileAdd = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\PelteVo Software\spro.tmp\";
                        if (!Directory.Exists(tmpFileAdd))
                        {
                            Directory.CreateDirectory(tmpFileAdd);
                        }
                        // The file name is the drill's sort order, then "_", then the section's
                        // sort order, for example 3_1.png. Drills with the same pair share one
                        // file, and File.Create overwrites it.
                        tmpFileAdd += DrillEntry.SortOrder + "_" + section.SortOrder.ToString() + ".png";
                        using (FileStream oFile = File.Create(tmpFileAdd))
                        {
                            oPrintDrill.Render().Save(oFile, System.Drawing.Imaging.ImageFormat.Png);
                        }
                        DrillEntry.LoadImageData(tmpFileAdd);
                    }
                }
            }
        }
        private void LoadReportDef(System.Drawing.Printing.PageSettings oSettings)
        {
            string PlannerReport = "";
            string DrillReport = "";
            // The viewer is reset and the subreport handler is subscribed again, so each call
            // starts from a fresh report definition.
            reportViewerPlan.Reset();

            reportViewerPlan.LocalReport.SubreportProcessing += new SubreportProcessingEventHandler(LocalReport_SubreportProcessing);
            reportViewerPlan.LocalReport.EnableExternalImages = true;


            StreamReader oReader;
            oReader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro2.Forms.Plan.ReportPlanner.rdlc"));
            PlannerReport = oReader.ReadToEnd();
            oReader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro2.Forms.Plan.Drill.rdlc"));
            DrillReport = oReader.ReadToEnd();

            ReportViewerHelper oPlannerRep = new ReportViewerHelper(PlannerReport);
            // Both the planner report and the drill subreport take the same page settings, so the
            // subreport fits the main report's page.
            oPlannerRep.SetPageSize(oSettings);
            oPlannerRep.SetAllFieldWidth(false);
            ReportViewerHelper oDrillRep = new ReportViewerHelper(DrillReport);
            oDrillRep.SetPageSize(oSettings);
            oDrillRep.SetAllFieldWidth(false);
            reportViewerPlan.LocalReport.LoadReportDefinition(oPlannerRep.GetReport());
            // "Drill" must match the subreport name used in the planner report.
            reportViewerPlan.LocalReport.LoadSubreportDefinition("Drill", oDrillRep.GetReport());
            PlanData data = ((SportDocTrainingPlan)Document).Data;
            // The binding sources are pointed at the current document's data on each call. The
            // data source names added below must match the dataset names in the RDLC.
            bindingSourcePlanData.DataSource = data;
            bindingSourcePlanSection.DataSource = data.Sections;
            reportViewerPlan.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("peltevo_SportPro2_PlanData", this.bindingSourcePlanData));
            reportViewerPlan.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("peltevo_SportPro2_Section", this.bindingSourcePlanSection));
        }
    }
}
