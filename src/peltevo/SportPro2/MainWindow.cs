/*
 * Main application window that hosts tabbed documents and dockable tool panels for one sport,
 * whose name, file extensions and images come from a SportController loaded in Init. Menu,
 * toolbar, drag-and-drop, recent-file and command-line requests all lead into ProcessFileOpen,
 * New, Save or commands on the active DockDocument. ActiveTabbedDocumentChanged moves merged menus
 * and command states from one document to the next as tabs change. Options, window bounds, recent
 * files, play speed, icon size, fonts and dock layouts are read from and written to one
 * ApplicationSettings object that Init creates under the user data folder. The constructor only
 * builds the designer controls. Init is protected and not called here, so a derived class runs it
 * and overrides the virtual hooks for the sport data stream, licensing, about, help, splash and
 * update checks.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Diagnostics;
using System.Configuration;
using System.Web;
using System.Text;      
using peltevo.SportPro2;
using peltevo.Base;
using peltevo.Configuration;
using Infralution.Licensing;
using TD.SandBar;
using TD.SandDock;
namespace peltevo.SportPro2
{
    /// <summary>
    /// The licensing library's encrypted provider is attached to the class. In this class the
    /// licensing hooks CheckLicense and CheckCDKey do no validation of their own, so the actual
    /// check comes from whatever a derived window puts in their place.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Infralution.Licensing.EncryptedLicenseProvider))]
	public class MainWindow : System.Windows.Forms.Form
	{
		public static MainWindow parentWindow;
		private System.ComponentModel.IContainer components;		
		// dockpanels
		private ToolBoxForm oToolBoxForm;
        private CommentsForm oComnmentsForm;
        private VideoLibraryForm oVideoLibrary;
        private LayerInfoForm oLayersInfo;
        /// <summary>
        /// Both flags are written to settings as "True" or "False" when the window closes. Init
        /// sets both to false, and the Window menu handler sets the matching flag to true when the
        /// layers or video panel is shown.
        /// </summary>
        private bool bLayerOpen;
        private bool bVideoOpen;
        private PlanTreeForm oPlanTreeForm;
        private FieldSnippet oFieldSnippet;
        private SportController oSportCtrl;
        /// <summary>
        /// Layout type that LoadLayout last switched to. It starts as None, so the first request
        /// for Field or Plan always differs and reads that type's stored layout.
        /// </summary>
        private enLayoutType iCurrentLayout;
        /// <summary>
        /// True between the dock manager's DockingStarted and DockingFinished events. While it is
        /// set, LoadLayout applies nothing.
        /// </summary>
        private bool bIsDocking;

		private TD.SandBar.SandBarManager sandBarManager1;
		private TD.SandBar.ToolBarContainer leftSandBarDock;
		private TD.SandBar.ToolBarContainer rightSandBarDock;
		private TD.SandBar.ToolBarContainer bottomSandBarDock;
		private TD.SandBar.ToolBarContainer topSandBarDock;
		private TD.SandBar.MenuBarItem menuBarItem1;
		private TD.SandBar.MenuBarItem menuBarItem2;
		private TD.SandBar.MenuBarItem menuBarItem3;
		private TD.SandBar.MenuBarItem menuBarItem4;
		private TD.SandBar.MenuBarItem menuBarItem5;
		private TD.SandBar.MenuBarItem menuItemFile;
		private TD.SandBar.MenuButtonItem menuItemNew;
		private TD.SandBar.MenuButtonItem menuItemOpen;
		private TD.SandBar.MenuButtonItem menuItemSave;
		private TD.SandBar.MenuButtonItem menuItemSaveAs;
		private TD.SandBar.MenuButtonItem menuItemExit;
		private TD.SandBar.MenuBarItem menuItemEdit;
		private TD.SandBar.ButtonItem toolBarButtonNew;
		private TD.SandBar.ButtonItem toolBarButtonOpen;
		private TD.SandBar.ButtonItem toolBarButtonSave;
		private TD.SandBar.MenuBar menuBar;
		private TD.SandBar.ToolBar toolBarMain;
		private TD.SandBar.ButtonItem toolBarButtonPrint;
		private TD.SandBar.ButtonItem toolBarButtonPrintPreview;
        private ArrayList alDocuments;
		TD.SandDock.SandDockManager sandDockManager;
		private TD.SandBar.MenuButtonItem menuButtonItemPageSetup;
		private TD.SandBar.MenuButtonItem menuButtonItemPrint;
        /// <summary>
        /// The tab that was active when ActiveTabbedDocumentChanged last ran. It is compared with
        /// the new active tab to detect a real change, to deactivate the old document, and to
        /// decide whether its menus must be unloaded.
        /// </summary>
        private TD.SandDock.DockControl oLastDockContent;
		private TD.SandBar.MenuBarItem menuBarItemOptions;
		private TD.SandBar.MenuBarItem menuBarItemHelp;
		private TD.SandBar.MenuButtonItem menuButtonItemAbout;
		private TD.SandBar.MenuButtonItem menuButtonItemRecentFiles;
		private TD.SandBar.MenuButtonItem menuButtonItemPrintPreview;
		private TD.SandBar.MenuButtonItem menuButtonItemHelp;
		private TD.SandBar.MenuButtonItem menuButtonItemOptLabels;
		private TD.SandBar.MenuButtonItem menuButtonItemLabelPlayer;
		private TD.SandBar.MenuButtonItem menuButtonItemLabelLines;
		private TD.SandBar.MenuButtonItem menuButtonItemLabelMarkers;
		private TD.SandBar.MenuButtonItem menuButtonItemOptPlay;
		private TD.SandBar.MenuButtonItem menuButtonItemPlayingLoop;
		private TD.SandBar.MenuButtonItem menuButtonItemPlayingSpeed;
		private TD.SandBar.MenuButtonItem menuButtonItemUpdates;
		private TD.SandBar.MenuButtonItem menuButtonItemClose;
		private TD.SandBar.MenuBarItem menuBarItemWindow;
		private TD.SandBar.MenuButtonItem menuButtonItemToolbox;
		private TD.SandBar.MenuButtonItem menuButtonItemComments;
        private TD.SandBar.MenuButtonItem menuButtonItemLayers;
        private TD.SandBar.MenuButtonItem menuButtonItemVideo;
		private TD.SandBar.MenuButtonItem menuButtonItemPlan;
		private TD.SandBar.MenuButtonItem menuButtonItemImport;
		private TD.SandBar.MenuButtonItem menuButtonItemGeneral;
		private TD.SandBar.MenuButtonItem menuButtonItemStartPage;
		private TD.SandBar.MenuButtonItem menuButtonItem1;
		private TD.SandBar.MenuButtonItem menuButtonItemImageSize;
		private TD.SandBar.MenuButtonItem menuButtonItemExportBatch;
        /// <summary>
        /// Null until Init creates it. The Closing handler, the recent-files menu and the option
        /// handlers all read or write through it, so they depend on Init having run.
        /// </summary>
        private ApplicationSettings oAppSettings;
        private TD.SandBar.ButtonItem buttonItemBuyNow;
        /// <summary>
        /// Every lookup of the active or open documents in this class goes through this property.
        /// Documents are recognised by testing whether the control's immediate base type is
        /// DockDocument.
        /// </summary>
        public TD.SandDock.SandDockManager DockingPanel
        {
            get { return sandDockManager; }
        }
        public ToolBoxForm ToolBox
        {
            get { return oToolBoxForm; }
        }
        public CommentsForm Comments
        {
            get { return oComnmentsForm; }
        }        
		public VideoLibraryForm VideoLibrary
		{
			get { return oVideoLibrary; }
		}
		public LayerInfoForm LayersInfo
		{
			get { return oLayersInfo; }
		}
        public PlanTreeForm PlanTree
        {
            get { return oPlanTreeForm; }
        }
        public bool LayerOpen
        {
            get { return bLayerOpen; }
            set { bLayerOpen = value; }
        }
        public bool VideoOpen
        {
            get { return bVideoOpen; }
            set { bVideoOpen = value; }
        }
        public SportController SportCtrl
        {
            get { return oSportCtrl; }
        }
        public ArrayList Documents
        {
            get { return alDocuments; }
        }        
        public FieldSnippet FieldSnippet
        {
            get { return oFieldSnippet; }
            set { oFieldSnippet = value; }
        }
        public TD.SandBar.MenuBar MainMenuBar
        {
            get { return menuBar; }
        }
        public TD.SandBar.ToolBar MainToolBar
        {
            get { return toolBarMain; }
        }
        /// <summary>
        /// ActiveTabbedDocumentChanged suspends and resumes layout on this manager's MenuBar while
        /// document menus are merged or removed.
        /// </summary>
        public TD.SandBar.SandBarManager BarManager
        {
            get { return sandBarManager1; }
        }
        public TD.SandBar.ToolBarContainer BarTop
        {
            get { return topSandBarDock; }
        }
        public ApplicationSettings AppSettings
        {
            get { return oAppSettings; }
        }
        /// <summary>
        /// Only state fields and designer controls are set up here. Sport data, folders, settings
        /// and tool panels are created later in Init, so the properties that expose them return
        /// null until then.
        /// </summary>
        public MainWindow()
		{			
			bIsDocking = false;
			// Holds the most recently constructed main window, for code that has no reference to
			// it.
			parentWindow = this;
            oLastDockContent = null;            
            iCurrentLayout = enLayoutType.None;
            //
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // Settings are disposed on both the dispose and finalizer paths. It is null if Init
            // never reached its creation.
            if (oAppSettings != null)
            {
                oAppSettings.Dispose();
            }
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
			this.sandBarManager1 = new TD.SandBar.SandBarManager(this.components);
			this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
			this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
			this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
			this.topSandBarDock = new TD.SandBar.ToolBarContainer();
			this.menuBar = new TD.SandBar.MenuBar();
			this.menuItemFile = new TD.SandBar.MenuBarItem();
			this.menuItemNew = new TD.SandBar.MenuButtonItem();
			this.menuItemOpen = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemClose = new TD.SandBar.MenuButtonItem();
			this.menuItemSave = new TD.SandBar.MenuButtonItem();
			this.menuItemSaveAs = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemImport = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemExportBatch = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemPageSetup = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemPrintPreview = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemPrint = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemRecentFiles = new TD.SandBar.MenuButtonItem();
			this.menuItemExit = new TD.SandBar.MenuButtonItem();
			this.menuItemEdit = new TD.SandBar.MenuBarItem();
			this.menuBarItemOptions = new TD.SandBar.MenuBarItem();
			this.menuButtonItemGeneral = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemStartPage = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemOptLabels = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemLabelPlayer = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemLabelLines = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemLabelMarkers = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemImageSize = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemOptPlay = new TD.SandBar.MenuButtonItem();
			this.menuButtonItem1 = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemPlayingLoop = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemPlayingSpeed = new TD.SandBar.MenuButtonItem();
			this.menuBarItemWindow = new TD.SandBar.MenuBarItem();
			this.menuButtonItemToolbox = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemPlan = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemComments = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemLayers = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemVideo = new TD.SandBar.MenuButtonItem();
			this.menuBarItemHelp = new TD.SandBar.MenuBarItem();
			this.menuButtonItemHelp = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemUpdates = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemAbout = new TD.SandBar.MenuButtonItem();
			this.buttonItemBuyNow = new TD.SandBar.ButtonItem();
			this.toolBarMain = new TD.SandBar.ToolBar();
			this.toolBarButtonNew = new TD.SandBar.ButtonItem();
			this.toolBarButtonOpen = new TD.SandBar.ButtonItem();
			this.toolBarButtonSave = new TD.SandBar.ButtonItem();
			this.toolBarButtonPrint = new TD.SandBar.ButtonItem();
			this.toolBarButtonPrintPreview = new TD.SandBar.ButtonItem();
			this.menuBarItem1 = new TD.SandBar.MenuBarItem();
			this.menuBarItem2 = new TD.SandBar.MenuBarItem();
			this.menuBarItem3 = new TD.SandBar.MenuBarItem();
			this.menuBarItem4 = new TD.SandBar.MenuBarItem();
			this.menuBarItem5 = new TD.SandBar.MenuBarItem();
			this.sandDockManager = new TD.SandDock.SandDockManager();
            this.menuButtonItemFontSetup = new TD.SandBar.MenuButtonItem();
			this.topSandBarDock.SuspendLayout();
			this.SuspendLayout();
			// 
			// sandBarManager1
			// 
			this.sandBarManager1.OwnerForm = this;
			// 
			// leftSandBarDock
			// 
			this.leftSandBarDock.Dock = System.Windows.Forms.DockStyle.Left;			
			this.leftSandBarDock.Guid = new System.Guid("ea75eaba-b37c-4165-8b69-a726785713b6");
			this.leftSandBarDock.Location = new System.Drawing.Point(0, 49);
			this.leftSandBarDock.Manager = this.sandBarManager1;
			this.leftSandBarDock.Name = "leftSandBarDock";
			this.leftSandBarDock.Size = new System.Drawing.Size(0, 524);
			this.leftSandBarDock.TabIndex = 8;
			// 
			// rightSandBarDock
			// 
			this.rightSandBarDock.Dock = System.Windows.Forms.DockStyle.Right;			
			this.rightSandBarDock.Guid = new System.Guid("184da41b-2f2f-4e5d-8743-ac5eaff0f6f7");
			this.rightSandBarDock.Location = new System.Drawing.Point(808, 49);
			this.rightSandBarDock.Manager = this.sandBarManager1;
			this.rightSandBarDock.Name = "rightSandBarDock";
			this.rightSandBarDock.Size = new System.Drawing.Size(0, 524);
			this.rightSandBarDock.TabIndex = 9;
			// 
			// bottomSandBarDock
			// 
			this.bottomSandBarDock.Dock = System.Windows.Forms.DockStyle.Bottom;			
			this.bottomSandBarDock.Guid = new System.Guid("5fc1b123-ef4d-47c7-830d-a3104551693a");
			this.bottomSandBarDock.Location = new System.Drawing.Point(0, 573);
			this.bottomSandBarDock.Manager = this.sandBarManager1;
			this.bottomSandBarDock.Name = "bottomSandBarDock";
			this.bottomSandBarDock.Size = new System.Drawing.Size(808, 0);
			this.bottomSandBarDock.TabIndex = 10;
			// 
			// topSandBarDock
			// 
			this.topSandBarDock.Controls.Add(this.menuBar);
			this.topSandBarDock.Controls.Add(this.toolBarMain);
			this.topSandBarDock.Dock = System.Windows.Forms.DockStyle.Top;			
			this.topSandBarDock.Guid = new System.Guid("32e1a661-3e6b-4a14-b430-9747ce011719");
			this.topSandBarDock.Location = new System.Drawing.Point(0, 0);
			this.topSandBarDock.Manager = this.sandBarManager1;
			this.topSandBarDock.Name = "topSandBarDock";
			this.topSandBarDock.Size = new System.Drawing.Size(808, 49);
			this.topSandBarDock.TabIndex = 11;
			// 
			// menuBar
			// 
			this.menuBar.AllowMerge = true;
			this.menuBar.Guid = new System.Guid("50b33efb-e18f-451b-9fc2-9dcd53b7cd22");			
			this.menuBar.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
																			  this.menuItemFile,
																			  this.menuItemEdit,
																			  this.menuBarItemOptions,
																			  this.menuBarItemWindow,
																			  this.menuBarItemHelp,
																			  this.buttonItemBuyNow});
			this.menuBar.Location = new System.Drawing.Point(2, 0);
			this.menuBar.Name = "menuBar";
			this.menuBar.OwnerForm = this;
			this.menuBar.Renderer = new TD.SandBar.Office2007Renderer();
			this.menuBar.Size = new System.Drawing.Size(806, 23);
			this.menuBar.TabIndex = 0;
			this.menuBar.Text = "Main Menu";
			// 
			// menuItemFile
			// 
			this.menuItemFile.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
																				   this.menuItemNew,
																				   this.menuItemOpen,
																				   this.menuButtonItemClose,
																				   this.menuItemSave,
																				   this.menuItemSaveAs,
																				   this.menuButtonItemImport,
																				   this.menuButtonItemExportBatch,
																				   this.menuButtonItemPageSetup,
																				   this.menuButtonItemPrintPreview,
																				   this.menuButtonItemPrint,
																				   this.menuButtonItemRecentFiles,
																				   this.menuItemExit});
			this.menuItemFile.Text = "&File";
			this.menuItemFile.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.menuItemFile_BeforePopup);
			// 
			// menuItemNew
			// 
			this.menuItemNew.Image = ((System.Drawing.Image)(resources.GetObject("menuItemNew.Image")));			
			this.menuItemNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.menuItemNew.Text = "&New";
			this.menuItemNew.Activate += new System.EventHandler(this.MenuItemHandler);
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Image = ((System.Drawing.Image)(resources.GetObject("menuItemOpen.Image")));			
			this.menuItemOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuItemOpen.Text = "&Open";
			this.menuItemOpen.Activate += new System.EventHandler(this.MenuItemHandler);
			// 
			// menuButtonItemClose
			// 
			this.menuButtonItemClose.Text = "&Close";
			this.menuButtonItemClose.Activate += new System.EventHandler(this.MenuItemHandler);
			// 
			// menuItemSave
			// 
			this.menuItemSave.Enabled = false;
			this.menuItemSave.Image = ((System.Drawing.Image)(resources.GetObject("menuItemSave.Image")));			
			this.menuItemSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuItemSave.Text = "&Save";
			this.menuItemSave.Activate += new System.EventHandler(this.MenuItemHandler);
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Enabled = false;			
			this.menuItemSaveAs.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
			this.menuItemSaveAs.Text = "&Save As...";
			this.menuItemSaveAs.Activate += new System.EventHandler(this.MenuItemHandler);
			// 
			// menuButtonItemImport
			// 
			this.menuButtonItemImport.Text = "Import...";
			this.menuButtonItemImport.Activate += new System.EventHandler(this.menuButtonItemImport_Activate);
			// 
			// menuButtonItemExportBatch
			// 
			this.menuButtonItemExportBatch.Text = "Export Batch";
			this.menuButtonItemExportBatch.Activate += new System.EventHandler(this.menuButtonItemExportBatch_Activate);
			// 
			// menuButtonItemPageSetup
			// 
			this.menuButtonItemPageSetup.BeginGroup = true;
			this.menuButtonItemPageSetup.Enabled = false;
			this.menuButtonItemPageSetup.Text = "Page Set&up";
			this.menuButtonItemPageSetup.Activate += new System.EventHandler(this.menuButtonItemPageSetup_Activate);
			// 
			// menuButtonItemPrintPreview
			// 
			this.menuButtonItemPrintPreview.Enabled = false;
			this.menuButtonItemPrintPreview.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemPrintPreview.Image")));			
			this.menuButtonItemPrintPreview.Text = "Print Preview";
			this.menuButtonItemPrintPreview.Activate += new System.EventHandler(this.menuButtonItemPrintPreview_Activate);
			// 
			// menuButtonItemPrint
			// 
			this.menuButtonItemPrint.Enabled = false;
			this.menuButtonItemPrint.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemPrint.Image")));			
			this.menuButtonItemPrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.menuButtonItemPrint.Text = "&Print";
			this.menuButtonItemPrint.Activate += new System.EventHandler(this.menuButtonItemPrint_Activate);
			// 
			// menuButtonItemRecentFiles
			// 
			this.menuButtonItemRecentFiles.BeginGroup = true;
			this.menuButtonItemRecentFiles.Text = "Recent Files";
			// 
			// menuItemExit
			// 
			this.menuItemExit.BeginGroup = true;			
			this.menuItemExit.Shortcut = System.Windows.Forms.Shortcut.CtrlQ;
			this.menuItemExit.Text = "&Exit";
			this.menuItemExit.Activate += new System.EventHandler(this.MenuItemHandler);
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.Enabled = false;
			this.menuItemEdit.Text = "&Edit";
			// 
			// menuBarItemOptions
			// 
			this.menuBarItemOptions.Enabled = false;
			this.menuBarItemOptions.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
																						this.menuButtonItemGeneral,
																						this.menuButtonItemOptLabels,
																						this.menuButtonItemOptPlay});
			this.menuBarItemOptions.Text = "&Options";
			// 
			// menuButtonItemGeneral
			// 
			this.menuButtonItemGeneral.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
																						   this.menuButtonItemStartPage});
			this.menuButtonItemGeneral.Text = "&General";
			// 
			// menuButtonItemStartPage
			// 
			this.menuButtonItemStartPage.Checked = true;			
			this.menuButtonItemStartPage.Tag = "ShowStartPage";
			this.menuButtonItemStartPage.Text = "Show Start Page";
			this.menuButtonItemStartPage.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
			// 
			// menuButtonItemOptLabels
			// 
			this.menuButtonItemOptLabels.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
																							 this.menuButtonItemLabelPlayer,
																							 this.menuButtonItemLabelLines,
																							 this.menuButtonItemLabelMarkers,
																							 this.menuButtonItemImageSize,
                                                                                             this.menuButtonItemFontSetup});
			this.menuButtonItemOptLabels.Text = "&Labels";
			// 
			// menuButtonItemLabelPlayer
			// 
			this.menuButtonItemLabelPlayer.Checked = true;			
			this.menuButtonItemLabelPlayer.Tag = "ShowLabelPlayers";
			this.menuButtonItemLabelPlayer.Text = "Players";
			this.menuButtonItemLabelPlayer.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
			// 
			// menuButtonItemLabelLines
			// 
			this.menuButtonItemLabelLines.Checked = true;			
			this.menuButtonItemLabelLines.Tag = "ShowLabelLines";
			this.menuButtonItemLabelLines.Text = "Lines";
			this.menuButtonItemLabelLines.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
			// 
			// menuButtonItemLabelMarkers
			// 
			this.menuButtonItemLabelMarkers.Checked = true;			
			this.menuButtonItemLabelMarkers.Tag = "ShowLabelMakers";
			this.menuButtonItemLabelMarkers.Text = "Miscellaneous";
			this.menuButtonItemLabelMarkers.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
			// 
			// menuButtonItemImageSize
			// 
			this.menuButtonItemImageSize.BeginGroup = true;
			this.menuButtonItemImageSize.Text = "Field Icon Size";
			this.menuButtonItemImageSize.Activate += new System.EventHandler(this.menuButtonItemImageSize_Activate);
			// 
			// menuButtonItemOptPlay
			// 
			this.menuButtonItemOptPlay.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
																						   this.menuButtonItem1,
																						   this.menuButtonItemPlayingLoop,
																						   this.menuButtonItemPlayingSpeed});
			this.menuButtonItemOptPlay.Text = "&Playing";
			// 
			// menuButtonItem1
			// 
			this.menuButtonItem1.Checked = true;			
			this.menuButtonItem1.Tag = "ShowLinesPlay";
			this.menuButtonItem1.Text = "Show Lines";
			this.menuButtonItem1.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
			// 
			// menuButtonItemPlayingLoop
			// 
			this.menuButtonItemPlayingLoop.Tag = "PlayLoop";
			this.menuButtonItemPlayingLoop.Text = "Loop";
			this.menuButtonItemPlayingLoop.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
			// 
			// menuButtonItemPlayingSpeed
			// 
			this.menuButtonItemPlayingSpeed.Text = "Speed";
			this.menuButtonItemPlayingSpeed.Activate += new System.EventHandler(this.menuButtonItemPlayingSpeed_Activate);
			// 
			// menuBarItemWindow
			// 
			this.menuBarItemWindow.Enabled = false;
			this.menuBarItemWindow.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
																					   this.menuButtonItemToolbox,
																					   this.menuButtonItemPlan,
																					   this.menuButtonItemComments,
																					   this.menuButtonItemLayers,
																					   this.menuButtonItemVideo});
			this.menuBarItemWindow.Text = "&Window";
			// 
			// menuButtonItemToolbox
			// 
			this.menuButtonItemToolbox.Text = "Show Toolbox";
			this.menuButtonItemToolbox.Activate += new System.EventHandler(this.menuButtonItemWindow_Activate);
			// 
			// menuButtonItemPlan
			// 
			this.menuButtonItemPlan.Text = "Show Coach Plan";
			this.menuButtonItemPlan.Activate += new System.EventHandler(this.menuButtonItemWindow_Activate);
			// 
			// menuButtonItemComments
			// 
			this.menuButtonItemComments.Text = "Show Comments";
			this.menuButtonItemComments.Activate += new System.EventHandler(this.menuButtonItemWindow_Activate);
			// 
			// menuButtonItemLayers
			// 
			this.menuButtonItemLayers.Text = "Show Layers";
			this.menuButtonItemLayers.Activate += new System.EventHandler(this.menuButtonItemWindow_Activate);
			// 
			// menuButtonItemVideo
			// 
			this.menuButtonItemVideo.Text = "Show Video Library";
			this.menuButtonItemVideo.Activate += new System.EventHandler(this.menuButtonItemWindow_Activate);
			// 
			// menuBarItemHelp
			// 
			this.menuBarItemHelp.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
																					 this.menuButtonItemHelp,
																					 this.menuButtonItemUpdates,
																					 this.menuButtonItemAbout});
			this.menuBarItemHelp.Text = "&Help";
			// 
			// menuButtonItemHelp
			// 
			this.menuButtonItemHelp.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemHelp.Image")));			
			this.menuButtonItemHelp.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.menuButtonItemHelp.Text = "&Contents";
			this.menuButtonItemHelp.Activate += new System.EventHandler(this.MenuItemHandler);
			// 
			// menuButtonItemUpdates
			// 
			this.menuButtonItemUpdates.Text = "Chec&k for Updates";
			this.menuButtonItemUpdates.Activate += new System.EventHandler(this.menuButtonItemUpdates_Activate);
			// 
			// menuButtonItemAbout
			// 
			this.menuButtonItemAbout.BeginGroup = true;
			this.menuButtonItemAbout.Text = "&About";
			this.menuButtonItemAbout.Activate += new System.EventHandler(this.menuButtonItemAbout_Activate);
			// 
			// buttonItemBuyNow
			// 
			this.buttonItemBuyNow.Text = "Buy Now";
			this.buttonItemBuyNow.Activate += new System.EventHandler(this.menuBarItemBuyNow_Activate);
			// 
			// toolBarMain
			// 
			this.toolBarMain.AllowMerge = true;
			this.toolBarMain.DockLine = 1;
			this.toolBarMain.Guid = new System.Guid("0878a455-09ee-4446-8a5b-c890b47c224a");			
			this.toolBarMain.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
																				 this.toolBarButtonNew,
																				 this.toolBarButtonOpen,
																				 this.toolBarButtonSave,
																				 this.toolBarButtonPrint,
																				 this.toolBarButtonPrintPreview});
			this.toolBarMain.Location = new System.Drawing.Point(2, 23);
			this.toolBarMain.Name = "toolBarMain";
			this.toolBarMain.Renderer = new TD.SandBar.Office2007Renderer();
			this.toolBarMain.Size = new System.Drawing.Size(146, 26);
			this.toolBarMain.TabIndex = 1;
			this.toolBarMain.Text = "Standard";
			this.toolBarMain.TextAlign = TD.SandBar.ToolBarTextAlign.Right;
			this.toolBarMain.ButtonClick += new TD.SandBar.ToolBar.ButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// toolBarButtonNew
			// 
			this.toolBarButtonNew.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonNew.Image")));			
			this.toolBarButtonNew.ToolTipText = "New";
			// 
			// toolBarButtonOpen
			// 
			this.toolBarButtonOpen.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonOpen.Image")));			
			this.toolBarButtonOpen.ToolTipText = "Open";
			// 
			// toolBarButtonSave
			// 
			this.toolBarButtonSave.Enabled = false;
			this.toolBarButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonSave.Image")));			
			this.toolBarButtonSave.ToolTipText = "Save";
			// 
			// toolBarButtonPrint
			// 
			this.toolBarButtonPrint.BeginGroup = true;
			this.toolBarButtonPrint.Enabled = false;
			this.toolBarButtonPrint.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonPrint.Image")));			
			this.toolBarButtonPrint.Activate += new System.EventHandler(this.menuButtonItemPrint_Activate);
			// 
			// toolBarButtonPrintPreview
			// 
			this.toolBarButtonPrintPreview.Enabled = false;
			this.toolBarButtonPrintPreview.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonPrintPreview.Image")));			
			this.toolBarButtonPrintPreview.Activate += new System.EventHandler(this.menuButtonItemPrintPreview_Activate);
			// 
			// menuBarItem1
			// 
			this.menuBarItem1.Text = "&File";
			// 
			// menuBarItem2
			// 
			this.menuBarItem2.Text = "&Edit";
			// 
			// menuBarItem3
			// 
			this.menuBarItem3.Text = "&View";
			// 
			// menuBarItem4
			// 
			this.menuBarItem4.MdiWindowList = true;
			this.menuBarItem4.Text = "&Window";
			// 
			// menuBarItem5
			// 
			this.menuBarItem5.Text = "&Help";
			// 
			// sandDockManager
			// 
			this.sandDockManager.DockSystemContainer = this;
			this.sandDockManager.OwnerForm = this;
			this.sandDockManager.Renderer = new TD.SandDock.Rendering.Office2003Renderer();
			this.sandDockManager.DockingStarted += new System.EventHandler(this.sandDockManager_DockingStarted);
			this.sandDockManager.DockingFinished += new System.EventHandler(this.sandDockManager_DockingFinished);
			this.sandDockManager.ActiveTabbedDocumentChanged += new System.EventHandler(this.sandDockManager_ActiveTabbedDocumentChanged);
			this.sandDockManager.DockControlClosing += new TD.SandDock.DockControlClosingEventHandler(this.sandDockManager_DockControlClosing);
			// 
			// menuButtonItemFontSetup
			// 
			this.menuButtonItemFontSetup.Text = "Font Set Up";
			this.menuButtonItemFontSetup.Activate += new System.EventHandler(this.menuButtonItemFontSetup_Activate);
			// 
			// MainWindow
			// 
            this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.ClientSize = new System.Drawing.Size(808, 573);
			this.Controls.Add(this.leftSandBarDock);
			this.Controls.Add(this.rightSandBarDock);
			this.Controls.Add(this.bottomSandBarDock);
			this.Controls.Add(this.topSandBarDock);			
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainWindow";
			this.Text = "Sport Pro";
			this.Load += new System.EventHandler(this.MainWindow_Load);
            this.DragDrop += new DragEventHandler(this.MainWindow_DragDrop);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainWindow_Closing);
            this.DragOver += new DragEventHandler(this.MainWindow_DragOver);
			this.topSandBarDock.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Events

		/// <summary>
		/// Startup work that depends on sport data is done in Init, not in this Load handler.
		/// </summary>
		private void MainWindow_Load(object sender, System.EventArgs e)
		{
		}		

		/// <summary>
		/// Saves panel flags and window bounds, asks every open document to close, and clears the
		/// temporary folder only if nothing refused. The e.Cancel test at the top only sees a
		/// cancel set before this handler runs. Documents are asked afterwards, so these settings
		/// are written even when a document then refuses to close.
		/// </summary>
		private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // save pos on form
            if (!e.Cancel)
            {
                oAppSettings.SetValue("LayerOpen", this.LayerOpen.ToString());
                oAppSettings.SetValue("VideoOpen", this.VideoOpen.ToString());
                // main window
                if (this.WindowState == FormWindowState.Normal)
                {
                    // Location is in screen coordinates. Init restores X and Y first and then
                    // Height and Width, each from its own key.
                    oAppSettings.SetValue("MainForm.X", this.Location.X.ToString());
                    oAppSettings.SetValue("MainForm.Y", this.Location.Y.ToString());
                    oAppSettings.SetValue("MainForm.Height", this.Height.ToString());
                    oAppSettings.SetValue("MainForm.Width", this.Width.ToString());
                }
                oAppSettings.SetValue("MainForm.WindowState", ((int)this.WindowState).ToString());
            }
			// see if docked controls wamt to cancel close
			foreach (DockControl ctrl in this.DockingPanel.GetDockControls(DockSituation.Document)) 
			{
				// Every document is asked, even after one refuses, so each gets its own chance to
				// prompt. A single refusal keeps the whole window open.
				if (!ctrl.Close())
				{
					e.Cancel = true;
				}
			}

            if (!e.Cancel)
            {
                // The temp folder is cleared only once the close is certain. Only files directly
                // inside it are deleted; subfolders and the folder itself stay.
                string sTmpPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\PelteVo Software\\spro.tmp\\";
                // This path does not include the sport name, unlike UserDataPath, so the same
                // temporary folder is used by every sport built on this window.
                if (Directory.Exists(sTmpPath))
                {
                    string[] files = Directory.GetFiles(sTmpPath, "*.*");
                    foreach (string file in files)
                    {
                        System.IO.File.Delete(file);
                    }
                }
            }
        }

		/// <summary>
		/// Moves menus and command states from the previously active tab to the new one. The old
		/// document is deactivated, the new one is activated, and Save, Print, Page Setup and
		/// Preview are set from what the new document can do. Example: going from a FieldView to a
		/// VideoView calls DeactivateDocument(false) and keeps the merged menus. Going from a field
		/// tab to a tab of another document type calls DeactivateDocument(true).
		/// </summary>
		private void sandDockManager_ActiveTabbedDocumentChanged(object sender, System.EventArgs e)
		{
            // Menu bar layout is suspended while menus are swapped, so the bar is laid out once.
            // The resume at the end runs even after a logged exception.
            if (BarManager.MenuBar != null)
            {
                BarManager.MenuBar.SuspendLayout();
            }
            try
            {
                // The event can fire while the same tab is still active. In that case nothing
                // changes, not even oLastDockContent.
                if (this.DockingPanel.ActiveTabbedDocument != oLastDockContent)
                {
                    DockDocument ddContent;
                    // Only types whose immediate base is DockDocument count as documents. A class
                    // two levels below DockDocument, or DockDocument itself, fails this test and
                    // is treated as a tool panel.
                    if (oLastDockContent != null && oLastDockContent.GetType().BaseType == typeof(DockDocument))
                    {
                        ddContent = (DockDocument)oLastDockContent;
                        
                        if (this.DockingPanel.ActiveTabbedDocument != null)
                        {
                            // Menus are merged per document type, so switching between two views
                            // of the same type keeps them. FieldView and VideoView are treated as
                            // one family below.
                            bool bReloadMenus = oLastDockContent.GetType() != this.DockingPanel.ActiveTabbedDocument.GetType();

                            // dont reload menus is both controls are fieldviews or videoviews
                            if (oLastDockContent is FieldView || oLastDockContent is VideoView)
                            {
                                if (this.DockingPanel.ActiveTabbedDocument is FieldView || this.DockingPanel.ActiveTabbedDocument is VideoView)
                                {
                                    bReloadMenus = false;
                                }
                            }

                            // A DockDocument with no Document is skipped here, but it is still
                            // recorded below as the last active tab.
                            if (ddContent.Document != null)
                            {
                                ddContent.Document.DeactivateDocument(bReloadMenus);
                            }
                        }
                        else
                        {
                            // With no new document active, the old one always drops its menus.
                            if (ddContent.Document != null)
                            {
                                ddContent.Document.DeactivateDocument(true);
                            }
                        }
                    }
                    if (this.DockingPanel.ActiveTabbedDocument != null)
                    {
                        // A tab that is not a document, such as a tool panel shown as a tabbed
                        // document, leaves every command item as it was.
                        if (this.DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
                        {
                            ddContent = (DockDocument)this.DockingPanel.ActiveTabbedDocument;
                            if (ddContent.Document != null)
                            {                                
                                ddContent.Document.ActivateDocument();

                                // Print and Page Setup are enabled only for documents that can
                                // print. The EnableMenuItems(true) call after this block enables
                                // them again unconditionally, so the later call decides the final
                                // state.
                                if (ddContent.Document.CanPrint())
                                {
                                    menuButtonItemPrint.Enabled = true;
                                    toolBarButtonPrint.Enabled = true;
                                    menuButtonItemPageSetup.Enabled = true;
                                }
                                else
                                {
                                    menuButtonItemPrint.Enabled = false;
                                    toolBarButtonPrint.Enabled = false;
                                    menuButtonItemPageSetup.Enabled = false;
                                }

                                // Preview and Save are shown or hidden rather than enabled.
                                // EnableMenuItems changes only Enabled, so an item hidden for a
                                // document that cannot save or preview stays hidden after
                                // EnableMenuItems(true).
                                if (ddContent.Document.CanPrintPreview())
                                {
                                    menuButtonItemPrintPreview.Visible = true;
                                    toolBarButtonPrintPreview.Visible = true;
                                }
                                else
                                {
                                    menuButtonItemPrintPreview.Visible = false;
                                    toolBarButtonPrintPreview.Visible = false;
                                }

                                if (ddContent.Document.CanSave())
                                {
                                    menuItemSave.Visible = true;
                                    menuItemSaveAs.Visible = true;
                                    toolBarButtonSave.Visible = true;
                                }
                                else
                                {
                                    menuItemSave.Visible = false;
                                    menuItemSaveAs.Visible = false;
                                    toolBarButtonSave.Visible = false;
                                }
                            }

                            EnableMenuItems(true);
                        }
                    }
                    else
                    {
                        // With no active tab, every document command and the Edit, Options and
                        // Window menus are disabled until a document is opened, created or
                        // activated again.
                        EnableMenuItems(false);
                    }
                    // Recorded even when the new tab is not a document, so the next change
                    // compares against the real previous tab.
                    oLastDockContent = this.DockingPanel.ActiveTabbedDocument;
                }
            }
            catch (Exception exp)
            {
                // Any exception is logged and not rethrown. oLastDockContent then keeps its old
                // value, so the next tab change runs the deactivate step for that same tab again.
                Logging.ProcessExpetion(exp);
            }
            if (BarManager.MenuBar != null)
            {
                BarManager.MenuBar.ResumeLayout();
            }
        }        
        
		private void sandDockManager_DockControlClosing(object sender, TD.SandDock.DockControlClosingEventArgs e)
		{
			int i = 0;
			i++;

		}

        private void MainWindow_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Folders and paths that no longer exist are skipped. Each file is opened in turn.
                string[] sFilePaths = (String[])e.Data.GetData(DataFormats.FileDrop);
                foreach (string sFilePath in sFilePaths)
                {
                    if (File.Exists(sFilePath))
                    {
                        // ProcessFileOpen skips extensions that are neither a field nor a plan
                        // file, so dropping other files has no effect and shows no message.
                        this.ProcessFileOpen(sFilePath);
                    }
                }
            }
        }

        private void MainWindow_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Copy is shown for any file drop; the file type is checked only when the drop is
                // handled.
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }        

        /// <summary>
        /// Shared handler for the menu items wired to it in InitializeComponent. It dispatches by
        /// comparing the sender with each item field in turn. A sender that matches none of them
        /// does nothing.
        /// </summary>
        public void MenuItemHandler(object sender, System.EventArgs e)
        {
            if (sender == menuItemNew)
            {
                this.New();
            }
            else if (sender == menuItemOpen)
            {
                this.Open();
            }
            else if (sender == menuButtonItemClose)
            {
                this.CloseDoc();
            }
            else if (sender == this.menuItemSave)
            {
                this.Save(false);
            }
            else if (sender == this.menuItemSaveAs)
            {
                this.Save(true);
            }
            else if (sender == menuButtonItemHelp)
            {
                this.ShowHelp();
            }
            else if (sender == menuItemExit)
            {
                this.Exit();
            }
        }

        /// <summary>
        /// Only New, Open and Save are dispatched here. The Print and Preview toolbar buttons have
        /// their own Activate handlers, wired in InitializeComponent.
        /// </summary>
        private void toolBar_ButtonClick(object sender, ToolBarItemEventArgs e)
        {
            if (e.Item == toolBarButtonNew)
            {
                this.New();
            }
            else if (e.Item == toolBarButtonOpen)
            {
                this.Open();
            }
            else if (e.Item == toolBarButtonSave)
            {
                this.Save(false);
            }
        }
        /// <summary>
        /// Uses the same immediate-base-type test as every active-document command in this class. A
        /// tab that fails the test makes the menu item do nothing.
        /// </summary>
        private void menuButtonItemPageSetup_Activate(object sender, System.EventArgs e)
        {
            if (this.DockingPanel.ActiveTabbedDocument != null)
            {
                if (this.DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
                {
                    DockDocument ddContent = (DockDocument)this.DockingPanel.ActiveTabbedDocument;
                    ddContent.Document.PageSetup();
                }
            }
        }
        private void menuButtonItemPrintPreview_Activate(object sender, System.EventArgs e)
        {
            if (this.DockingPanel.ActiveTabbedDocument != null)
            {
                if (this.DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
                {
                    DockDocument ddContent = (DockDocument)this.DockingPanel.ActiveTabbedDocument;
                    ddContent.Document.PrintPreview();
                }
            }
        }

        /// <summary>
        /// Shared by the Print menu item, its Ctrl+P shortcut and the toolbar Print button.
        /// </summary>
        private void menuButtonItemPrint_Activate(object sender, System.EventArgs e)
        {
            if (this.DockingPanel.ActiveTabbedDocument != null)
            {
                if (this.DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
                {
                    DockDocument ddContent = (DockDocument)this.DockingPanel.ActiveTabbedDocument;
                    ddContent.Document.Print();
                }
            }
        }
        /// <summary>
        /// ShowAbout is virtual and empty here, so the About item does nothing unless a derived
        /// class overrides it.
        /// </summary>
        private void menuButtonItemAbout_Activate(object sender, System.EventArgs e)
        {
            ShowAbout();
        }        

        private void menuItemFile_BeforePopup(object sender, TD.SandBar.MenuPopupEventArgs e)
        {
            // The submenu is rebuilt on every popup, so it always shows the RecentFile.1 to
            // RecentFile.6 settings as they are at the moment the File menu opens.
            this.menuButtonItemRecentFiles.Items.Clear();
            // Slots 1 to 6 match the six slots SetMRU writes. Empty slots are skipped, and the
            // menu is disabled when no slot is filled.
            for (int i=1; i <= 6; i++)
            {
                MenuButtonItem oButtonItem = new MenuButtonItem();
                string sRecentFile = this.oAppSettings.GetValue("RecentFile." + i);
                if (sRecentFile != null)
                {
                    oButtonItem.Text = sRecentFile;
                    menuButtonItemRecentFiles.Items.Add(oButtonItem);
                    // Each item is wired to menuItemFile_Activate, which reads the file path back
                    // from the item text.
                    oButtonItem.Activate += new System.EventHandler(this.menuItemFile_Activate);
                }
            }
            if (menuButtonItemRecentFiles.Items.Count == 0)
            {
                menuButtonItemRecentFiles.Enabled = false;
            }
            else
            {
                menuButtonItemRecentFiles.Enabled = true;
            }
        }

        private void menuItemFile_Activate(object sender, System.EventArgs e)
        {
            if (sender is MenuButtonItem)
            {
                // The item text is the full stored path. A file that has since been deleted is
                // silently ignored.
                FileInfo oFileInfo = new FileInfo(((MenuButtonItem)sender).Text);
                if (oFileInfo.Exists)
                {
                    this.ProcessFileOpen(oFileInfo.FullName);
                }
            }
        }
        
        
        private void menuButtonItemPlayingSpeed_Activate(object sender, System.EventArgs e)
        {
            PlaySpeedForm playForm = new PlaySpeedForm();
            // Default speed is 4, and it is persisted the first time it is missing. int.Parse
            // throws on a stored value that is not an integer.
            int iPlaySpeed = 4;
            string sPlaySpeed = oAppSettings.GetValue("PlaySpeed");
            if (sPlaySpeed != null)
            {
                // Throws FormatException on a non-integer stored value.
                iPlaySpeed = int.Parse(sPlaySpeed);
            }
            else
            {
                oAppSettings.SetValue("PlaySpeed", iPlaySpeed.ToString());
            }
            playForm.Speed = iPlaySpeed;
            // Cancelling keeps the stored speed, including the default of 4 that may have just
            // been written above.
            if (playForm.ShowDialog(this) == DialogResult.OK)
            {
                oAppSettings.SetValue("PlaySpeed", playForm.Speed.ToString());
            }
        }
        /// <summary>
        /// The item's Tag is the settings key. InitializeComponent gives every item wired to this
        /// handler a Tag, and SetAppSetting looks the item up again by that Tag.
        /// </summary>
        private void menuButtonItemOptions_Activate(object sender, System.EventArgs e)
        {
            MenuButtonItem oMenuItem = (MenuButtonItem)sender;
            string sTag = oMenuItem.Tag.ToString();
            this.SetAppSetting(sTag);
        }

        /// <summary>
        /// Toggles the check state of the Options item whose Tag is sTag, stores the new state
        /// under that same key, and redraws the active document. Example: with ShowLabelLines
        /// checked, a call unchecks the item and stores "False". It is public, so other code can
        /// toggle an option exactly as the menu does.
        /// </summary>
        public void SetAppSetting(string sTag)
        {
            MenuButtonItem oMenuItem = GetMenuButtonByTag(sTag, menuBarItemOptions.Items);
            // GetMenuButtonByTag returns null for an unknown tag, so sTag must be a Tag set on an
            // item under the Options menu.
            if (oMenuItem.Checked)
            {
                oMenuItem.Checked = false;
            }
            else
            {
                oMenuItem.Checked = true;
            }
            // The setting is stored as the bool's string form, "True" or "False", which
            // SetOptionMenuButton and Init read back with bool.Parse.
            oAppSettings.SetValue(sTag, oMenuItem.Checked.ToString());
            // Only the active document gets UpdateView here. Other open documents are not touched
            // by this call.
            if (this.DockingPanel.ActiveTabbedDocument != null)
            {
                if (this.DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
                {
                    DockDocument ddContent = (DockDocument)this.DockingPanel.ActiveTabbedDocument;
                    ddContent.Document.UpdateView();
                }
            }
        }
        
        private void menuButtonItemUpdates_Activate(object sender, System.EventArgs e)
        {
            // The base overload returns an empty string without contacting anything; derived
            // classes supply the URL.
            CheckForUpdates(false);
        }

        /// <summary>
        /// Reopens a tool panel chosen from the Window menu. Toolbox, Comments and Plan reopen only
        /// when DockSituation is None. Layers and Video use their Tag to tell the first open from a
        /// reopen, and they also set the matching open flag that is saved on close.
        /// </summary>
        private void menuButtonItemWindow_Activate(object sender, System.EventArgs e)
        {
            if (sender == menuButtonItemToolbox)
            {
                // Reopens the panel only when it is fully closed. A panel that is already docked
                // or floating is left where it is.
                if (oToolBoxForm.DockSituation == DockSituation.None)
                {
                    oToolBoxForm.Open();
                }                
            }
            else if (sender == menuButtonItemComments)
            {
                if (oComnmentsForm.DockSituation == DockSituation.None)
                {
                    oComnmentsForm.Open();
                }                
            }
            else if (sender == this.menuButtonItemLayers)
            {
                // Tag is set to false in Init and becomes true on the first open. The first open
                // docks the panel at the top; later opens reuse its last position.
                if ((bool)oLayersInfo.Tag)
                {
                    if (!oLayersInfo.IsOpen)
                    {
                        oLayersInfo.Open();
                    }
                }
                else
                {
                    // Marked before opening, so a second click takes the reopen path instead of
                    // docking again.
                    oLayersInfo.Tag = true;
                    oLayersInfo.OpenDocked(ContainerDockLocation.Top);
                }
                bLayerOpen = true;
            }
            else if (sender == this.menuButtonItemVideo)
            {
                // Uses the same first-open logic as the layers panel, with the video panel's own
                // Tag and the VideoOpen flag.
                if ((bool)oVideoLibrary.Tag)
                {
                    if (!oVideoLibrary.IsOpen)
                    {
                        oVideoLibrary.Open();
                    }
                }
                else
                {
                    oVideoLibrary.Tag = true;
                    oVideoLibrary.OpenDocked(ContainerDockLocation.Top);
                }
                bVideoOpen = true;
            }
            else if (sender == this.menuButtonItemPlan)
            {
                if (oPlanTreeForm.DockSituation == DockSituation.None)
                {
                    oPlanTreeForm.Open();
                }                
            }
        }        
        private void menuButtonItemImport_Activate(object sender, System.EventArgs e)
        {
            FieldImportForm impForm = new FieldImportForm();
            impForm.SportCtrl = this.oSportCtrl;
            impForm.ShowDialog(this);
        }
        private void menuButtonItemImageSize_Activate(object sender, System.EventArgs e)
        {
            ImageSizeForm imgSizeForm = new ImageSizeForm();
            float fScale = 1.0f;
            string sImgScale = oAppSettings.GetValue("ImageScale");
            if (sImgScale != null)
            {
                // Parsed with the current culture; ToString writes with the same culture, so both
                // sides match on one machine.
                fScale = float.Parse(sImgScale);
            }
            else
            {
                oAppSettings.SetValue("ImageScale", fScale.ToString());
            }
            // Scale is clamped to at least 0.5 before the dialog sees it. The clamped value is not
            // written back unless the user confirms.
            if (fScale < 0.5f)
            {
                fScale = 0.5f;
            }
            // Example: a stored scale of 0.3 appears in the dialog as 0.5. If the user cancels,
            // 0.3 stays stored and documents keep their current size.
            imgSizeForm.ImageSize = fScale;
            // LineWidth defaults to "1" when it is unset.
            imgSizeForm.LineWidth = float.Parse(oAppSettings.GetValue("LineWidth", "1"));
            if (imgSizeForm.ShowDialog(this) == DialogResult.OK)
            {
                oAppSettings.SetValue("ImageScale", imgSizeForm.ImageSize.ToString());
                oAppSettings.SetValue("LineWidth", imgSizeForm.LineWidth.ToString());
                // Every open document, not just the active one, is resized to the new icon size.
                DockControl[] controls = this.DockingPanel.GetDockControls();
                for (int i = 0; i < controls.Length; i++)
                {
                    // Only tabs whose immediate base is DockDocument and that have a Document get
                    // the new size. Tool panels are passed over.
                    if (controls[i].GetType().BaseType == typeof(DockDocument))
                    {
                        DockDocument doc = (DockDocument)controls[i];
                        if (doc.Document != null)
                        {
                            doc.Document.UpdateIconSize(imgSizeForm.ImageSize);
                        }
                    }
                }
            }
        }        
		#endregion
        public void Open()
        {
            OpenFileDialog oDialog = new OpenFileDialog();
            // The filter order is field, optional legacy hockey field, then plan. FilterIndex
            // defaults to the first entry, so field files are shown first.
            oDialog.Filter = oSportCtrl.Info.Name + " Field (*." + oSportCtrl.Info.FieldExtension + ")|*." + oSportCtrl.Info.FieldExtension;
            // for kids hockey, support hockey pro field files
            if (oSportCtrl.Info.Name.IndexOf("Hockey") != -1 && oSportCtrl.Info.Name.IndexOf("Ice Hockey") == -1)
            {
                // Example: a sport named "Hockey Pro" gets the extra .fld entry, while one named
                // "Ice Hockey Pro" does not.
                oDialog.Filter += "|Hockey Pro 2004 Field (*.fld)|*.fld";
            }
            oDialog.Filter += "|" + oSportCtrl.Info.Name + " Plan (*." + oSportCtrl.Info.PlanExtension + ")|*." + oSportCtrl.Info.PlanExtension;
            oDialog.FileName = "";
            oDialog.DefaultExt = "." + oSportCtrl.Info.FieldExtension;
            oDialog.CheckFileExists =true;
            oDialog.CheckPathExists =true;

            DialogResult eResult = oDialog.ShowDialog();
            if (eResult == DialogResult.OK)
            {
                // CheckFileExists and CheckPathExists make the dialog return only an existing
                // path. ProcessFileOpen still checks the extension and skips anything that is
                // neither field nor plan.
                this.ProcessFileOpen(oDialog.FileName);
            }
        }
        
        private void CloseDoc()
        {
            if (this.DockingPanel.ActiveTabbedDocument != null)
            {
                if (this.DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
                {
                    // Close goes through the document, so it can still refuse, for example over
                    // unsaved changes.
                    this.DockingPanel.ActiveTabbedDocument.Close();
                }
            }
        }
        /// <summary>
        /// Searches every dock control for a document whose FilePath equals fieldName. If one is
        /// found, its tab is brought to the front and true is returned. The !retVal term in the
        /// loop condition ends the search at the first match. ProcessFileOpen uses this to avoid
        /// loading the same file twice.
        /// </summary>
        private bool IsFieldOpen(string fieldName)
        {
            bool retVal = false;
            DockControl[] controls = this.DockingPanel.GetDockControls();
            for (int i = 0; i < controls.Length && !retVal; i++)
            {
                if (controls[i].GetType().BaseType == typeof(DockDocument))
                {
                    DockDocument doc = (DockDocument)controls[i];
                    // Paths are compared as exact strings, so the same file reached through a
                    // different path form opens a second time.
                    if (doc.Document != null && doc.Document.FilePath == fieldName)
                    {
                        doc.Activate();
                        retVal = true;
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Saves the active document and reports a failed write in a message box. Save As is used
        /// when asked for, or when the document is new. Example: Ctrl+S on a new, never-saved drill
        /// goes to SaveAs, and the path the document then reports is moved to the top of the
        /// recent-files list.
        /// </summary>
        private void Save(bool bSaveAs)
        {
            bool bRet = true;
            DockDocument ddContent = null;
            if (this.DockingPanel.ActiveTabbedDocument != null)
            {                    
                if (this.DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
                {
                    ddContent = (DockDocument)this.DockingPanel.ActiveTabbedDocument;
                    // A new document has no path yet, so it always goes through Save As. The
                    // recent-files list is updated with whatever path the document reports after
                    // the save, even if the save failed.
                    if (bSaveAs || ddContent.Document.IsNew)
                    {
                        bRet = ddContent.Document.Save(SportDoc.enSaveType.SaveAs);
                        SetMRU(ddContent.Document.FilePath);
                    }
                    else
                    {
                        // A plain save leaves the recent-files list unchanged, because the path is
                        // already known.
                        bRet = ddContent.Document.Save(SportDoc.enSaveType.Save);
                    }
                    if (!bRet)
                    {
                        MessageBox.Show("Error writing file " + ddContent.Document.FilePath + ".\n\nPlease check there is free space and you have write access.");
                    }
                }
            }
        }        
        /// <summary>
        /// No document is created by this method itself. It passes the sport info and this window
        /// to NewForm, and it enables the document menus only when the dialog returns OK.
        /// </summary>
        public void New()
        {
            NewForm newForm = new NewForm();
            newForm.Info = this.oSportCtrl.Info;
            newForm.MainWnd = this;
            if (newForm.ShowDialog(this) == DialogResult.OK)
            {
                // Menus are enabled only when the dialog is confirmed; a cancelled New leaves them
                // unchanged.
                EnableMenuItems(true);
            }
        }

        private void Exit()
        {
            // Goes through the Closing handler, so documents can still cancel.
            this.Close();
        }
        private void SetMRU(string sNewFile)
        {
            // Builds the list of up to six recent files, newest first, with any older copy of
            // sNewFile removed. Example: stored A,B,C and new file B gives B,A,C. Stored 1..6 plus
            // a new X gives X,1..5, and 6 is dropped.
            ArrayList alMRU = new ArrayList();
            for (int i = 1; i <= 6; i++)
            {
                string sMRUFile = this.oAppSettings.GetValue("RecentFile." + i);
                if (sMRUFile != null)
                {
                    // The comparison is an exact string match, so the same file written with
                    // different letter case counts as a separate entry.
                    if (sNewFile != sMRUFile)
                    {
                        alMRU.Add(sMRUFile);
                    }
                }
            }
            alMRU.Insert(0, sNewFile);
            int iMaxItems = alMRU.Count;
            if (iMaxItems > 6)
            {
                iMaxItems = 6;
            }
            // Only slots up to the list length are written. The list never shrinks here, because
            // an existing entry is only moved and never removed.
            for (int i = 1; i <= iMaxItems; i++)
            {
                this.oAppSettings.SetValue("RecentFile." + i, (string)alMRU[i - 1]);
            }
        }
        /// <summary>
        /// Sets Enabled on every document-dependent command in one place. It is called with true
        /// after a file is opened or a New dialog is confirmed and when a document tab becomes
        /// active, and with false only when no tab is active.
        /// </summary>
        private void EnableMenuItems(bool bEnabled)
        {
            menuItemSave.Enabled = bEnabled;
            menuItemSaveAs.Enabled = bEnabled;

            toolBarButtonSave.Enabled = bEnabled;

            menuButtonItemPageSetup.Enabled = bEnabled;
            menuButtonItemPrintPreview.Enabled = bEnabled;
            menuButtonItemPrint.Enabled = bEnabled;

            toolBarButtonPrint.Enabled = bEnabled;
            toolBarButtonPrintPreview.Enabled = bEnabled;

            menuItemEdit.Enabled = bEnabled;

            menuBarItemOptions.Enabled = bEnabled;
            menuBarItemWindow.Enabled = bEnabled;
            
        }
        private MenuButtonItem GetMenuButtonByTag(string sTag, MenuItemBase.MenuItemCollection oMenuCol)
        {
            int i = 0;
            bool bFound = false;
            MenuButtonItem menuItem = null;
            // Search is depth first. The loop condition stops on a match before i is used again,
            // so the found item is returned rather than a later sibling. A failed sub-search
            // resets menuItem to null through the check below.
            for (; (i < oMenuCol.Count) && !bFound; i++)
            {
                // Each entry is cast to MenuButtonItem, so the searched collection may hold only
                // that item type. The Options menu built in InitializeComponent holds only such
                // items.
                menuItem = (MenuButtonItem)oMenuCol[i];
                if (menuItem.Tag != null && menuItem.Tag.ToString() == sTag)
                {
                    bFound = true;
                }
                if (!bFound && menuItem.Items.Count > 0)
                {
                    menuItem = GetMenuButtonByTag(sTag, menuItem.Items);
                    if (menuItem != null)
                    {
                        bFound = true;
                    }
                }
            }
            // Needed because menuItem holds the last item visited even when nothing matched.
            if (!bFound)
            {
                menuItem = null;
            }
            return menuItem;
        }
        /// <summary>
        /// Walks the Options menu tree recursively. Each tagged item either takes its check state
        /// from the stored "True" or "False" value, or, if nothing is stored yet, writes its
        /// current Checked state so later reads find a value. Example: on a first run Loop is
        /// unchecked in the designer, so "False" is stored under PlayLoop.
        /// </summary>
        private void SetOptionMenuButton(MenuItemBase.MenuItemCollection oMenuCol)
        {
            int i = 0;
            MenuButtonItem menuItem = null;
            for (i = 0; i < oMenuCol.Count; i++)
            {
                menuItem = (MenuButtonItem)oMenuCol[i];
                // Items with no Tag are skipped, but their children are still visited below.
                // General, Labels and Playing have no Tag, and their tagged sub-items are still
                // handled. Field Icon Size, Font Set Up and Speed have no Tag either and are also
                // skipped.
                if (menuItem.Tag != null && menuItem.Tag.ToString().Length > 0)
                {
                    string sVal = oAppSettings.GetValue(menuItem.Tag.ToString());
                    if (sVal != null)
                    {
                        menuItem.Checked = bool.Parse(sVal);
                    }
                    else
                    {
                        oAppSettings.SetValue(menuItem.Tag.ToString(), menuItem.Checked.ToString());
                    }
                }
                if (menuItem.Items.Count > 0)
                {
                    this.SetOptionMenuButton(menuItem.Items);
                }
            }
        }
        
        /// <summary>
        /// Central open path for the Open dialog, drag and drop, the recent-files menu and the
        /// command line. An already open file is only brought to the front. Otherwise the extension
        /// selects a drill or a training-plan document, and on success the path goes to the recent
        /// list and the menus are enabled. A failed load shows an error instead. Any other
        /// extension is ignored without a message.
        /// </summary>
        public void ProcessFileOpen(string sFilename)
        {
            // If the file is already open, IsFieldOpen activates its tab and nothing is loaded
            // again.
            if (!this.IsFieldOpen(sFilename))
            {
                FileInfo oFile = new FileInfo(sFilename);                
                // Field extensions are compared in lower case. .fld files from the older hockey
                // format are accepted for any sport whose name contains "Hockey".
                if (oFile.Extension.ToLower() == "." + this.oSportCtrl.Info.FieldExtension ||
                    (oFile.Extension.ToLower() == ".fld" && this.oSportCtrl.Info.Name.IndexOf("Hockey") != -1))
                {
                    // A new document object is made for each file. Open receives this window and
                    // the path and returns false when loading fails, and in that case the recent
                    // list and the menu states stay unchanged.
                    SportDocDrill sDoc = new SportDocDrill();
                    if (!sDoc.Open(this, sFilename))
                    {
                        MessageBox.Show(this, "Error Loading Field File.", oSportCtrl.Info.Name);
                    }
                    else
                    {
                        SetMRU(sFilename);
                        EnableMenuItems(true);
                    }
                }
                else if (oFile.Extension == "." + this.oSportCtrl.Info.PlanExtension)
                {
                    SportDocTrainingPlan sDoc = new SportDocTrainingPlan();
                    if (!sDoc.Open(this, sFilename))
                    {
                        MessageBox.Show(this, "Error Loading Plan File.", oSportCtrl.Info.Name);
                    }
                    else
                    {
                        SetMRU(sFilename);
                        EnableMenuItems(true);
                    }
                }

            }
        }

        #region Licensing
        /// <summary>
        /// Init calls this once, after the settings and tool panels exist and before the start page
        /// or any file is opened. The base version ends the application, so Init only continues
        /// with a license check in place when a derived window overrides this.
        /// </summary>
        public virtual void CheckLicense()
        {
            Application.Exit();
        }
        /// <summary>
        /// The base version returns null for every key.
        /// </summary>
        public virtual Infralution.Licensing.EncryptedLicense CheckCDKey(string sCDKey)
        {
            return null;
        }
        #endregion

        #region Stream Functions
        /// <summary>
        /// Base returns null; Init passes this to OpenFormStream, so a derived class must supply
        /// the data.
        /// </summary>
        public virtual System.IO.Stream GetSportDataStream()
        {
            return null;
        }

        #endregion

        #region Various Windows

        public virtual void ShowAbout()
        {
        }
        /// <summary>
        /// Init calls this only when no file was passed on the command line. The base version is
        /// empty.
        /// </summary>
        public virtual void ShowSplash()
        {
        }
        public virtual string CheckForUpdates(bool bQuiet)
        {
            return "";
        }
        /// <summary>
        /// Downloads a version string from sURL and compares it with Application.ProductVersion.
        /// bQuiet chooses between showing message boxes, which leaves the return value empty, and
        /// returning a status string for the caller to display. Example: server text "2.1.0"
        /// against product "2.0.5" makes CompareTo negative, so a newer version is reported.
        /// </summary>
        public virtual string CheckForUpdates(bool bQuiet, string sURL)
        {
            string sRet = "";

            // Uri construction happens outside the try, so a malformed URL throws to the caller.
            WebRequest webRequest = WebRequest.Create(new Uri(sURL));
            try
            {                    
                WebResponse response = webRequest.GetResponse();
                Stream dataStream = response.GetResponseStream();
                
                StreamReader reader = new StreamReader(dataStream, Encoding.ASCII);
                // Trim removes surrounding whitespace and line breaks, so System.Version receives
                // only the bare version text.
                string responseFromServer = reader.ReadToEnd().Trim();
                
                // Version throws FormatException, ArgumentException or OverflowException on text
                // it cannot parse, including the product version. Each of these is handled below
                // through UpdateDataUnreadable.
                Version serverVersion = new Version(responseFromServer);
                Version appVersion = new Version(Application.ProductVersion);
                // An equal or newer local version counts as up to date.
                int i = appVersion.CompareTo(serverVersion);
                if (i < 0)
                {                    
                    if (!bQuiet)
                    {
                        DialogResult res = MessageBox.Show(this, "A new version of " + this.SportCtrl.Info.Name + " is available from the PelteVo Software website www.peltevo.example.\n\nDo want to go the PelteVo Software website now?",
                            this.SportCtrl.Info.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);

                        if (res == DialogResult.Yes)
                        {
                            // The site is opened through the shell with the Open verb, so the
                            // system's default handler for web addresses shows it.
                            Process process = new Process();
                            process.StartInfo.FileName = "http://www.peltevo.example";
                            process.StartInfo.Verb = "Open";
                            process.Start();
                        }
                    }
                    else
                    {
                        // In quiet mode nothing is shown; the text is returned for the caller to
                        // display.
                        sRet = "A new version of " + this.SportCtrl.Info.Name + " is available. Click Here";
                    }
                }
                else
                {
                    if (!bQuiet)
                    {
                        MessageBox.Show(this, "Your version of " + this.SportCtrl.Info.Name + " is up to date.", this.SportCtrl.Info.Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        sRet = this.SportCtrl.Info.Name + " is up to date.";
                    }
                }

                reader.Close();
                dataStream.Close();
                response.Close();
            }
            catch (WebException exp)
            {
                // Connection failures and error status codes from the server arrive as
                // WebException.
                Trace.WriteLine(exp.ToString());
                if (!bQuiet)
                {
                    MessageBox.Show(this, "The update server could not be contacted. Please check your Internet connection and try again.", this.SportCtrl.Info.Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    sRet = "Could not contact server.";
                }
            }
            catch (FormatException exp)
            {
                sRet = UpdateDataUnreadable(exp, bQuiet);
            }
            catch (ArgumentException exp)
            {
                sRet = UpdateDataUnreadable(exp, bQuiet);
            }
            catch (OverflowException exp)
            {
                sRet = UpdateDataUnreadable(exp, bQuiet);
            }
            return sRet;
        }

        /// <summary>
        /// Shared by the three parse failures. It traces the exception, then either returns a
        /// status string in quiet mode or shows a message and returns an empty string, which
        /// matches the return convention of CheckForUpdates.
        /// </summary>
        protected string UpdateDataUnreadable(Exception exp, bool bQuiet)
        {
            Trace.WriteLine(exp.ToString());
            if (bQuiet)
                return "Could not read update information.";
            MessageBox.Show(this, "The update information could not be read. Please try again later.", this.SportCtrl.Info.Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return "";
        }

        /// <summary>
        /// F1 and Help &gt; Contents reach this through MenuItemHandler. The base version does
        /// nothing.
        /// </summary>
        public virtual void ShowHelp()
        {
        }

        #endregion
        public virtual int GetDemoDays()
        {
            Infralution.Licensing.EvaluationMonitor moniter = new Infralution.Licensing.EvaluationMonitor( 
            new FileInfo( Application.ExecutablePath).Name+ Application.ProductVersion.ToString() + ".XXX");            

            // An unreadable evaluation record counts as 60 days in use. The record name combines
            // the executable name with the product version, so each version is tracked separately.
            if (moniter.Invalid)
            {
                return 60;
            }
            else
            {
                return moniter.DaysInUse;
            }            
        }
		/// <summary>
		/// Reads the names from the sport data loaded in Init, so it needs Init to have opened the
		/// data stream successfully.
		/// </summary>
		public virtual string GetAppName(enAppNameType iType)
		{
			string sRet = "";
			switch (iType)
			{
				case enAppNameType.Full:
					// Any other enum value returns an empty string.
					sRet = this.SportCtrl.Info.Name;
					break;
				case enAppNameType.Short:
					sRet = this.SportCtrl.Info.ShortName;
					break;
			}
			return sRet;
		}
        
        /// <summary>
        /// Stores the dock manager's current layout string under the key for the given type. None
        /// and any other value store nothing. LoadLayout reads the same two keys back.
        /// </summary>
        public void SaveLayout(enLayoutType iLayout)
        {
            switch (iLayout)
            {
                case enLayoutType.Field:
                    // The layout is stored per document kind, so field and plan views each restore
                    // their own panel arrangement.
                    oAppSettings.SetValue("FieldLayout", this.DockingPanel.GetLayout());
                    break;
                case enLayoutType.Plan:
                    oAppSettings.SetValue("PlanLayout", this.DockingPanel.GetLayout());
                    break;
                default:
                    break;
            }            
        }

        public void LoadLayout(enLayoutType iLayout)
        {
            // Layout changes are skipped while the user is dragging a panel, because SetLayout
            // would interfere with the drag.
            if (!bIsDocking)
            {
                string sVal = null;
                // A saved layout is applied only when the layout type changes. Repeated calls for
                // the current type leave sVal null and change nothing.
                if (iCurrentLayout != iLayout)
                {
                    switch (iLayout)
                    {
                        case enLayoutType.Field:
                            sVal = oAppSettings.GetValue("FieldLayout");
                                break;
                         case enLayoutType.Plan:
                                sVal = oAppSettings.GetValue("PlanLayout");
                            break;
                    }
                    // The current type is updated even when no layout is stored, so a later call
                    // for the same type does not read the settings again.
                    iCurrentLayout = iLayout;
                }
                if (sVal != null)
                {
                    // Example: switching from a field tab to a plan tab applies the stored
                    // PlanLayout once. Opening a second plan tab after that leaves the panels as
                    // the user has arranged them.
                    this.DockingPanel.SetLayout(sVal);
                }
            }
        }

        /// <summary>
        /// Runs the startup that depends on the sport data. It loads that data, creates the data
        /// folders and the settings, moves an older custom toolbox into the user folder, loads
        /// extra icon packs, and creates the five tool panels. It then restores window bounds and
        /// option states, checks the license, and opens the start page and any file passed on the
        /// command line. It is protected and only a derived class can call it.
        /// </summary>
        protected void Init()
        {
            // Import is hidden at startup, so menuButtonItemImport_Activate is reachable only
            // after other code shows the item again.
            this.menuButtonItemImport.Visible = false;            
            this.oSportCtrl = new SportController();
            // Everything below depends on oSportCtrl.Info. The method returns right after
            // Application.Exit, because Exit does not stop the code that follows it.
            if (!oSportCtrl.OpenFormStream(GetSportDataStream()))
            {               
                MessageBox.Show("Error opening data file.");                
                Application.Exit();            
                return;            
            }
            // The product prefix is stripped from the folder name. Example: a sport named
            // "PelteVo Soccer Pro" gets the folder "...\PelteVo Software\Soccer Pro".
            this.CommonDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\PelteVo Software\\" + oSportCtrl.Info.Name.Replace("PelteVo ", "");
            this.UserDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\PelteVo Software\\" + oSportCtrl.Info.Name.Replace("PelteVo ", "");
            this.oSportCtrl.CommonDataPath = this.CommonDataPath;
            this.oSportCtrl.UserDataPath = this.UserDataPath;

            if (!Directory.Exists(this.CommonDataPath))
            {
                // CreateDirectory also creates any missing parent folders, including the shared
                // parent folder under the data root.
                Directory.CreateDirectory(this.CommonDataPath);
            }
            if (!Directory.Exists(this.UserDataPath))
            {
                Directory.CreateDirectory(this.UserDataPath);
            }

            // Settings must exist before any panel, the window position or the option menus read
            // them below.
            this.oAppSettings = new peltevo.Configuration.ApplicationSettings(this.UserDataPath + "\\");

            //
            // Move Old Toolbox to new directory
            // if Image path is custom move into new location
            //
            if (File.Exists(Path.GetDirectoryName(Application.ExecutablePath) + "\\custom_toolbox.spdb"))
            {
                // The move takes place only while the old toolbox file sits next to the
                // executable. Afterwards it is no longer there, so later starts skip this whole
                // block.
                File.Move(Path.GetDirectoryName(Application.ExecutablePath) + "\\custom_toolbox.spdb", this.UserDataPath + "\\custom_toolbox.spdb");
                if (Directory.Exists(Path.GetDirectoryName(Application.ExecutablePath) + "\\Images\\Custom"))
                {
                    System.IO.DirectoryInfo oDirInfo = new DirectoryInfo(Path.GetDirectoryName(Application.ExecutablePath) + "\\Images\\Custom");
                    System.IO.FileInfo[] oFiles = oDirInfo.GetFiles("*.*");
                    if (!Directory.Exists(this.UserDataPath + "\\Images\\Custom"))
                    {
                        Directory.CreateDirectory(this.UserDataPath + "\\Images\\Custom");
                    }
                    foreach (FileInfo oFile in oFiles)
                    {
                        // Images keep their names and move into Images\Custom under the user
                        // folder, which matches the base folder passed to LoadCustomToolbox below.
                        File.Move(oFile.FullName, this.UserDataPath + "\\Images\\Custom\\" + oFile.Name);
                    }
                }
            }
            if (File.Exists(this.UserDataPath + "\\custom_toolbox.spdb"))
            {
                // LoadCustomToolbox gets the user folder as its base, so custom images are
                // resolved there. The loaded items go both into CustomToolbox and into the sport's
                // image list.
                this.oSportCtrl.CustomToolbox.AddRange(this.oSportCtrl.LoadCustomToolbox(this.UserDataPath + "\\custom_toolbox.spdb", 
                this.oSportCtrl.Info.ShortName, this.UserDataPath));
                this.oSportCtrl.Info.Images.AddRange(this.oSportCtrl.CustomToolbox);
            }
            DirectoryInfo oAppDir = new DirectoryInfo(Path.GetDirectoryName(Application.ExecutablePath));              
            // Every file named "icon pack*.spdb" in the program folder is added to the image list.
            // Their images resolve relative to the program folder, not the user folder.
            FileInfo[] oPacks = oAppDir.GetFiles("icon pack*.spdb");
            foreach (FileInfo oFile in oPacks)
            {
                this.oSportCtrl.Info.Images.AddRange(this.oSportCtrl.LoadCustomToolbox(oFile.FullName, 
                    this.oSportCtrl.Info.ShortName, Path.GetDirectoryName(Application.ExecutablePath)));
            }

            this.Text = this.oSportCtrl.Info.Name;
            // create all tool widnow
            //

            this.oToolBoxForm = new ToolBoxForm();
            // Only the toolbox receives the settings object. The toolbox and the plan tree both
            // receive the SportController.
            this.oToolBoxForm.AppSettings = this.oAppSettings;
            this.oToolBoxForm.SportCtrl = this.oSportCtrl;
            this.oToolBoxForm.PersistState = true;
            // Each panel has a fixed Guid, which the dock manager uses to match saved layouts to
            // panels. Changing a Guid orphans layouts that users have already stored.
            this.oToolBoxForm.Guid = new System.Guid("fdd4cde4-b825-4bdb-be58-9a4d7eb7d11d");
            this.oToolBoxForm.Manager = this.DockingPanel;
            // Tag starts as false on all five panels. In this class only the layers and video
            // panels ever change it, in menuButtonItemWindow_Activate.
            this.oToolBoxForm.Tag = false;

            //comments window
            this.oComnmentsForm = new CommentsForm();
            this.oComnmentsForm.PersistState = true;
            this.oComnmentsForm.Guid = new System.Guid("85529800-719A-4a1e-8B74-939B48B0A478");
            this.oComnmentsForm.Manager = this.DockingPanel;
            this.oComnmentsForm.Tag = false;
            
			//layer info
			this.oLayersInfo = new LayerInfoForm();
			this.oLayersInfo.PersistState = true;
			this.oLayersInfo.Guid = new System.Guid("4EC5189C-FC5B-4fc5-BF7E-B9973E88BB8E");
			this.oLayersInfo.Manager = this.DockingPanel;
			this.oLayersInfo.Tag = false;

			// video library
			this.oVideoLibrary = new VideoLibraryForm();
			this.oVideoLibrary.PersistState = true;
			this.oVideoLibrary.Guid = new System.Guid("C0A7F0F8-B695-4021-B24B-573FF9731666");
			this.oVideoLibrary.Manager = this.DockingPanel;
			this.oVideoLibrary.Tag = false;
            
            // plan window
            this.oPlanTreeForm = new PlanTreeForm();
            this.oPlanTreeForm.SportCtrl = this.oSportCtrl;
            this.oPlanTreeForm.PersistState = true;
            this.oPlanTreeForm.Guid = new System.Guid("5f1cb0ca-fd83-4aa6-a8a4-599dc4985040");
            this.oPlanTreeForm.Manager = this.DockingPanel;
            this.oPlanTreeForm.Tag = false;

            this.alDocuments = new ArrayList();
            // Defaults come from the designer location. Each stored value overrides its part
            // separately, and a value that fails to parse keeps the default and shows a message
            // instead of stopping startup.
            Point pntLoc = this.Location;
            int iX = pntLoc.X;
            int iY = pntLoc.Y;
            string sVal = this.oAppSettings.GetValue("MainForm.X");
            if (sVal != null)
            {
                try
                {
                    iX = int.Parse(sVal);
                }
                catch
                {
                    MessageBox.Show(this, "Error getting height value.");
                }
            }
            sVal = this.oAppSettings.GetValue("MainForm.Y");
            if (sVal != null)
            {
                try
                {
                    iY = int.Parse(sVal);
                }
                catch
                {
                    MessageBox.Show(this, "Error getting height value.");
                }
            }
            // Location is set before the size and the state, so a window restored maximized keeps
            // the saved normal bounds as its restore size.
            this.Location = new Point(iX, iY);
            sVal = this.oAppSettings.GetValue("MainForm.Height");
            if (sVal != null)
            {
                try
                {
                    this.Height = int.Parse(sVal);
                }
                catch
                {
                    MessageBox.Show(this, "Error getting height value.");
                }
            }
            sVal = this.oAppSettings.GetValue("MainForm.Width");
            if (sVal != null)
            {
                try
                {
                    this.Width = int.Parse(sVal);
                }
                catch
                {
                    MessageBox.Show(this, "Error getting width value.");
                }
            }
            sVal = this.oAppSettings.GetValue("MainForm.WindowState");
            if (sVal != null)
            {
                try
                {
                    this.WindowState = (FormWindowState)int.Parse(sVal);
                }
                catch
                {
                    // Both keys are written after the document check, so settings are saved even
                    // when a document later cancels the close. Position and size are stored only
                    // in the Normal state, so maximized or minimized bounds never overwrite the
                    // restore size. The state is always stored as its integer value, which Init
                    // casts back.
                    MessageBox.Show(this, "Error getting window state value.");
                }
            }
            // set play speed if necessary
            sVal = this.oAppSettings.GetValue("PlaySpeed");
            // Makes sure PlaySpeed has a value before the speed dialog is first opened. The dialog
            // handler uses the same default.
            if (sVal == null)
            {
                this.oAppSettings.SetValue("PlaySpeed", "4");
            }
            // Applies stored check states to the option items. Items with no stored value get
            // their designer default written, so every tag has a value afterwards.
            this.SetOptionMenuButton(menuBarItemOptions.Items);

            // layer attributes	
            this.LayerOpen = false;

            // video attributes	
            this.VideoOpen = false;

            // The base implementation exits the application; it is meant to be overridden.
            this.CheckLicense();

            sVal = this.oAppSettings.GetValue("ShowStartPage");
            bool bShowStartPage = true;
            if (sVal != null)
            {
                // Throws on a stored value other than a bool string. SetOptionMenuButton has
                // already parsed this same key.
                bShowStartPage = bool.Parse(sVal);
            }
            // The start page is created before the command-line file is processed, so an opened
            // file is added after it.
            if (bShowStartPage)
            {
                SportDocStart start = new SportDocStart();
                start.New(this);
            }

            string[] args = Environment.GetCommandLineArgs();
            // args[0] is the executable, so a length of 1 means no file was passed. Only args[1]
            // is used, and only when it exists as a file.
            if (args.Length == 1)
            {
                ShowSplash();
            }
            else
            {
                string sFilePath = args[1];
                if (File.Exists(sFilePath))
                {
                    this.ProcessFileOpen(sFilePath);
                }
            }

        }

		/// <summary>
		/// Static setup of the unhandled-exception dialog, so it can run before any MainWindow
		/// exists. One handler shows the formatted report. The other posts it to the error-report
		/// page when the user agrees, and then restarts the program if asked. RestartApp is preset
		/// to false.
		/// </summary>
		public static void SetUnhandledExceptionDlg()
		{
			UnhandledExceptionDlg ueDialog = new UnhandledExceptionDlg();
			ueDialog.RestartApp = false;
			ueDialog.OnShowErrorReport += new UnhandledExceptionDlg.SendExceptionClickHandler(
                                    delegate(object sender, SendExceptionClickEventArgs ar)
                                    {                                        
                                        ShowErrorForm eShowErrorForm = new ShowErrorForm();
                                        // Logging.ProcessExpetionStr turns the exception into the
                                        // report text that is used both here and in the posted
                                        // report.
                                        eShowErrorForm.ErrorReport = Logging.ProcessExpetionStr(ar.UnhandledException);
                                        eShowErrorForm.ShowDialog();
                                    });
			ueDialog.OnSendExceptionClick += new UnhandledExceptionDlg.SendExceptionClickHandler(
                                    delegate(object sender, SendExceptionClickEventArgs ar)
                                    {
                                        if (ar.SendExceptionDetails)
                                        {
                                            string sErrRep = Logging.ProcessExpetionStr(ar.UnhandledException);
                                            try
                                            {
                                                ASCIIEncoding encoding = new ASCIIEncoding();
                                                // The report is URL-encoded, so the ASCII bytes give
                                                // an exact ContentLength for a form POST.
                                                string sData = "ReportText=" + HttpUtility.UrlEncode(sErrRep);
                                                byte[] bytedata = encoding.GetBytes(sData);
                                                
                                                HttpWebRequest request = (HttpWebRequest) HttpWebRequest.Create("http://www.peltevo.example/ErrorReport.aspx");
                                                //Set the Method property of the request to POST.
                                                request.Method="POST";
                                                //Set content type header of the request.
                                                request.ContentType="application/x-www-form-urlencoded";
                                                //Set content length header of the request.
                                                request.ContentLength=bytedata.Length;

                                                Stream requestStream = request.GetRequestStream();
                                                requestStream.Write(bytedata, 0, bytedata.Length);
                                                requestStream.Close();

                                                MessageBox.Show("The Error Report has now been send to PelteVo Software.");
                                            }
                                            catch
                                            {
                                                MessageBox.Show("There has been a problem trying to send the report to PelteVo Software.\n\nPlease try again later or go to www.peltevo.example.");
                                            }
                                        }
                                        // Restarting runs even when sending failed or was
                                        // declined.
                                        if (ar.RestartApp)
                                        {
                                            // Starts a new process of the same executable. This
                                            // handler does not end the current process.
                                            Process.Start(Application.ExecutablePath);
                                        }
                                    });
		}



		private void sandDockManager_DockingStarted(object sender, EventArgs e)
		{
			// Set by the dock manager for the duration of a drag. LoadLayout checks it.
			bIsDocking = true;
		}

		private void sandDockManager_DockingFinished(object sender, EventArgs e)
		{
			bIsDocking = false;
		}

		/// <summary>
		/// The export dialog gets the same SportController and settings object as the rest of the
		/// window.
		/// </summary>
		private void menuButtonItemExportBatch_Activate(object sender, System.EventArgs e)
		{
			ExportBatch exportForm = new ExportBatch();
			exportForm.SportCtrl = this.SportCtrl;
			exportForm.AppSettings = this.AppSettings;
			DialogResult eResult = exportForm.ShowDialog(this);			
		}

        /// <summary>
        /// Set by derived classes. The Buy Now handler appends it as the product segment of the
        /// checkout address.
        /// </summary>
        protected string sBuyNow;

        /// <summary>
        /// The address is opened through rundll32's URL protocol handler with shell execute, so the
        /// system's default browser shows the checkout page.
        /// </summary>
        private void menuBarItemBuyNow_Activate(object sender, System.EventArgs e)
        {            
            Process process = new Process();
            process.StartInfo.FileName = "rundll32.exe";
            // sBuyNow is set by a derived class. When it is null, the URL gets an empty product
            // segment.
            process.StartInfo.Arguments = "url.dll,FileProtocolHandler http://www.peltevo.example/Checkout/tabid/310/productid/" + sBuyNow + "/Default.aspx";
            process.StartInfo.UseShellExecute = true;
            process.Start();

        }

        private void menuButtonItemFontSetup_Activate(object sender, System.EventArgs e)
        {
            FontProperties propertiesForm = new FontProperties();
            propertiesForm.FontFace = this.AppSettings.GetValue("FontFace", "Arial");
            // The defaults are Arial and size 8. int.Parse throws on a stored size that is not an
            // integer.
            propertiesForm.FontSize = int.Parse(this.AppSettings.GetValue("FontSize", "8"));
            // The colour is stored as an integer string. By default the sport's select colour is
            // used.
            propertiesForm.FontColour = int.Parse(this.AppSettings.GetValue("FontColour", this.SportCtrl.Info.SelectColour.ToString()));
            if (propertiesForm.ShowDialog(this) == DialogResult.OK)
            {
                this.AppSettings.SetValue("FontFace", propertiesForm.FontFace);
                this.AppSettings.SetValue("FontSize", propertiesForm.FontSize.ToString());
                this.AppSettings.SetValue("FontColour", propertiesForm.FontColour.ToString());
                // Only the active document is redrawn. Other open documents are not updated here.
                if (this.DockingPanel.ActiveTabbedDocument != null)
                {
                    if (this.DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
                    {
                        DockDocument ddContent = (DockDocument)this.DockingPanel.ActiveTabbedDocument;
                        ddContent.Document.UpdateView();
                    }
                }
            }
        }
        /// <summary>
        /// Protected so derived classes can read it. Init sets both data paths from the sport name
        /// and passes them on to the SportController.
        /// </summary>
        protected string sCommonDataPath;
        public string CommonDataPath
        {
            get { return sCommonDataPath; }
            set { sCommonDataPath = value; }
        }
        protected string sUserDataPath;
        public string UserDataPath
        {
            get { return sUserDataPath; }
            set { sUserDataPath = value; }
        }

        /// <summary>
        /// Although it is declared last, InitializeComponent creates this item and adds it to the
        /// Labels submenu, with menuButtonItemFontSetup_Activate wired to it.
        /// </summary>
        private MenuButtonItem menuButtonItemFontSetup;

    }
}
