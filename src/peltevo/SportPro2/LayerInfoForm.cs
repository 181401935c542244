/*
 * Dockable panel that lists the layers in the document's Data.Layers, one checkbox row per layer,
 * in the same order as the collection. Each row's Tag holds the layer's LayerId, and the delete,
 * move, rename, select and check handlers turn that id back into a position with Layers.IndexOf,
 * so rows and data must stay in step. Add, delete, move, rename and visibility changes edit Layers
 * and set IsDirty on the document; delete and the moves then rebuild the rows with ShowLayers.
 * Document has to be set before those handlers run, since they use oDocument without a null check.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
    /// <summary>
    /// Summary description for LayerInfoForm.
    /// </summary>
    public class LayerInfoForm : TD.SandDock.UserDockableWindow
    {
        /// <summary>
        /// Document whose Data.Layers this panel shows and edits; the layer handlers dereference it
        /// directly.
        /// </summary>
        private SportDocDrill oDocument;
        public SportDocDrill Document
        {
            get { return this.oDocument; }
            set { this.oDocument = value; }
        }

        #region Form Designer Code

        private System.Windows.Forms.ListView listViewLayers;
        private System.Windows.Forms.ColumnHeader columnHeaderLayer;
        private TD.SandBar.ToolBar toolBar1;
        private TD.SandBar.ButtonItem buttonItemAdd;
        private TD.SandBar.ButtonItem buttonItemDelete;
        private TD.SandBar.ButtonItem buttonItemUp;
        private TD.SandBar.ButtonItem buttonItemDown;
        private TD.SandBar.MenuBar menuBar1;
        private TD.SandBar.MenuBarItem menuBarItemEdit;
        private TD.SandBar.MenuButtonItem menuButtonItemRename;
        private TD.SandBar.MenuButtonItem menuButtonItemAdd;
        private TD.SandBar.MenuButtonItem menuButtonItemDelete;
        private TD.SandBar.MenuButtonItem menuButtonItemUp;
        private TD.SandBar.MenuButtonItem menuButtonItemDown;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The list starts empty; rows appear only once ShowLayers is called.
        /// </summary>
        public LayerInfoForm()
        {
            // Required designer method
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the list, the toolbar and a hidden menu bar whose Edit menu is attached to the
        /// list through SetSandBarMenu; that menu's Add, Delete, Up and Down entries share the
        /// toolbar buttons' handlers. MultiSelect is off, so SelectedItems[0] in the handlers is
        /// the only selected row.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerInfoForm));
            this.listViewLayers = new System.Windows.Forms.ListView();
            this.columnHeaderLayer = new System.Windows.Forms.ColumnHeader();
            this.toolBar1 = new TD.SandBar.ToolBar();
            this.buttonItemAdd = new TD.SandBar.ButtonItem();
            this.buttonItemDelete = new TD.SandBar.ButtonItem();
            this.buttonItemUp = new TD.SandBar.ButtonItem();
            this.buttonItemDown = new TD.SandBar.ButtonItem();
            this.menuBar1 = new TD.SandBar.MenuBar();
            this.menuBarItemEdit = new TD.SandBar.MenuBarItem();
            this.menuButtonItemRename = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAdd = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDelete = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemUp = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDown = new TD.SandBar.MenuButtonItem();
            this.SuspendLayout();
            // 
            // listViewLayers
            // 
            this.listViewLayers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewLayers.CheckBoxes = true;
            this.listViewLayers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderLayer});
            this.listViewLayers.FullRowSelect = true;
            this.listViewLayers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewLayers.HideSelection = false;
            this.listViewLayers.LabelEdit = true;
            this.listViewLayers.Location = new System.Drawing.Point(0, 24);
            this.listViewLayers.MultiSelect = false;
            this.listViewLayers.Name = "listViewLayers";
            this.menuBar1.SetSandBarMenu(this.listViewLayers, this.menuBarItemEdit);
            this.listViewLayers.Size = new System.Drawing.Size(197, 245);
            this.listViewLayers.TabIndex = 0;
            this.listViewLayers.UseCompatibleStateImageBehavior = false;
            this.listViewLayers.View = System.Windows.Forms.View.Details;
            this.listViewLayers.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewLayers_ItemChecked);
            this.listViewLayers.Resize += new System.EventHandler(this.listViewLayers_Resize);
            this.listViewLayers.SelectedIndexChanged += new System.EventHandler(this.listViewLayers_SelectedIndexChanged);
            this.listViewLayers.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewLayers_AfterLabelEdit);
            // 
            // columnHeaderLayer
            // 
            this.columnHeaderLayer.Width = 226;
            // 
            // toolBar1
            // 
            this.toolBar1.Guid = new System.Guid("29693e5b-cd81-4aaa-9f34-4ffecada6772");
            this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonItemAdd,
            this.buttonItemDelete,
            this.buttonItemUp,
            this.buttonItemDown});
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.Size = new System.Drawing.Size(197, 24);
            this.toolBar1.TabIndex = 1;
            this.toolBar1.Text = "toolBar1";
            // 
            // buttonItemAdd
            // 
            this.buttonItemAdd.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemAdd.Image")));
            this.buttonItemAdd.ToolTipText = "Add Layer";
            this.buttonItemAdd.Activate += new System.EventHandler(this.buttonItemAdd_Activate);
            // 
            // buttonItemDelete
            // 
            this.buttonItemDelete.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemDelete.Image")));
            this.buttonItemDelete.ToolTipText = "Delete Layer";
            this.buttonItemDelete.Activate += new System.EventHandler(this.buttonItemDelete_Activate);
            // 
            // buttonItemUp
            // 
            this.buttonItemUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemUp.Image")));
            this.buttonItemUp.ToolTipText = "Move Layer Up";
            this.buttonItemUp.Activate += new System.EventHandler(this.buttonItemUp_Activate);
            // 
            // buttonItemDown
            // 
            this.buttonItemDown.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemDown.Image")));
            this.buttonItemDown.ToolTipText = "Move Layer Down";
            this.buttonItemDown.Activate += new System.EventHandler(this.buttonItemDown_Activate);
            // 
            // menuBar1
            // 
            this.menuBar1.Guid = new System.Guid("b8aa94ae-f2cb-460f-b6ff-e7d0e41b5ce1");
            this.menuBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuBarItemEdit});
            this.menuBar1.Location = new System.Drawing.Point(0, 24);
            this.menuBar1.Name = "menuBar1";
            this.menuBar1.OwnerForm = null;
            this.menuBar1.Size = new System.Drawing.Size(197, 21);
            this.menuBar1.TabIndex = 2;
            this.menuBar1.Text = "menuBar1";
            this.menuBar1.Visible = false;
            // 
            // menuBarItemEdit
            // 
            this.menuBarItemEdit.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemAdd,
            this.menuButtonItemDelete,
            this.menuButtonItemUp,
            this.menuButtonItemDown,
            this.menuButtonItemRename});
            this.menuBarItemEdit.Text = "Edit";
            // 
            // menuButtonItemRename
            // 
            this.menuButtonItemRename.Text = "Rename";
            this.menuButtonItemRename.Activate += new System.EventHandler(this.menuButtonItemRename_Activate);
            // 
            // menuButtonItemAdd
            // 
            this.menuButtonItemAdd.Image = peltevo.SportPro2.Properties.Resources.plus;
            this.menuButtonItemAdd.Text = "Add Layer";
            this.menuButtonItemAdd.Activate += new System.EventHandler(this.buttonItemAdd_Activate);
            // 
            // menuButtonItemDelete
            // 
            this.menuButtonItemDelete.Image = peltevo.SportPro2.Properties.Resources.delete_x_16;
            this.menuButtonItemDelete.Text = "Delete Layer";
            this.menuButtonItemDelete.Activate += new System.EventHandler(this.buttonItemDelete_Activate);
            // 
            // menuButtonItemUp
            // 
            this.menuButtonItemUp.Image = peltevo.SportPro2.Properties.Resources.arrow_up;
            this.menuButtonItemUp.Text = "Move Up";
            this.menuButtonItemUp.Activate += new System.EventHandler(this.buttonItemUp_Activate);
            // 
            // menuButtonItemDown
            // 
            this.menuButtonItemDown.Image = peltevo.SportPro2.Properties.Resources.arrow_down;
            this.menuButtonItemDown.Text = "Move Down";
            this.menuButtonItemDown.Activate += new System.EventHandler(this.buttonItemDown_Activate);
            // 
            // LayerInfoForm
            // 
            this.Controls.Add(this.menuBar1);
            this.Controls.Add(this.listViewLayers);
            this.Controls.Add(this.toolBar1);
            this.Name = "LayerInfoForm";
            this.Size = new System.Drawing.Size(197, 269);
            this.Text = "Field Layers";
            this.Load += new System.EventHandler(this.LayerInfoForm_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void LayerInfoForm_Load(object sender, System.EventArgs e)
        {

        }
        private void buttonItemAdd_Activate(object sender, System.EventArgs e)
        {
            FieldData.LayerItem li = new FieldData.LayerItem();
            // The name is the count plus one before the insert: with 3 layers the new one is
            // "Layer 4"; it is not checked against existing names.
            li.Name = "Layer " + (this.oDocument.Data.Layers.Count + 1).ToString();
            li.IsVisible = true;
            this.oDocument.Data.Layers.Insert(0, li, true);
            ListViewItem lvi = new ListViewItem(li.Name);
            // LayerId is read after Insert, so an id set during Insert reaches the row's Tag.
            lvi.Tag = li.LayerId;
            lvi.Checked = li.IsVisible;
            // Inserting at index 0 in both Layers and the list keeps row order matching data order
            // without a call to ShowLayers.
            this.listViewLayers.Items.Insert(0, lvi);
            this.oDocument.IsDirty = true;
        }

        private void buttonItemDelete_Activate(object sender, System.EventArgs e)
        {
            if (this.listViewLayers.SelectedItems.Count > 0)
            {
                ListViewItem lvi = this.listViewLayers.SelectedItems[0];
                // Tag holds the LayerId; IndexOf on that id gives the layer's position in Layers.
                int l = this.oDocument.Data.Layers.IndexOf((int)lvi.Tag);
                FieldData.LayerItem li = (FieldData.LayerItem)this.oDocument.Data.Layers[l];
                // The layer with id 0 is never deleted here; for any other layer its associations,
                // items and points are removed before the layer itself.
                if (li.LayerId != 0)
                {
                    ArrayList items = (ArrayList)this.oDocument.Data.Items.GetItemsByLayer(li.LayerId);
                    ArrayList pts = (ArrayList)this.oDocument.Data.Points.GetPointsByLayer(li.LayerId);
                    ArrayList ass = (ArrayList)this.oDocument.Data.Associations.GetByLayer(li.LayerId);
                    foreach (object ai in ass)
                        this.oDocument.Data.Associations.Remove(ai);
                    foreach (object di in items)
                        this.oDocument.Data.Items.Remove(di);
                    foreach (object pi in pts)
                        this.oDocument.Data.Points.Remove(pi);
                    this.oDocument.Data.Layers.RemoveAt(l);

                    // Deleting resets the undo history, then the current layer is switched before
                    // the rows are rebuilt.
                    this.oDocument.UndoReset();
                    this.oDocument.IsDirty = true;
                    // Id 0 is passed, the one layer this handler keeps.
                    this.oDocument.LayerChanged(0);
                    this.ShowLayers();
                }
            }
        }

        private void buttonItemUp_Activate(object sender, System.EventArgs e)
        {
            if (this.listViewLayers.SelectedItems.Count > 0)
            {
                ListViewItem lvi = this.listViewLayers.SelectedItems[0];
                int l = this.oDocument.Data.Layers.IndexOf((int)lvi.Tag);
                // Up means toward index 0, the top row; a layer already at index 0 stays put.
                if (l > 0)
                {
                    FieldData.LayerItem li = (FieldData.LayerItem)this.oDocument.Data.Layers[l];
                    // After RemoveAt(l), index l - 1 still holds the neighbour above, so inserting
                    // there swaps the two: for [A,B,C] with l = 2, C ends at 1 giving [A,C,B].
                    this.oDocument.Data.Layers.RemoveAt(l);
                    this.oDocument.Data.Layers.Insert(l - 1, li);
                    this.oDocument.IsDirty = true;
                    // ShowLayers rebuilds every row from Layers and selects the row whose id
                    // equals CurrentLayer.
                    this.ShowLayers();
                }
            }

        }

        private void buttonItemDown_Activate(object sender, System.EventArgs e)
        {
            if (this.listViewLayers.SelectedItems.Count > 0)
            {
                ListViewItem lvi = this.listViewLayers.SelectedItems[0];
                int l = this.oDocument.Data.Layers.IndexOf((int)lvi.Tag);
                // The last layer (index Count - 1) cannot move down. With [A,B,C,D] and l = 1,
                // RemoveAt gives [A,C,D] and Insert at 2 gives [A,C,B,D].
                if (l < this.oDocument.Data.Layers.Count - 1)
                {
                    FieldData.LayerItem li = (FieldData.LayerItem)this.oDocument.Data.Layers[l];
                    this.oDocument.Data.Layers.RemoveAt(l);
                    this.oDocument.Data.Layers.Insert(l + 1, li);
                    this.oDocument.IsDirty = true;
                    this.ShowLayers();
                }
            }
        }

        /// <summary>
        /// The single column follows the list width minus 2 pixels, e.g. a 197-wide list gets a
        /// 195-wide column, replacing the designer's 226 on each resize.
        /// </summary>
        private void listViewLayers_Resize(object sender, System.EventArgs e)
        {
            this.columnHeaderLayer.Width = this.listViewLayers.Width - 2;
        }

        /// <summary>
        /// e.Label is null when the edit is cancelled, and then the name is kept. The layer is
        /// found through the selected row; the row's own text is updated by the list itself.
        /// </summary>
        private void listViewLayers_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            if (this.listViewLayers.SelectedItems.Count > 0 && e.Label != null)
            {
                ListViewItem lvi = this.listViewLayers.SelectedItems[0];
                FieldData.LayerItem li = (FieldData.LayerItem)this.oDocument.Data.Layers[this.oDocument.Data.Layers.IndexOf((int)lvi.Tag)];
                li.Name = e.Label;
                this.oDocument.IsDirty = true;
            }
        }
        /// <summary>
        /// Rebuilds every row from Layers in order, tagging each with its LayerId and checking it
        /// when the layer is visible; BeginUpdate and EndUpdate hold off repainting during the
        /// rebuild.
        /// </summary>
        public void ShowLayers()
        {
            this.listViewLayers.BeginUpdate();
            this.listViewLayers.Items.Clear();
            for (int i = 0; i < this.oDocument.Data.Layers.Count; i++)
            {
                FieldData.LayerItem li = (FieldData.LayerItem)this.oDocument.Data.Layers[i];
                ListViewItem lvi = new ListViewItem(li.Name);
                lvi.Tag = li.LayerId;
                lvi.Checked = li.IsVisible;
                if (this.oDocument.CurrentLayer == li.LayerId)
                    lvi.Selected = true;
                this.listViewLayers.Items.Add(lvi);
            }
            this.listViewLayers.EndUpdate();
        }

        /// <summary>
        /// A selection makes the selected row's layer current through LayerChanged; clearing the
        /// selection leaves the current layer as it was.
        /// </summary>
        private void listViewLayers_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.listViewLayers.SelectedItems.Count > 0)
            {
                ListViewItem lvi = this.listViewLayers.SelectedItems[0];
                FieldData.LayerItem li = (FieldData.LayerItem)this.oDocument.Data.Layers[this.oDocument.Data.Layers.IndexOf((int)lvi.Tag)];
                this.oDocument.LayerChanged(li.LayerId);
            }
        }

        /// <summary>
        /// With only one layer the box is forced back on and nothing else changes, so the sole
        /// layer stays visible. Otherwise IsVisible follows the box and the view is redrawn through
        /// UpdateView.
        /// </summary>
        private void listViewLayers_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
        {
            FieldData.LayerItem li = (FieldData.LayerItem)this.oDocument.Data.Layers[this.oDocument.Data.Layers.IndexOf((int)e.Item.Tag)];
            if (this.oDocument.Data.Layers.Count == 1)
            {
                e.Item.Checked = true;
                return;
            }
            li.IsVisible = e.Item.Checked;
            this.oDocument.UpdateView();
            this.oDocument.IsDirty = true;
        }

        /// <summary>
        /// Starts in-place editing of the selected row; the new name arrives in
        /// listViewLayers_AfterLabelEdit. BeginEdit works here because LabelEdit is enabled in
        /// InitializeComponent.
        /// </summary>
        private void menuButtonItemRename_Activate(object sender, System.EventArgs e)
        {
            if (this.listViewLayers.SelectedItems.Count > 0)
            {
                ListViewItem lvi = this.listViewLayers.SelectedItems[0];
                lvi.BeginEdit();
            }
        }



    }
}
