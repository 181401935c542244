/*
 * Hosts one drill document as a dockable view in which the user edits, plays and exports a drill
 * drawn on a sports field. The active interaction mode is one FieldLogicBase object in
 * oFieldLogic. Mouse, key and drag events are turned into field coordinates by taking off
 * RenderField.FieldOffset and are passed to that object, which returns true when the field needs
 * repainting. Painting draws the background bitmap from RenderField, then the drill data through
 * RenderObjects, then the logic object's overlay. Menu and toolbar commands swap the logic object,
 * rescale or rotate the field and data together, run playback from a timer, and clear, copy, paste
 * or export drill content. The constructor must run before FieldView_Load, which builds the
 * renderers and the default move logic, and ViewActive and ViewDeactivate move the menus and
 * toolbars in and out of the main window.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Microsoft.Win32;
using System.IO;
using System.Xml.Serialization;
using peltevo.Configuration;
using TD.SandDock;
using TD.SandBar;
using System.Reflection;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace peltevo.SportPro2
{
    /// <summary>
    /// Summary description for FieldView.
    /// </summary>
    public class FieldView : DockDocument
    {
        /// <summary>
        /// Owns the two timers, so disposing it in Dispose stops and releases them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Control the field is painted into. ResetRender sets its size and position, and its mouse
        /// and drag events feed the current logic object.
        /// </summary>
        private FieldControl fieldArea;
        private System.Windows.Forms.VScrollBar vScrollBar;
        private System.Windows.Forms.HScrollBar hScrollBar;
        /// <summary>
        /// Field geometry and scale shared with the renderers and every logic object. Zoom and
        /// rotation commands change it in place rather than replacing it.
        /// </summary>
        private FieldInfo oFieldInfo;
        /// <summary>
        /// Background renderer. Its FieldOffset is zero or negative and is subtracted from control
        /// points to get field points. ResetRender replaces the instance, so code should read it
        /// through this field or the Render property instead of keeping a reference.
        /// </summary>
        private RenderField oRenderField;
        /// <summary>
        /// The controller's image list, taken in the constructor.
        /// </summary>
        private ImageInfoList oImageInfoList;
        /// <summary>
        /// Active mode object that receives all input and draws the overlay. It stays null until
        /// FieldView_Load runs, and each mode command puts a new instance here.
        /// </summary>
        private FieldLogicBase oFieldLogic;
        /// <summary>
        /// Mode parked here while Space is held for panning, and put back into oFieldLogic on
        /// release.
        /// </summary>
        private FieldLogicBase oFieldLogicSave;
        /// <summary>
        /// Cursor of the field control before Space panning started, restored in FieldView_KeyUp.
        /// </summary>
        private Cursor oCursorSaved;
        /// <summary>
        /// Draws the drill objects. Its label, colour, font and line settings come from the
        /// application settings in FieldView_Load and UpdateFieldRender.
        /// </summary>
        private RenderObjects oRenderObj;
        /// <summary>
        /// Link between this view and the sport controller. It holds the current layer and marks
        /// the document dirty after bulk edits.
        /// </summary>
        private FieldViewControllerWin oViewCtrl;
        /// <summary>
        /// Set while an Alt-triggered switch between Move and Draw is in effect. Key auto-repeat
        /// therefore does not switch again, and the release switches back once.
        /// </summary>
        private bool bControlIsPressed;
        /// <summary>
        /// Open full-screen window, or null when none is open. The Full Screen command opens or
        /// closes it based on this value.
        /// </summary>
        private DrillFullScreenForm oFullScreenDlg;
        /// <summary>
        /// Menu bar that is never shown itself. SandBarManager.Merge copies its items into the main
        /// menu bar while the view is active.
        /// </summary>
        private MenuBar menuBarField;
        /// <summary>
        /// Toolbar that lives in the main window's top bar while the view is active, which is why
        /// Dispose releases it explicitly.
        /// </summary>
        private TD.SandBar.ToolBar toolBarField;
        private MenuBarItem menuBarItemEdit;
        private MenuBarItem menuBarItemView;
        /// <summary>
        /// Mode menu holding the Move, Draw and Zone commands.
        /// </summary>
        private MenuBarItem menuBarItem1;
        private MenuButtonItem menuButtonItemMove;
        private MenuButtonItem menuButtonItemZone;
        private ButtonItem buttonItemFieldHoz;
        private ButtonItem buttonItemFieldVert;
        private ButtonItem buttonItemMove;
        private ButtonItem buttonItemZone;
        /// <summary>
        /// Zoom combo with preset percentages and two fit entries. Its text is rewritten by
        /// timerCombo_Tick after every scale change.
        /// </summary>
        private ComboBoxItem comboBoxItemZoom;
        private MenuButtonItem menuButtonItemUndo;
        private MenuButtonItem menuButtonItemRedo;
        private ButtonItem buttonItemUndo;
        private ButtonItem buttonItemRedo;
        private MenuButtonItem menuButtonItemDraw;
        private MenuButtonItem menuButtonItemHoz;
        private MenuButtonItem menuButtonItemVert;
        /// <summary>
        /// One-shot timer with a 10 ms interval. It lets the combo text be rewritten after the
        /// current event has finished.
        /// </summary>
        private System.Windows.Forms.Timer timerCombo;
        private DropDownMenuItem dropDownMenuItemZoom;
        private MenuButtonItem menuButtonItemZoomIn;
        private MenuButtonItem menuButtonItemZoomOut;
        /// <summary>
        /// Play, pause, stop, loop and speed buttons, docked beside the field toolbar in
        /// ViewActive.
        /// </summary>
        private TD.SandBar.ToolBar toolBarPlay;
        private ButtonItem buttonItemPlay;
        private ButtonItem buttonItemPause;
        private ButtonItem buttonItemStop;
        /// <summary>
        /// Drives playback. Each tick advances the play logic by one screen, and its interval comes
        /// from the PlaySpeed setting and the field scale.
        /// </summary>
        private System.Windows.Forms.Timer timerPlay;
        private MenuBarItem menuBarItemPlayMode;
        private MenuButtonItem menuButtonItemPlay;
        private MenuButtonItem menuButtonItemPause;
        private MenuButtonItem menuButtonItemPlayerDirection;
        private MenuButtonItem menuButtonItemClearAll;
        private MenuButtonItem menuButtonItemClearLines;
        private MenuButtonItem menuButtonItemPlayerLeft;
        private MenuButtonItem menuButtonItemPlayerRight;
        private MenuButtonItem menuButtonItemPlayerUp;
        private MenuButtonItem menuButtonItemDown;
        /// <summary>
        /// Item menu whose entries carry Tag strings. It can be replaced from outside through
        /// FieldItemMenu.
        /// </summary>
        private MenuBarItem menuBarFieldItem;
        private MenuButtonItem menuButtonItemDeleteBall;
        private MenuButtonItem menuButtonItemDeletePlayer;
        private MenuButtonItem menuButtonItemDeleteLine;
        private MenuButtonItem menuButtonItemLineType;
        private MenuButtonItem menuButtonItemDeleteDelay;
        private MenuButtonItem menuButtonItemDeleteTag;
        private MenuButtonItem menuButtonItemChangePlayerImage;
        private MenuButtonItem menuButtonItemToCurve;
        private MenuButtonItem menuButtonItemZoneProperties;
        private DropDownMenuItem dropDownMenuItemDrawing;
        private MenuButtonItem menuButtonItemDrawLine;
        private MenuButtonItem menuButtonItemDrawDelay;
        private MenuButtonItem menuButtonItemDrawTags;
        private MenuButtonItem menuButtonItemDrawLine2;
        private MenuButtonItem menuButtonItemDrawDelay2;
        private MenuButtonItem menuButtonItemDrawTags2;
        private MenuBarItem menuItemFile;
        private MenuButtonItem menuButtonItemTemplate;
        private MenuButtonItem menuButtonItemChangeTagLine;
        private MenuButtonItem menuButtonItemDeleteZone;
        private MenuButtonItem menuButtonItemTags;
        private MenuButtonItem menuButtonItemDelay;
        private MenuButtonItem menuButtonItemMarkerProperties;
        private MenuButtonItem menuButtonItemDeleteMarker;
        private MenuButtonItem menuButtonItemToReBound;
        private MenuButtonItem menuButtonItemToCurveReceive;
        private MenuButtonItem menuButtonItemToCurveHit;
        private MenuButtonItem menuButtonItemExport;
        private MenuButtonItem menuButtonItemImage;
        private MenuButtonItem menuButtonItemHTML;
        private MenuButtonItem menuButtonItemWord;
        private MenuButtonItem menuButtonItemFlash;
        private MenuButtonItem menuButtonItemAVI;
        private MenuButtonItem menuButtonItemCopy;
        private MenuButtonItem menuButtonItemCut;
        private MenuButtonItem menuButtonItemPaste;
        private ButtonItem buttonItemCopy;
        private ButtonItem buttonItemPaste;
        private MenuButtonItem menuButtonItemAutoComments;
        private MenuButtonItem menuButtonItemReceiveMode;
        private MenuButtonItem menuButtonItemReceiveModeWait;
        private MenuButtonItem menuButtonItemReceiveModeNoWait;
        private MenuButtonItem menuButtonItemReceiveModeLook;
        private ButtonItem buttonItemPlayerLoop;
        private ButtonItem buttonItemPlaySpeed;
        private MenuButtonItem menuButtonItemInsertImageFile;
        private MenuButtonItem menuButtonItemLabelProperties;
        private MenuButtonItem menuButtonItemAlign;
        private MenuButtonItem menuButtonItemAlignLeft;
        private MenuButtonItem menuButtonItemAlignRight;
        private MenuButtonItem menuButtonItemAlignTop;
        private MenuButtonItem menuButtonItemAlignBottom;
        private MenuButtonItem menuButtonItemAlignCentreV;
        private MenuButtonItem menuButtonItemAlignCentreH;
        private MenuButtonItem menuButtonItemDeleteLabel;
        private MenuButtonItem menuButtonItemPDF;
        private MenuButtonItem menuButtonItemFullScreen;
        private MenuButtonItem menuButtonItemStop;
        /// <summary>
        /// The live field info, not a copy, so a caller that changes it changes this view.
        /// </summary>
        public FieldInfo Field
        {
            get { return oFieldInfo; }
        }
        /// <summary>
        /// Returns the current renderer. ResetRender replaces it on every resize, zoom or rotation.
        /// </summary>
        public RenderField Render
        {
            get { return oRenderField; }
        }
        public FieldControl FieldPictureBox
        {
            get { return fieldArea; }
        }
        /// <summary>
        /// Gives outside code access to the item menu, for example to show it as a context menu.
        /// </summary>
        public MenuBarItem FieldItemMenu
        {
            get { return menuBarFieldItem; }
            set { menuBarFieldItem = value; }
        }

        /// <summary>
        /// Layer that new, pasted and inserted items go into, and that RenderObjects treats as
        /// current when painting.
        /// </summary>
        public int CurrentLayer
        {
            get
            {
                return oViewCtrl.CurrentLayer;
            }
        }

        /// <summary>
        /// Requires a SportController whose Info is set, because the image list is read from it at
        /// the end.
        /// </summary>
        public FieldView(FieldInfo oInfo, SportController oCtrl)
        {
            // Runs first so that fieldArea and the other designer fields exist before the lines
            // below use them.
            InitializeComponent();
            oFieldInfo = oInfo;
            // Moves the field control to the corner until the first ResetRender positions it
            // properly.
            fieldArea.Location = new Point(0, 0);
            // Logic is created in FieldView_Load, where Document is available for the drill data.
            oFieldLogic = null;

            // Replaces the designer tab image with the embedded document icon. An empty stream
            // would throw here.
            this.TabImage = Image.FromStream(Assembly.GetEntryAssembly().GetManifestResourceStream ("peltevo.SportPro2.Data.doc_field.png"));

            // The controller needs both View and SportCtrl before anything reads from it.
            oViewCtrl = new FieldViewControllerWin();
            oViewCtrl.View = this;
            oViewCtrl.SportCtrl = oCtrl;

            // Needs SportCtrl to be set on the line above.
            oImageInfoList = oViewCtrl.SportCtrl.Info.Images;
        }

        /// <summary>
        /// Exposed so that logic objects and the controller can read and set the vertical scroll
        /// position.
        /// </summary>
        public VScrollBar VScroller
        {
            get
            {
                return vScrollBar;
            }
        }

        /// <summary>
        /// Horizontal counterpart of VScroller.
        /// </summary>
        public HScrollBar HScroller
        {
            get
            {
                return hScrollBar;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed parts are released only on an explicit Dispose, not when the finaliser runs.
            if (disposing)
            {
                if (components != null)
                {
                    // Releases the timers that were created with this container.
                    components.Dispose();
                }
                // The toolbars stand in the main window only while the view is active, so they
                // are not among its controls.
                this.toolBarField.Dispose();
                this.toolBarPlay.Dispose();
            }
            // The base class releases the controls in the Controls collection.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FieldView));
            this.fieldArea = new peltevo.SportPro2.FieldControl();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.menuBarField = new TD.SandBar.MenuBar();
            this.menuItemFile = new TD.SandBar.MenuBarItem();
            this.menuButtonItemTemplate = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemExport = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemImage = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemWord = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPDF = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemHTML = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemFlash = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAVI = new TD.SandBar.MenuButtonItem();
            this.menuBarItemEdit = new TD.SandBar.MenuBarItem();
            this.menuButtonItemUndo = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemRedo = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemCut = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemCopy = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPaste = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAutoComments = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemInsertImageFile = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemClearAll = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemClearLines = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDelay = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemTags = new TD.SandBar.MenuButtonItem();
            this.menuBarItemView = new TD.SandBar.MenuBarItem();
            this.menuButtonItemHoz = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemVert = new TD.SandBar.MenuButtonItem();
            this.menuBarItem1 = new TD.SandBar.MenuBarItem();
            this.menuButtonItemMove = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDraw = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDrawLine2 = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDrawDelay2 = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDrawTags2 = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemZone = new TD.SandBar.MenuButtonItem();
            this.menuBarItemPlayMode = new TD.SandBar.MenuBarItem();
            this.menuButtonItemPlay = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPause = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemStop = new TD.SandBar.MenuButtonItem();
            this.menuBarFieldItem = new TD.SandBar.MenuBarItem();
            this.menuButtonItemPlayerDirection = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPlayerLeft = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPlayerRight = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPlayerUp = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDown = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemToCurve = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemToCurveReceive = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemToCurveHit = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemToReBound = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemReceiveMode = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemReceiveModeWait = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemReceiveModeNoWait = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemReceiveModeLook = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAlign = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAlignLeft = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAlignRight = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAlignTop = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAlignBottom = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAlignCentreV = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAlignCentreH = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemLineType = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemChangeTagLine = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeleteBall = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeletePlayer = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeleteLine = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeleteDelay = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeleteTag = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeleteZone = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeleteMarker = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeleteLabel = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemChangePlayerImage = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemZoneProperties = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemMarkerProperties = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemLabelProperties = new TD.SandBar.MenuButtonItem();
            this.toolBarField = new TD.SandBar.ToolBar();
            this.buttonItemCopy = new TD.SandBar.ButtonItem();
            this.buttonItemPaste = new TD.SandBar.ButtonItem();
            this.buttonItemUndo = new TD.SandBar.ButtonItem();
            this.buttonItemRedo = new TD.SandBar.ButtonItem();
            this.buttonItemMove = new TD.SandBar.ButtonItem();
            this.dropDownMenuItemDrawing = new TD.SandBar.DropDownMenuItem();
            this.menuButtonItemDrawLine = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDrawDelay = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDrawTags = new TD.SandBar.MenuButtonItem();
            this.buttonItemZone = new TD.SandBar.ButtonItem();
            this.dropDownMenuItemZoom = new TD.SandBar.DropDownMenuItem();
            this.menuButtonItemZoomIn = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemZoomOut = new TD.SandBar.MenuButtonItem();
            this.comboBoxItemZoom = new TD.SandBar.ComboBoxItem();
            this.buttonItemFieldHoz = new TD.SandBar.ButtonItem();
            this.buttonItemFieldVert = new TD.SandBar.ButtonItem();
            this.timerCombo = new System.Windows.Forms.Timer(this.components);
            this.toolBarPlay = new TD.SandBar.ToolBar();
            this.buttonItemPlay = new TD.SandBar.ButtonItem();
            this.buttonItemPause = new TD.SandBar.ButtonItem();
            this.buttonItemStop = new TD.SandBar.ButtonItem();
            this.buttonItemPlayerLoop = new TD.SandBar.ButtonItem();
            this.buttonItemPlaySpeed = new TD.SandBar.ButtonItem();
            this.timerPlay = new System.Windows.Forms.Timer(this.components);
            this.menuButtonItemFullScreen = new TD.SandBar.MenuButtonItem();
            this.SuspendLayout();
            // 
            // fieldArea
            // 
            this.fieldArea.AllowDrop = true;
            this.fieldArea.BackColor = System.Drawing.Color.Green;
            this.fieldArea.Location = new System.Drawing.Point(120, 128);
            this.fieldArea.Name = "fieldArea";
            this.fieldArea.Size = new System.Drawing.Size(392, 248);
            this.fieldArea.TabIndex = 0;
            this.fieldArea.TabStop = false;
            this.fieldArea.Paint += new System.Windows.Forms.PaintEventHandler(this.fieldArea_Paint);
            this.fieldArea.DragOver += new System.Windows.Forms.DragEventHandler(this.fieldArea_DragOver);
            this.fieldArea.MouseMove += new System.Windows.Forms.MouseEventHandler(this.fieldArea_MouseMove);
            this.fieldArea.DragDrop += new System.Windows.Forms.DragEventHandler(this.fieldArea_DragDrop);
            this.fieldArea.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fieldArea_MouseDown);
            this.fieldArea.DragLeave += new System.EventHandler(this.fieldArea_DragLeave);
            this.fieldArea.MouseUp += new System.Windows.Forms.MouseEventHandler(this.fieldArea_MouseUp);
            this.fieldArea.DragEnter += new System.Windows.Forms.DragEventHandler(this.fieldArea_DragEnter);
            // 
            // vScrollBar
            // 
            this.vScrollBar.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar.Location = new System.Drawing.Point(720, 0);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(16, 453);
            this.vScrollBar.SmallChange = 5;
            this.vScrollBar.TabIndex = 2;
            this.vScrollBar.Visible = false;
            this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar_Scroll);
            this.vScrollBar.KeyUp += new System.Windows.Forms.KeyEventHandler(this.vScrollBar_KeyUp);
            this.vScrollBar.KeyDown += new System.Windows.Forms.KeyEventHandler(this.vScrollBar_KeyDown);
            // 
            // hScrollBar
            // 
            this.hScrollBar.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hScrollBar.Location = new System.Drawing.Point(0, 437);
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(720, 16);
            this.hScrollBar.TabIndex = 4;
            this.hScrollBar.Visible = false;
            this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
            this.hScrollBar.KeyUp += new System.Windows.Forms.KeyEventHandler(this.hScrollBar_KeyUp);
            this.hScrollBar.KeyDown += new System.Windows.Forms.KeyEventHandler(this.hScrollBar_KeyDown);
            // 
            // menuBarField
            // 
            this.menuBarField.AllowMerge = true;
            this.menuBarField.Guid = new System.Guid("eeb98e2d-2ca5-4444-b1fd-aaa0f738ce02");
            this.menuBarField.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuItemFile,
            this.menuBarItemEdit,
            this.menuBarItemView,
            this.menuBarItem1,
            this.menuBarItemPlayMode,
            this.menuBarFieldItem});
            this.menuBarField.Location = new System.Drawing.Point(0, 0);
            this.menuBarField.Name = "menuBarField";
            this.menuBarField.OwnerForm = null;
            this.menuBarField.Size = new System.Drawing.Size(720, 21);
            this.menuBarField.TabIndex = 5;
            this.menuBarField.Text = "Field Menu";
            this.menuBarField.Visible = false;
            // 
            // menuItemFile
            // 
            this.menuItemFile.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemTemplate,
            this.menuButtonItemExport});
            this.menuItemFile.Text = "&File";
            // 
            // menuButtonItemTemplate
            // 
            this.menuButtonItemTemplate.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuButtonItemTemplate.MergeIndex = 4;
            this.menuButtonItemTemplate.Text = "Save as Template";
            this.menuButtonItemTemplate.Activate += new System.EventHandler(this.menuButtonItemTemplate_Activate);
            // 
            // menuButtonItemExport
            // 
            this.menuButtonItemExport.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemImage,
            this.menuButtonItemWord,
            this.menuButtonItemPDF,
            this.menuButtonItemHTML,
            this.menuButtonItemFlash,
            this.menuButtonItemAVI});
            this.menuButtonItemExport.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuButtonItemExport.MergeIndex = 5;
            this.menuButtonItemExport.Text = "&Export";
            // 
            // menuButtonItemImage
            // 
            this.menuButtonItemImage.Text = "&Image";
            this.menuButtonItemImage.Activate += new System.EventHandler(this.menuButtonItemExport_Activate);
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
            // menuButtonItemFlash
            // 
            this.menuButtonItemFlash.Text = "&Flash";
            this.menuButtonItemFlash.Activate += new System.EventHandler(this.menuButtonItemExport_Activate);
            // 
            // menuButtonItemAVI
            // 
            this.menuButtonItemAVI.Text = "&AVI";
            this.menuButtonItemAVI.Activate += new System.EventHandler(this.menuButtonItemExport_Activate);
            // 
            // menuBarItemEdit
            // 
            this.menuBarItemEdit.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemUndo,
            this.menuButtonItemRedo,
            this.menuButtonItemCut,
            this.menuButtonItemCopy,
            this.menuButtonItemPaste,
            this.menuButtonItemAutoComments,
            this.menuButtonItemInsertImageFile,
            this.menuButtonItemClearAll,
            this.menuButtonItemClearLines,
            this.menuButtonItemDelay,
            this.menuButtonItemTags});
            this.menuBarItemEdit.Text = "&Edit";
            // 
            // menuButtonItemUndo
            // 
            this.menuButtonItemUndo.Enabled = false;
            this.menuButtonItemUndo.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemUndo.Image")));
            this.menuButtonItemUndo.MergeAction = TD.SandBar.ItemMergeAction.Remove;
            this.menuButtonItemUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
            this.menuButtonItemUndo.Text = "&Undo";
            this.menuButtonItemUndo.Activate += new System.EventHandler(this.menuButtonItemUndo_Activate);
            // 
            // menuButtonItemRedo
            // 
            this.menuButtonItemRedo.Enabled = false;
            this.menuButtonItemRedo.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemRedo.Image")));
            this.menuButtonItemRedo.MergeAction = TD.SandBar.ItemMergeAction.Remove;
            this.menuButtonItemRedo.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
            this.menuButtonItemRedo.Text = "&Redo";
            this.menuButtonItemRedo.Activate += new System.EventHandler(this.menuButtonItemRedo_Activate);
            // 
            // menuButtonItemCut
            // 
            this.menuButtonItemCut.BeginGroup = true;
            this.menuButtonItemCut.Enabled = false;
            this.menuButtonItemCut.Image = global::peltevo.SportPro2.Properties.Resources.cut_clipboard_16;
            this.menuButtonItemCut.MergeAction = TD.SandBar.ItemMergeAction.Remove;
            this.menuButtonItemCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            this.menuButtonItemCut.Text = "Cu&t";
            this.menuButtonItemCut.Visible = false;
            this.menuButtonItemCut.Activate += new System.EventHandler(this.menuButtonItemCut_Activate);
            // 
            // menuButtonItemCopy
            // 
            this.menuButtonItemCopy.BeginGroup = true;
            this.menuButtonItemCopy.Enabled = false;
            this.menuButtonItemCopy.Image = global::peltevo.SportPro2.Properties.Resources.copy_clipboard_16;
            this.menuButtonItemCopy.MergeAction = TD.SandBar.ItemMergeAction.Remove;
            this.menuButtonItemCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.menuButtonItemCopy.Text = "&Copy";
            this.menuButtonItemCopy.Activate += new System.EventHandler(this.menuButtonItemCopy_Activate);
            // 
            // menuButtonItemPaste
            // 
            this.menuButtonItemPaste.Enabled = false;
            this.menuButtonItemPaste.Image = global::peltevo.SportPro2.Properties.Resources.paste_clipboard_16;
            this.menuButtonItemPaste.MergeAction = TD.SandBar.ItemMergeAction.Remove;
            this.menuButtonItemPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
            this.menuButtonItemPaste.Text = "&Paste";
            this.menuButtonItemPaste.Activate += new System.EventHandler(this.menuButtonItemPaste_Activate);
            // 
            // menuButtonItemAutoComments
            // 
            this.menuButtonItemAutoComments.BeginGroup = true;
            this.menuButtonItemAutoComments.MergeAction = TD.SandBar.ItemMergeAction.Remove;
            this.menuButtonItemAutoComments.Text = "Insert Auto Comments";
            this.menuButtonItemAutoComments.Activate += new System.EventHandler(this.menuButtonItemAutoComments_Activate);
            // 
            // menuButtonItemInsertImageFile
            // 
            this.menuButtonItemInsertImageFile.MergeAction = TD.SandBar.ItemMergeAction.Remove;
            this.menuButtonItemInsertImageFile.Text = "Insert Image...";
            this.menuButtonItemInsertImageFile.Activate += new System.EventHandler(this.menuButtonItemInsertImageFile_Activate);
            // 
            // menuButtonItemClearAll
            // 
            this.menuButtonItemClearAll.BeginGroup = true;
            this.menuButtonItemClearAll.MergeAction = TD.SandBar.ItemMergeAction.Remove;
            this.menuButtonItemClearAll.Text = "Clear All";
            this.menuButtonItemClearAll.Activate += new System.EventHandler(this.menuButtonItemClearAll_Activate);
            // 
            // menuButtonItemClearLines
            // 
            this.menuButtonItemClearLines.MergeAction = TD.SandBar.ItemMergeAction.Remove;
            this.menuButtonItemClearLines.Text = "Clear Lines";
            this.menuButtonItemClearLines.Activate += new System.EventHandler(this.menuButtonItemClearLines_Activate);
            // 
            // menuButtonItemDelay
            // 
            this.menuButtonItemDelay.MergeAction = TD.SandBar.ItemMergeAction.Remove;
            this.menuButtonItemDelay.Text = "Clear Delay Lines";
            this.menuButtonItemDelay.Activate += new System.EventHandler(this.menuButtonItemDelay_Activate);
            // 
            // menuButtonItemTags
            // 
            this.menuButtonItemTags.MergeAction = TD.SandBar.ItemMergeAction.Remove;
            this.menuButtonItemTags.Text = "Clear Player Marking";
            this.menuButtonItemTags.Activate += new System.EventHandler(this.menuButtonItemTags_Activate);
            // 
            // menuBarItemView
            // 
            this.menuBarItemView.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemHoz,
            this.menuButtonItemVert,
            this.menuButtonItemFullScreen});
            this.menuBarItemView.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuBarItemView.MergeIndex = 2;
            this.menuBarItemView.Text = "&View";
            // 
            // menuButtonItemHoz
            // 
            this.menuButtonItemHoz.Checked = true;
            this.menuButtonItemHoz.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemHoz.Image")));
            this.menuButtonItemHoz.Text = "&Horizontal";
            this.menuButtonItemHoz.Activate += new System.EventHandler(this.menuButtonItemHoz_Activate);
            // 
            // menuButtonItemVert
            // 
            this.menuButtonItemVert.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemVert.Image")));
            this.menuButtonItemVert.Text = "&Vertical";
            this.menuButtonItemVert.Activate += new System.EventHandler(this.menuButtonItemVert_Activate);
            // 
            // menuBarItem1
            // 
            this.menuBarItem1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemMove,
            this.menuButtonItemDraw,
            this.menuButtonItemZone});
            this.menuBarItem1.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuBarItem1.MergeIndex = 2;
            this.menuBarItem1.Text = "&Mode";
            // 
            // menuButtonItemMove
            // 
            this.menuButtonItemMove.Checked = true;
            this.menuButtonItemMove.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemMove.Image")));
            this.menuButtonItemMove.Shortcut = System.Windows.Forms.Shortcut.CtrlM;
            this.menuButtonItemMove.Text = "Mo&ve";
            this.menuButtonItemMove.Activate += new System.EventHandler(this.menuButtonItemMove_Activate);
            // 
            // menuButtonItemDraw
            // 
            this.menuButtonItemDraw.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDraw.Image")));
            this.menuButtonItemDraw.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemDrawLine2,
            this.menuButtonItemDrawDelay2,
            this.menuButtonItemDrawTags2});
            this.menuButtonItemDraw.Shortcut = System.Windows.Forms.Shortcut.CtrlD;
            this.menuButtonItemDraw.Text = "&Draw";
            this.menuButtonItemDraw.Activate += new System.EventHandler(this.menuButtonItemDraw_Activate);
            // 
            // menuButtonItemDrawLine2
            // 
            this.menuButtonItemDrawLine2.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDrawLine2.Image")));
            this.menuButtonItemDrawLine2.Text = "Draw Line";
            this.menuButtonItemDrawLine2.Activate += new System.EventHandler(this.menuButtonItemDrawLine_Activate);
            // 
            // menuButtonItemDrawDelay2
            // 
            this.menuButtonItemDrawDelay2.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDrawDelay2.Image")));
            this.menuButtonItemDrawDelay2.Text = "Draw Delay Line";
            this.menuButtonItemDrawDelay2.Activate += new System.EventHandler(this.menuButtonItemDrawDelay_Activate);
            // 
            // menuButtonItemDrawTags2
            // 
            this.menuButtonItemDrawTags2.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDrawTags2.Image")));
            this.menuButtonItemDrawTags2.Text = "Player Marking";
            this.menuButtonItemDrawTags2.Activate += new System.EventHandler(this.menuButtonItemDrawTags_Activate);
            // 
            // menuButtonItemZone
            // 
            this.menuButtonItemZone.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemZone.Image")));
            this.menuButtonItemZone.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
            this.menuButtonItemZone.Text = "&Zone";
            this.menuButtonItemZone.Activate += new System.EventHandler(this.menuButtonItemZone_Activate);
            // 
            // menuBarItemPlayMode
            // 
            this.menuBarItemPlayMode.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemPlay,
            this.menuButtonItemPause,
            this.menuButtonItemStop});
            this.menuBarItemPlayMode.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuBarItemPlayMode.MergeIndex = 2;
            this.menuBarItemPlayMode.Text = "&Play";
            // 
            // menuButtonItemPlay
            // 
            this.menuButtonItemPlay.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemPlay.Image")));
            this.menuButtonItemPlay.Text = "Play";
            this.menuButtonItemPlay.Activate += new System.EventHandler(this.buttonItemPlay_Activate);
            // 
            // menuButtonItemPause
            // 
            this.menuButtonItemPause.Enabled = false;
            this.menuButtonItemPause.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemPause.Image")));
            this.menuButtonItemPause.Text = "Pause";
            this.menuButtonItemPause.Activate += new System.EventHandler(this.buttonItemPause_Activate);
            // 
            // menuButtonItemStop
            // 
            this.menuButtonItemStop.Checked = true;
            this.menuButtonItemStop.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemStop.Image")));
            this.menuButtonItemStop.Text = "Stop";
            this.menuButtonItemStop.Activate += new System.EventHandler(this.buttonItemStop_Activate);
            // 
            // menuBarFieldItem
            // 
            this.menuBarFieldItem.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemPlayerDirection,
            this.menuButtonItemToCurve,
            this.menuButtonItemToCurveReceive,
            this.menuButtonItemToCurveHit,
            this.menuButtonItemToReBound,
            this.menuButtonItemReceiveMode,
            this.menuButtonItemAlign,
            this.menuButtonItemLineType,
            this.menuButtonItemChangeTagLine,
            this.menuButtonItemDeleteBall,
            this.menuButtonItemDeletePlayer,
            this.menuButtonItemDeleteLine,
            this.menuButtonItemDeleteDelay,
            this.menuButtonItemDeleteTag,
            this.menuButtonItemDeleteZone,
            this.menuButtonItemDeleteMarker,
            this.menuButtonItemDeleteLabel,
            this.menuButtonItemChangePlayerImage,
            this.menuButtonItemZoneProperties,
            this.menuButtonItemMarkerProperties,
            this.menuButtonItemLabelProperties});
            this.menuBarFieldItem.Text = "Item";
            // 
            // menuButtonItemPlayerDirection
            // 
            this.menuButtonItemPlayerDirection.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemPlayerLeft,
            this.menuButtonItemPlayerRight,
            this.menuButtonItemPlayerUp,
            this.menuButtonItemDown});
            this.menuButtonItemPlayerDirection.Tag = "5";
            this.menuButtonItemPlayerDirection.Text = "Direction";
            // 
            // menuButtonItemPlayerLeft
            // 
            this.menuButtonItemPlayerLeft.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemPlayerLeft.Image")));
            this.menuButtonItemPlayerLeft.Tag = "1";
            this.menuButtonItemPlayerLeft.Text = "Left";
            // 
            // menuButtonItemPlayerRight
            // 
            this.menuButtonItemPlayerRight.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemPlayerRight.Image")));
            this.menuButtonItemPlayerRight.Tag = "2";
            this.menuButtonItemPlayerRight.Text = "Right";
            // 
            // menuButtonItemPlayerUp
            // 
            this.menuButtonItemPlayerUp.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemPlayerUp.Image")));
            this.menuButtonItemPlayerUp.Tag = "3";
            this.menuButtonItemPlayerUp.Text = "Up";
            // 
            // menuButtonItemDown
            // 
            this.menuButtonItemDown.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDown.Image")));
            this.menuButtonItemDown.Tag = "4";
            this.menuButtonItemDown.Text = "Down";
            // 
            // menuButtonItemToCurve
            // 
            this.menuButtonItemToCurve.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemToCurve.Image")));
            this.menuButtonItemToCurve.Tag = "13";
            this.menuButtonItemToCurve.Text = "Line To Curve";
            // 
            // menuButtonItemToCurveReceive
            // 
            this.menuButtonItemToCurveReceive.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemToCurveReceive.Image")));
            this.menuButtonItemToCurveReceive.Tag = "20";
            this.menuButtonItemToCurveReceive.Text = "Line To Curve Receive Line";
            // 
            // menuButtonItemToCurveHit
            // 
            this.menuButtonItemToCurveHit.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemToCurveHit.Image")));
            this.menuButtonItemToCurveHit.Tag = "21";
            this.menuButtonItemToCurveHit.Text = "Line To Curve Hit Line";
            // 
            // menuButtonItemToReBound
            // 
            this.menuButtonItemToReBound.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemToReBound.Image")));
            this.menuButtonItemToReBound.Tag = "19";
            this.menuButtonItemToReBound.Text = "Line To Rebound";
            // 
            // menuButtonItemReceiveMode
            // 
            this.menuButtonItemReceiveMode.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemReceiveModeWait,
            this.menuButtonItemReceiveModeNoWait,
            this.menuButtonItemReceiveModeLook});
            this.menuButtonItemReceiveMode.Tag = "22";
            this.menuButtonItemReceiveMode.Text = "Receive Mode";
            // 
            // menuButtonItemReceiveModeWait
            // 
            this.menuButtonItemReceiveModeWait.Tag = "23";
            this.menuButtonItemReceiveModeWait.Text = "Wait for Passer";
            // 
            // menuButtonItemReceiveModeNoWait
            // 
            this.menuButtonItemReceiveModeNoWait.Tag = "24";
            this.menuButtonItemReceiveModeNoWait.Text = "No Waiting";
            // 
            // menuButtonItemReceiveModeLook
            // 
            this.menuButtonItemReceiveModeLook.Tag = "25";
            this.menuButtonItemReceiveModeLook.Text = "Advanced Waiting";
            // 
            // menuButtonItemAlign
            // 
            this.menuButtonItemAlign.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemAlignLeft,
            this.menuButtonItemAlignRight,
            this.menuButtonItemAlignTop,
            this.menuButtonItemAlignBottom,
            this.menuButtonItemAlignCentreV,
            this.menuButtonItemAlignCentreH});
            this.menuButtonItemAlign.Tag = "33";
            this.menuButtonItemAlign.Text = "Align";
            // 
            // menuButtonItemAlignLeft
            // 
            this.menuButtonItemAlignLeft.Icon = ((System.Drawing.Icon)(resources.GetObject("menuButtonItemAlignLeft.Icon")));
            this.menuButtonItemAlignLeft.Tag = "27";
            this.menuButtonItemAlignLeft.Text = "Left";
            // 
            // menuButtonItemAlignRight
            // 
            this.menuButtonItemAlignRight.Icon = ((System.Drawing.Icon)(resources.GetObject("menuButtonItemAlignRight.Icon")));
            this.menuButtonItemAlignRight.Tag = "28";
            this.menuButtonItemAlignRight.Text = "Right";
            // 
            // menuButtonItemAlignTop
            // 
            this.menuButtonItemAlignTop.Icon = ((System.Drawing.Icon)(resources.GetObject("menuButtonItemAlignTop.Icon")));
            this.menuButtonItemAlignTop.Tag = "29";
            this.menuButtonItemAlignTop.Text = "Top";
            // 
            // menuButtonItemAlignBottom
            // 
            this.menuButtonItemAlignBottom.Icon = ((System.Drawing.Icon)(resources.GetObject("menuButtonItemAlignBottom.Icon")));
            this.menuButtonItemAlignBottom.Tag = "30";
            this.menuButtonItemAlignBottom.Text = "Bottom";
            // 
            // menuButtonItemAlignCentreV
            // 
            this.menuButtonItemAlignCentreV.Icon = ((System.Drawing.Icon)(resources.GetObject("menuButtonItemAlignCentreV.Icon")));
            this.menuButtonItemAlignCentreV.Tag = "32";
            this.menuButtonItemAlignCentreV.Text = "Centre Vertical";
            // 
            // menuButtonItemAlignCentreH
            // 
            this.menuButtonItemAlignCentreH.Icon = ((System.Drawing.Icon)(resources.GetObject("menuButtonItemAlignCentreH.Icon")));
            this.menuButtonItemAlignCentreH.Tag = "31";
            this.menuButtonItemAlignCentreH.Text = "Centre Horizontal";
            // 
            // menuButtonItemLineType
            // 
            this.menuButtonItemLineType.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemLineType.Image")));
            this.menuButtonItemLineType.Tag = "12";
            this.menuButtonItemLineType.Text = "Change Line";
            // 
            // menuButtonItemChangeTagLine
            // 
            this.menuButtonItemChangeTagLine.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemChangeTagLine.Image")));
            this.menuButtonItemChangeTagLine.Tag = "15";
            this.menuButtonItemChangeTagLine.Text = "Change Player Making";
            // 
            // menuButtonItemDeleteBall
            // 
            this.menuButtonItemDeleteBall.BeginGroup = true;
            this.menuButtonItemDeleteBall.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDeleteBall.Image")));
            this.menuButtonItemDeleteBall.Tag = "6";
            this.menuButtonItemDeleteBall.Text = "Delete Ball";
            // 
            // menuButtonItemDeletePlayer
            // 
            this.menuButtonItemDeletePlayer.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDeletePlayer.Image")));
            this.menuButtonItemDeletePlayer.Tag = "7";
            this.menuButtonItemDeletePlayer.Text = "Delete Player";
            // 
            // menuButtonItemDeleteLine
            // 
            this.menuButtonItemDeleteLine.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDeleteLine.Image")));
            this.menuButtonItemDeleteLine.Tag = "8";
            this.menuButtonItemDeleteLine.Text = "Delete Line";
            // 
            // menuButtonItemDeleteDelay
            // 
            this.menuButtonItemDeleteDelay.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDeleteDelay.Image")));
            this.menuButtonItemDeleteDelay.Tag = "9";
            this.menuButtonItemDeleteDelay.Text = "Delete Delay Line";
            // 
            // menuButtonItemDeleteTag
            // 
            this.menuButtonItemDeleteTag.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDeleteTag.Image")));
            this.menuButtonItemDeleteTag.Tag = "10";
            this.menuButtonItemDeleteTag.Text = "Delete Player Marking";
            // 
            // menuButtonItemDeleteZone
            // 
            this.menuButtonItemDeleteZone.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDeleteZone.Image")));
            this.menuButtonItemDeleteZone.Tag = "16";
            this.menuButtonItemDeleteZone.Text = "Delete Zone";
            // 
            // menuButtonItemDeleteMarker
            // 
            this.menuButtonItemDeleteMarker.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDeleteMarker.Image")));
            this.menuButtonItemDeleteMarker.Tag = "18";
            this.menuButtonItemDeleteMarker.Text = "Delete Marker";
            // 
            // menuButtonItemDeleteLabel
            // 
            this.menuButtonItemDeleteLabel.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDeleteLabel.Image")));
            this.menuButtonItemDeleteLabel.Tag = "34";
            this.menuButtonItemDeleteLabel.Text = "Delete Label";
            // 
            // menuButtonItemChangePlayerImage
            // 
            this.menuButtonItemChangePlayerImage.BeginGroup = true;
            this.menuButtonItemChangePlayerImage.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemChangePlayerImage.Image")));
            this.menuButtonItemChangePlayerImage.Tag = "11";
            this.menuButtonItemChangePlayerImage.Text = "Player Properties";
            // 
            // menuButtonItemZoneProperties
            // 
            this.menuButtonItemZoneProperties.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemZoneProperties.Image")));
            this.menuButtonItemZoneProperties.Tag = "14";
            this.menuButtonItemZoneProperties.Text = "Zone Properties";
            // 
            // menuButtonItemMarkerProperties
            // 
            this.menuButtonItemMarkerProperties.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemMarkerProperties.Image")));
            this.menuButtonItemMarkerProperties.Tag = "17";
            this.menuButtonItemMarkerProperties.Text = "Marker Properties";
            // 
            // menuButtonItemLabelProperties
            // 
            this.menuButtonItemLabelProperties.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemLabelProperties.Image")));
            this.menuButtonItemLabelProperties.Tag = "26";
            this.menuButtonItemLabelProperties.Text = "Label Properties";
            // 
            // toolBarField
            // 
            this.toolBarField.AllowMerge = true;
            this.toolBarField.DockLine = 1;
            this.toolBarField.Guid = new System.Guid("0878a455-09ee-4446-8a5b-c890b47c224a");
            this.toolBarField.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonItemCopy,
            this.buttonItemPaste,
            this.buttonItemUndo,
            this.buttonItemRedo,
            this.buttonItemMove,
            this.dropDownMenuItemDrawing,
            this.buttonItemZone,
            this.dropDownMenuItemZoom,
            this.comboBoxItemZoom,
            this.buttonItemFieldHoz,
            this.buttonItemFieldVert});
            this.toolBarField.Location = new System.Drawing.Point(0, 21);
            this.toolBarField.Name = "toolBarField";
            this.toolBarField.Size = new System.Drawing.Size(720, 24);
            this.toolBarField.TabIndex = 6;
            this.toolBarField.Text = "Field";
            this.toolBarField.TextAlign = TD.SandBar.ToolBarTextAlign.Right;
            this.toolBarField.Visible = false;
            // 
            // buttonItemCopy
            // 
            this.buttonItemCopy.BeginGroup = true;
            this.buttonItemCopy.Enabled = false;
            this.buttonItemCopy.Image = global::peltevo.SportPro2.Properties.Resources.copy_clipboard_16;
            this.buttonItemCopy.ToolTipText = "Copy";
            this.buttonItemCopy.Activate += new System.EventHandler(this.menuButtonItemCopy_Activate);
            // 
            // buttonItemPaste
            // 
            this.buttonItemPaste.Enabled = false;
            this.buttonItemPaste.Image = global::peltevo.SportPro2.Properties.Resources.paste_clipboard_16;
            this.buttonItemPaste.ToolTipText = "Paste";
            this.buttonItemPaste.Activate += new System.EventHandler(this.menuButtonItemPaste_Activate);
            // 
            // buttonItemUndo
            // 
            this.buttonItemUndo.BeginGroup = true;
            this.buttonItemUndo.Enabled = false;
            this.buttonItemUndo.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemUndo.Image")));
            this.buttonItemUndo.ToolTipText = "Undo";
            this.buttonItemUndo.Activate += new System.EventHandler(this.menuButtonItemUndo_Activate);
            // 
            // buttonItemRedo
            // 
            this.buttonItemRedo.Enabled = false;
            this.buttonItemRedo.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemRedo.Image")));
            this.buttonItemRedo.ToolTipText = "Redo";
            this.buttonItemRedo.Activate += new System.EventHandler(this.menuButtonItemRedo_Activate);
            // 
            // buttonItemMove
            // 
            this.buttonItemMove.BeginGroup = true;
            this.buttonItemMove.Checked = true;
            this.buttonItemMove.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemMove.Image")));
            this.buttonItemMove.ToolTipText = "Move Mode";
            this.buttonItemMove.Activate += new System.EventHandler(this.menuButtonItemMove_Activate);
            // 
            // dropDownMenuItemDrawing
            // 
            this.dropDownMenuItemDrawing.Image = ((System.Drawing.Image)(resources.GetObject("dropDownMenuItemDrawing.Image")));
            this.dropDownMenuItemDrawing.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemDrawLine,
            this.menuButtonItemDrawDelay,
            this.menuButtonItemDrawTags});
            this.dropDownMenuItemDrawing.Activate += new System.EventHandler(this.menuButtonItemDraw_Activate);
            // 
            // menuButtonItemDrawLine
            // 
            this.menuButtonItemDrawLine.Checked = true;
            this.menuButtonItemDrawLine.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDrawLine.Image")));
            this.menuButtonItemDrawLine.Text = "Draw Line";
            this.menuButtonItemDrawLine.Activate += new System.EventHandler(this.menuButtonItemDrawLine_Activate);
            // 
            // menuButtonItemDrawDelay
            // 
            this.menuButtonItemDrawDelay.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDrawDelay.Image")));
            this.menuButtonItemDrawDelay.Text = "Draw Delay Line";
            this.menuButtonItemDrawDelay.Activate += new System.EventHandler(this.menuButtonItemDrawDelay_Activate);
            // 
            // menuButtonItemDrawTags
            // 
            this.menuButtonItemDrawTags.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemDrawTags.Image")));
            this.menuButtonItemDrawTags.Text = "Player Making";
            this.menuButtonItemDrawTags.Activate += new System.EventHandler(this.menuButtonItemDrawTags_Activate);
            // 
            // buttonItemZone
            // 
            this.buttonItemZone.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemZone.Image")));
            this.buttonItemZone.ToolTipText = "Zone Mode";
            this.buttonItemZone.Activate += new System.EventHandler(this.menuButtonItemZone_Activate);
            // 
            // dropDownMenuItemZoom
            // 
            this.dropDownMenuItemZoom.Image = ((System.Drawing.Image)(resources.GetObject("dropDownMenuItemZoom.Image")));
            this.dropDownMenuItemZoom.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemZoomIn,
            this.menuButtonItemZoomOut});
            this.dropDownMenuItemZoom.ToolTipText = "Zoom";
            this.dropDownMenuItemZoom.Activate += new System.EventHandler(this.dropDownMenuItemZoom_Activate);
            // 
            // menuButtonItemZoomIn
            // 
            this.menuButtonItemZoomIn.Checked = true;
            this.menuButtonItemZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemZoomIn.Image")));
            this.menuButtonItemZoomIn.Text = "Zoom In";
            this.menuButtonItemZoomIn.Activate += new System.EventHandler(this.menuButtonItemZoomIn_Activate);
            // 
            // menuButtonItemZoomOut
            // 
            this.menuButtonItemZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemZoomOut.Image")));
            this.menuButtonItemZoomOut.Text = "Zoom Out";
            this.menuButtonItemZoomOut.Activate += new System.EventHandler(this.menuButtonItemZoomOut_Activate);
            // 
            // comboBoxItemZoom
            // 
            this.comboBoxItemZoom.ControlHeight = 21;
            this.comboBoxItemZoom.Items.AddRange(new object[] {
            "500%",
            "450%",
            "400%",
            "350%",
            "300%",
            "250%",
            "200%",
            "150%",
            "100%",
            "75%",
            "50%",
            "25%",
            "Field Width",
            "Whole Field"});
            this.comboBoxItemZoom.MinimumControlWidth = 75;
            // 
            // buttonItemFieldHoz
            // 
            this.buttonItemFieldHoz.BeginGroup = true;
            this.buttonItemFieldHoz.Checked = true;
            this.buttonItemFieldHoz.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemFieldHoz.Image")));
            this.buttonItemFieldHoz.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.buttonItemFieldHoz.ToolTipText = "Horizontal";
            this.buttonItemFieldHoz.Activate += new System.EventHandler(this.menuButtonItemHoz_Activate);
            // 
            // buttonItemFieldVert
            // 
            this.buttonItemFieldVert.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemFieldVert.Image")));
            this.buttonItemFieldVert.ToolTipText = "Vertical";
            this.buttonItemFieldVert.Activate += new System.EventHandler(this.menuButtonItemVert_Activate);
            // 
            // timerCombo
            // 
            this.timerCombo.Interval = 10;
            this.timerCombo.Tick += new System.EventHandler(this.timerCombo_Tick);
            // 
            // toolBarPlay
            // 
            this.toolBarPlay.Guid = new System.Guid("6b4c78a5-2bdd-40b5-bd5f-7ae5093d5fc4");
            this.toolBarPlay.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonItemPlay,
            this.buttonItemPause,
            this.buttonItemStop,
            this.buttonItemPlayerLoop,
            this.buttonItemPlaySpeed});
            this.toolBarPlay.Location = new System.Drawing.Point(0, 45);
            this.toolBarPlay.Name = "toolBarPlay";
            this.toolBarPlay.Size = new System.Drawing.Size(720, 24);
            this.toolBarPlay.TabIndex = 7;
            this.toolBarPlay.Text = "Play";
            this.toolBarPlay.Visible = false;
            // 
            // buttonItemPlay
            // 
            this.buttonItemPlay.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemPlay.Image")));
            this.buttonItemPlay.ToolTipText = "Play";
            this.buttonItemPlay.Activate += new System.EventHandler(this.buttonItemPlay_Activate);
            // 
            // buttonItemPause
            // 
            this.buttonItemPause.Enabled = false;
            this.buttonItemPause.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemPause.Image")));
            this.buttonItemPause.ToolTipText = "Pause";
            this.buttonItemPause.Activate += new System.EventHandler(this.buttonItemPause_Activate);
            // 
            // buttonItemStop
            // 
            this.buttonItemStop.Checked = true;
            this.buttonItemStop.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemStop.Image")));
            this.buttonItemStop.ToolTipText = "Stop";
            this.buttonItemStop.Activate += new System.EventHandler(this.buttonItemStop_Activate);
            // 
            // buttonItemPlayerLoop
            // 
            this.buttonItemPlayerLoop.BeginGroup = true;
            this.buttonItemPlayerLoop.Image = global::peltevo.SportPro2.Properties.Resources._01759;
            this.buttonItemPlayerLoop.Tag = "PlayLoop";
            this.buttonItemPlayerLoop.ToolTipText = "Play Loop";
            this.buttonItemPlayerLoop.Activate += new System.EventHandler(this.buttonItemPlayerLoop_Activate);
            // 
            // buttonItemPlaySpeed
            // 
            this.buttonItemPlaySpeed.Image = global::peltevo.SportPro2.Properties.Resources._00734;
            this.buttonItemPlaySpeed.Activate += new System.EventHandler(this.buttonItemPlaySpeed_Activate);
            // 
            // timerPlay
            // 
            this.timerPlay.Interval = 10;
            this.timerPlay.Tick += new System.EventHandler(this.timerPlay_Tick);
            // 
            // menuButtonItemFullScreen
            // 
            this.menuButtonItemFullScreen.BeginGroup = true;
            this.menuButtonItemFullScreen.Shortcut = System.Windows.Forms.Shortcut.F11;
            this.menuButtonItemFullScreen.Text = "Full &Screen";
            this.menuButtonItemFullScreen.Activate += new System.EventHandler(this.menuButtonItemFullScreen_Activate);
            // 
            // FieldView
            // 
            this.AllowDrop = true;
            this.AllowKeyboardFocus = true;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Controls.Add(this.toolBarPlay);
            this.Controls.Add(this.toolBarField);
            this.Controls.Add(this.menuBarField);
            this.Controls.Add(this.hScrollBar);
            this.Controls.Add(this.vScrollBar);
            this.Controls.Add(this.fieldArea);
            this.DoubleBuffered = true;
            this.Name = "FieldView";
            this.Size = new System.Drawing.Size(736, 453);
            this.TabImage = ((System.Drawing.Image)(resources.GetObject("$this.TabImage")));
            this.Text = "FieldView";
            this.Closing += new TD.SandDock.DockControlClosingEventHandler(this.FieldView_Closing);
            this.Load += new System.EventHandler(this.FieldView_Load);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.FieldView_MouseWheel);
            this.Enter += new System.EventHandler(this.FieldView_Enter);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FieldView_KeyUp);
            this.Resize += new System.EventHandler(this.FieldView_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FieldView_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion

        private void FieldView_Load(object sender, System.EventArgs e)
        {
            // Starts with no Alt switch in effect.
            bControlIsPressed = false;

            // Title and dirty tracking are set only when a document is attached. The title then
            // follows FileName through Document_OnIsDirtyChanged.
            if (this.Document != null)
            {
                this.Text = this.Document.FileName;
                this.Document.OnIsDirtyChanged += new EventHandler (this.Document_OnIsDirtyChanged);
            }

            // First renderer, created without an offset. Later ResetRender calls carry the offset
            // over.
            oRenderField = new RenderField(oFieldInfo);
            oRenderObj = new RenderObjects();

            // Document must be a SportDocDrill. Move is the starting mode, which matches the Move
            // items checked in the designer.
            FieldData data = ((SportDocDrill)Document).Data;
            oFieldLogic = new FieldLogicMove(data, oFieldInfo, oRenderField, oViewCtrl);

            {
                // Lets the drop-down show 13 entries at once before it scrolls.
                comboBoxItemZoom.ComboBox.MaxDropDownItems = 13;
                // Typed text goes through the KeyPress filter, and list picks go through
                // SelectedIndexChanged. The timer then writes the starting scale into the combo.
                comboBoxItemZoom.ComboBox.KeyPress += new KeyPressEventHandler(this.comboBoxItemZoom_KeyPress);
                comboBoxItemZoom.ComboBox.SelectedIndexChanged += new EventHandler(this.comboBoxItemZoom_OnSelectedIndexChanged);
                timerCombo.Enabled = true;
            }

            // Any change to points or items marks the document dirty. Selection changes drive the
            // copy buttons, and new undo entries drive the undo and redo buttons.
            data.Points.OnChanged += new System.EventHandler(this.Points_OnChanged);
            data.Points.OnIsSelectedChanged += new System.EventHandler(this.Points_OnIsSelectedChanged);
            data.Items.OnChanged += new System.EventHandler(this.Items_OnChanged);
            data.UndoList.OnAdd += new System.EventHandler(this.UndoList_OnAdd);

            // Each setting has a default, so a fresh install still loads. A stored value that is
            // not a valid bool or number makes Parse throw and stops the load.
            ApplicationSettings appSettings = ((MainWindow)Document.MainWindow).AppSettings;
            this.oRenderObj.ShowLabels = Boolean.Parse (appSettings.GetValue("ShowLabelPlayers", "true"));
            this.oRenderObj.ShowLineLabels = Boolean.Parse (appSettings.GetValue("ShowLabelLines", "true"));
            this.oRenderObj.ShowMakerLabels = Boolean.Parse(appSettings.GetValue("ShowLabelMakers", "true"));
            // FontColour is stored as an integer ARGB value. Its default is the controller's
            // SelectColour written as text.
            this.oRenderObj.SelectColour = System.Drawing.Color.FromArgb(Int32.Parse(appSettings.GetValue("FontColour", ((SportDocDrill)Document).MainWindow.SportCtrl.Info.SelectColour.ToString())));
            this.oRenderObj.FontFace = appSettings.GetValue("FontFace", "Arial");
            this.oRenderObj.FontSize = Int32.Parse(appSettings.GetValue("FontSize", "8"));
            // Line width is parsed with the current culture, so the stored decimal separator must
            // match it.
            this.oRenderObj.LineWidth = float.Parse(appSettings.GetValue("LineWidth", "1"));

            // Focus goes to the view so that its key handlers get Space, Alt and the zoom keys.
            this.Focus();
        }

        /// <summary>
        /// Converts control coordinates to field coordinates by removing the scroll or centring
        /// offset. Points left of or above the field clamp to 0; the far edges are not clamped
        /// here, unlike in MouseMove.
        /// </summary>
        private void fieldArea_MouseUp(object sender, MouseEventArgs e)
        {
            // Worked example: with the field scrolled to offset (-200, -50), a release at control
            // point (30, 40) becomes field point (230, 90).
            Point ptField = new Point();
            ptField.X = e.X - oRenderField.FieldOffset.X;
            ptField.Y = e.Y - oRenderField.FieldOffset.Y;
            if (ptField.X < 0)
            {
                ptField.X = 0;
            }
            if (ptField.Y < 0)
            {
                ptField.Y = 0;
            }

            // Only the left button goes through the return value. A right-button release always
            // repaints, because the logic object may have opened a context menu or changed the
            // selection without reporting it.
            if (e.Button == MouseButtons.Left)
            {
                // True means the logic changed something visible, so a repaint is needed.
                if (oFieldLogic.MouseUp(ptField) == true)
                {
                    UpdateField();
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // The right-button release gets the same clamped field point as the left-button
                // path.
                oFieldLogic.MouseUpRight(ptField);
                UpdateField();
            }

            // Takes focus back from the field control so that FieldView_KeyDown and KeyUp keep
            // getting keys such as Space, Alt and Ctrl+plus.
            this.Focus();
        }

        /// <summary>
        /// Only left presses reach the logic object. A right press is ignored here and handled
        /// entirely on release in fieldArea_MouseUp.
        /// </summary>
        private void fieldArea_MouseDown(object sender, MouseEventArgs e)
        {
            // Same conversion as on release, so press and release positions can be compared in
            // field units.
            Point ptField = new Point();
            ptField.X = e.X - oRenderField.FieldOffset.X;
            ptField.Y = e.Y - oRenderField.FieldOffset.Y;
            if (ptField.X < 0)
            {
                ptField.X = 0;
            }
            if (ptField.Y < 0)
            {
                ptField.Y = 0;
            }

            if (e.Button == MouseButtons.Left)
            {
                // A press that changes nothing visible, such as one on empty grass in move mode,
                // returns false and skips the repaint.
                if (oFieldLogic.MouseDown(ptField) == true)
                {
                    UpdateField();
                }
            }
        }

        /// <summary>
        /// Clamps the point to the field on all four sides, so a drag that leaves the field keeps
        /// reporting its nearest edge point. For example, with a 1000 wide field, an X of 1040
        /// becomes 1000.
        /// </summary>
        private void fieldArea_MouseMove(object sender, MouseEventArgs e)
        {
            // Offset is subtracted first and clamping is done afterwards, so clamping works in
            // field units at the current zoom.
            Point ptField = new Point();
            ptField.X = e.X - oRenderField.FieldOffset.X;
            ptField.Y = e.Y - oRenderField.FieldOffset.Y;
            if (ptField.X < 0)
            {
                ptField.X = 0;
            }
            if (ptField.Y < 0)
            {
                ptField.Y = 0;
            }
            // FieldSize is the scaled size, so the limit follows the zoom.
            if (ptField.X > oFieldInfo.FieldSize.Width)
            {
                ptField.X = oFieldInfo.FieldSize.Width;
            }
            if (ptField.Y > oFieldInfo.FieldSize.Height)
            {
                ptField.Y = oFieldInfo.FieldSize.Height;
            }
            // Runs on every move, with or without a button held. The logic object decides whether
            // a drag is in progress.
            if (oFieldLogic.MouseMove(ptField) == true)
            {
                UpdateField();
            }
        }

        /// <summary>
        /// While the pan logic is active, every key is ignored. Without this check, key auto-repeat
        /// of Space would build a new FieldLogicMoveField and overwrite oFieldLogicSave with the
        /// pan logic itself, so releasing Space could not restore the previous mode.
        /// </summary>
        private void FieldView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (oFieldLogic.GetType() != typeof(FieldLogicMoveField))
            {
                // Holding Space pans temporarily. The current logic and cursor are parked and put
                // back by FieldView_KeyUp.
                if (e.KeyCode == Keys.Space)
                {
                    // The cursor is saved before it changes to the pan cursor, so the release can
                    // put back whatever the mode had set.
                    oCursorSaved = fieldArea.Cursor;
                    fieldArea.Cursor = Cursors.SizeAll;
                    FieldData data = ((SportDocDrill)Document).Data;
                    // The parked mode keeps its own state, such as a half-drawn line, while
                    // panning.
                    oFieldLogicSave = oFieldLogic;
                    // The pan logic uses the same data, field info and renderer, so it can move
                    // the offset that the parked mode will see.
                    oFieldLogic = new FieldLogicMoveField (data, oFieldInfo, oRenderField, oViewCtrl);
                }
                else if (Control.ModifierKeys == Keys.Alt)
                {
                    // Alt auto-repeats while held, and the flag lets only the first repeat switch
                    // modes.
                    if (bControlIsPressed == false)
                    {
                        // Only Move and Draw swap with each other. In any other mode the flag is
                        // still set, so the release does not switch either.
                        if (oFieldLogic is FieldLogicMove)
                        {
                            this.menuButtonItemDrawLine_Activate(null, null);
                        }
                        else if (oFieldLogic is FieldLogicDraw)
                        {
                            this.menuButtonItemMove_Activate(null, null);
                        }

                        // Cleared in FieldView_KeyUp once Alt is no longer held.
                        bControlIsPressed = true;
                    }
                }
                else if (oFieldLogic.KeyDown(e) == true)
                {
                    // Keys other than Space and Alt, such as arrows or Delete, go to the mode
                    // object, which reports whether to repaint.
                    UpdateField();
                }
            }
            // Every key is marked handled so the dock host and scroll bars do not also act on it.
            e.Handled = true;
        }

        /// <summary>
        /// Undoes the temporary states set up in FieldView_KeyDown. The order of branches matters:
        /// Space and the Alt release are checked before the zoom keys.
        /// </summary>
        private void FieldView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Releasing Space always restores the parked mode and cursor, even if another key was
            // pressed during the pan.
            if (e.KeyCode == Keys.Space)
            {
                // Restored before the mode switch so that the next mode command can still set its
                // own cursor.
                fieldArea.Cursor = oCursorSaved;
                oFieldLogic = oFieldLogicSave;
            }
            else if (Control.ModifierKeys != Keys.Alt && bControlIsPressed == true)
            {
                // Reverses the switch made on the Alt press. For example, in Move mode pressing
                // Alt gives Draw, and releasing it finds Draw and goes back to Move.
                if (oFieldLogic is FieldLogicMove)
                {
                    this.menuButtonItemDrawLine_Activate(null, null);
                }
                else if (oFieldLogic is FieldLogicDraw)
                {
                    this.menuButtonItemMove_Activate(null, null);
                }

                bControlIsPressed = false;
            }
            else if (e.KeyCode == Keys.Oemplus ||e.KeyCode == Keys.Add)
            {
                // Ctrl with plus or minus steps through the zoom list. Without Ctrl the same keys
                // go to the current logic object.
                if (e.Control == true)
                {
                    // Passes true for plus and false for minus to pick the neighbouring zoom step.
                    // ScaleField only rescales when the step differs from the current scale.
                    ScaleField (FieldLogicBase.GetZoomByList (oFieldInfo.Scale, true));
                }
                else
                {
                    // Plain plus and minus are passed on to the mode object.
                    if (oFieldLogic.KeyUp(e) == true)
                    {
                        UpdateField();
                    }
                }
            }
            else if (e.KeyCode == Keys.OemMinus ||e.KeyCode == Keys.Subtract)
            {
                if (e.Control == true)
                {
                    // Zoom-out counterpart of the Ctrl with plus branch.
                    ScaleField (FieldLogicBase.GetZoomByList (oFieldInfo.Scale, false));
                }
                else
                {
                    if (oFieldLogic.KeyUp(e) == true)
                    {
                        UpdateField();
                    }
                }
            }
            else
            {
                // Every other key release goes to the mode object.
                if (oFieldLogic.KeyUp(e) == true)
                {
                    UpdateField();
                }
            }
            // Marked handled for the same reason as in FieldView_KeyDown.
            e.Handled = true;
        }

        /// <summary>
        /// Clearing the reference lets the next Full Screen command open a new window instead of
        /// closing one that is already gone.
        /// </summary>
        private void oFullScreenDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            oFullScreenDlg = null;
        }

        /// <summary>
        /// Every time the view gets focus, the editing menus are re-enabled, unless a play session
        /// is still in place.
        /// </summary>
        private void FieldView_Enter(object sender, System.EventArgs e)
        {
            this.SetMenuWhenPlaying(!(oFieldLogic is FieldLogicPlay));
        }

        private void fieldArea_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
        }

        /// <summary>
        /// Palette items arrive as ListViewItem objects whose Tag is an ImageInfo. The screen point
        /// in the drag arguments must be turned into client and then field coordinates.
        /// </summary>
        private void fieldArea_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(ListViewItem)) == true)
            {
                // Drops are refused while the drill is playing.
                if (!(oFieldLogic is FieldLogicPlay))
                {
                    // e.X and e.Y are screen coordinates, so they go through PointToClient before
                    // the offset is taken off. Unlike the mouse handlers, the point is not clamped
                    // to the field.
                    Point ptField = new Point(e.X, e.Y);
                    ptField = fieldArea.PointToClient(ptField);
                    ptField.X = ptField.X - oRenderField.FieldOffset.X;
                    ptField.Y = ptField.Y - oRenderField.FieldOffset.Y;
                    // The drag data carries the palette's ListViewItem itself, and its Tag holds
                    // the image description.
                    ListViewItem oItem = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
                    // The palette ImageInfo is copied, so scaling it for this field does not
                    // change the shared palette entry.
                    ImageInfo oImage = ((ImageInfo)oItem.Tag).Copy();
                    ApplicationSettings appSettings = ((MainWindow)Document.MainWindow).AppSettings;
                    // The optional ImageScale setting multiplies the field's pixel scale. For
                    // example, a field PixelScale of 2.0 with ImageScale 1.5 gives the dropped
                    // image 3.0.
                    float fScale = 1.0f;
                    // A missing ImageScale setting comes back as null and leaves the factor at 1.
                    // A present value that does not parse makes float.Parse throw.
                    if (appSettings.GetValue("ImageScale") != null)
                    {
                        fScale = float.Parse(appSettings.GetValue("ImageScale"));
                    }
                    oImage.PixelScale = oFieldInfo.PixelScale * fScale;
                    // The document is marked dirty only when the logic accepted the drop, but the
                    // view is repainted either way to clear the drag preview.
                    if (oFieldLogic.DragDrop(ptField, oImage) == true)
                    {
                        this.Document.IsDirty = true;
                    }

                    UpdateField();
                }
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Dropping files from outside opens each one as a document through the main
                // window. Paths that are folders or no longer exist fail File.Exists and are
                // skipped.
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                foreach (string file in files)
                {
                    if (System.IO.File.Exists(file) == true)
                    {
                        ((MainWindow)Document.MainWindow).ProcessFileOpen(file);
                    }
                }
            }
            // Focus returns to the view after the drop, so keyboard shortcuts work straight away.
            this.Focus();
        }

        private void fieldArea_DragLeave(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Sets the Copy effect so the cursor shows a drop is allowed. The original palette
        /// ImageInfo is passed for the preview; only DragDrop makes a copy.
        /// </summary>
        private void fieldArea_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(ListViewItem)) == true)
            {
                if (!(oFieldLogic is FieldLogicPlay))
                {
                    // Same screen-to-field conversion as in fieldArea_DragDrop, repeated on every
                    // DragOver event while the pointer moves.
                    Point ptField = new Point(e.X, e.Y);
                    ptField = fieldArea.PointToClient(ptField);
                    ptField.X = ptField.X - oRenderField.FieldOffset.X;
                    ptField.Y = ptField.Y - oRenderField.FieldOffset.Y;
                    e.Effect = DragDropEffects.Copy;
                    ListViewItem oItem = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
                    ImageInfo oImage = ((ImageInfo)oItem.Tag);
                    // The logic object uses the point and image to draw a drop preview in its
                    // OnPaint overlay.
                    oFieldLogic.DragOver(ptField, oImage);
                    // Repaints on every DragOver event so the preview follows the pointer.
                    UpdateField();
                }
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Files may be dropped even during playback, because opening them does not touch
                // this drill.
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Paint order is background bitmap, then drill objects, then the logic overlay, so rubber
        /// bands and previews drawn by the logic always sit on top.
        /// </summary>
        private void fieldArea_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics oGraph = e.Graphics;
            // High quality settings apply to both the object drawing and the overlay drawn after
            // it.
            oGraph.SmoothingMode = SmoothingMode.HighQuality;
            oGraph.InterpolationMode = InterpolationMode.HighQualityBicubic;
            oGraph.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            // The bitmap is already rendered at the control size for the current offset, so it is
            // drawn unscaled at the control's top-left corner.
            oGraph.DrawImageUnscaled(oRenderField.FieldBMP, 0, 0);

            // Data is read on every paint, so edits made through any path appear on the next
            // repaint.
            FieldData data = ((SportDocDrill)Document).Data;

            // A logic object can suppress normal object drawing, for example when it draws its own
            // frames. Its OnPaint still runs.
            if (oFieldLogic.CanPaint == true)
            {
                // The layer is copied in on each paint, so a LayerChanged call takes effect at the
                // next repaint.
                this.oRenderObj.CurrentLayerId = oViewCtrl.CurrentLayer;
                this.oRenderObj.Render(oGraph, oRenderField.FieldOffset, data);
            }

            // Passes the same offset the renderer used, so overlay shapes line up with the
            // objects.
            oFieldLogic.OnPaint(oGraph, oRenderField.FieldOffset);
        }

        private void FieldView_Resize(object sender, System.EventArgs e)
        {
            // Any change to the view size rebuilds the renderer and scroll bars through
            // ResetRender.
            this.ResetRender();
        }

        /// <summary>
        /// The scroll bars are docked child controls, so this size still includes them.
        /// CalFieldAreaRect takes their width or height off.
        /// </summary>
        private Size GetClientSize()
        {
            Size sizeClient = new Size();
            sizeClient = this.ClientSize;
            return sizeClient;
        }

        /// <summary>
        /// Rebuilds the background renderer after a resize, zoom or rotation. The old offset is
        /// carried over so the scroll position survives, and the old renderer is disposed before it
        /// is replaced.
        /// </summary>
        public void ResetRender()
        {
            // Both are null before FieldView_Load, so a Resize during construction does nothing.
            if (this.oFieldInfo != null && this.oRenderField != null)
            {
                // The offset is read before Dispose because the new RenderField is built from it.
                Point ptOld = this.oRenderField.FieldOffset;
                this.oRenderField.Dispose();
                // The new renderer computes FieldRect from the current scale and rotation in
                // oFieldInfo, which is what the layout below uses.
                this.oRenderField = new RenderField(this.oFieldInfo, ptOld);

                Size sizeClient = GetClientSize();
                Rectangle rectFieldArea;
                // FieldRect.Size is the full rendered field. The rectangle returned is the part of
                // it that fits on screen.
                rectFieldArea = CalFieldAreaRect(sizeClient, this.oRenderField.FieldRect.Size);
                fieldArea.Size = rectFieldArea.Size;
                fieldArea.Left = rectFieldArea.Left;
                fieldArea.Top = rectFieldArea.Top;
                // Scroll bars are set and the offset is clamped before Render, so the bitmap is
                // drawn for a valid offset.
                this.ResetScrollBars(rectFieldArea.Size);

                // A minimised or collapsed view has a zero client size, so no bitmap is rendered.
                // The control is still sized and invalidated.
                if (sizeClient.Width > 0 && sizeClient.Height > 0)
                {
                    // Renders the background at the displayed size, not the full field size.
                    this.oRenderField.Render(rectFieldArea.Size);
                }
                fieldArea.Invalidate();
                // Update paints at once instead of waiting for the message queue.
                fieldArea.Update();
            }
        }

        /// <summary>
        /// Works out the size and position of the field control inside the client area. A field
        /// smaller than the client is centred; a larger one fills the client minus the opposite
        /// scroll bar. For example, with a 736x453 client and a 1000x300 field, the horizontal bar
        /// (16 high) is needed, so the result is 736 wide at X 0 and 300 high at Y (453-16-300)/2 =
        /// 68.
        /// </summary>
        private Rectangle CalFieldAreaRect(Size sizeClient, Size sizeField)
        {
            Rectangle rectFieldArea = new Rectangle();
            Point ptFieldOffset = new Point();
            // Each bar takes space only on the axis it crosses. With no bar, the value stays 0.
            int iWidthScroller = 0;
            int iHeightScroller = 0;
            // The vertical bar takes width only when the field is taller than the client, and the
            // horizontal bar takes height only when it is wider.
            if (sizeField.Height > sizeClient.Height)
            {
                iWidthScroller = vScrollBar.Size.Width;
            }
            if (sizeField.Width > sizeClient.Width)
            {
                iHeightScroller = hScrollBar.Size.Height;
            }
            if (sizeField.Width <= sizeClient.Width)
            {
                rectFieldArea.Width = sizeField.Width;
                // Centring uses the client size minus the bar on the other axis. For example, a
                // 600 wide field in a 736 wide client with a vertical bar shown lands at X
                // (736-16-600)/2 = 60.
                ptFieldOffset.X = (sizeClient.Width - iWidthScroller - sizeField.Width) / 2;
            }
            else
            {
                // Too wide to fit, so the control spans the client except for the vertical bar,
                // and the renderer's offset scrolls the content.
                rectFieldArea.Width = sizeClient.Width - iWidthScroller;
                ptFieldOffset.X = 0;
            }
            if (sizeField.Height <= sizeClient.Height)
            {
                rectFieldArea.Height = sizeField.Height;
                ptFieldOffset.Y = (sizeClient.Height - iHeightScroller - sizeField.Height) / 2;
            }
            else
            {
                // Too tall to fit, so the control spans the client height except for the
                // horizontal bar.
                rectFieldArea.Height = sizeClient.Height - iHeightScroller;
                ptFieldOffset.Y = 0;
            }

            // A client smaller than the scroll bars would give a zero or negative size, so 100 is
            // used as a floor.
            if (rectFieldArea.Width <= 0)
            {
                rectFieldArea.Width = 100;
            }
            if (rectFieldArea.Height <= 0)
            {
                rectFieldArea.Height = 100;
            }

            // The location is relative to the view's client area and is copied into fieldArea.Left
            // and Top by ResetRender.
            rectFieldArea.Location = ptFieldOffset;

            return rectFieldArea;
        }

        /// <summary>
        /// Shows a scroll bar only on an axis where the displayed area is smaller than the rendered
        /// field. It then keeps the offset inside the scrollable range. The offset is zero or
        /// negative; the bar value is its absolute value.
        /// </summary>
        private void ResetScrollBars(Size sizeDisplay)
        {
            // A zero height means the view is collapsed, so the bars and the offset are left as
            // they are.
            Size sizeClient = this.ClientSize;
            if (sizeClient.Height > 0)
            {
                Point ptDef = this.oRenderField.FieldOffset;
                // The displayed width differs from the field width only when CalFieldAreaRect had
                // to cut it, so that is when a bar is needed.
                if (sizeDisplay.Width != this.oRenderField.FieldRect.Size.Width)
                {
                    this.hScrollBar.Visible = true;
                    this.hScrollBar.Minimum = 0;
                    // Maximum is the field size minus 1 and LargeChange is the display size, so
                    // the highest reachable value is field minus display. For example, a 1000 wide
                    // field with 736 shown scrolls from 0 to 264.
                    this.hScrollBar.Maximum = this.oRenderField.FieldRect.Size.Width - 1;
                    this.hScrollBar.LargeChange = sizeDisplay.Width;

                    // An offset beyond the new range, for example -300 after the view grows so
                    // only 264 can scroll, is pulled back to -264 so no blank strip appears past
                    // the field edge.
                    if (this.oRenderField.FieldRect.Size.Width - sizeDisplay.Width < System.Math.Abs(ptDef.X))
                    {
                        ptDef.X = sizeDisplay.Width - this.oRenderField.FieldRect.Size.Width;
                    }
                }
                else
                {
                    // The field fits across, so the horizontal offset returns to 0 and the field
                    // is centred instead.
                    this.hScrollBar.Visible = false;
                    ptDef.X = 0;
                    this.hScrollBar.Value = 0;
                }

                // Same rule for height. For example, an 800 high field with 437 shown scrolls from
                // 0 to 363.
                if (sizeDisplay.Height != this.oRenderField.FieldRect.Size.Height)
                {
                    this.vScrollBar.Visible = true;
                    this.vScrollBar.Minimum = 0;
                    this.vScrollBar.Maximum = this.oRenderField.FieldRect.Size.Height - 1;
                    this.vScrollBar.LargeChange = sizeDisplay.Height;

                    if (this.oRenderField.FieldRect.Size.Height - sizeDisplay.Height < System.Math.Abs(ptDef.Y))
                    {
                        ptDef.Y = sizeDisplay.Height - this.oRenderField.FieldRect.Size.Height;
                    }
                }
                else
                {
                    this.vScrollBar.Visible = false;
                    ptDef.Y = 0;
                    this.vScrollBar.Value = 0;
                }

                // Bar values are set only after both axes are clamped, so they always lie inside
                // the range just set.
                this.hScrollBar.Value = System.Math.Abs(ptDef.X);
                this.vScrollBar.Value = System.Math.Abs(ptDef.Y);

                // The clamped offset is written back, so the next Render and the mouse conversion
                // both use it.
                this.oRenderField.FieldOffset = ptDef;
            }
        }

        /// <summary>
        /// Scroll bar values are positive, but the field offset moves the opposite way, so the
        /// value is negated.
        /// </summary>
        private void vScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // Example: dragging the vertical bar to 150 sets the Y offset to -150 and keeps the X
            // offset.
            Point point = this.oRenderField.FieldOffset;
            point.Y = (-e.NewValue);
            this.UpdateFieldBackGround(point);
        }

        private void hScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // Horizontal counterpart of vScrollBar_Scroll, keeping the Y offset.
            Point point = this.oRenderField.FieldOffset;
            point.X = (-e.NewValue);
            this.UpdateFieldBackGround(point);
        }

        /// <summary>
        /// The background bitmap is re-rendered for the new offset, unlike UpdateField, which only
        /// repaints over the existing bitmap.
        /// </summary>
        public void UpdateFieldBackGround(Point point)
        {
            // The offset must be set before Render, which draws the bitmap for it.
            this.oRenderField.FieldOffset = point;
            this.oRenderField.Render();
            fieldArea.Invalidate();
            fieldArea.Update();
        }

        /// <summary>
        /// Used after edits that only change objects or the overlay. The background bitmap is
        /// reused, so this is cheaper than UpdateFieldBackGround.
        /// </summary>
        public void UpdateField()
        {
            fieldArea.Invalidate();
            // A synchronous paint means each mouse move during a drag is shown before the next one
            // is handled.
            fieldArea.Update();
        }

        /// <summary>
        /// Reloads the display settings after they change. Unlike FieldView_Load, these reads pass
        /// no default, so the settings must already exist. It also forces ShowCurrentLayer on.
        /// </summary>
        public void UpdateFieldRender()
        {
            ApplicationSettings appSettings = ((MainWindow)Document.MainWindow).AppSettings;
            this.oRenderObj.ShowLabels = Boolean.Parse (appSettings.GetValue ("ShowLabelPlayers"));
            this.oRenderObj.ShowLineLabels = Boolean.Parse (appSettings.GetValue ("ShowLabelLines"));
            this.oRenderObj.ShowMakerLabels = Boolean.Parse(appSettings.GetValue("ShowLabelMakers"));
            // ShowCurrentLayer is set here and is not set in FieldView_Load.
            this.oRenderObj.ShowCurrentLayer = true;
            // Same FontColour rule as in FieldView_Load: an integer ARGB value with the
            // controller's SelectColour as default.
            this.oRenderObj.SelectColour = System.Drawing.Color.FromArgb(System.Int32.Parse(appSettings.GetValue("FontColour", ((SportDocDrill)Document).MainWindow.SportCtrl.Info.SelectColour.ToString())));
            this.oRenderObj.FontFace = appSettings.GetValue("FontFace", "Arial");
            this.oRenderObj.FontSize = System.Int32.Parse(appSettings.GetValue("FontSize", "8"));
            this.oRenderObj.LineWidth = float.Parse(appSettings.GetValue("LineWidth", "1"));
            fieldArea.Invalidate();
            fieldArea.Update();
        }

        /// <summary>
        /// On Yes, a new document goes through Save As, and cancelling that dialog keeps the view
        /// open. On Cancel the close is stopped. On No the changes are dropped.
        /// </summary>
        private void FieldView_Closing(object sender, TD.SandDock.DockControlClosingEventArgs e)
        {
            if (this.Document.IsDirty)
            {
                // The caption is the sport name from the controller, and the prompt names the
                // document file.
                DialogResult oRes = System.Windows.Forms.MessageBox.Show("Do you want to Save changes to '" + this.Document.FileName + "'?", ((MainWindow) Document.MainWindow).SportCtrl.Info.Name, MessageBoxButtons.YesNoCancel);
                if (oRes == DialogResult.Yes)
                {
                    if (this.Document.IsNew == true)
                    {
                        // Save returns false when the dialog is cancelled or the save does not
                        // succeed, and the close is then stopped.
                        if (!this.Document.Save(SportDoc.enSaveType.SaveAs))
                        {
                            e.Cancel = true;
                        }
                    }
                    else
                    {
                        // An existing file is saved in place, and a failed save also keeps the
                        // view open.
                        if (!this.Document.Save(SportDoc.enSaveType.Save))
                        {
                            e.Cancel = true;
                        }
                    }
                }
                else if (oRes == DialogResult.Cancel)
                {
                    // With No, nothing is set, so the close goes ahead and the changes are
                    // dropped.
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// The wheel only scrolls vertically, and only when the vertical bar is shown. A positive
        /// Delta (wheel away from the user) moves the offset toward 0, the top. For example, offset
        /// -200 with Delta 120 becomes -80.
        /// </summary>
        private void FieldView_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (vScrollBar.Visible == true)
            {
                // Works on the current offset, so only Y changes and X is kept.
                Point ptDef = oRenderField.FieldOffset;
                ptDef.Y = ptDef.Y + e.Delta;
                // Zero is the top edge, so the offset never goes positive.
                if (ptDef.Y > 0)
                {
                    ptDef.Y = 0;
                }
                // The lower limit is -(Maximum - LargeChange), which keeps the offset and the bar
                // value matched after the bar is set.
                if (-ptDef.Y > vScrollBar.Maximum - vScrollBar.LargeChange)
                {
                    ptDef.Y = -(vScrollBar.Maximum - vScrollBar.LargeChange);
                }
                // The bar is moved first so that it matches the offset drawn next.
                vScrollBar.Value = -ptDef.Y;

                UpdateFieldBackGround(ptDef);
            }
        }

        /// <summary>
        /// Keys pressed while a scroll bar has focus are sent to the view's own handlers, so
        /// panning, mode flips and zoom keys still work.
        /// </summary>
        private void vScrollBar_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Forwarded with the scroll bar as sender, and FieldView_KeyDown does not read the
            // sender.
            FieldView_KeyDown(sender, e);
        }

        private void vScrollBar_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
        }

        private void vScrollBar_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Forwarded so that releases of Space and Alt still undo their temporary states while
            // a bar has focus.
            FieldView_KeyUp (sender, e);
        }

        private void hScrollBar_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Horizontal counterpart of vScrollBar_KeyDown.
            FieldView_KeyDown(sender, e);
        }

        private void hScrollBar_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
        }

        private void hScrollBar_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Horizontal counterpart of vScrollBar_KeyUp.
            FieldView_KeyUp(sender, e);
        }

        /// <summary>
        /// Merges this view's menus into the main menu bar and docks both toolbars in the main
        /// window's top bar. The paste state is refreshed because another view may have changed the
        /// shared snippet.
        /// </summary>
        public void ViewActive()
        {
            ((MainWindow)Document.MainWindow).BarTop.SuspendLayout();
            // Layout is suspended around the merge and the toolbar moves so the top bar lays out
            // once.
            SandBarManager.Merge(this.menuBarField, ((MainWindow)Document.MainWindow).MainMenuBar);

            ((MainWindow)Document.MainWindow).BarTop.Controls.Add(toolBarField);
            toolBarField.Visible = true;
            this.toolBarField.DockLine = 1;
            this.toolBarField.DockOffset = 2;

            ((MainWindow)Document.MainWindow).BarTop.Controls.Add(toolBarPlay);
            toolBarPlay.Visible = true;
            this.toolBarPlay.DockLine = 1;
            this.toolBarPlay.DockOffset = 3;

            ((MainWindow)Document.MainWindow).BarTop.ResumeLayout();

            // Paste is enabled only when a snippet exists and CanPaste accepts this document's
            // data.
            if (((MainWindow)Document.MainWindow).FieldSnippet != null)
            {
                FieldData data = ((SportDocDrill)this.Document).Data;
                if (((MainWindow)Document.MainWindow).FieldSnippet.CanPaste(data))
                {
                    this.menuButtonItemPaste.Enabled = true;
                    this.buttonItemPaste.Enabled = true;
                }
                else
                {
                    this.menuButtonItemPaste.Enabled = false;
                    this.buttonItemPaste.Enabled = false;
                }
            }
            else
            {
                this.menuButtonItemPaste.Enabled = false;
                this.buttonItemPaste.Enabled = false;
            }

            // Focus comes back to the view so that keys work right after switching documents.
            this.Focus();
        }

        /// <summary>
        /// Reverses ViewActive. The toolbars are removed from both the top bar and the bar manager
        /// so a later ViewActive can add them again.
        /// </summary>
        public void ViewDeactivate()
        {
            ((MainWindow)Document.MainWindow).BarTop.SuspendLayout();
            // Takes this view's items back out of the main menu bar before the toolbars are
            // removed.
            SandBarManager.UndoMerge(this.menuBarField);

            ((MainWindow)Document.MainWindow).BarTop.Controls.Remove(toolBarField);
            ((MainWindow)Document.MainWindow).BarTop.Controls.Remove(toolBarPlay);
            ((MainWindow)Document.MainWindow).BarManager.RemoveToolbar (toolBarField);
            ((MainWindow)Document.MainWindow).BarManager.RemoveToolbar (toolBarPlay);
            ((MainWindow)Document.MainWindow).BarTop.ResumeLayout();
        }

        /// <summary>
        /// Only resets the check marks on the Move and Horizontal buttons. It does not change the
        /// logic object or the rotation.
        /// </summary>
        public void SetToolBar()
        {
            this.buttonItemMove.Checked = true;
            this.buttonItemFieldHoz.Checked = true;
        }

        /// <summary>
        /// Passing false locks every command that edits the drill or changes zoom and rotation
        /// while it plays. Passing true restores undo, redo, copy and paste from the real document
        /// state, not simply to enabled.
        /// </summary>
        public void SetMenuWhenPlaying(bool bEnable)
        {
            // The mode, zoom, rotation and clear commands all follow the flag directly.
            this.menuButtonItemMove.Enabled = bEnable;
            this.menuButtonItemDraw.Enabled = bEnable;
            this.menuButtonItemZone.Enabled = bEnable;
            this.dropDownMenuItemZoom.Enabled = bEnable;
            this.menuButtonItemHoz.Enabled = bEnable;
            this.menuButtonItemVert.Enabled = bEnable;
            this.buttonItemFieldHoz.Enabled = bEnable;
            this.buttonItemFieldVert.Enabled = bEnable;
            this.buttonItemMove.Enabled = bEnable;
            this.buttonItemZone.Enabled = bEnable;
            this.menuButtonItemClearAll.Enabled = bEnable;
            this.menuButtonItemClearLines.Enabled = bEnable;
            this.menuButtonItemDelay.Enabled = bEnable;
            this.menuButtonItemTags.Enabled = bEnable;

            // Undo and redo are read from the undo list, in the same way as UndoList_OnAdd.
            if (bEnable == true)
            {
                FieldData data = ((SportDocDrill)this.Document).Data;
                if (data.UndoList.CanUndo == true)
                {
                    this.menuButtonItemUndo.Enabled = true;
                    this.buttonItemUndo.Enabled = true;
                }
                else
                {
                    this.menuButtonItemUndo.Enabled = false;
                    this.buttonItemUndo.Enabled = false;
                }
                if (data.UndoList.CanRedo == true)
                {
                    this.menuButtonItemRedo.Enabled = true;
                    this.buttonItemRedo.Enabled = true;
                }
                else
                {
                    this.menuButtonItemRedo.Enabled = false;
                    this.buttonItemRedo.Enabled = false;
                }

                // Copy follows the point selection, and paste keeps the state it had before
                // playback.
                SetCopyPaste();
            }
            else
            {
                // During playback nothing can be undone, redone, copied or pasted.
                this.buttonItemUndo.Enabled = false;
                this.buttonItemRedo.Enabled = false;
                this.menuButtonItemUndo.Enabled = false;
                this.menuButtonItemRedo.Enabled = false;
                this.buttonItemPaste.Enabled = false;
                this.buttonItemCopy.Enabled = false;
                this.menuButtonItemPaste.Enabled = false;
                this.menuButtonItemCopy.Enabled = false;
            }

            // The two drop-downs on the toolbar follow the flag as well.
            this.dropDownMenuItemDrawing.Enabled = bEnable;
            this.dropDownMenuItemZoom.Enabled = bEnable;
        }

        /// <summary>
        /// After an undo, the undo and redo buttons are refreshed through the same handler that
        /// reacts to new undo entries.
        /// </summary>
        private void menuButtonItemUndo_Activate(object sender, System.EventArgs e)
        {
            FieldData data = ((SportDocDrill)this.Document).Data;
            // The undo list applies the change to the data. The view only refreshes its buttons
            // and repaints.
            data.UndoList.Undo();
            this.UndoList_OnAdd(null, null);
            this.UpdateField ();
        }

        private void menuButtonItemRedo_Activate(object sender, System.EventArgs e)
        {
            // Mirror of menuButtonItemUndo_Activate, stepping forward in the undo list.
            FieldData data = ((SportDocDrill)this.Document).Data;
            data.UndoList.Redo();
            this.UndoList_OnAdd(null, null);
            this.UpdateField();
        }

        /// <summary>
        /// Each mode command replaces oFieldLogic with a new logic object over the same document,
        /// then syncs the check marks on the menu, toolbar and drop-down copies of the command.
        /// </summary>
        private void menuButtonItemMove_Activate(object sender, System.EventArgs e)
        {
            FieldData data = ((SportDocDrill)Document).Data;
            // A new logic object each time drops any half-finished action of the previous mode.
            oFieldLogic = new FieldLogicMove(data, oFieldInfo, oRenderField, oViewCtrl);
            this.menuButtonItemMove.Checked = true;
            this.menuButtonItemDraw.Checked = false;
            this.menuButtonItemZone.Checked = false;
            this.buttonItemMove.Checked = true;
            this.dropDownMenuItemDrawing.Checked = false;
            this.buttonItemZone.Checked = false;
            this.dropDownMenuItemZoom.Checked = false;
            // Move mode uses the normal arrow cursor on the field control.
            this.fieldArea.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The drop-down and menu Draw command repeat whichever draw kind was chosen last, as shown
        /// by the check marks.
        /// </summary>
        private void menuButtonItemDraw_Activate(object sender, System.EventArgs e)
        {
            // Exactly one of the three draw items is checked after any draw command. In the
            // designer, Draw Line starts checked.
            if (this.menuButtonItemDrawLine.Checked == true)
            {
                this.menuButtonItemDrawLine_Activate(sender, e);
            }
            else if (this.menuButtonItemDrawDelay.Checked == true)
            {
                this.menuButtonItemDrawDelay_Activate(sender, e);
            }
            else if (this.menuButtonItemDrawTags.Checked == true)
            {
                this.menuButtonItemDrawTags_Activate(sender, e);
            }
        }

        /// <summary>
        /// The Draw menu and the toolbar drop-down each have their own items, so both sets of
        /// checks and both images are updated. Images are cloned so no two items share one Image
        /// object.
        /// </summary>
        private void menuButtonItemDrawLine_Activate(object sender, System.EventArgs e)
        {
            FieldData data = ((SportDocDrill)Document).Data;
            // Line drawing logic over the same data, field and renderer as the other modes.
            oFieldLogic = new FieldLogicDraw(data, oFieldInfo, oRenderField, oViewCtrl);
            this.menuButtonItemMove.Checked = false;
            this.menuButtonItemDraw.Checked = true;
            this.menuButtonItemZone.Checked = false;
            this.buttonItemMove.Checked = false;
            this.dropDownMenuItemDrawing.Checked = true;
            this.buttonItemZone.Checked = false;
            this.dropDownMenuItemZoom.Checked = false;

            // The toolbar drop-down items and the Draw submenu items (the ones ending in 2) are
            // separate objects, so both sets are checked.
            this.menuButtonItemDrawLine.Checked = true;
            this.menuButtonItemDrawDelay.Checked = false;
            this.menuButtonItemDrawTags.Checked = false;
            this.menuButtonItemDrawLine2.Checked = true;
            this.menuButtonItemDrawDelay2.Checked = false;
            this.menuButtonItemDrawTags2.Checked = false;

            this.fieldArea.Cursor = Cursors.Cross;
            // The drop-down shows the chosen kind's icon, and the menu Draw item copies it from
            // the drop-down.
            this.dropDownMenuItemDrawing.Image = (Image)this.menuButtonItemDrawLine.Image.Clone();
            this.menuButtonItemDraw.Image = (Image)this.dropDownMenuItemDrawing.Image.Clone();
        }

        private void menuButtonItemDrawDelay_Activate(object sender, System.EventArgs e)
        {
            FieldData data = ((SportDocDrill)Document).Data;
            // Delay lines use their own logic class. The check marks and icons follow the same
            // pattern as Draw Line.
            oFieldLogic = new FieldLogicDelay(data, oFieldInfo, oRenderField, oViewCtrl);
            this.menuButtonItemMove.Checked = false;
            this.menuButtonItemDraw.Checked = true;
            this.menuButtonItemZone.Checked = false;
            this.buttonItemMove.Checked = false;
            this.dropDownMenuItemDrawing.Checked = true;
            this.buttonItemZone.Checked = false;
            this.dropDownMenuItemZoom.Checked = false;

            this.menuButtonItemDrawLine.Checked = false;
            this.menuButtonItemDrawDelay.Checked = true;
            this.menuButtonItemDrawTags.Checked = false;
            this.menuButtonItemDrawLine2.Checked = false;
            this.menuButtonItemDrawDelay2.Checked = true;
            this.menuButtonItemDrawTags2.Checked = false;

            this.fieldArea.Cursor = Cursors.Cross;
            this.dropDownMenuItemDrawing.Image = (Image)this.menuButtonItemDrawDelay.Image.Clone();
            this.menuButtonItemDraw.Image = (Image)this.dropDownMenuItemDrawing.Image.Clone();
        }

        private void menuButtonItemDrawTags_Activate(object sender, System.EventArgs e)
        {
            FieldData data = ((SportDocDrill)Document).Data;
            // Player marking uses FieldLogicTags. The rest mirrors the other draw kinds.
            oFieldLogic = new FieldLogicTags(data, oFieldInfo, oRenderField, oViewCtrl);
            this.menuButtonItemMove.Checked = false;
            this.menuButtonItemDraw.Checked = true;
            this.menuButtonItemZone.Checked = false;
            this.buttonItemMove.Checked = false;
            this.dropDownMenuItemDrawing.Checked = true;
            this.buttonItemZone.Checked = false;
            this.dropDownMenuItemZoom.Checked = false;

            this.menuButtonItemDrawLine.Checked = false;
            this.menuButtonItemDrawDelay.Checked = false;
            this.menuButtonItemDrawTags.Checked = true;
            this.menuButtonItemDrawLine2.Checked = false;
            this.menuButtonItemDrawDelay2.Checked = false;
            this.menuButtonItemDrawTags2.Checked = true;

            this.fieldArea.Cursor = Cursors.Cross;
            this.dropDownMenuItemDrawing.Image = (Image)this.menuButtonItemDrawTags.Image.Clone();
            this.menuButtonItemDraw.Image = (Image)this.dropDownMenuItemDrawing.Image.Clone();
        }

        private void menuButtonItemZone_Activate(object sender, System.EventArgs e)
        {
            FieldData data = ((SportDocDrill)Document).Data;
            // Zone logic replaces the current mode in the same way as the other mode commands.
            oFieldLogic = new FieldLogicZone(data, oFieldInfo, oRenderField, oViewCtrl);
            this.menuButtonItemMove.Checked = false;
            this.menuButtonItemDraw.Checked = false;
            this.menuButtonItemZone.Checked = true;
            this.buttonItemMove.Checked = false;
            this.dropDownMenuItemDrawing.Checked = false;
            this.buttonItemZone.Checked = true;
            this.dropDownMenuItemZoom.Checked = false;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The zoom cursors are loaded from embedded resources named relative to this type's
        /// namespace.
        /// </summary>
        private void menuButtonItemZoomOut_Activate(object sender, System.EventArgs e)
        {
            FieldData data = ((SportDocDrill)Document).Data;
            // Zoom-out logic takes over mouse input until another mode is chosen.
            oFieldLogic = new FieldLogicZoomOut(data, oFieldInfo, oRenderField, oViewCtrl);
            this.menuButtonItemMove.Checked = false;
            this.menuButtonItemDraw.Checked = false;
            this.menuButtonItemZone.Checked = true;
            // The zoom item's check marks record the last direction, which
            // dropDownMenuItemZoom_Activate repeats.
            this.menuButtonItemZoomOut.Checked = true;
            this.menuButtonItemZoomIn.Checked = false;
            this.buttonItemMove.Checked = false;
            this.dropDownMenuItemDrawing.Checked = false;
            this.buttonItemZone.Checked = false;
            this.dropDownMenuItemZoom.Checked = true;
            this.Cursor = new Cursor(this.GetType(), "Images.magnify_out.cur");
            // The drop-down button shows the icon of the last zoom direction chosen.
            this.dropDownMenuItemZoom.Image = (Image)this.menuButtonItemZoomOut.Image.Clone();
        }

        private void menuButtonItemZoomIn_Activate(object sender, System.EventArgs e)
        {
            FieldData data = ((SportDocDrill)Document).Data;
            // Zoom-in logic, set up like zoom-out.
            oFieldLogic = new FieldLogicZoomIn(data, oFieldInfo, oRenderField, oViewCtrl);
            this.menuButtonItemMove.Checked = false;
            this.menuButtonItemDraw.Checked = false;
            this.menuButtonItemZone.Checked = true;
            this.menuButtonItemZoomOut.Checked = false;
            this.menuButtonItemZoomIn.Checked = true;
            this.buttonItemMove.Checked = false;
            this.dropDownMenuItemDrawing.Checked = false;
            this.buttonItemZone.Checked = false;
            this.dropDownMenuItemZoom.Checked = true;
            this.Cursor = new Cursor(this.GetType(), "Images.magnify_in.cur");
            this.dropDownMenuItemZoom.Image = (Image)this.menuButtonItemZoomIn.Image.Clone();
        }

        private void dropDownMenuItemZoom_Activate(object sender, System.EventArgs e)
        {
            // Repeats the last zoom direction. Zoom In is checked in the designer, so the first
            // click zooms in.
            if (this.menuButtonItemZoomOut.Checked == true)
            {
                this.menuButtonItemZoomOut_Activate(sender, e);
            }
            else if (this.menuButtonItemZoomIn.Checked == true)
            {
                this.menuButtonItemZoomIn_Activate(sender, e);
            }
        }

        /// <summary>
        /// Rotate toggles the orientation, so it runs only when the field is not already
        /// horizontal. Otherwise a second click would turn it back. The field info and the drill
        /// data are rotated together so positions stay in the new field size.
        /// </summary>
        private void menuButtonItemHoz_Activate(object sender, System.EventArgs e)
        {
            if (((SportDocDrill)this.Document).Data.FieldHeader.Rotation != enFieldRotation.Horizontal)
            {
                // The field info is rotated first, so Data.Rotate gets the new field size.
                oFieldInfo.Rotate();
                ((SportDocDrill)this.Document).Data.Rotate(this.oFieldInfo.FieldSize);
                this.menuButtonItemHoz.Checked = true;
                this.menuButtonItemVert.Checked = false;
                this.buttonItemFieldHoz.Checked = true;
                this.buttonItemFieldVert.Checked = false;
                // The renderer must be rebuilt because the field's width and height have swapped.
                ResetRender();
            }
       }

        /// <summary>
        /// Same toggle guard as for horizontal, but checked against ROTATION_CW.
        /// </summary>
        private void menuButtonItemVert_Activate(object sender, System.EventArgs e)
        {
            if (((SportDocDrill)this.Document).Data.FieldHeader.Rotation != enFieldRotation.Vertical)
            {
                // Uses the same order as the horizontal command: field info first, then data, then
                // the renderer.
                oFieldInfo.Rotate();
                ((SportDocDrill)this.Document).Data.Rotate(this.oFieldInfo.FieldSize);
                this.menuButtonItemHoz.Checked = false;
                this.menuButtonItemVert.Checked = true;
                this.buttonItemFieldHoz.Checked = false;
                this.buttonItemFieldVert.Checked = true;
                ResetRender();
            }
        }

        /// <summary>
        /// Preset entries give fixed scales. The two fit entries compute the scale from the field's
        /// unscaled size, which is the current size divided by the current scale. For example, a
        /// 1000 wide field at scale 2 is 500 unscaled; with a 736 wide client, Field Width gives
        /// 1.472.
        /// </summary>
        private void comboBoxItemZoom_OnSelectedIndexChanged (object sender, System.EventArgs e)
        {
            // Starts from the current scale, so a cleared selection leaves everything unchanged.
            float fScale = oFieldInfo.Scale;
            if (comboBoxItemZoom.ComboBox.SelectedItem != null)
            {
                if (comboBoxItemZoom.ComboBox.SelectedItem.ToString() == "Field Width" || comboBoxItemZoom.ComboBox.SelectedItem.ToString() == "Whole Field")
                {
                    Size sizeClient = this.ClientSize;
                    float fFieldWidth;
                    float fFieldheight;
                    // Dividing by the scale gives the size at 100%, so the fit is the same at any
                    // current zoom.
                    fFieldWidth = oFieldInfo.FieldSize.Width / this.oFieldInfo.Scale;
                    fFieldheight = oFieldInfo.FieldSize.Height / this.oFieldInfo.Scale;
                    if (comboBoxItemZoom.ComboBox.SelectedItem.ToString() == "Field Width")
                    {
                        fScale = (float) sizeClient.Width / fFieldWidth;
                    }
                    else if (comboBoxItemZoom.ComboBox.SelectedItem.ToString() == "Whole Field")
                    {
                        // Whole Field fits by width when the field and the client have the same
                        // orientation, and by height otherwise.
                        if (fFieldWidth >= fFieldheight)
                        {
                            // Example: a 500x300 unscaled field in a 736x453 client is wide in a
                            // wide window, so the scale is 736/500 = 1.472, and the height 441.6
                            // then fits inside 453.
                            if (sizeClient.Width >= sizeClient.Height)
                            {
                                fScale = (float) sizeClient.Width / fFieldWidth;
                            }
                            else
                            {
                                fScale = (float) sizeClient.Height / fFieldheight;
                            }
                        }
                        else
                        {
                            // A tall field in a tall client fits by width, and in a wide client it
                            // fits by height.
                            if (sizeClient.Width < sizeClient.Height)
                            {
                                fScale = (float) sizeClient.Width / fFieldWidth;
                            }
                            else
                            {
                                fScale = (float) sizeClient.Height / fFieldheight;
                            }
                        }
                    }
                }
                else
                {
                    // Preset text such as "150%" becomes 1.5.
                    fScale =  float.Parse(comboBoxItemZoom.ComboBox.SelectedItem.ToString().Replace("%", "")) / 100;
                }

                // Data is rescaled only on a real change, because scaling rebuilds the renderer.
                if (fScale != oFieldInfo.Scale)
                {
                    // Field info is scaled before the data and the renderer is rebuilt last, in
                    // the same order as ScaleField.
                    oFieldInfo.ScaleField(fScale);
                    ((SportDocDrill) this.Document).Data.Scale(fScale);
                    this.ResetRender();
                }

                // Focus leaves the combo so the next key goes to the field.
                this.Focus();
                // Starts the one-shot timer that rewrites the combo text as the actual scale after
                // this event finishes.
                timerCombo.Enabled = true;
            }
        }

        /// <summary>
        /// Enter applies typed text as a percentage. Only digits and backspace (8) pass, so '.',
        /// '%' and letters cannot be typed. Zero, or text that does not parse, leaves the scale
        /// unchanged.
        /// </summary>
        private void comboBoxItemZoom_KeyPress (object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // 13 is the carriage return that Enter produces.
            if (e.KeyChar == 13)
            {
                float fScale = oFieldInfo.Scale;
                float fValue;
                // The text is parsed with the current culture. Zero or negative values are
                // ignored.
                if (float.TryParse(comboBoxItemZoom.ComboBox.Text.Replace("%", ""), out fValue) && fValue > 0)
                {
                    fScale = fValue / 100;
                }

                if (fScale != oFieldInfo.Scale)
                {
                    oFieldInfo.ScaleField(fScale);
                    ((SportDocDrill) this.Document).Data.Scale(fScale);
                    this.ResetRender();

                    // Focus and the text refresh happen only on a real change, so an unchanged
                    // value leaves the typed text in the combo.
                    this.Focus();
                    timerCombo.Enabled = true;
                }
                e.Handled = true;
            }
            else
            {
                // Digits are let through unchanged by leaving Handled false.
                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                }
                else
                {
                    if (e.KeyChar != 8)
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Play with a play logic already in place resumes after Pause. Otherwise a new
        /// FieldLogicPlay starts from the beginning and takes its display options from the
        /// settings.
        /// </summary>
        private void buttonItemPlay_Activate(object sender, System.EventArgs e)
        {
            // A present play logic means playback was paused, so starting the timer again resumes
            // it.
            if (oFieldLogic is FieldLogicPlay)
            {
                timerPlay.Enabled = true;
            }
            else
            {
                FieldData data = ((SportDocDrill)Document).Data;

                // The play logic takes the controller's selection colour and the label and line
                // options from the settings.
                oFieldLogic = new FieldLogicPlay(data, oFieldInfo, oRenderField, oViewCtrl);
                ((FieldLogicPlay)oFieldLogic).SelectColour = ((SportDocDrill)Document).MainWindow.SportCtrl.Info.SelectColourObj;
                ApplicationSettings appSettings = ((MainWindow)Document.MainWindow).AppSettings;
                ((FieldLogicPlay)oFieldLogic).ShowLabels = Boolean.Parse (appSettings.GetValue ("ShowLabelPlayers"));
                ((FieldLogicPlay)oFieldLogic).ShowLineLabels = Boolean.Parse (appSettings.GetValue ("ShowLabelLines"));
                ((FieldLogicPlay)oFieldLogic).ShowMakerLabels = Boolean.Parse(appSettings.GetValue("ShowLabelMakers"));
                ((FieldLogicPlay)oFieldLogic).ShowLines = Boolean.Parse (appSettings.GetValue ("ShowLinesPlay"));
                // The mode commands are locked so that the play logic cannot be replaced mid-run.
                this.menuButtonItemMove.Enabled = false;
                this.menuButtonItemDraw.Enabled = false;
                this.menuButtonItemZone.Enabled = false;
                this.menuButtonItemPlay.Checked = true;
                this.menuButtonItemStop.Checked = false;
                this.menuButtonItemPause.Enabled = true;
                this.buttonItemPlay.Checked = true;
                this.buttonItemPause.Enabled = true;
                this.buttonItemStop.Checked = false;
                this.Cursor = Cursors.Default;

                // The tick interval is PlaySpeed x 10 divided by the field scale, so larger zooms
                // tick faster. For example, PlaySpeed 5 at scale 2 gives 25 ms.
                int iInterval = (int) System.Math.Round ((double)(Int32.Parse (appSettings.GetValue ("PlaySpeed")) * 10 / data.FieldHeader.Scale));
                // A PlaySpeed setting that is missing or not a number makes Int32.Parse throw
                // before the timer starts.
                this.timerPlay.Interval = iInterval;

                // The timer starts before the menus are locked. SetMenuWhenPlaying(false) then
                // disables the editing commands.
                timerPlay.Enabled = true;
                SetMenuWhenPlaying(false);
            }
        }

        /// <summary>
        /// Pause only stops the timer. The play logic stays in oFieldLogic so Play can resume it.
        /// </summary>
        private void buttonItemPause_Activate(object sender, System.EventArgs e)
        {
            // With the timer off, NextScreen is not called until Play or Stop is chosen.
            timerPlay.Enabled = false;
            this.menuButtonItemPlay.Checked = false;
            this.menuButtonItemStop.Checked = false;
            this.menuButtonItemPause.Checked = true;
            this.buttonItemPlay.Checked = false;
            this.buttonItemPause.Checked = true;
            this.buttonItemStop.Checked = false;
            // Repaints to show the frame where playback stopped.
            UpdateField();
        }

        /// <summary>
        /// Stopping re-runs the command for whichever mode is checked, which replaces the play
        /// logic with a fresh editing logic.
        /// </summary>
        private void buttonItemStop_Activate(object sender, System.EventArgs e)
        {
            // Stops ticks first so that NextScreen is not called on the play logic while it is
            // being replaced.
            timerPlay.Enabled = false;
            this.menuButtonItemMove.Enabled = true;
            this.menuButtonItemDraw.Enabled = true;
            this.menuButtonItemZone.Enabled = true;

            // Checked flags from before playback decide the mode restored. Each check is a
            // separate if, so in the usual case one command runs.
            if (this.menuButtonItemMove.Checked == true)
            {
                this.menuButtonItemMove_Activate(null, null);
            }
            if (this.menuButtonItemDraw.Checked == true)
            {
                this.menuButtonItemDraw_Activate(null, null);
            }
            if (this.menuButtonItemZone.Checked == true)
            {
                this.menuButtonItemZone_Activate(null, null);
            }

            // Check marks return to the stopped state, and Pause is disabled until the next Play.
            this.menuButtonItemPlay.Checked = false;
            this.menuButtonItemStop.Checked = true;
            this.menuButtonItemPause.Checked = false;
            this.menuButtonItemPause.Enabled = false;
            this.buttonItemPlay.Checked = false;
            this.buttonItemPause.Enabled = false;
            this.buttonItemPause.Checked = false;
            this.buttonItemStop.Checked = true;
            UpdateField();
            // Restores undo, redo and copy from the real state after playback ends.
            SetMenuWhenPlaying(true);
        }

        /// <summary>
        /// NextScreen returns true at the end of the drill. Looping restarts through Stop and then
        /// Play, because Play only resumes while a play logic is present. Errors are logged so the
        /// timer keeps running, and the field is repainted on every tick either way.
        /// </summary>
        private void timerPlay_Tick(object sender, System.EventArgs e)
        {
            try
            {
                // The cast assumes a play logic is in place, which holds while the timer runs. Any
                // exception is caught below.
                if (((FieldLogicPlay)oFieldLogic).NextScreen())
                {
                    ApplicationSettings appSettings = ((MainWindow)Document.MainWindow).AppSettings;
                    // PlayLoop is read at each end of the drill, so toggling it during playback
                    // applies to the current run.
                    if (Boolean.Parse(appSettings.GetValue("PlayLoop")) == true)
                    {
                        this.buttonItemStop_Activate(null, null);
                        this.buttonItemPlay_Activate(null, null);
                    }
                    else
                    {
                        // Without looping, the drill halts on its last screen in the paused state.
                        buttonItemPause_Activate(null, null);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logging.ProcessExpetion(ex);
            }

            // Repaints once per tick, including the tick that ends or restarts playback.
            UpdateField();
        }

        /// <summary>
        /// Shows the current scale in the combo and disables itself, so it runs once per start. For
        /// example, a scale of 1.472 shows as "147%".
        /// </summary>
        private void timerCombo_Tick(object sender, System.EventArgs e)
        {
            // The format "f0" rounds to a whole percentage.
            string sZoom = ((float) oFieldInfo.Scale * 100).ToString("f0");
            comboBoxItemZoom.ComboBox.Text = sZoom + "%";
            timerCombo.Enabled = false;
        }

        private void menuButtonItemTemplate_Activate(object sender, System.EventArgs e)
        {
            // Modal dialog given this document and the controller so that it can save the drill as
            // a template.
            SaveTemplateForm oDlg = new SaveTemplateForm();
            oDlg.Document = (SportDocDrill) this.Document;
            oDlg.SportCtrl = ((MainWindow) Document.MainWindow).SportCtrl;
            oDlg.ShowDialog(this);
        }

        /// <summary>
        /// Clearing everything also empties the undo list, since no entries are recorded for these
        /// removals.
        /// </summary>
        private void menuButtonItemClearAll_Activate(object sender, System.EventArgs e)
        {
            DialogResult res = System.Windows.Forms.MessageBox.Show(this, "Do you want to clear all the field?", ((MainWindow)Document.MainWindow).SportCtrl.Info.Name, MessageBoxButtons.YesNo);
            if (res == DialogResult.Yes)
            {
                ((SportDocDrill)Document).Data.Items.Clear();
                ((SportDocDrill)Document).Data.Points.Clear();
                ((SportDocDrill)Document).Data.Associations.Clear();
                ((SportDocDrill)Document).Data.UndoList.Clear();
                // Refreshes undo and redo after the list was cleared.
                this.UndoList_OnAdd (null, null);
                // Marks the document dirty through the controller, since these removals raise no
                // undo entry.
                this.oViewCtrl.DocumentDirty();

                UpdateField();
            }
        }

        /// <summary>
        /// Removes line items linked through owner associations. A point is removed only when no
        /// other item still uses it. A receive item left without its line has its OwnerId reset to
        /// 0. Associations of every other mode are dropped as well. Removals are collected first
        /// and applied afterwards, so the list is not changed while it is walked.
        /// </summary>
        private void menuButtonItemClearLines_Activate(object sender, System.EventArgs e)
        {
            DialogResult res = System.Windows.Forms.MessageBox.Show(this, "Do you want to clear lines from the field?", ((MainWindow)Document.MainWindow).SportCtrl.Info.Name, MessageBoxButtons.YesNo);
            if (res == DialogResult.Yes)
            {
                FieldData data = ((SportDocDrill) Document).Data;
                // The undo list is emptied first, because earlier entries may point at items
                // removed below.
                data.UndoList.Clear();
                ArrayList oAdList = new ArrayList();
                // Walks associations by index without removing any. Removals are collected in
                // oAdList and applied after the loop.
                for (int i = 0; i < data.Associations.Count; i++)
                {
                    FieldData.ItemAssociation item = (FieldData.ItemAssociation) data.Associations[i];
                    if (item.AssociationMode == enAssoicationMode.Normal)
                    {
                        bool bRemove = false;
                        if (item.SourceItem.ItemType == enItemType.Line)
                        {
                            data.Items.Remove (item.SourceItem);
                            // The count is taken after the line item is removed. Zero means no
                            // other item sits on that point, so the point goes too.
                            if (data.Items.GetItemsByPoint (item.SourceItem.ItemPoint).Count == 0)
                            {
                                data.Points.Remove (item.SourceItem.ItemPoint);
                            }
                            bRemove = true;
                        }
                        if (item.TargetItem.ItemType == enItemType.Line)
                        {
                            data.Items.Remove (item.TargetItem);
                            if (data.Items.GetItemsByPoint (item.TargetItem.ItemPoint).Count == 0)
                            {
                                data.Points.Remove (item.TargetItem.ItemPoint);
                            }
                            bRemove = true;
                        }
                        else if (item.TargetItem.ItemType == enItemType.Ball)
                        {
                            // A ball target is detached only when a line on the same association
                            // was removed.
                            if (bRemove)
                            {
                                item.TargetItem.OwnerId = 0;
                            }
                        }

                        if (bRemove)
                        {
                            oAdList.Add (item);
                        }
                    }
                    else
                    {
                        // Associations that are not Normal are dropped without touching their
                        // items.
                        oAdList.Add (item);
                    }
                }
                // Applies the collected removals now that the walk is finished.
                for (int i = 0; i < oAdList.Count; i++)
                {
                    data.Associations.Remove (oAdList[i]);
                }
                this.UndoList_OnAdd (null, null);
                this.oViewCtrl.DocumentDirty();
                UpdateField();
            }
        }

        /// <summary>
        /// Clears only delay associations. The items themselves stay, and the undo list is emptied
        /// because the removals are not recorded.
        /// </summary>
        private void menuButtonItemDelay_Activate(object sender, System.EventArgs e)
        {
            DialogResult res = System.Windows.Forms.MessageBox.Show(this, "Do you want to clear delay lines from the field?", ((MainWindow)Document.MainWindow).SportCtrl.Info.Name, MessageBoxButtons.YesNo);
            if (res == DialogResult.Yes)
            {
                FieldData data = ((SportDocDrill) Document).Data;
                data.UndoList.Clear();
                // Each item's delay associations are looked up and removed. Items and points are
                // not touched.
                foreach (FieldData.Item item in data.Items)
                {
                    ArrayList oAdList = data.Associations.GetSourceItemsByMode (item, enAssoicationMode.Delay);
                    foreach (FieldData.ItemAssociation delItem in oAdList)
                    {
                        data.Associations.Remove (delItem);
                    }
                }
                this.UndoList_OnAdd (null, null);
                this.oViewCtrl.DocumentDirty();
                UpdateField();
            }
        }

        /// <summary>
        /// Same as clearing delays, but for marker-link associations.
        /// </summary>
        private void menuButtonItemTags_Activate(object sender, System.EventArgs e)
        {
            DialogResult res = System.Windows.Forms.MessageBox.Show(this, "Do you want to clear player marking lines from the field?", ((MainWindow)Document.MainWindow).SportCtrl.Info.Name, MessageBoxButtons.YesNo);
            if (res == DialogResult.Yes)
            {
                FieldData data = ((SportDocDrill) Document).Data;
                data.UndoList.Clear();
                foreach (FieldData.Item item in data.Items)
                {
                    // Looks up the item's Tag-mode associations, the marking links, and removes
                    // them.
                    ArrayList oAdList = data.Associations.GetSourceItemsByMode (item, enAssoicationMode.Tag);
                    foreach (FieldData.ItemAssociation delItem in oAdList)
                    {
                        data.Associations.Remove (delItem);
                    }
                }
                this.UndoList_OnAdd (null, null);
                this.oViewCtrl.DocumentDirty();
                UpdateField();
            }
        }

        private void menuButtonItemExport_Activate (object sender, System.EventArgs e)
        {
            // Each export item shares this handler and is told apart by sender. Default file names
            // are built from the document name with any '*' removed.
            if (sender == menuButtonItemWord)
            {
                // Word export uses the document name plus ".doc" as the suggested file name.
                SaveFileDialog oSaveFile = new SaveFileDialog();
                oSaveFile.Filter = "Microsoft Word Document (*.doc)|*.doc";
                oSaveFile.DefaultExt = ".doc";
                oSaveFile.FileName = this.Document.FileName.Replace("*", "") + ".doc"; ;
                DialogResult dResult = oSaveFile.ShowDialog();
                if (dResult == DialogResult.OK)
                {
                    ((SportDocDrill)this.Document).Export2Word(oSaveFile.FileName);
                }
            }
            else if (sender == menuButtonItemHTML)
            {
                SaveFileDialog oSaveFile = new SaveFileDialog();
                oSaveFile.Filter = "HTML (*.html)|*.html";
                oSaveFile.DefaultExt = ".html";
                // Suggests the document name with ".html" added.
                oSaveFile.FileName = this.Document.FileName.Replace("*", "") + ".html";
                DialogResult dResult = oSaveFile.ShowDialog();
                if (dResult == DialogResult.OK)
                {
                    ((SportDocDrill)this.Document).Export2HTML(oSaveFile.FileName);
                }
            }
            else if (sender == menuButtonItemPDF)
            {
                SaveFileDialog oSaveFile = new SaveFileDialog();
                oSaveFile.Filter = "PDF (*.PDF)|*.PDF";
                oSaveFile.DefaultExt = ".pdf";
                // Suggests the document name with ".pdf" added.
                oSaveFile.FileName = this.Document.FileName.Replace("*", "") + ".pdf";
                DialogResult dResult = oSaveFile.ShowDialog();
                if (dResult == DialogResult.OK)
                {
                    ((SportDocDrill)this.Document).Export2PDF(oSaveFile.FileName);
                }
            }
            else if (sender == menuButtonItemImage)
            {
                SaveFileDialog oSaveFile = new SaveFileDialog();
                // Filter order is PNG, JPEG, BMP, then TIFF, so PNG is the first choice offered.
                oSaveFile.Filter = "";
                oSaveFile.Filter += "PNG (*.png)|*.png";
                oSaveFile.Filter += "|JPEG (*.jpg)|*.jpg";
                oSaveFile.Filter += "|BMP (*.bmp)|*.bmp";
                oSaveFile.Filter += "|Tiff (*.tif)|*.tif";
                oSaveFile.DefaultExt = ".png";
                oSaveFile.FileName = this.Document.FileName.Replace("*", "");
                DialogResult dResult = oSaveFile.ShowDialog();
                if (dResult == DialogResult.OK)
                {
                    // FileInfo.Extension includes the dot. For example, "drill.JPG" gives ".JPG",
                    // which matches no case, so PNG data is written under that name.
                    FileInfo oFile = new FileInfo(oSaveFile.FileName);
                    ImageFormat oFormat = ImageFormat.Png;
                    // The format is chosen from the extension, compared case-sensitively. Anything
                    // other than the four listed lowercase extensions is saved as PNG.
                    switch (oFile.Extension)
                    {
                        case ".png":
                            oFormat = ImageFormat.Png;
                            break;
                        case ".jpg":
                            oFormat = ImageFormat.Jpeg;
                            break;
                        case ".bmp":
                            oFormat = ImageFormat.Bmp;
                            break;
                        case ".tif":
                            oFormat = ImageFormat.Tiff;
                            break;
                    }
                    ((SportDocDrill)this.Document).SaveFieldToImage(oSaveFile.FileName, oFormat);
                }
            }
            else if (sender == menuButtonItemFlash)
            {
                // The animation exporters get copies of the field info and drill data, so nothing
                // they do touches the open document.
                FieldData data = ((SportDocDrill)this.Document).Data;
                ExportAnimationForm oForm = new ExportAnimationForm();
                // The form gets the export type, settings, base file path and selection colour,
                // and runs modally.
                oForm.Info = oFieldInfo.Copy();
                oForm.Data = data.Copy();
                oForm.ExportType = enExport.Flash;
                oForm.AppSettings = ((MainWindow)Document.MainWindow).AppSettings;
                // Base path without extension; the form adds the extension for the chosen type.
                oForm.Filename = ((SportDocDrill)this.Document).FilePathNoExt;
                oForm.SelectColour = ((SportDocDrill)Document).MainWindow.SportCtrl.Info.SelectColourObj;
                oForm.ShowDialog (this);
            }
            else if (sender == menuButtonItemAVI)
            {
                FieldData data = ((SportDocDrill)this.Document).Data;
                // Same setup as the Flash export, with AVI as the type.
                ExportAnimationForm oForm = new ExportAnimationForm();
                oForm.Info = oFieldInfo.Copy();
                oForm.Data = data.Copy();
                oForm.ExportType = enExport.AVI;
                oForm.AppSettings = ((MainWindow)Document.MainWindow).AppSettings;
                oForm.Filename = ((SportDocDrill)this.Document).FilePathNoExt;
                oForm.SelectColour = ((SportDocDrill)Document).MainWindow.SportCtrl.Info.SelectColourObj;
                oForm.ShowDialog (this);
            }
        }

        private void menuButtonItemCut_Activate(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// The snippet is kept on the main window, so it can be pasted into any field view. A
        /// failed copy clears it, and paste is then disabled.
        /// </summary>
        private void menuButtonItemCopy_Activate(object sender, System.EventArgs e)
        {
            // Each copy replaces the snippet on the main window, so only the latest copy can be
            // pasted.
            FieldData data = ((SportDocDrill)this.Document).Data;
            ((MainWindow)Document.MainWindow).FieldSnippet = new FieldSnippet();
            ((MainWindow)Document.MainWindow).FieldSnippet.SportCtrl = ((MainWindow) Document.MainWindow).SportCtrl;

            // Copy returns false when nothing usable was copied, for example with no selection.
            if (((MainWindow)Document.MainWindow).FieldSnippet.Copy(data))
            {
                this.menuButtonItemPaste.Enabled = true;
                this.buttonItemPaste.Enabled = true;
            }
            else
            {
                this.menuButtonItemPaste.Enabled = false;
                this.buttonItemPaste.Enabled = false;
                ((MainWindow)Document.MainWindow).FieldSnippet = null;
            }

            // Runs after the copy so that paste reflects whether this document itself can take the
            // snippet.
            if (((MainWindow)Document.MainWindow).FieldSnippet != null)
            {
                if (((MainWindow)Document.MainWindow).FieldSnippet.CanPaste(data))
                {
                    this.menuButtonItemPaste.Enabled = true;
                    this.buttonItemPaste.Enabled = true;
                }
                else
                {
                    this.menuButtonItemPaste.Enabled = false;
                    this.buttonItemPaste.Enabled = false;
                }
            }
            else
            {
                this.menuButtonItemPaste.Enabled = false;
                this.buttonItemPaste.Enabled = false;
            }
        }

        /// <summary>
        /// Pasted items go into the current layer. CanPaste is checked again because the snippet
        /// may not fit this document.
        /// </summary>
        private void menuButtonItemPaste_Activate(object sender, System.EventArgs e)
        {
            FieldData data = ((SportDocDrill)this.Document).Data;
            if (((MainWindow)Document.MainWindow).FieldSnippet != null && ((MainWindow)Document.MainWindow).FieldSnippet.CanPaste(data))
            {
                ((MainWindow)Document.MainWindow).FieldSnippet.Paste (data, this.oFieldInfo.FieldSize, this.oViewCtrl.CurrentLayer);
                this.oViewCtrl.DocumentDirty();
            }
            // Repaints even when nothing was pasted.
            UpdateField();
        }

        /// <summary>
        /// The comments panel on the main window builds the automatic comments.
        /// </summary>
        private void menuButtonItemAutoComments_Activate(object sender, System.EventArgs e)
        {
            ((SportDocDrill)Document).MainWindow.Comments.InsertAutoComments();
        }

        private void buttonItemPlaySpeed_Activate(object sender, System.EventArgs e)
        {
            // The speed popup is not modal. A new speed takes effect at the next Play from
            // stopped, because the interval is only computed there.
            PlaySpeedMiniForm oForm = new PlaySpeedMiniForm();
            ApplicationSettings appSettings = ((MainWindow)Document.MainWindow).AppSettings;
            oForm.AppSettings = appSettings;

            // The speed popup opens just below the play toolbar, 20 pixels down from its top.
            Point ptPopup = this.buttonItemPlaySpeed.ToolBar.Parent.PointToScreen (this.buttonItemPlaySpeed.ToolBar.Location);
            ptPopup.Y += 20;
            oForm.Location = ptPopup;
            oForm.Show (this);
        }

        /// <summary>
        /// The PlayLoop setting is read again by timerPlay_Tick at each end of the drill.
        /// </summary>
        private void buttonItemPlayerLoop_Activate(object sender, System.EventArgs e)
        {
            ((SportDocDrill)Document).MainWindow.SetAppSetting ("PlayLoop");
        }

        private void menuButtonItemInsertImageFile_Activate(object sender, System.EventArgs e)
        {
            // Offers the same four image types as the image export.
            OpenFileDialog oOpenFile = new OpenFileDialog();
            oOpenFile.Filter = "";
            oOpenFile.Filter += "PNG (*.png)|*.png";
            oOpenFile.Filter += "|JPEG (*.jpg)|*.jpg";
            oOpenFile.Filter += "|BMP (*.bmp)|*.bmp";
            oOpenFile.Filter += "|Tiff (*.tif)|*.tif";
            oOpenFile.DefaultExt = ".png";
            DialogResult dResult = oOpenFile.ShowDialog();
            if (dResult == DialogResult.OK)
            {
                // An image loaded from file gets Id -1 and is placed at field point 10,10 on the
                // current layer. An undo entry is recorded so the insert can be undone.
                ImageInfoImageFile oImageFile = new ImageInfoImageFile();
                oImageFile.Id = -1;
                oImageFile.Title = "Image";
                oImageFile.MainImage = SportController.LoadImageFromFile (oOpenFile.FileName);
                // Sets the new image to a scale of 1.
                oImageFile.Scale (1.0F);

                FieldData data = ((SportDocDrill)this.Document).Data;

                FieldData.Item oNewItem = null;
                // The image is added as a Zone item on the current layer, so it is selected and
                // moved like other zones.
                oNewItem = data.AddItem(enItemType.Zone, oImageFile, 10, 10, this.oViewCtrl.CurrentLayer);

                UndoItemOwner oUndo = new UndoItemOwner();
                oUndo.Action = enUndoAction.Add;
                oUndo.Item = oNewItem;
                data.UndoList.Add (oUndo);
                // Marked dirty directly here rather than through the controller.
                this.Document.IsDirty = true;
                UpdateField();
            }
        }

        /// <summary>
        /// Toggles a separate full-screen window built from copies of the field info and data. It
        /// is centred on the middle of the area currently shown.
        /// </summary>
        private void menuButtonItemFullScreen_Activate(object sender, System.EventArgs e)
        {
            if (this.oFullScreenDlg == null)
            {
                Point ptDispCenter;
                Point ptOffset = oRenderField.FieldOffset;
                // Field point at the middle of the display. For example, a 736x437 display at
                // offset (-200, -50) gives (568, 268).
                ptDispCenter = new Point(oRenderField.DisplaySize.Width / 2 - ptOffset.X,
                                         oRenderField.DisplaySize.Height / 2 - oRenderField.FieldOffset.Y);
                this.oFullScreenDlg = new DrillFullScreenForm(oFieldInfo.Copy(), ptDispCenter);
                // The window gets copies, so edits made here later do not show in an already open
                // full-screen window.
                this.oFullScreenDlg.Data = ((SportDocDrill) Document).Data.Copy();
                // The view's RenderObjects instance is handed over, so the window draws with the
                // same display options.
                this.oFullScreenDlg.RenderObj = oRenderObj;
                this.oFullScreenDlg.AppSettings = ((MainWindow)Document.MainWindow).AppSettings;
                this.oFullScreenDlg.FormClosed += new FormClosedEventHandler(this.oFullScreenDlg_FormClosed);
                this.oFullScreenDlg.Show();
            }
            else
            {
                // Closing raises FormClosed, and oFullScreenDlg_FormClosed then clears the
                // reference.
                this.oFullScreenDlg.Close();
            }
        }

        /// <summary>
        /// The combo text is refreshed even when the scale did not change, so typed text is always
        /// replaced by the real value.
        /// </summary>
        public void ScaleField (float fScale)
        {
            if (fScale != oFieldInfo.Scale)
            {
                // Field info first, then data, then the renderer, in the same order as the zoom
                // combo.
                oFieldInfo.ScaleField(fScale);
                ((SportDocDrill) this.Document).Data.Scale(fScale);
                this.ResetRender();
            }
            timerCombo.Enabled = true;
        }

        /// <summary>
        /// Applies the scale and rotation stored in the document to the field info. A
        /// clockwise-rotated drill is rotated once and the vertical check marks are set.
        /// </summary>
        public void DocOpen()
        {
            // The stored scale is applied to the field info only. The data positions are left as
            // stored.
            oFieldInfo.ScaleField(((SportDocDrill) this.Document).Data.FieldHeader.Scale);
            if (((SportDocDrill)this.Document).Data.FieldHeader.Rotation == enFieldRotation.Vertical)
            {
                // Rotates the field info once so that its size matches a vertical drill. The data
                // is not rotated here.
                oFieldInfo.Rotate();
                this.menuButtonItemHoz.Checked = false;
                this.menuButtonItemVert.Checked = true;
                this.buttonItemFieldHoz.Checked = false;
                this.buttonItemFieldVert.Checked = true;
            }
        }

        /// <summary>
        /// Switching layers clears the point selection so nothing stays selected on a layer that is
        /// no longer being edited.
        /// </summary>
        public void LayerChanged (int iLayerId)
        {
            if (this.oViewCtrl.CurrentLayer != iLayerId)
            {
                // Stores the new layer in the controller, which new items, paste and painting
                // read.
                this.oViewCtrl.CurrentLayer = iLayerId;
                ((SportDocDrill) Document).Data.Points.ClearSelected();
                UpdateField();
            }
        }

        /// <summary>
        /// A full stop is done only when playback is paused.
        /// </summary>
        public void PlayStop()
        {
            if (this.buttonItemPause.Checked == true)
            {
                this.buttonItemStop_Activate(null, null);
            }
        }

        private void SetCopyPaste()
        {
            // Copy is enabled when at least one point is selected. Cut is not changed here.
            FieldData data = ((SportDocDrill)Document).Data;
            if (data.Points.HasPointsSelected())
            {
                menuButtonItemCopy.Enabled = true;
                buttonItemCopy.Enabled = true;
            }
            else
            {
                menuButtonItemCopy.Enabled = false;
                buttonItemCopy.Enabled = false;
            }
        }

        /// <summary>
        /// Reads the title from FileName again, which can include a '*' marker, as the export code
        /// strips it.
        /// </summary>
        private void Document_OnIsDirtyChanged(object sender, System.EventArgs e)
        {
            this.Text = this.Document.FileName;
        }

        private void Points_OnChanged(object sender, System.EventArgs e)
        {
            // Any point change marks the document dirty, whether or not an undo entry was made.
            this.Document.IsDirty = true;
        }

        private void Items_OnChanged(object sender, System.EventArgs e)
        {
            // Item changes mark the document dirty in the same way as point changes.
            this.Document.IsDirty = true;
        }

        /// <summary>
        /// Public and called after undo, redo and the clear commands as well as on new undo
        /// entries. The menu and toolbar buttons are set in pairs.
        /// </summary>
        public void UndoList_OnAdd(object sender, System.EventArgs e)
        {
            FieldData data = ((SportDocDrill)Document).Data;
            if (data.UndoList.CanUndo == true)
            {
                this.menuButtonItemUndo.Enabled = true;
                this.buttonItemUndo.Enabled = true;
            }
            else
            {
                this.menuButtonItemUndo.Enabled = false;
                this.buttonItemUndo.Enabled = false;
            }

            if (data.UndoList.CanRedo == true)
            {
                this.menuButtonItemRedo.Enabled = true;
                this.buttonItemRedo.Enabled = true;
            }
            else
            {
                this.menuButtonItemRedo.Enabled = false;
                this.buttonItemRedo.Enabled = false;
            }
        }

        /// <summary>
        /// Copy follows the selection only in move mode. Other modes leave the copy buttons as they
        /// are.
        /// </summary>
        private void Points_OnIsSelectedChanged(object sender, System.EventArgs e)
        {
            if (oFieldLogic is FieldLogicMove)
            {
                FieldData data = ((SportDocDrill)Document).Data;
                if (data.Points.HasPointsSelected())
                {
                    // The Cut item is enabled along with Copy even though it is hidden in the
                    // designer.
                    this.menuButtonItemCut.Enabled = true;
                    this.menuButtonItemCopy.Enabled = true;
                    this.buttonItemCopy.Enabled = true;
                }
                else
                {
                    this.menuButtonItemCut.Enabled = false;
                    this.menuButtonItemCopy.Enabled = false;
                    this.buttonItemCopy.Enabled = false;
                }
            }
        }
   }
}
