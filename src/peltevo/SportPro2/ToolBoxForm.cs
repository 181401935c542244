/*
 * Builds a dockable toolbox whose list views show the images from the sport controller, grouped by
 * item type, for dragging as copies onto other controls. On load, each list view is tied to a
 * string key that matches the Tag of its navigation category. SetupToolBox then rebuilds every
 * list from oSportCtrl.Info.Images and restores each list's saved view mode. The context menu acts
 * on the list of navigationBar1's selected category: it can change and save the view mode, add an
 * image through a dialog, or remove a user-added image, and the add and remove actions rebuild the
 * lists.
 */
namespace peltevo.SportPro2
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
	using Divelements.Navisight;
  using TD.SandDock;
  using TD.SandBar;
  using peltevo.Configuration;

	public class ToolBoxForm : UserDockableWindow
	{
    private Container components = null;
    private Divelements.Navisight.NavigationBar navigationBar1;
    private Divelements.Navisight.NavigationCategory navCatPlayers;
    private Divelements.Navisight.NavigationCategory navCatMarkers;
    private Divelements.Navisight.NavigationCategory navCatZones;
    private ListView listViewPlayer;
    private ListView listViewMarker;
    private ListView listViewZone;
    /// <summary>
    /// Holds the per-list view modes under keys "ToolBox-LV-" plus the list's key; SetupToolBox
    /// skips restoring them when this is null.
    /// </summary>
    private ApplicationSettings oAppSettings = null;
    /// <summary>
    /// Maps the keys "0", "2", "3" and "4" to the player, marker, zone and ball list views; it is
    /// created in the Load handler, so SetupToolBox and the menu handlers rely on Load having run.
    /// </summary>
    private Hashtable hashListViews;
    private MenuBar menuBarToolbox;
    private MenuBarItem menuBarItem1;
    private MenuButtonItem menuButtonItemAdd;
    private MenuButtonItem menuButtonItemRemove;
    private MenuButtonItem menuButtonItemViewLargeIcons;
    private MenuButtonItem menuButtonItemViewSmallIcons;
    private MenuButtonItem menuButtonItemViewList;
    private NavigationCategory navigationCategoryBalls;
    private ListView listViewBalls;
    private NavigationBar navigationBarBalls;
    /// <summary>
    /// Must be set before Load, because SetupToolBox reads its Info.Images without a null check.
    /// </summary>
    private SportController oSportCtrl = null;
    
    #region Properties
    public ApplicationSettings AppSettings
    {
      get { return oAppSettings; }
      set { oAppSettings = value; }
    }
    public SportController SportCtrl
    {
      get { return oSportCtrl; }
      set { oSportCtrl = value; }
    }
    #endregion

    #region Constructors
		public ToolBoxForm()
		{
			InitializeComponent();
		}
    #endregion

    #region Functions

    #region Windows Form Designer generated code
      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
        if( disposing )
        {
          if(components != null)
          {
            components.Dispose();
          }
        }
        base.Dispose( disposing );
      }

      #region Component Designer generated code
      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
        this.navigationBar1 = new Divelements.Navisight.NavigationBar();
        this.navCatPlayers = new Divelements.Navisight.NavigationCategory();
        this.listViewPlayer = new System.Windows.Forms.ListView();
        this.navCatMarkers = new Divelements.Navisight.NavigationCategory();
        this.listViewMarker = new System.Windows.Forms.ListView();
        this.navCatZones = new Divelements.Navisight.NavigationCategory();
        this.listViewZone = new System.Windows.Forms.ListView();
        this.menuBarToolbox = new TD.SandBar.MenuBar();
        this.menuBarItem1 = new TD.SandBar.MenuBarItem();
        this.menuButtonItemAdd = new TD.SandBar.MenuButtonItem();
        this.menuButtonItemRemove = new TD.SandBar.MenuButtonItem();
        this.menuButtonItemViewLargeIcons = new TD.SandBar.MenuButtonItem();
        this.menuButtonItemViewSmallIcons = new TD.SandBar.MenuButtonItem();
        this.menuButtonItemViewList = new TD.SandBar.MenuButtonItem();
        this.listViewBalls = new System.Windows.Forms.ListView();
        this.navigationCategoryBalls = new Divelements.Navisight.NavigationCategory();
        this.navigationBarBalls = new Divelements.Navisight.NavigationBar();
        this.navigationBar1.SuspendLayout();
        this.navCatPlayers.SuspendLayout();
        this.navCatMarkers.SuspendLayout();
        this.navCatZones.SuspendLayout();
        this.navigationCategoryBalls.SuspendLayout();
        this.navigationBarBalls.SuspendLayout();
        this.SuspendLayout();
        // 
        // navigationBar1
        // 
        this.navigationBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.navigationBar1.Controls.Add(this.navCatPlayers);
        this.navigationBar1.Controls.Add(this.navCatMarkers);
        this.navigationBar1.Controls.Add(this.navCatZones);
        this.navigationBar1.Location = new System.Drawing.Point(0, 111);
        this.navigationBar1.Name = "navigationBar1";
        this.navigationBar1.SelectedCategory = this.navCatPlayers;
        this.navigationBar1.Size = new System.Drawing.Size(194, 359);
        this.navigationBar1.TabIndex = 1;
        this.navigationBar1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.navigationBar1_MouseClick);
        // 
        // navCatPlayers
        // 
        this.navCatPlayers.Controls.Add(this.listViewPlayer);
        this.navCatPlayers.Location = new System.Drawing.Point(0, 17);
        this.navCatPlayers.Name = "navCatPlayers";
        this.navCatPlayers.Size = new System.Drawing.Size(194, 308);
        this.navCatPlayers.TabIndex = 0;
        this.navCatPlayers.Tag = "0";
        this.navCatPlayers.Text = "Players";
        // 
        // listViewPlayer
        // 
        this.listViewPlayer.BackColor = System.Drawing.Color.MediumSeaGreen;
        this.listViewPlayer.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.listViewPlayer.Dock = System.Windows.Forms.DockStyle.Fill;
        this.listViewPlayer.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
        this.listViewPlayer.HideSelection = false;
        this.listViewPlayer.Location = new System.Drawing.Point(0, 0);
        this.listViewPlayer.MultiSelect = false;
        this.listViewPlayer.Name = "listViewPlayer";
        this.menuBarToolbox.SetSandBarMenu(this.listViewPlayer, this.menuBarItem1);
        this.listViewPlayer.Size = new System.Drawing.Size(194, 308);
        this.listViewPlayer.Sorting = System.Windows.Forms.SortOrder.Ascending;
        this.listViewPlayer.TabIndex = 0;
        this.listViewPlayer.UseCompatibleStateImageBehavior = false;
        this.listViewPlayer.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView_ItemDrag);
        // 
        // navCatMarkers
        // 
        this.navCatMarkers.Controls.Add(this.listViewMarker);
        this.navCatMarkers.Location = new System.Drawing.Point(0, 313);
        this.navCatMarkers.Name = "navCatMarkers";
        this.navCatMarkers.Size = new System.Drawing.Size(194, 29);
        this.navCatMarkers.TabIndex = 3;
        this.navCatMarkers.Tag = "2";
        this.navCatMarkers.Text = "Miscellaneous";
        // 
        // listViewMarker
        // 
        this.listViewMarker.BackColor = System.Drawing.Color.MediumSeaGreen;
        this.listViewMarker.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.listViewMarker.Dock = System.Windows.Forms.DockStyle.Fill;
        this.listViewMarker.Location = new System.Drawing.Point(0, 0);
        this.listViewMarker.MultiSelect = false;
        this.listViewMarker.Name = "listViewMarker";
        this.menuBarToolbox.SetSandBarMenu(this.listViewMarker, this.menuBarItem1);
        this.listViewMarker.Size = new System.Drawing.Size(194, 29);
        this.listViewMarker.Sorting = System.Windows.Forms.SortOrder.Ascending;
        this.listViewMarker.TabIndex = 1;
        this.listViewMarker.UseCompatibleStateImageBehavior = false;
        this.listViewMarker.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView_ItemDrag);
        // 
        // navCatZones
        // 
        this.navCatZones.Controls.Add(this.listViewZone);
        this.navCatZones.Location = new System.Drawing.Point(0, 325);
        this.navCatZones.Name = "navCatZones";
        this.navCatZones.Size = new System.Drawing.Size(194, 34);
        this.navCatZones.TabIndex = 4;
        this.navCatZones.Tag = "3";
        this.navCatZones.Text = "Zones";
        // 
        // listViewZone
        // 
        this.listViewZone.BackColor = System.Drawing.Color.MediumSeaGreen;
        this.listViewZone.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.listViewZone.Dock = System.Windows.Forms.DockStyle.Fill;
        this.listViewZone.Location = new System.Drawing.Point(0, 0);
        this.listViewZone.MultiSelect = false;
        this.listViewZone.Name = "listViewZone";
        this.menuBarToolbox.SetSandBarMenu(this.listViewZone, this.menuBarItem1);
        this.listViewZone.Size = new System.Drawing.Size(194, 34);
        this.listViewZone.Sorting = System.Windows.Forms.SortOrder.Ascending;
        this.listViewZone.TabIndex = 1;
        this.listViewZone.UseCompatibleStateImageBehavior = false;
        this.listViewZone.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView_ItemDrag);
        // 
        // menuBarToolbox
        // 
        this.menuBarToolbox.Guid = new System.Guid("d234674a-8031-4e40-a88f-c5dec63ced70");
        this.menuBarToolbox.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuBarItem1});
        this.menuBarToolbox.Location = new System.Drawing.Point(0, 0);
        this.menuBarToolbox.Name = "menuBarToolbox";
        this.menuBarToolbox.OwnerForm = null;
        this.menuBarToolbox.Size = new System.Drawing.Size(194, 21);
        this.menuBarToolbox.TabIndex = 1;
        this.menuBarToolbox.Text = "";
        this.menuBarToolbox.Visible = false;
        // 
        // menuBarItem1
        // 
        this.menuBarItem1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemAdd,
            this.menuButtonItemRemove,
            this.menuButtonItemViewLargeIcons,
            this.menuButtonItemViewSmallIcons,
            this.menuButtonItemViewList});
        this.menuBarItem1.Text = "&File";
        this.menuBarItem1.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.menuBarItem1_BeforePopup);
        // 
        // menuButtonItemAdd
        // 
        this.menuButtonItemAdd.Image = global::peltevo.SportPro2.Properties.Resources.plus;
        this.menuButtonItemAdd.Text = "Add";
        this.menuButtonItemAdd.Activate += new System.EventHandler(this.menuButtonItemAdd_Activate);
        // 
        // menuButtonItemRemove
        // 
        this.menuButtonItemRemove.Image = global::peltevo.SportPro2.Properties.Resources.delete_x_16;
        this.menuButtonItemRemove.Text = "Remove";
        this.menuButtonItemRemove.Activate += new System.EventHandler(this.menuButtonItemRemove_Activate);
        // 
        // menuButtonItemViewLargeIcons
        // 
        this.menuButtonItemViewLargeIcons.BeginGroup = true;
        this.menuButtonItemViewLargeIcons.Text = "Large Icons";
        this.menuButtonItemViewLargeIcons.Activate += new System.EventHandler(this.menuButtonItemViewLargeIcons_Activate);
        // 
        // menuButtonItemViewSmallIcons
        // 
        this.menuButtonItemViewSmallIcons.Text = "Small Icons";
        this.menuButtonItemViewSmallIcons.Activate += new System.EventHandler(this.menuButtonItemViewSmallIcons_Activate);
        // 
        // menuButtonItemViewList
        // 
        this.menuButtonItemViewList.Text = "List";
        this.menuButtonItemViewList.Activate += new System.EventHandler(this.menuButtonItemViewList_Activate);
        // 
        // listViewBalls
        // 
        this.listViewBalls.BackColor = System.Drawing.Color.MediumSeaGreen;
        this.listViewBalls.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.listViewBalls.Dock = System.Windows.Forms.DockStyle.Fill;
        this.listViewBalls.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
        this.listViewBalls.HideSelection = false;
        this.listViewBalls.Location = new System.Drawing.Point(0, 0);
        this.listViewBalls.MultiSelect = false;
        this.listViewBalls.Name = "listViewBalls";
        this.menuBarToolbox.SetSandBarMenu(this.listViewBalls, this.menuBarItem1);
        this.listViewBalls.Size = new System.Drawing.Size(194, 63);
        this.listViewBalls.Sorting = System.Windows.Forms.SortOrder.Ascending;
        this.listViewBalls.TabIndex = 0;
        this.listViewBalls.UseCompatibleStateImageBehavior = false;
        this.listViewBalls.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView_ItemDrag);
        // 
        // navigationCategoryBalls
        // 
        this.navigationCategoryBalls.Controls.Add(this.listViewBalls);
        this.navigationCategoryBalls.Location = new System.Drawing.Point(0, 17);
        this.navigationCategoryBalls.Name = "navigationCategoryBalls";
        this.navigationCategoryBalls.Size = new System.Drawing.Size(194, 63);
        this.navigationCategoryBalls.TabIndex = 0;
        this.navigationCategoryBalls.Tag = "0";
        this.navigationCategoryBalls.Text = "Balls";
        // 
        // navigationBarBalls
        // 
        this.navigationBarBalls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.navigationBarBalls.Controls.Add(this.navigationCategoryBalls);
        this.navigationBarBalls.Location = new System.Drawing.Point(0, 27);
        this.navigationBarBalls.Name = "navigationBarBalls";
        this.navigationBarBalls.SelectedCategory = this.navigationCategoryBalls;
        this.navigationBarBalls.Size = new System.Drawing.Size(194, 80);
        this.navigationBarBalls.TabIndex = 0;
        this.navigationBarBalls.Tag = "4";
        // 
        // ToolBoxForm
        // 
        this.Controls.Add(this.navigationBarBalls);
        this.Controls.Add(this.menuBarToolbox);
        this.Controls.Add(this.navigationBar1);
        this.Name = "ToolBoxForm";
        this.Size = new System.Drawing.Size(194, 470);
        this.Text = "Toolbox";
        this.Load += new System.EventHandler(this._toolBox_Load);
        this.navigationBar1.ResumeLayout(false);
        this.navCatPlayers.ResumeLayout(false);
        this.navCatMarkers.ResumeLayout(false);
        this.navCatZones.ResumeLayout(false);
        this.navigationCategoryBalls.ResumeLayout(false);
        this.navigationBarBalls.ResumeLayout(false);
        this.ResumeLayout(false);

      }
      #endregion
    #endregion

    private void _toolBox_Load(object sender, EventArgs e)
		{
			// The string keys equal the designer Tags of navCatPlayers, navCatMarkers and
			// navCatZones, so hashtable lookups by SelectedCategory.Tag resolve by string
			// equality.
			hashListViews = new Hashtable();

			listViewPlayer.Tag = "0";
			listViewMarker.Tag = "2";
			listViewZone.Tag = "3";
			listViewBalls.Tag = "4";

			hashListViews.Add("0",listViewPlayer);
			hashListViews.Add("2",listViewMarker);
			hashListViews.Add("3",listViewZone);
			hashListViews.Add("4",listViewBalls);

      // Stacks the ball bar at the top and lets navigationBar1 take the remaining height; with a
      // height of 470 and a ball bar of 80, navigationBar1 starts at y=80 and is 390 high.
      navigationBarBalls.Location = new Point(0,0);
			navigationBar1.Location = new Point(0,navigationBarBalls.Size.Height);
			navigationBar1.Size = new Size(navigationBar1.Size.Width, (this.Size.Height - navigationBarBalls.Size.Height));

			SetupToolBox();
		}

		/// <summary>
		/// The argument is not used; every call simply rebuilds all lists from the controller.
		/// </summary>
		public void ReloadToolbox(FieldInfo oFieldInfo)
		{
			SetupToolBox();
		}

    private void SetupToolBox()
    {
      // Each rebuild assigns fresh image lists, so image indexes restart at zero and match the
      // order in which images are added below.
      foreach (ListView oListView in hashListViews.Values)
      {
        ImageList largeImageList = new ImageList();
        ImageList smallImageList = new ImageList();

        largeImageList.ColorDepth = ColorDepth.Depth32Bit;
        largeImageList.ImageSize = new Size(32, 32);
        smallImageList.ColorDepth = ColorDepth.Depth32Bit;
        smallImageList.ImageSize = new Size(16, 16);
        oListView.LargeImageList = largeImageList;
        oListView.SmallImageList = smallImageList;

        // BeginUpdate here is paired with EndUpdate in the final loop, which keeps redraws
        // suspended during the whole rebuild.
        oListView.BeginUpdate();
        oListView.Items.Clear();

        if (oAppSettings != null)
        {
          string sView = oAppSettings.GetValue("ToolBox-LV-" + oListView.Tag);
          // The stored text is the integer value of a View member written by the view menu
          // handlers; Int32.Parse throws if the text is not numeric.
          if (sView != null)
            oListView.View = (View)Int32.Parse(sView);
        }
      }

      Image large;
      Image small;
      // Each image is scaled once to 32x32 and once to 16x16, whatever its type; types outside the
      // switch cases add no item.
      foreach (ImageInfo oImageInfo in oSportCtrl.Info.Images)
      {
        large = ToolBoxForm.CreateIcon(32, 32, oImageInfo.ToolboxImage);
        small = ToolBoxForm.CreateIcon(16, 16, oImageInfo.ToolboxImage);
        ListViewItem oItem = new ListViewItem();
        switch ((enItemType)oImageInfo.ItemType)
        {
          // ImageIndex is read as the large list's Count minus one right after the add, so the
          // first image gets index 0 and the next gets 1.
          case enItemType.Player:
            ((ListView)hashListViews["0"]).LargeImageList.Images.Add(large);
            ((ListView)hashListViews["0"]).SmallImageList.Images.Add(large);
            oItem.Text = oImageInfo.Title;
            oItem.ImageIndex = ((ListView)hashListViews["0"]).LargeImageList.Images.Count - 1;
            oItem.Tag = oImageInfo;
            ((ListView)hashListViews["0"]).Items.Add(oItem);
            break;
          case enItemType.Ball:
            ((ListView)hashListViews["4"]).LargeImageList.Images.Add(large);
            ((ListView)hashListViews["4"]).SmallImageList.Images.Add(small);
            oItem.Text = oImageInfo.Title;
            oItem.ImageIndex = ((ListView)hashListViews["4"]).LargeImageList.Images.Count - 1;
            oItem.Tag = oImageInfo;
            ((ListView)hashListViews["4"]).Items.Insert(0, oItem);
            break;
          case enItemType.Line:
          case enItemType.Marker:
            ((ListView)hashListViews["2"]).LargeImageList.Images.Add(large);
            ((ListView)hashListViews["2"]).SmallImageList.Images.Add(small);
            oItem.Text = oImageInfo.Title;
            oItem.ImageIndex = ((ListView)hashListViews["2"]).LargeImageList.Images.Count - 1;
            oItem.Tag = oImageInfo;
            ((ListView)hashListViews["2"]).Items.Add(oItem);
            break;
          case enItemType.Zone:
            ((ListView)hashListViews["3"]).LargeImageList.Images.Add(large);
            ((ListView)hashListViews["3"]).SmallImageList.Images.Add(small);
            oItem.Text = oImageInfo.Title;
            oItem.ImageIndex = ((ListView)hashListViews["3"]).LargeImageList.Images.Count - 1;
            oItem.Tag = oImageInfo;
            ((ListView)hashListViews["3"]).Items.Add(oItem);
            break;
        }
      }
      foreach (ListView oListView in hashListViews.Values)
      {
        oListView.EndUpdate();
      }
    }
    
    private void listView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			// The dragged payload is the ListViewItem itself, and its Tag holds the ImageInfo, so
			// a drop target must unwrap the ImageInfo from the item.
			this.DoDragDrop(e.Item, DragDropEffects.Copy);
		}

    private void navigationBar1_MouseClick(object sender, MouseEventArgs e)
		{
		}
    #endregion

    #region Events

    private void menuButtonItemViewLargeIcons_Activate(object sender, EventArgs e)
    {
      // A null result leaves the view unchanged; the same lookup in the following handlers works
      // the same way. The saved text is the View enum's integer, which SetupToolBox parses back.
      ListView oListView = (ListView)hashListViews[navigationBar1.SelectedCategory.Tag];
      if (oListView != null)
      {
        oListView.View = View.LargeIcon;
        oAppSettings.SetValue("ToolBox-LV-" + navigationBar1.SelectedCategory.Tag, ((int)View.LargeIcon).ToString());
      }
    }

    private void menuButtonItemViewSmallIcons_Activate(object sender, EventArgs e)
    {
      ListView oListView = (ListView)hashListViews[navigationBar1.SelectedCategory.Tag];
      if (oListView != null)
      {
        oListView.View = View.SmallIcon;
        oAppSettings.SetValue("ToolBox-LV-" + navigationBar1.SelectedCategory.Tag, ((int)View.SmallIcon).ToString());
      }
    }

    private void menuButtonItemViewList_Activate(object sender, EventArgs e)
    {
      ListView oListView = (ListView)hashListViews[navigationBar1.SelectedCategory.Tag];
      if (oListView != null)
      {
        oListView.View = View.List;
        oAppSettings.SetValue("ToolBox-LV-" + navigationBar1.SelectedCategory.Tag, ((int)View.List).ToString());
      }
    }

		/// <summary>
		/// Fits the source into an iW by iH transparent bitmap, keeping the aspect ratio and
		/// centring it; the caller owns the returned bitmap.
		/// </summary>
		public static Image CreateIcon(int iW, int iH, Image oImgSource)
		{
			Bitmap oIcon = new Bitmap(iW, iH, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			Graphics oGr = Graphics.FromImage(oIcon);
			oGr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			oGr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			int cx, cy;
			float fRatio=0;
			// The scale comes from the longer side, so the image touches the icon's edges on that
			// axis.
			if (oImgSource.Width >= oImgSource.Height)
			{
				fRatio = ((float)oIcon.Width / (float)oImgSource.Width);
			}
			else
			{
				fRatio = ((float)oIcon.Height / (float)oImgSource.Height);
			}
			float fw = (float)oImgSource.Width * fRatio;
			float fh = (float)oImgSource.Height * fRatio;
			// For a 64x32 source in a 32x32 icon, the ratio is 0.5, fw=32 and fh=16, which gives
			// cx=0 and cy=8.
			cx = (int)(oIcon.Width - System.Math.Round(fw))/2;
			cy = (int)(oIcon.Height - System.Math.Round(fh))/2;;
			oGr.DrawImage(oImgSource, (float)cx, (float)cy, fw, fh);
			oGr.Dispose();
			return oIcon;

		}

    #region - private void menuButtonItemAdd_Activate(object sender, EventArgs e)
    private void menuButtonItemAdd_Activate(object sender, EventArgs e)
    {
      ToolboxImageForm oForm = new ToolboxImageForm();
      ListView oListView = (ListView)hashListViews[navigationBar1.SelectedCategory.Tag];
      oForm.SportCtrl = oSportCtrl;

      if (oListView != null)
      {
        // The tag picks the item type that the dialog will create; a tag outside these cases
        // leaves the dialog's defaults.
        switch(navigationBar1.SelectedCategory.Tag.ToString())
        {
          case "0":
            oForm.ItemType = enItemType.Player;
            oForm.ImageType = enImageType.Image;
            break;
          case "2":
            oForm.ItemType = enItemType.Marker;
            oForm.ImageType = enImageType.Image;
            break;
          case "3":
            oForm.ItemType = enItemType.Zone;
            oForm.ImageType = enImageType.Image;
            break;
          case "4":
            oForm.ItemType = enItemType.Ball;
            oForm.ImageType = enImageType.Image;
            break;
        }


        // The lists are rebuilt only when the dialog returns OK, so cancelling leaves them as they
        // are.
        if (oForm.ShowDialog(this) == DialogResult.OK)
        {
          SetupToolBox();
        }
      }
    }
    #endregion

    #region - private void menuButtonItemRemove_Activate(object sender, EventArgs e)
    private void menuButtonItemRemove_Activate(object sender, EventArgs e)
    {
      ListView oListView = (ListView)hashListViews[navigationBar1.SelectedCategory.Tag];
      if (oListView != null)
      {
        // Only the first selected item is used; the designer sets MultiSelect to false.
        if (oListView.SelectedItems.Count > 0)
        {
          ImageInfo oImageInfo = (ImageInfo)oListView.SelectedItems[0].Tag;
          // Ids at or above UserImageId mark images the user added, and only those can be removed.
          if (oImageInfo.Id >= oSportCtrl.UserImageId)
          {
            if (MessageBox.Show("Do you want to remove this field object?", "Toolbox", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
              // The image is removed from both controller collections before it is disposed. The
              // custom toolbox file is then saved, and SetupToolBox stops the disposed image from
              // being shown.
              oSportCtrl.CustomToolbox.Remove(oImageInfo);
              oSportCtrl.Info.Images.Remove(oImageInfo);
              oImageInfo.Dispose();

              oSportCtrl.SaveCustomToolbox(SportCtrl.UserDataPath + @"\custom_toolbox.spdb");
              SetupToolBox();
            }
          }
        }
      }
    }
    #endregion

    #region BeforePopup
    /// <summary>
    /// Shows Remove only when the selected item is a user-added image; if the key lookup fails, the
    /// previous visibility stays.
    /// </summary>
    private void menuBarItem1_BeforePopup(object sender, TD.SandBar.MenuPopupEventArgs e)
    {
      ListView oListView = (ListView)hashListViews[navigationBar1.SelectedCategory.Tag];
      if (oListView != null)
      {
        if (oListView.SelectedItems.Count > 0)
        {
          ImageInfo oImageInfo = (ImageInfo)oListView.SelectedItems[0].Tag;
          if (oImageInfo.Id >= oSportCtrl.UserImageId)
            menuButtonItemRemove.Visible = true;
          else
            menuButtonItemRemove.Visible = false;
        }
        else
          menuButtonItemRemove.Visible = false;
      }
    }

    #endregion
    #endregion
  }
}
