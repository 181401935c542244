using System;
using System.IO;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Adds a user item to the toolbox. The new item is edited in a property grid, its picture
	/// files picked with FilePickUITypeEditor; on OK its pictures are copied to the user's
	/// Images\Custom folder, it joins the custom toolbox and the sport's images, and the custom
	/// toolbox is saved. A player needs its picture with the ball as well.
	/// </summary>
	public class ToolboxImageForm : System.Windows.Forms.Form
	{
		private PropertyGrid propertyGridItem;
		private Panel panelButtons;
		private Button buttonOK;
		private Button buttonCancel;
		private ImageInfoImage oItem;

		public SportController SportCtrl { get; set; }
		public enItemType ItemType { get; set; }
		public enImageType ImageType { get; set; }

		public ToolboxImageForm()
		{
			InitializeComponent();
		}

		private void ToolboxImageForm_Load(object sender, EventArgs e)
		{
			oItem = new ImageInfoImage();
			oItem.Title = "New " + ItemType;
			oItem.ItemType = ItemType;
			oItem.ImageType = ImageType;
			// the item lies in the toolbox's order among the items of its kind
			foreach (ImageInfo oInfo in SportCtrl.Info.Images)
			{
				if (oInfo.ItemType == ItemType)
				{
					oItem.ZOrder = oInfo.ZOrder;
					break;
				}
			}
			propertyGridItem.SelectedObject = oItem;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			bool bPlayer = oItem.ItemType == enItemType.Player;
			if (String.IsNullOrEmpty(oItem.Title) || !File.Exists(Source(oItem.MainFile)) || (bPlayer && !File.Exists(Source(oItem.BallFile))))
			{
				MessageBox.Show(this, bPlayer ? "Please give a title, the picture (MainFile) and the picture with the ball (BallFile)." :
					"Please give a title and the picture (MainFile).", Text);
				return;
			}
			if (!File.Exists(Source(oItem.ToolboxFile)))
			{
				oItem.ToolboxFile = oItem.MainFile;
			}

			try
			{
				Directory.CreateDirectory(SportCtrl.UserDataPath + "\\Images\\Custom");
				oItem.MainFile = CopyToCustom(oItem.MainFile);
				oItem.BallFile = bPlayer ? CopyToCustom(oItem.BallFile) : "";
				oItem.ToolboxFile = CopyToCustom(oItem.ToolboxFile);
				if (!SportCtrl.LoadImages(oItem, SportCtrl.UserDataPath))
				{
					MessageBox.Show(this, "The pictures could not be loaded.", Text);
					return;
				}
				SportCtrl.CustomToolbox.Add(oItem, true);
				SportCtrl.Info.Images.Add(oItem, false);
				SportCtrl.SaveCustomToolbox(SportCtrl.UserDataPath + "\\custom_toolbox.spdb");
				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				Logging.ProcessExpetion(ex);
				MessageBox.Show(this, ex.Message, Text);
			}
		}

		/// <summary>
		/// The file picker gives a file below the program folder relative to it.
		/// </summary>
		private static string Source(string sFile)
		{
			if (String.IsNullOrEmpty(sFile))
			{
				return "";
			}
			string sInProgram = Path.GetDirectoryName(Application.ExecutablePath) + sFile;
			return File.Exists(sInProgram) ? sInProgram : sFile;
		}

		/// <summary>
		/// Copies the picture to Images\Custom under a name of the item's coming id, so items
		/// with pictures of the same name keep their own, and gives the path LoadImages joins to
		/// the user folder.
		/// </summary>
		private string CopyToCustom(string sFile)
		{
			string sName = "\\Images\\Custom\\" + SportCtrl.CustomToolbox.NextId + "_" + Path.GetFileName(Source(sFile));
			File.Copy(Source(sFile), SportCtrl.UserDataPath + sName, true);
			return sName;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.propertyGridItem = new System.Windows.Forms.PropertyGrid();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// propertyGridItem
			// 
			this.propertyGridItem.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGridItem.Name = "propertyGridItem";
			this.propertyGridItem.ToolbarVisible = false;
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.buttonOK);
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(384, 40);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonOK.Location = new System.Drawing.Point(216, 9);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(297, 9);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.Text = "&Cancel";
			// 
			// ToolboxImageForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(384, 400);
			this.Controls.Add(this.propertyGridItem);
			this.Controls.Add(this.panelButtons);
			this.MinimizeBox = false;
			this.Name = "ToolboxImageForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add to the Toolbox";
			this.Load += new System.EventHandler(this.ToolboxImageForm_Load);
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
