/*
 * Lets the user pan the field view by dragging. A mouse press records the scroll bar values, the
 * press point and the render offset. Each move during the drag turns the pointer's travel into new
 * scroll values for the view controller, and release ends the drag. Painting and key input do
 * nothing here.
 */
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Klasse bildet die Spielfeldaktion "Verschieben" ab.
	/// </summary>
	public class FieldLogicMoveField : FieldLogicBase
	{
		private Point pointCurrent;
		private Point pointSelectionStart;
		private Point pointScroll;
		private Point pointDiff;

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="oData">Aktuelles Rotationsobjekt.</param>
		/// <param name="oInfo">Aktueller Informationsbalken</param>
		/// <param name="oRender">Zuständiges Renderobjekt.</param>
		/// <param name="oCtrl">Zuständiges ScrollBar-Objekt, welches benötigt wird, wenn die Spielfeldgrenzen "ausprobiert" werden.</param>
		public FieldLogicMoveField
			(
			FieldData oData,
			FieldInfo oInfo,
			RenderField oRender,
			FieldViewController oCtrl
			)
		{
			this.Data = oData;
			this.Info = oInfo;
			this.CanPaint = true;
			this.Render = oRender;
			this.ViewCtrl = oCtrl;
		}
		public override bool MouseUp(Point e)
		{
			bool bRet=true;

			switch(this.MouseState)
			{
				case enMouseState.Moving:
					this.MouseState = enMouseState.None;
					break;
			}
			
			return bRet;
		}
		public override bool MouseDown(Point e)
		{
			bool bRet=true;
			switch(this.MouseState)
			{
				case enMouseState.None:
					this.MouseState = enMouseState.Moving;
					// These three snapshots from the press are the fixed reference that every
					// later move is measured against.
					pointScroll = this.ViewCtrl.GetScrollBarValues();
					this.pointSelectionStart = new Point(e.X, e.Y);
					pointDiff = new Point(this.Render.FieldOffset.X, this.Render.FieldOffset.Y);
					break;
			}
			return bRet;
		}
		public override bool MouseMove(Point e)
		{
			// Only a move made during a drag is reported as handled.
			bool bRet=false;
			switch(this.MouseState)
			{
				case enMouseState.Moving:
					// Pointer travel since the press, corrected by any change in render offset
					// meanwhile; e.g. scroll X 50, press at 100, move to 130 with unchanged offset
					// gives travel 30 and new scroll X 20.
					int iPosX = e.X + this.Render.FieldOffset.X - (pointSelectionStart.X + pointDiff.X);
					int iPosY = e.Y + this.Render.FieldOffset.Y - (pointSelectionStart.Y + pointDiff.Y);

					iPosX = this.pointScroll.X - iPosX;
					iPosY = this.pointScroll.Y - iPosY;

					this.pointCurrent = new Point(iPosX, iPosY);
					this.ViewCtrl.UpdateViewScrollBar(iPosX, iPosY);
					bRet = true;
					break;
			}
			return bRet;
		}
		public override void OnPaint(Graphics g, Point oOffset)
		{
		}

		public override bool KeyDown(KeyEventArgs e)
		{
			return false;
		}

		public override bool KeyUp(KeyEventArgs e)
		{
			return false;
		}
	}
}
