/*
 * A modal dialog that edits an item's name and picture. The caller sets Item and Images before
 * showing it. On load it lists only the images of the item's type and selects the one matching the
 * item's current image. On OK it writes the name back and, only when a different image was picked,
 * gives the item a copy of that image. Cancel leaves the item as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Properties of a player or a marker: its name and its picture, one of the sport's
	/// pictures of the same kind.
	/// </summary>
	public class ItemPropertiesForm : System.Windows.Forms.Form
	{
		private Label labelName;
		private TextBox textBoxName;
		private Label labelImage;
		private ComboBox comboBoxImage;
		private Button buttonOK;
		private Button buttonCancel;
		private FieldData.Item oItem;
		private ImageInfoList alImages;

		public FieldData.Item Item
		{
			get { return oItem; }
			set { oItem = value; }
		}

		public ImageInfoList Images
		{
			get { return alImages; }
			set { alImages = value; }
		}

		public ItemPropertiesForm()
		{
			InitializeComponent();
		}

		private void ItemPropertiesForm_Load(object sender, EventArgs e)
		{
			Text = oItem.ItemType == enItemType.Player ? "Player Properties" : "Marker Properties";
			textBoxName.Text = oItem.Name;
			foreach (ImageInfo oInfo in alImages)
			{
				if (oInfo.ItemType == oItem.ItemType)
				{
					comboBoxImage.Items.Add(oInfo);
					// The match is by Id, not by reference.
					if (oInfo.Id == oItem.GetImageInfo().Id)
					{
						comboBoxImage.SelectedItem = oInfo;
					}
				}
			}
		}

		private void comboBoxImage_Format(object sender, ListControlConvertEventArgs e)
		{
			// Each list entry is shown by its Title.
			e.Value = ((ImageInfo)e.ListItem).Title;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			oItem.Name = textBoxName.Text;
			ImageInfo oChosen = (ImageInfo)comboBoxImage.SelectedItem;
			// If nothing is selected, or the same image is chosen again, only the name is changed.
			if (oChosen != null && oChosen.Id != oItem.GetImageInfo().Id)
			{
				ImageInfo oImage = oChosen.Copy();
				// The copy keeps the item's current PixelScale, so the new picture is drawn at the
				// same scale as the old one.
				oImage.PixelScale = oItem.GetImageInfo().PixelScale;
				if (oItem is FieldData.ItemPlayer)
				{
					((FieldData.ItemPlayer)oItem).ImgInfo = oImage;
					((FieldData.ItemPlayer)oItem).ImageId = oImage.Id;
				}
				else
				{
					((FieldData.ItemMarker)oItem).ImgInfo = oImage;
					((FieldData.ItemMarker)oItem).ImageId = oImage.Id;
				}
				// the new picture is turned the way the item faces
				oItem.Facing = oItem.Facing;
			}
			// The OK button has no DialogResult of its own, so the result is set here, after the
			// item has been updated.
			DialogResult = DialogResult.OK;
			Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelImage = new System.Windows.Forms.Label();
			this.comboBoxImage = new System.Windows.Forms.ComboBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(12, 15);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(60, 20);
			this.labelName.Text = "&Name:";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(78, 12);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(210, 20);
			this.textBoxName.TabIndex = 0;
			// 
			// labelImage
			// 
			this.labelImage.Location = new System.Drawing.Point(12, 45);
			this.labelImage.Name = "labelImage";
			this.labelImage.Size = new System.Drawing.Size(60, 20);
			this.labelImage.Text = "&Picture:";
			// 
			// comboBoxImage
			// 
			this.comboBoxImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxImage.FormattingEnabled = true;
			this.comboBoxImage.Location = new System.Drawing.Point(78, 42);
			this.comboBoxImage.Name = "comboBoxImage";
			this.comboBoxImage.Size = new System.Drawing.Size(210, 21);
			this.comboBoxImage.TabIndex = 1;
			this.comboBoxImage.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.comboBoxImage_Format);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(132, 76);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "O&K";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(213, 76);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "&Cancel";
			// 
			// ItemPropertiesForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(300, 111);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelImage);
			this.Controls.Add(this.comboBoxImage);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ItemPropertiesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.ItemPropertiesForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
