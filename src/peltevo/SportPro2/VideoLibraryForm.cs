/*
 * Shows the video entries of a drill document's library in a dockable list and lets the user add,
 * delete, reorder and open them. Each toolbar action edits oDocument.Data.VideoLibrary directly,
 * sets IsDirty, then calls ShowVideos to rebuild the whole list from the library. List items carry
 * the video's VideoId in Tag, and handlers map a row back to a library position with IndexOf on
 * that id. Document must be set before ShowVideos or any handler runs, since each of them
 * dereferences oDocument.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;   
using System.Windows.Forms;
using TD.SandDock;

namespace peltevo.SportPro2
{
    public class VideoLibraryForm : UserDockableWindow
    {
        private System.ComponentModel.IContainer components;
        private TD.SandBar.ToolBar toolBar1;
        private TD.SandBar.ButtonItem buttonItemAdd;
        private TD.SandBar.ButtonItem buttonItemDelete;
        private TD.SandBar.ButtonItem buttonItemUp;
        private TD.SandBar.ButtonItem buttonItemDown;
        private System.Windows.Forms.ListView listViewVideo;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ImageList imageList1;

        /// <summary>
        /// Drill document whose Data.VideoLibrary this panel displays and edits, assigned through
        /// Document.
        /// </summary>
        private SportDocDrill oDocument;

        /// <summary>
        /// Disposes components, which owns imageList1, only when called with disposing true, then
        /// hands on to the base window.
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

#pragma warning disable 1591

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoLibraryForm));
            this.toolBar1 = new TD.SandBar.ToolBar();
            this.buttonItemAdd = new TD.SandBar.ButtonItem();
            this.buttonItemDelete = new TD.SandBar.ButtonItem();
            this.buttonItemUp = new TD.SandBar.ButtonItem();
            this.buttonItemDown = new TD.SandBar.ButtonItem();
            this.listViewVideo = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // toolBar1
            // 
            this.toolBar1.Guid = new System.Guid("5ce8f058-351c-4568-bebc-c00d05a03a99");
            this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonItemAdd,
            this.buttonItemDelete,
            this.buttonItemUp,
            this.buttonItemDown});
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.Size = new System.Drawing.Size(201, 24);
            this.toolBar1.TabIndex = 0;
            this.toolBar1.Text = "toolBar1";
            // 
            // buttonItemAdd
            // 
            this.buttonItemAdd.Activate += new System.EventHandler(this.buttonItemAdd_Activate);
            this.buttonItemAdd.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemAdd.Image")));
            this.buttonItemAdd.ToolTipText = "Add a Media File";
            // 
            // buttonItemDelete
            // 
            this.buttonItemDelete.Activate += new System.EventHandler(this.buttonItemDelete_Activate);
            this.buttonItemDelete.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemDelete.Image")));
            this.buttonItemDelete.ToolTipText = "Delete";
            // 
            // buttonItemUp
            // 
            this.buttonItemUp.Activate += new System.EventHandler(this.buttonItemUp_Activate);
            this.buttonItemUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemUp.Image")));
            this.buttonItemUp.ToolTipText = "Move Up";
            // 
            // buttonItemDown
            // 
            this.buttonItemDown.Activate += new System.EventHandler(this.buttonItemDown_Activate);
            this.buttonItemDown.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemDown.Image")));
            this.buttonItemDown.ToolTipText = "Move Down";
            // 
            // listViewVideo
            // 
            this.listViewVideo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewVideo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listViewVideo.FullRowSelect = true;
            this.listViewVideo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewVideo.HideSelection = false;
            this.listViewVideo.Location = new System.Drawing.Point(0, 24);
            this.listViewVideo.Name = "listViewVideo";
            this.listViewVideo.Size = new System.Drawing.Size(201, 202);
            this.listViewVideo.SmallImageList = this.imageList1;
            this.listViewVideo.TabIndex = 1;
            this.listViewVideo.UseCompatibleStateImageBehavior = false;
            this.listViewVideo.View = System.Windows.Forms.View.Details;
            this.listViewVideo.ItemActivate += new System.EventHandler(this.listViewVideo_ItemActivate);
            this.listViewVideo.Resize += new System.EventHandler(this.listViewVideo_Resize);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "movie.png");
            this.imageList1.Images.SetKeyName(1, "movie_missing.png");
            // 
            // VideoLibraryForm
            // 
            this.Controls.Add(this.listViewVideo);
            this.Controls.Add(this.toolBar1);
            this.Name = "VideoLibraryForm";
            this.Size = new System.Drawing.Size(201, 226);
            this.Text = "Video Library";
            this.Load += new System.EventHandler(this.VideoLibraryForm_Load);
            this.ResumeLayout(false);

        }
#pragma warning restore 1591

        public SportDocDrill Document
        {
            get {return oDocument;}
            set {oDocument = value;}
        }

        public VideoLibraryForm()
        {
            InitializeComponent();
        }

        private void VideoLibraryForm_Load(object sender, System.EventArgs e)
        {
        }

        private void listViewVideo_Resize(object sender, System.EventArgs e)
        {
            // Keeps the single headerless column as wide as the list, less 2 pixels; a 201-pixel
            // list gives a 199-pixel column.
            columnHeader1.Width = listViewVideo.Width - 2;
        }

        private void buttonItemAdd_Activate(object sender, System.EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Video Files (*.avi; *.qt; *.mov; *.mpg; *.mpeg; *.m1v)|*.avi; *.qt; *.mov; *.mpg; *.mpeg; *.m1v" ;
            dlg.FileName = "";
            dlg.CheckFileExists = true;
            dlg.CheckPathExists = true;
            // With Multiselect each chosen file becomes its own VideoItem, added in the order the
            // dialog returns them.
            dlg.Multiselect = true;
            DialogResult result = dlg.ShowDialog();
            if (result == DialogResult.OK) {
                FieldData.VideoItem oItem;
                foreach (string filename in dlg.FileNames) {
                    oItem = new FieldData.VideoItem();
                    oItem.Filename = filename;
                    oItem.Comments = "";
                    oDocument.Data.VideoLibrary.Add(oItem, true);
                }
                // Marked dirty once after all files are added, then the list is rebuilt so new
                // entries appear.
                oDocument.IsDirty = true;
                ShowVideos();
            }
        }

        private void buttonItemDelete_Activate(object sender, System.EventArgs e)
        {
            if (listViewVideo.SelectedItems.Count > 0) {
                if (MessageBox.Show("Do you want to delete the selected video(s)?", "Video Library", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                    int iIndex;
                    foreach (ListViewItem item in listViewVideo.SelectedItems) {
                        // The id is looked up again for every selected row because each RemoveAt
                        // shifts the positions of later entries.
                        iIndex = oDocument.Data.VideoLibrary.IndexOf((int) item.Tag);
                        FieldData.VideoItem oItem = (FieldData.VideoItem) oDocument.Data.VideoLibrary[iIndex];
                        oDocument.Data.VideoLibrary.RemoveAt(iIndex);
                    }
                    oDocument.IsDirty = true;
                    ShowVideos();
                }
            }
        }

        private void buttonItemUp_Activate(object sender, System.EventArgs e)
        {
            if (listViewVideo.SelectedItems.Count > 0) {
                int iIndex;
                // Selected rows are moved in list order, each swapping with the entry above it;
                // selected positions 1 and 2 become 0 and 1, so the block moves up together.
                foreach (ListViewItem item in listViewVideo.SelectedItems) {
                    iIndex = oDocument.Data.VideoLibrary.IndexOf((int) item.Tag);
                    // An entry already at position 0 is left in place.
                    if (iIndex > 0) {
                        FieldData.VideoItem oItem = (FieldData.VideoItem) oDocument.Data.VideoLibrary[iIndex];
                        oDocument.Data.VideoLibrary.RemoveAt(iIndex);
                        oDocument.Data.VideoLibrary.Insert(iIndex - 1, oItem);
                    }
                }
                oDocument.IsDirty = true;
                ShowVideos();
            }
        }

        private void buttonItemDown_Activate(object sender, System.EventArgs e)
        {
            if (listViewVideo.SelectedItems.Count > 0) {
                int iIndex;
                // Walks the selection from last to first so items move as a block; with positions
                // 3 and 4 of six, 4 goes to 5 first, then 3 to 4.
                for (int i = listViewVideo.SelectedItems.Count - 1; i >= 0; i--) {
                    ListViewItem item = listViewVideo.SelectedItems[i];
                    iIndex = oDocument.Data.VideoLibrary.IndexOf((int) item.Tag);
                    // The last entry in the library is left in place.
                    if (iIndex < oDocument.Data.VideoLibrary.Count - 1) {
                        FieldData.VideoItem oItem = (FieldData.VideoItem) oDocument.Data.VideoLibrary[iIndex];
                        oDocument.Data.VideoLibrary.RemoveAt(iIndex);
                        oDocument.Data.VideoLibrary.Insert(iIndex + 1, oItem);
                    }
                }
                oDocument.IsDirty = true;
                ShowVideos();
            }
        }

        /// <summary>
        /// Clears and recreates every row in library order, so any current selection is dropped;
        /// public so the owner can fill the list after setting Document.
        /// </summary>
        public void ShowVideos()
        {
            listViewVideo.SuspendLayout();
            listViewVideo.Items.Clear();
            listViewVideo.FullRowSelect = true;
            for (int i = 0; i < oDocument.Data.VideoLibrary.Count; i++) { 
                FieldData.VideoItem oItem = (FieldData.VideoItem) oDocument.Data.VideoLibrary[i];
                ListViewItem lvitem = new ListViewItem(oItem.Name);
                lvitem.Tag = oItem.VideoId;
                // Icon 0 is used when the file exists on disk at rebuild time and icon 1
                // otherwise; the check is redone only when the list is rebuilt.
                if (File.Exists(oItem.Filename)) {
                    lvitem.ImageIndex = 0;
                } else {
                    lvitem.ImageIndex = 1;
                }
                listViewVideo.Items.Add(lvitem);
            }
            listViewVideo.ResumeLayout();
        }

        /// <summary>
        /// Opens a separate SportDocVideo for each selected row, linked back to the drill document
        /// and hosted through this window's Manager.
        /// </summary>
        private void listViewVideo_ItemActivate(object sender, System.EventArgs e)
        {
            if (listViewVideo.SelectedItems.Count > 0) {
                int iIndex;
                foreach (ListViewItem item in listViewVideo.SelectedItems) {
                    iIndex = oDocument.Data.VideoLibrary.IndexOf((int) item.Tag);
                    FieldData.VideoItem oItem = (FieldData.VideoItem) oDocument.Data.VideoLibrary[iIndex];
                    SportDocVideo video = new SportDocVideo();
                    video.DrillDoc = oDocument;
                    video.Open(this.Manager, oItem);
                }
            }
        }
    }
}
