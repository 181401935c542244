using System;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TD.SandBar;

namespace peltevo.SportPro2
{
	/// <summary>
	/// The field view's side of the field logic: its menus, choosers, dialogs, cursors and scroll
	/// bars. Points from the logic are field points; the view's offset turns them into points on
	/// the field control.
	/// </summary>
	public class FieldViewControllerWin : FieldViewController
	{
		private FieldView oView;

		public FieldView View
		{
			get { return oView; }
			set { oView = value; }
		}

		#region Menus
		/// <summary>
		/// The field view's Item menu as a pop-up, each entry shown and checked as the logic's
		/// table says. Returns the chosen entry's number, "number-itemId" for an entry of one of
		/// several items, or "" when nothing was chosen.
		/// </summary>
		public override string ShowFieldItemMenu(Point pointScreen, Hashtable htMenuList)
		{
			ChoiceMenu oMenu = new ChoiceMenu();
			string[] asChoice = new string[] { "" };
			AddMenuItems(oMenu.Items, oView.FieldItemMenu.Items, htMenuList, false, asChoice);
			return ShowMenu(oMenu, pointScreen, asChoice);
		}

		private static void AddMenuItems(ToolStripItemCollection oItems, MenuItemBase.MenuItemCollection alTemplate, Hashtable htMenuList, bool bParentVisible, string[] asChoice)
		{
			foreach (MenuItemBase oTemplate in alTemplate)
			{
				string sTag = oTemplate.Tag.ToString();
				MenuStatus oStatus = (MenuStatus)htMenuList[(enFieldItemMenu)int.Parse(sTag)];
				if (!bParentVisible && !oStatus.Visible && oStatus.SubMenu.Count == 0)
				{
					continue;
				}
				ToolStripMenuItem oItem = new ToolStripMenuItem(oTemplate.Text);
				oItem.Checked = oStatus.Checked;
				oItems.Add(oItem);
				if (oTemplate.Items.Count > 0)
				{
					AddMenuItems(oItem.DropDownItems, oTemplate.Items, htMenuList, oStatus.Visible, asChoice);
				}
				foreach (MenuStatus oSub in oStatus.SubMenu)
				{
					string sSubChoice = sTag + "-" + oSub.ItemId;
					oItem.DropDownItems.Add(oSub.SubText, null, delegate { asChoice[0] = sSubChoice; });
				}
				if (oItem.DropDownItems.Count == 0)
				{
					oItem.Click += delegate { asChoice[0] = sTag; };
				}
			}
		}

		/// <summary>
		/// Shows the menu at the field point and waits for it to close.
		/// </summary>
		private string ShowMenu(ChoiceMenu oMenu, Point pointField, string[] asChoice)
		{
			bool bClosed = false;
			oMenu.Closed += delegate { bClosed = true; };
			if (oMenu.Items.Count == 0)
			{
				return asChoice[0];
			}
			// the mouse button that brought the menu up may still hold the field's capture
			oView.FieldPictureBox.Capture = false;
			// a click beside the menu closes it and goes no further, as on a modal menu
			MenuCloser oCloser = new MenuCloser(oMenu);
			Application.AddMessageFilter(oCloser);
			oMenu.Show(oView.FieldPictureBox, Offset(pointField));
			while (!bClosed)
			{
				Application.DoEvents();
				Thread.Sleep(10);
				if (oCloser.ClickedBeside)
				{
					oMenu.Cancel();
					bClosed = true;
				}
			}
			// the chosen item's click comes after the menu has closed
			Application.DoEvents();
			Application.RemoveMessageFilter(oCloser);
			oMenu.Dispose();
			return asChoice[0];
		}

		private class ChoiceMenu : ContextMenuStrip
		{
			/// <summary>
			/// Closes the menu as Escape does, so it lets go of the keyboard.
			/// </summary>
			public void Cancel()
			{
				ProcessDialogKey(Keys.Escape);
			}
		}

		private class MenuCloser : IMessageFilter
		{
			private ToolStripDropDown oMenu;
			private bool bClickedBeside;

			public MenuCloser(ToolStripDropDown oMenu)
			{
				this.oMenu = oMenu;
			}

			public bool ClickedBeside
			{
				get { return bClickedBeside; }
			}

			public bool PreFilterMessage(ref Message m)
			{
				// a button pressed beside the menu, and its release
				if ((m.Msg == 0x201 || m.Msg == 0x204 || m.Msg == 0x207) && !InMenu(oMenu, Control.MousePosition))
				{
					bClickedBeside = true;
				}
				return bClickedBeside && m.Msg >= 0x201 && m.Msg <= 0x209;
			}
		}

