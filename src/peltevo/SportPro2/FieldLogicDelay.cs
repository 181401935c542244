/*
 * Mouse-driven tool that links two field items with a delay association. MouseDown over a point
 * asks LineStart to pick a start item and switches to DrawingLine. MouseMove then moves the
 * preview end and calls LineEnd without saving, so only a valid target point is highlighted.
 * MouseUp calls LineEnd with saving, which adds the association and an undo entry. OnPaint draws
 * the yellow preview line while the tool is in DrawingLine, and every handler shares
 * oSelectedPoint, oSelectedItemStart and the two preview points.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace peltevo.SportPro2
{		
	/// <summary>
	/// FieldLogicDelay connects two items as one continueous delayed line
	/// </summary>
	public class FieldLogicDelay : FieldLogicBase
	{
		#region Private objects
		/// <summary>
		/// Preview line ends in field coordinates, and OnPaint adds the view offset when drawing.
		/// </summary>
		private Point oPointNewLineStart;
		private Point oPointNewLineEnd;
		/// <summary>
		/// Point under the cursor while idle, and the fixed start point while drawing.
		/// </summary>
		private FieldData.Point oSelectedPoint;
		/// <summary>
		/// Item chosen by LineStart, or null when no item qualifies, and LineEnd compares owners
		/// against it.
		/// </summary>
		private FieldData.Item oSelectedItemStart;
		#endregion

		/// <summary>Constructor</summary>
		/// <param name="oData">FieldData</param>
		/// <param name="oInfo">FieldInfo</param>
		/// <param name="oRender">RenderField</param>
		/// <param name="oCtrl">FieldViewController</param>
		public FieldLogicDelay(FieldData oData, FieldInfo oInfo, RenderField oRender,
			FieldViewController oCtrl)
		{
			Info = oInfo;
			Data = oData;
			CanPaint = true;
			Render = oRender;
			ViewCtrl = oCtrl;
		}

		/// <summary>Handle mouse up event</summary>
		/// <param name="e">Point</param>
		/// <returns>bool</returns>
		public override bool MouseUp(Point e)
		{
			bool bResult = true;
			switch(MouseState)
			{
				case FieldLogicBase.enMouseState.None:
					break;
				case FieldLogicBase.enMouseState.DrawingLine:
					// When the button is released without the end having moved, DrawingLine stays
					// set, and a later MouseUp completes the line.
					if(!oPointNewLineStart.Equals(oPointNewLineEnd))
					{
						// MouseState returns to None whether or not LineEnd found a valid target.
						LineEnd(oPointNewLineEnd, true);
						MouseState = FieldLogicBase.enMouseState.None;
						Data.Points.ClearSelected();
					}
					break;
				default:
					break;
			}
			return bResult;
		}

		/// <summary>Handle mouse down event</summary>
		/// <param name="e">Point</param>
		/// <returns>bool</returns>
		public override bool MouseDown(Point e)
		{
			bool bResult = true;
			switch(MouseState)
			{
				case FieldLogicBase.enMouseState.None:
					oSelectedPoint = Data.Points.GetPointByXY(e.X, e.Y, ViewCtrl.CurrentLayer);
					if(oSelectedPoint != null)
					{
						if(LineStart())
						{
							oSelectedPoint.IsSelected = true;
							// Both ends start at the rounded point position (for example 10.6
							// becomes 11), so MouseUp stays idle until a move changes the end.
							oPointNewLineStart = new Point((int)Math.Round(oSelectedPoint.PointX), (int)Math.Round(oSelectedPoint.PointY));
							oPointNewLineEnd = new Point((int)Math.Round(oSelectedPoint.PointX), (int)Math.Round(oSelectedPoint.PointY));
							MouseState = FieldLogicBase.enMouseState.DrawingLine;
						}
					}
					break;
				default:
					break;
			}
			return bResult;
		}

		/// <summary>Handle mouse move event</summary>
		/// <param name="e">Point</param>
		/// <returns>bool</returns>
		public override bool MouseMove(Point e)
		{
			bool bResult = true;
			switch(MouseState)
			{
				case FieldLogicBase.enMouseState.None:
					// check for point under cursor
					oSelectedPoint = Data.Points.GetPointByXY(e.X, e.Y, ViewCtrl.CurrentLayer);
					// clear all selected points
					Data.Points.ClearSelected();
					if(oSelectedPoint != null)
					{
						if(LineStart())
						{
							oSelectedPoint.IsSelected = true;
							bResult = true;
						}
					}
					break;
				case FieldLogicBase.enMouseState.DrawingLine:
					// While the cursor is still inside the start point, the preview end is not
					// moved.
					if(!oSelectedPoint.InRect(e.X, e.Y))
					{
						Data.Points.ClearSelected();
						oPointNewLineEnd = new Point(e.X, e.Y);
						LineEnd(oPointNewLineEnd, false);
					}
					bResult = true;
					break;
				default:
					break;
			}
			return bResult;
		}

		/// <summary>Handle paint event</summary>
		/// <param name="g">Graphics</param>
		/// <param name="oOffset">Point</param>
		public override void OnPaint(Graphics g, Point oOffset)
		{
			if(MouseState == FieldLogicBase.enMouseState.DrawingLine)
			{
				// clip line to end
				int iLineThickness = (int)Math.Round(Data.FieldHeader.Scale * 0.3f);
				if(iLineThickness <= 0)
					iLineThickness = 1;
				Pen oPen = new Pen(Color.Yellow, (float)iLineThickness);

				Rectangle oClip = new Rectangle(oOffset.X + (int)Math.Round(oSelectedPoint.PointX - (oSelectedPoint.PointW / 2)), 
					oOffset.Y + (int)Math.Round(oSelectedPoint.PointY - (oSelectedPoint.PointH / 2)), 
					(int)Math.Round(oSelectedPoint.PointW), (int)Math.Round(oSelectedPoint.PointH));

				// Inflate grows each side by 30% of the point size, so a width of 20 becomes 32,
				// and the excluded ellipse keeps the line off the start marker.
				int iXInf = (int)Math.Round(oSelectedPoint.PointW * 0.3f);
				int iYInf = (int)Math.Round(oSelectedPoint.PointH * 0.3f);
				
				oClip.Inflate(iXInf, iYInf);

				System.Drawing.Drawing2D.GraphicsPath p = new System.Drawing.Drawing2D.GraphicsPath();
				p.AddEllipse(oClip);
				g.SetClip(p, System.Drawing.Drawing2D.CombineMode.Exclude);

				// draw line
				g.DrawLine(oPen, oOffset.X + oPointNewLineStart.X, oOffset.Y + oPointNewLineStart.Y,
					oOffset.X + oPointNewLineEnd.X, oOffset.Y + oPointNewLineEnd.Y);
				oPen.Dispose();
				// Resetting the clip keeps the exclusion from affecting later painting.
				g.ResetClip();
			}
		}

		/// <summary>Handle key down event</summary>
		/// <param name="e">KeyEventArgs</param>
		/// <returns>bool</returns>
		public override bool KeyDown(KeyEventArgs e)
		{
			// Keys are not handled here, so false is returned.
			return false;
		}

		/// <summary>Handle key up event</summary>
		/// <param name="e">KeyEventArgs</param>
		/// <returns>bool</returns>
		public override bool KeyUp(KeyEventArgs e)
		{
			return false;
		}

		/// <summary>Start new delay line</summary>
		/// <returns></returns>
		private bool LineStart()
		{
			// A single item is taken as it is; from several items the first match in the order
			// Player, Move line, Dribble line, Receive line wins.
			bool bResult = false;

			FieldData.Item oItemStart = null;
			FieldData.ItemList il = Data.Items.GetItemsByPoint(oSelectedPoint);
			if(il.Count > 0)
			{
				if(il.Count == 1)
				{
					oItemStart = (FieldData.Item)il[0];
					bResult = true;
				}
				else
				{
					oItemStart = il.GetItemByType(enItemType.Player);
					if(oItemStart != null)
						bResult = true;
					else
					{
						oItemStart = il.GetItemByTypeLine(enBaseLineType.Move);
						if(oItemStart != null)
							bResult = true;
						else
						{
							oItemStart = il.GetItemByTypeLine(enBaseLineType.Dribble);
							if(oItemStart != null)
								bResult = true;
							else
							{
								oItemStart = il.GetItemByTypeLine(enBaseLineType.Receive);
								if(oItemStart != null)
									bResult = true;
							}
						}
					}
				}
			}
			else
			{
				// is this possible when over a point?
				bResult = false;
				Trace.WriteLine("Point has no items.", "Field Logic Delay");
			}

			if(bResult)
				oSelectedItemStart = oItemStart;
			else
				oSelectedItemStart = null;

			return bResult;
		}

		/// <summary>End new delay line</summary>
		/// <param name="e">Point</param>
		/// <param name="bSave">add point?</param>
		/// <returns>bool</returns>
		private bool LineEnd(Point e, bool bSave)
		{
			// This local hides the field, so oSelectedPoint keeps referring to the start point.
			FieldData.Point oSelectedPoint;
			bool bResult = false;
			FieldData.Item oItemEnd = null;
			
			oSelectedPoint = Data.Points.GetPointByXY(e.X, e.Y, ViewCtrl.CurrentLayer);
			if(oSelectedPoint != null)
			{
				FieldData.ItemList il = Data.Items.GetItemsByPoint(oSelectedPoint);
				if(il.Count > 0)
				{
					// Player items are preferred over line items as the target.
					oItemEnd = il.GetItemByType(enItemType.Player);
					if(oItemEnd == null)
						oItemEnd = il.GetItemByType(enItemType.Line);
					if(oItemEnd != null)
					{
						// Each item's group is its OwnerId, or its own ItemId when OwnerId is 0; a
						// target is valid only in another group. For example, a start with ItemId
						// 5 and OwnerId 0 rejects an end with OwnerId 5.
						if(oItemEnd.OwnerId != 0)
						{
							if(oSelectedItemStart.OwnerId != 0)
							{
								if(oItemEnd.OwnerId != oSelectedItemStart.OwnerId)
									bResult = true;
							}
							else
							{
								if(oItemEnd.OwnerId != oSelectedItemStart.ItemId)
									bResult = true;
							}
						}
						else
						{
							if(oSelectedItemStart.OwnerId != 0)
							{
								if(oItemEnd.ItemId != oSelectedItemStart.OwnerId)
									bResult = true;
							}
							else
							{
								if(oItemEnd.ItemId != oSelectedItemStart.ItemId)
									bResult = true;
							}
						}
						// Only a valid target point stays highlighted during the preview.
						oSelectedPoint.IsSelected = bResult;
					}
				}
			}

			if(bResult)
			{
				// The undo entry records only the new association, and the view is marked dirty so
				// the change is saved.
				if(bSave)
				{
					UndoItem oItem = new UndoItem();
					oItem.Action = enUndoAction.Add;
					oItem.Item = null;
					oItem.Point = null;
					oItem.Assoications.Add(Data.AddAssociation(oSelectedItemStart, oItemEnd, null, false, enAssoicationMode.Delay));
					Data.UndoList.Add(oItem);
					ViewCtrl.DocumentDirty();
				}
			}

			return bResult;
		}
	}
}
