using System.Drawing;
using System.Collections;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Common interface to handle requests from field logic objects. FieldView
	/// must implement this class and maintain an instance FieldLogicBase objects.
	/// </summary>
	public abstract class FieldViewController
	{
		#region Protected attributes
		/// <summary>
		/// Logic classes restrict point hit tests to this layer.
		/// </summary>
		protected int iCurrentLayer;
		protected SportController oSportCtrl;
		#endregion

		#region Public properties
		/// <summary>Current layer id</summary>
		public int CurrentLayer
		{
			get{return iCurrentLayer;}
			set{iCurrentLayer = value;}
		}

		/// <summary>SportController</summary>
		public SportController SportCtrl
		{
			get{return oSportCtrl;}
			set{oSportCtrl=value;}
		}
		#endregion

		#region Public methods
		/// <summary>Handle item menu for the specific field</summary>
		/// <param name="pointScreen">Point</param>
		/// <param name="htMenuList">Hashtable</param>
		/// <returns>string</returns>
		public abstract string ShowFieldItemMenu(Point pointScreen, Hashtable htMenuList);

		/// <summary>Handle property form for an item</summary>
		/// <param name="oItem">FieldData.Item</param>
		/// <returns>bool</returns>
		public abstract bool ShowPropertyForm(FieldData.Item oItem);

		/// <summary>Handle line property form for a line item</summary>
		/// <param name="pointScreen">Point</param>
		/// <param name="iType">enBaseType</param>
		/// <returns>LineTypeInfo</returns>
		public abstract LineTypeInfo ShowLineTypeSelectionForm(Point pointScreen, enBaseLineType iType);

		/// <summary>Handle line property form for a line item</summary>
		/// <param name="pointScreen">Point</param>
		/// <param name="alTypes">ArrayList</param>
		/// <param name="bShow">show unmatched</param>
		/// <returns>LineTypeInfo</returns>
		public abstract LineTypeInfo ShowLineTypeSelectionForm(Point pointScreen, ArrayList alTypes, bool bShow);

		/// <summary>Handle zone properties form for a semantic zone</summary>
		/// <param name="oItem">FieldData.Item</param>
		/// <param name="iRotation">enFieldRotation</param>
		/// <returns>bool</returns>
		public abstract bool ShowZonePropertiesForm(FieldData.Item oItem, enFieldRotation iRotation);

		/// <summary>Handle label properties form for a semantic zone</summary>
		/// <param name="oItem">FieldData.Item</param>
		/// <returns>bool</returns>
		public abstract bool ShowLabelPropertiesForm(FieldData.Item oItem);

		/// <summary>Set cursor to global setting</summary>
		/// <param name="iHandle">enZoneGrabHandle</param>
		public abstract void SetZoneCursor(enZoneGrabHandle iHandle);

		/// <summary>Get current scroll values</summary>
		/// <returns>Point</returns>
		public abstract Point GetScrollBarValues();

		/// <summary>update view scrollbars</summary>
		/// <param name="iX">new x coord</param>
		/// <param name="iY">new y coord</param>
		public abstract void UpdateViewScrollBar(int iX, int iY);

		/// <summary>Handle field scale</summary>
		/// <param name="fZoom">float</param>
		public abstract void ScaleField(float fZoom);

		/// <summary>Make point to a screen point</summary>
		/// <param name="p">Point</param>
		/// <returns>Point</returns>
		public abstract Point PointToScreen(Point p);

		/// <summary>Play and stop play</summary>
		public abstract void PlayStop();

		/// <summary>Document is dirty - call this when changed</summary>
		public abstract void DocumentDirty();
		#endregion

		/// <summary>Constructor</summary>
		public FieldViewController()
		{
			// Layer 0 is the starting layer; SportCtrl stays null until it is set.
			iCurrentLayer = 0;
		}

	}
}
