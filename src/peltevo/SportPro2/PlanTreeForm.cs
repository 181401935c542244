/*
 * Shows a training plan as a three-level tree of plan, sections and drills in a dockable window,
 * and lets the user add, edit, reorder and delete sections and drills through a toolbar and
 * double-clicks. Each node's Tag holds "TYPE:index", where the index is the item's position in
 * PlanData.Sections or in its section's Drills list. A drill node finds its section through its
 * parent node's tag. LoadTree sorts both lists and rebuilds every node, so any change that shifts
 * positions is followed by a full rebuild to keep the tags valid. LoadTree does nothing while Data
 * is null, and each edit marks Document dirty and asks it to refresh its view.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Dockable window holding the plan tree and its toolbar; the three public properties supply
	/// the plan data, the controller passed on to drill editors, and the document notified after
	/// changes.
	/// </summary>
	public class PlanTreeForm : TD.SandDock.UserDockableWindow
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.TreeView treeViewPlan;

		/// <summary>
		/// Document that owns the plan; set through Document, marked dirty after edits and asked to
		/// refresh its view.
		/// </summary>
		private SportDocTrainingPlan oSportDoc = null;
		
		/// <summary>
		/// Plan being shown; its sections and drills are handed to the editor dialogs and reordered
		/// or removed directly by the toolbar handlers.
		/// </summary>
		private PlanData oData = null;

		private TD.SandBar.ToolBar toolBar1;
		private TD.SandBar.ButtonItem buttonItemNewDrill;
		private TD.SandBar.ButtonItem buttonItemUp;
		private TD.SandBar.ButtonItem buttonItemDown;
		private TD.SandBar.ButtonItem buttonItemDelete;
		private TD.SandBar.ButtonItem buttonItemNewSection;
		/// <summary>
		/// Controller handed to DrillEditForm; its Info.Name is also the caption of delete
		/// confirmations, so it must be set before deleting.
		/// </summary>
		private SportController oSportCtrl = null;
		/// <summary>
		/// Images for tree nodes; the plan node uses index 0, sections index 1 and drills index 3,
		/// matching the order the images are added on load.
		/// </summary>
		private ImageList oImageList;

		
		/// <summary>
		/// Setting Data does not rebuild the tree; set it before the window loads or call LoadTree
		/// afterwards.
		/// </summary>
		public PlanData Data
		{
			get { return oData; }
			set { oData = value; }
		}

		public SportController SportCtrl
		{
			get { return oSportCtrl; }
			set { oSportCtrl = value; }
		}

		public PlanTreeForm()
		{
			InitializeComponent();
		}

		public SportDocTrainingPlan Document
		{
			get { return oSportDoc; }
			set { oSportDoc = value; }
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer-built layout: the tree sits below a 24-pixel toolbar and stretches with the
		/// window, and New Drill starts disabled until a section or drill is selected.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanTreeForm));
			this.treeViewPlan = new System.Windows.Forms.TreeView();
			this.toolBar1 = new TD.SandBar.ToolBar();
			this.buttonItemNewSection = new TD.SandBar.ButtonItem();
			this.buttonItemNewDrill = new TD.SandBar.ButtonItem();
			this.buttonItemDelete = new TD.SandBar.ButtonItem();
			this.buttonItemUp = new TD.SandBar.ButtonItem();
			this.buttonItemDown = new TD.SandBar.ButtonItem();
			this.SuspendLayout();
			// 
			// treeViewPlan
			// 
			this.treeViewPlan.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.treeViewPlan.HideSelection = false;
			this.treeViewPlan.Location = new System.Drawing.Point(0, 24);
			this.treeViewPlan.Name = "treeViewPlan";
			this.treeViewPlan.Size = new System.Drawing.Size(200, 416);
			this.treeViewPlan.TabIndex = 0;
			this.treeViewPlan.DoubleClick += new System.EventHandler(this.treeViewPlan_DoubleClick);
			this.treeViewPlan.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewPlan_AfterSelect);
			// 
			// toolBar1
			// 
			this.toolBar1.Guid = new System.Guid("bea7e6b2-5342-49c9-a1f5-39e38fea434d");
			this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonItemNewSection,
            this.buttonItemNewDrill,
            this.buttonItemDelete,
            this.buttonItemUp,
            this.buttonItemDown});
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.Size = new System.Drawing.Size(200, 24);
			this.toolBar1.TabIndex = 1;
			this.toolBar1.Text = "Planner";
			// 
			// buttonItemNewSection
			// 
			this.buttonItemNewSection.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemNewSection.Image")));
			this.buttonItemNewSection.ToolTipText = "New Section";
			this.buttonItemNewSection.Activate += new System.EventHandler(this.buttonItemNewSection_Activate);
			// 
			// buttonItemNewDrill
			// 
			this.buttonItemNewDrill.Enabled = false;
			this.buttonItemNewDrill.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemNewDrill.Image")));
			this.buttonItemNewDrill.ToolTipText = "Add a Field";
			this.buttonItemNewDrill.Activate += new System.EventHandler(this.buttonItemNewDrill_Activate);
			// 
			// buttonItemDelete
			// 
			this.buttonItemDelete.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemDelete.Image")));
			this.buttonItemDelete.ToolTipText = "Delete";
			this.buttonItemDelete.Activate += new System.EventHandler(this.buttonItemDelete_Activate);
			// 
			// buttonItemUp
			// 
			this.buttonItemUp.BeginGroup = true;
			this.buttonItemUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemUp.Image")));
			this.buttonItemUp.ToolTipText = "Sort Up";
			this.buttonItemUp.Activate += new System.EventHandler(this.buttonItemUp_Activate);
			// 
			// buttonItemDown
			// 
			this.buttonItemDown.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemDown.Image")));
			this.buttonItemDown.ToolTipText = "Sort Down";
			this.buttonItemDown.Activate += new System.EventHandler(this.buttonItemDown_Activate);
			// 
			// PlanTreeForm
			// 
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.treeViewPlan);
			this.Name = "PlanTreeForm";
			this.Size = new System.Drawing.Size(200, 440);
			this.Text = "Toolbox";
			this.Load += new System.EventHandler(this.FieldDataForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Builds the image list from resources embedded in the executing assembly, attaches it to
		/// the tree, then fills the tree; the add order fixes the image indices the nodes use.
		/// </summary>
		private void FieldDataForm_Load(object sender, System.EventArgs e)
		{
            oImageList = new ImageList();
            oImageList.ImageSize = new Size(16, 16);
            oImageList.ColorDepth = ColorDepth.Depth32Bit;
            oImageList.Images.Add(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro2.Images.doc_plan.png")));
            oImageList.Images.Add(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro2.Images.section.png")));
            oImageList.Images.Add(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro2.Images.folder drills.png")));
            oImageList.Images.Add(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro2.Images.doc_drill.png")));
            oImageList.Images.Add(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro2.Images.players.png")));

            this.treeViewPlan.ImageList = oImageList;

			this.LoadTree();
		}

        /// <summary>
        /// Adds a drill through DrillEditForm, under the selected section or under the section of
        /// the selected drill.
        /// </summary>
        private void buttonItemNewDrill_Activate(object sender, System.EventArgs e)
        {
            // let add a drill to the tree
            TreeNode oNode = this.treeViewPlan.SelectedNode;

            if (oNode != null)
            {
                // Tags have the form "TYPE:index"; a tag without a colon makes the index lookup
                // throw.
                string sTag = (string)oNode.Tag;
                string sType = sTag.Split(':')[0];

                int nIndex = int.Parse(sTag.Split(':')[1]);

                this.treeViewPlan.BeginUpdate();

                int nSection;
                PlanData.Section oSection;

                DrillEditForm oNew = new DrillEditForm();
                // A SECTION node is itself the target; for any other node the section index is
                // read from the parent's tag.
                TreeNode oSectionNode = sType == "SECTION" ? oNode : oNode.Parent;
                nSection = sType == "SECTION" ? nIndex : int.Parse(oNode.Parent.Tag.ToString().Split(':')[1]);
                oSection = (PlanData.Section)oData.Sections[nSection];

                oNew.SportCtrl = oSportCtrl;

                if (oNew.ShowDialog(this) == DialogResult.OK)
                {
                    // SortOrder equal to the current count places the drill last, e.g. a section
                    // with 3 drills gives it SortOrder 3.
                    oNew.Drill.SortOrder = oSection.Drills.Count;

                    oSection.Drills.Add(oNew.Drill);

                    FileInfo oInfo = new FileInfo(oNew.Drill.File);

                    // Node text is the file name without its extension, e.g. "warmup.xml" becomes
                    // "warmup".
                    TreeNode oChild = new TreeNode(oInfo.Name.Substring(0, oInfo.Name.Length - oInfo.Extension.Length),
                        3, 3);
                    // The index is the new drill's position in the section's list after the Add,
                    // e.g. 3 when the section had 3 drills.
                    oChild.Tag = "DRILL:" + (oSection.Drills.Count - 1);
                    oSectionNode.Nodes.Add(oChild);
                    oSectionNode.Expand();
                }

                this.treeViewPlan.EndUpdate();
                this.UpdateDocView();
                Document.IsDirty = true;
            }
        }

		/// <summary>
		/// Appends a new section with SortOrder equal to the current section count, then rebuilds
		/// the whole tree so the new node gets its tag and icon.
		/// </summary>
		private void buttonItemNewSection_Activate(object sender, System.EventArgs e)
		{
            SectionEditForm oNew = new SectionEditForm();

			if(oNew.ShowDialog(this) == DialogResult.OK)
			{
				oNew.Section.SortOrder = this.oData.Sections.Count;
				oData.Sections.Add(oNew.Section);
				this.LoadTree();

                Document.IsDirty = true;
			}	
		}

		private void buttonItemDelete_Activate(object sender, System.EventArgs e)
		{
            this.DeleteItem();
		}

		/// <summary>
		/// Moves the selected section or drill one place up by swapping its SortOrder with the item
		/// before it, then calling Sort on the list and rebuilding the tree, because the tags hold
		/// list positions. Example: sections at positions 0, 1, 2 with SortOrder 0, 1, 2; moving
		/// position 2 up gives it SortOrder 1 and the section at position 1 gets 2.
		/// </summary>
		private void buttonItemUp_Activate(object sender, System.EventArgs e)
		{
            TreeNode oNode = this.treeViewPlan.SelectedNode;

            if (oNode != null)
            {
                string sTag = (string)oNode.Tag;
                string sType = sTag.Split(':')[0];

                int nIndex = int.Parse(sTag.Split(':')[1]);

                switch (sType)
                {
                    case "SECTION":
                        PlanData.Section oSection = (PlanData.Section)oData.Sections[nIndex];
                        // The first item has nothing above it, so nothing changes and the document
                        // stays clean.
                        if (nIndex > 0)
                        {
                            PlanData.Section oPrevSection = (PlanData.Section)oData.Sections[nIndex - 1];
                            int nOrder = oSection.SortOrder;
                            oSection.SortOrder = oPrevSection.SortOrder;
                            oPrevSection.SortOrder = nOrder;
                            this.oData.Sections.Sort();
                            this.LoadTree();
                            UpdateDocView();
                            Document.IsDirty = true;
                            return;
                        }
                        return;

                    case "DRILL":
                        // A drill's index only means something inside its section, whose index is
                        // read from the parent node's tag.
                        int nParentIndex = int.Parse(oNode.Parent.Tag.ToString().Split(':')[1]);
                        oSection = (PlanData.Section)oData.Sections[nParentIndex];
                        PlanData.Drill oDrill = (PlanData.Drill)oSection.Drills[nIndex];
                        if (nIndex > 0)
                        {
                            PlanData.Drill oPrevDrill = (PlanData.Drill)oSection.Drills[nIndex - 1];
                            int nOrder = oDrill.SortOrder;
                            oDrill.SortOrder = oPrevDrill.SortOrder;
                            oPrevDrill.SortOrder = nOrder;
                            oSection.Drills.Sort();
                            this.LoadTree();
                            UpdateDocView();
                            Document.IsDirty = true;
                        }
                        return;
                }
            }
		}

		/// <summary>
		/// Mirrors the up handler: swaps SortOrder with the next item, sorts and rebuilds; the last
		/// item, at index Count - 1, stays where it is.
		/// </summary>
		private void buttonItemDown_Activate(object sender, System.EventArgs e)
		{
			TreeNode oNode = this.treeViewPlan.SelectedNode;

			if(oNode != null)
			{
				string sTag = (string)oNode.Tag;
				string sType = sTag.Split(':')[0];

				int nIndex = int.Parse(sTag.Split(':')[1]);
            
                switch (sType)
                {
			        case "SECTION":
				        PlanData.Section oSection = (PlanData.Section)this.oData.Sections[nIndex];
				        // E.g. with 3 sections only indices 0 and 1 can move down.
				        if(nIndex < (this.oData.Sections.Count - 1))
				        {
                            PlanData.Section oNextSection = (PlanData.Section)oData.Sections[nIndex + 1];
					        int nOrder = oSection.SortOrder;
					        oSection.SortOrder = oNextSection.SortOrder;
					        oNextSection.SortOrder = nOrder;
					        this.oData.Sections.Sort();
					        this.LoadTree();
                            UpdateDocView();
                            Document.IsDirty = true; 
                        }
				        return;

			        case "DRILL":
				        int nParentIndex  = int.Parse(oNode.Parent.Tag.ToString().Split(':')[1]);
				        oSection = (PlanData.Section)this.oData.Sections[nParentIndex];
				        PlanData.Drill oDrill = (PlanData.Drill)oSection.Drills[nIndex];
				        if(nIndex < (oSection.Drills.Count - 1))
    				    {
                            PlanData.Drill oNextDrill = (PlanData.Drill)oSection.Drills[nIndex + 1];
					        int nOrder = oDrill.SortOrder;
					        oDrill.SortOrder = oNextDrill.SortOrder;
					        oNextDrill.SortOrder = nOrder;
					        oSection.Drills.Sort();
					        this.LoadTree();
                            UpdateDocView();
                            Document.IsDirty = true;
                        }
				        return;
                }
			}
		}

		/// <summary>
		/// Opens the editor matching the selected node's type, then renames the node from the
		/// edited object after the dialog closes, whether or not it was accepted. Any exception,
		/// including one from a malformed tag, is swallowed so a double-click never throws.
		/// </summary>
		private void treeViewPlan_DoubleClick(object sender, System.EventArgs e)
		{
            TreeNode oNode = this.treeViewPlan.SelectedNode;
            try
            {
                if (oNode != null)
                {
                    oNode.Expand();

                    string sTag = (string)oNode.Tag;
                    string sType = sTag.Split(':')[0];

                    int nIndex = int.Parse(sTag.Split(':')[1]);

                    switch (sType)
                    {
                        case "PLAN":
                            PlanEditForm oPlan = new PlanEditForm();
                            // The plan editor receives the whole PlanData, so the node title is
                            // reread from it afterwards.
                            oPlan.Data = oData;
                            if (oPlan.ShowDialog(this) == DialogResult.OK)
                            {
                                Document.IsDirty = true;
                                this.UpdateDocView();
                            }
                            oNode.Text = this.oData.Title;
                            break;

                        case "SECTION":
                            SectionEditForm oSection = new SectionEditForm();
                            oSection.Section = (PlanData.Section)this.oData.Sections[nIndex];
                            if (oSection.ShowDialog(this) == DialogResult.OK)
                            {
                                Document.IsDirty = true;
                                this.UpdateDocView();
                            }
                            oNode.Text = oSection.Section.Title;
                            break;

                        case "DRILL":
                            DrillEditForm oDrilEditForm = new DrillEditForm();
                            // The drill is looked up inside its section, found through the parent
                            // node's tag.
                            int nSection = int.Parse(oNode.Parent.Tag.ToString().Split(':')[1]);
                            PlanData.Section oSectionData = (PlanData.Section)this.oData.Sections[nSection];
                            oDrilEditForm.Drill = (PlanData.Drill)oSectionData.Drills[nIndex];
                            oDrilEditForm.SportCtrl = oSportCtrl;
                            if (oDrilEditForm.ShowDialog(this) == DialogResult.OK)
                            {
                                Document.IsDirty = true;
                                this.UpdateDocView();
                            }
                            oNode.Text = oDrilEditForm.Drill.FileName;
                            break;
                    }
                }
            }
            catch { }
		}

		/// <summary>
		/// Sets the toolbar for the new selection: all four buttons are cleared first, then section
		/// and drill nodes enable move, delete and new drill, and GROUP_DRILL nodes only new drill.
		/// The plan node and unknown types leave every button off, so the plan can't be moved or
		/// deleted from the toolbar.
		/// </summary>
		private void treeViewPlan_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeNode oNode = this.treeViewPlan.SelectedNode;
			
			this.buttonItemNewDrill.Enabled = false;
			this.buttonItemUp.Enabled = false;
			this.buttonItemDown.Enabled = false;
			this.buttonItemDelete.Enabled = false;

			if(oNode != null)
			{
				string sTag = (string)oNode.Tag;
				string sType = sTag.Split(':')[0];

				int nIndex = int.Parse(sTag.Split(':')[1]);
            
                switch (sType)
                {
                    case "SECTION":
                        this.buttonItemUp.Enabled = true;
                        this.buttonItemDown.Enabled = true;
                        this.buttonItemDelete.Enabled = true;
                        this.buttonItemNewDrill.Enabled = true;
                        break;
                    case "DRILL":
                        this.buttonItemUp.Enabled = true;
                        this.buttonItemDown.Enabled = true;
                        this.buttonItemDelete.Enabled = true;
                        this.buttonItemNewDrill.Enabled = true;
                        break;
                    case "GROUP_DRILL":
                        this.buttonItemNewDrill.Enabled = true;
                        break;
                }
			}
		}

		/// <summary>
		/// Rebuilds the tree from Data: sorts the section list and each drill list, then tags each
		/// node with its position after sorting, so every tag index can be used directly against
		/// the lists. When Data is null the existing nodes are left as they are; errors go to
		/// Logging.ProcessExpetion.
		/// </summary>
		public void LoadTree()
		{
            try
            {
                if (this.Data != null)
                {
                    this.treeViewPlan.BeginUpdate();
                    this.treeViewPlan.Nodes.Clear();

                    TreeNode oPlan = new TreeNode(oData.Title, 0, 0);
                    oPlan.Tag = "PLAN:0";

                    // Sorting must come before tagging, since tags record positions in the sorted
                    // lists.
                    oData.Sections.Sort();
                    for (int i = 0; i < this.oData.Sections.Count; i++)
                    {
                        PlanData.Section oSection = (PlanData.Section)this.oData.Sections[i];
                        TreeNode oSectionNode = new TreeNode(oSection.Title, 1, 1);
                        oSectionNode.Tag = "SECTION:" + i;

                        oSection.Drills.Sort();

                        for (int j = 0; j < oSection.Drills.Count; j++)
                        {
                            PlanData.Drill oDrill = (PlanData.Drill)oSection.Drills[j];

                            FileInfo oInfo = new FileInfo(oDrill.File);
                            // Drill nodes show FileName, while the new-drill handler derives the
                            // text from the File path.
                            TreeNode oDrillNode = new TreeNode(oDrill.FileName, 3, 3);
                            oDrillNode.Tag = "DRILL:" + j;

                            bool bExists = oInfo.Exists;
                            oSectionNode.Nodes.Add(oDrillNode);
                        }

                        oPlan.Nodes.Add(oSectionNode);
                    }

                    this.treeViewPlan.Nodes.Add(oPlan);
                    // Every level starts expanded.
                    oPlan.ExpandAll();
                    this.treeViewPlan.EndUpdate();
                }
            }
            catch (Exception exp)
            {
                Logging.ProcessExpetion(exp);
            }
		}

        /// <summary>
        /// Deletes the selected section or drill after a Yes/No confirmation, renumbers the
        /// remaining SortOrder values as 0 to Count - 1 and rebuilds the tree. Also callable from
        /// outside the window; the plan node is never deleted.
        /// </summary>
        public void DeleteItem()
        {
            TreeNode oNode = this.treeViewPlan.SelectedNode;

            try
            {
                if (oNode != null)
                {
                    string sTag = (string)oNode.Tag;
                    string sType = sTag.Split(':')[0];

                    int nIndex = int.Parse(sTag.Split(':')[1]);

                    PlanData.Section oSection;
                    int nSection;
                    PlanData.Drill oDrill;

                    switch (sType)
                    {
                        case "PLAN":
                            // its the Plan
                            return;

                        case "SECTION":
                            oSection = (PlanData.Section)this.oData.Sections[nIndex];
                            DialogResult oResult =
                                MessageBox.Show(
                                this,
                                "Do you want to delete the section '" + oSection.Title + "'?",
                                oSportCtrl.Info.Name,
                                MessageBoxButtons.YesNo);

                            if (oResult != DialogResult.Yes)
                                return;

                            // Removing a section also drops all its drills, since they live in its
                            // Drills list.
                            this.oData.Sections.RemoveAt(nIndex);

                            // Renumbering keeps SortOrder contiguous: orders 0, 1, 2 with the
                            // middle removed leave 0 and 2, which become 0 and 1, so items later
                            // appended with SortOrder = Count don't share a value.
                            for (nIndex = 0; nIndex < oData.Sections.Count; nIndex++)
                            {
                                oSection = (PlanData.Section)oData.Sections[nIndex];
                                oSection.SortOrder = nIndex;
                            }

                            this.LoadTree();

                            this.UpdateDocView();
                            Document.IsDirty = true;

                            return;

                        case "DRILL":
                            nSection = int.Parse(oNode.Parent.Tag.ToString().Split(':')[1]);
                            oSection = (PlanData.Section)this.oData.Sections[nSection];
                            oDrill = (PlanData.Drill)oSection.Drills[nIndex];

                            DialogResult oResult2 =
                                MessageBox.Show(
                                this,
                                "Do you want to delete the drill '" + oDrill.FileName + "'?",
                                oSportCtrl.Info.Name,
                                MessageBoxButtons.YesNo);

                            if (oResult2 != DialogResult.Yes)
                                return;

                            // Same pattern as sections: remove by position, then renumber the
                            // remaining drills from 0.
                            oSection.Drills.RemoveAt(nIndex);

                            for (nIndex = 0; nIndex < oSection.Drills.Count; nIndex++)
                            {
                                oDrill = (PlanData.Drill)oSection.Drills[nIndex];
                                oDrill.SortOrder = nIndex;
                            }

                            this.LoadTree();
                            this.UpdateDocView();
                            Document.IsDirty = true;
                            return;
                    }
                }
            }
            catch (Exception exp)
            {
                Logging.ProcessExpetion(exp);
            }
        }

        /// <summary>
        /// Does nothing when no document is attached.
        /// </summary>
        private void UpdateDocView()
        {
            if (oSportDoc != null)
                oSportDoc.UpdateDocView();
        }
	}
}