		private static bool InMenu(ToolStripDropDown oMenu, Point pointScreen)
		{
			if (oMenu.Visible && oMenu.Bounds.Contains(pointScreen))
			{
				return true;
			}
			foreach (ToolStripItem oItem in oMenu.Items)
			{
				ToolStripMenuItem oMenuItem = oItem as ToolStripMenuItem;
				if (oMenuItem != null && oMenuItem.HasDropDownItems && oMenuItem.DropDown.Visible && InMenu(oMenuItem.DropDown, pointScreen))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The line types of one base type; one is taken without asking. Returns a copy, or null
		/// when the choice was cancelled.
		/// </summary>
		public override LineTypeInfo ShowLineTypeSelectionForm(Point pointScreen, enBaseLineType iType)
		{
			ArrayList alTypes = new ArrayList();
			alTypes.Add(iType);
			return ShowLineTypeSelectionForm(pointScreen, alTypes, false);
		}

		/// <summary>
		/// The line types of the base types given. With bShow the choice is offered even when
		/// there is only one.
		/// </summary>
		public override LineTypeInfo ShowLineTypeSelectionForm(Point pointScreen, ArrayList alTypes, bool bShow)
		{
			ArrayList alCandidates = new ArrayList();
			foreach (enBaseLineType iType in alTypes)
			{
				alCandidates.AddRange(oView.Field.LineTypes.GetByBaseType(iType));
			}
			if (alCandidates.Count == 0)
			{
				return null;
			}
			if (alCandidates.Count == 1 && !bShow)
			{
				return (LineTypeInfo)((LineTypeInfo)alCandidates[0]).Copy();
			}
			ChoiceMenu oMenu = new ChoiceMenu();
			string[] asChoice = new string[] { "" };
			for (int i = 0; i < alCandidates.Count; i++)
			{
				LineTypeInfo oType = (LineTypeInfo)alCandidates[i];
				Bitmap oSwatch = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(oSwatch))
				{
					g.Clear(oType.LineColourObj);
				}
				string sIndex = i.ToString();
				oMenu.Items.Add(oType.Name, oSwatch, delegate { asChoice[0] = sIndex; });
			}
			string sChoice = ShowMenu(oMenu, pointScreen, asChoice);
			return sChoice.Length == 0 ? null : (LineTypeInfo)((LineTypeInfo)alCandidates[int.Parse(sChoice)]).Copy();
		}
		#endregion

		#region Dialogs
		public override bool ShowPropertyForm(FieldData.Item oItem)
		{
			ItemPropertiesForm oForm = new ItemPropertiesForm();
			oForm.Item = oItem;
			oForm.Images = SportCtrl.Info.Images;
			return oForm.ShowDialog(oView) == DialogResult.OK;
		}

		public override bool ShowZonePropertiesForm(FieldData.Item oItem, enFieldRotation iRotation)
		{
			ZonePropertiesForm oForm = new ZonePropertiesForm();
			oForm.Item = (FieldData.ItemZone)oItem;
			oForm.Rotation = iRotation;
			return oForm.ShowDialog(oView) == DialogResult.OK;
		}

		public override bool ShowLabelPropertiesForm(FieldData.Item oItem)
		{
			LabelPropertiesForm oForm = new LabelPropertiesForm();
			oForm.Item = (FieldData.ItemLabel)oItem;
			return oForm.ShowDialog(oView) == DialogResult.OK;
		}
		#endregion

		#region View
		public override void SetZoneCursor(enZoneGrabHandle iHandle)
		{
			Cursor oCursor;
			switch (iHandle)
			{
				case enZoneGrabHandle.All:
					oCursor = Cursors.SizeAll;
					break;
				case enZoneGrabHandle.TopLeft:
				case enZoneGrabHandle.BottomRight:
					oCursor = Cursors.SizeNWSE;
					break;
				case enZoneGrabHandle.TopRight:
				case enZoneGrabHandle.BottomLeft:
					oCursor = Cursors.SizeNESW;
					break;
				case enZoneGrabHandle.Top:
				case enZoneGrabHandle.Bottom:
					oCursor = Cursors.SizeNS;
					break;
				case enZoneGrabHandle.Left:
				case enZoneGrabHandle.Right:
					oCursor = Cursors.SizeWE;
					break;
				default:
					oCursor = Cursors.Default;
					break;
			}
			oView.FieldPictureBox.Cursor = oCursor;
		}

		public override Point GetScrollBarValues()
		{
			return new Point(oView.HScroller.Value, oView.VScroller.Value);
		}

		/// <summary>
		/// Scrolls to the values, each kept within its bar; an axis without a bar stays put.
		/// </summary>
		public override void UpdateViewScrollBar(int iX, int iY)
		{
			Point pointOffset = oView.Render.FieldOffset;
			if (oView.HScroller.Visible)
			{
				oView.HScroller.Value = Math.Max(oView.HScroller.Minimum, Math.Min(oView.HScroller.Maximum - oView.HScroller.LargeChange + 1, iX));
				pointOffset.X = -oView.HScroller.Value;
			}
			if (oView.VScroller.Visible)
			{
				oView.VScroller.Value = Math.Max(oView.VScroller.Minimum, Math.Min(oView.VScroller.Maximum - oView.VScroller.LargeChange + 1, iY));
				pointOffset.Y = -oView.VScroller.Value;
			}
			oView.UpdateFieldBackGround(pointOffset);
		}

		public override void ScaleField(float fZoom)
		{
			oView.ScaleField(fZoom);
		}

		public override Point PointToScreen(Point p)
		{
			return oView.FieldPictureBox.PointToScreen(Offset(p));
		}

		public override void PlayStop()
		{
			oView.PlayStop();
		}

		public override void DocumentDirty()
		{
			oView.Document.IsDirty = true;
		}

		private Point Offset(Point pointField)
		{
			return new Point(pointField.X + oView.Render.FieldOffset.X, pointField.Y + oView.Render.FieldOffset.Y);
		}
		#endregion
	}
}
