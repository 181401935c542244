/*
 * Holds the display state of one menu entry: visibility, a check mark, an id, extra text and a
 * list of sub-entries.
 */
using System.Collections;

namespace peltevo.SportPro2
{
	public class MenuStatus
	{
		#region Properties
		private bool bVisible;
		private bool bChecked;
		private ArrayList alSubMenu;
		private int iItemId;
		private string sSubText;

		public bool Visible
		{
			get{ return bVisible; }
			set{ bVisible = value; }
		}
		public bool Checked
		{
			get{ return bChecked; }
			set{ bChecked = value; }
		}
		public int ItemId
		{
			get{ return iItemId; }
			set{ iItemId = value; }
		}
		public string SubText
		{
			get{ return sSubText; }
			set{ sSubText = value; }
		}

		public ArrayList SubMenu
		{
			get{ return alSubMenu; }
			set{ alSubMenu = value; }
		}
		#endregion

		/// <summary>
		/// Defaults: hidden, unchecked, id 0 and an empty sub-list; SubText stays null.
		/// </summary>
		public MenuStatus()
		{
			//Initialize
			bVisible = false;
			bChecked = false;
			alSubMenu = new ArrayList();
			iItemId = 0;
		}
		/// <summary>
		/// This overload does not create SubMenu, so it stays null until set.
		/// </summary>
		public MenuStatus(bool bIsVisible, bool bIsChecked, int iId, string sText)
		{
			bVisible = bIsVisible;
			bChecked = bIsChecked;
			iItemId = iId;
			sSubText = sText;
		}
	}
}
