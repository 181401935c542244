/*
 * Implements the move-and-select tool of the field editor. MouseDown picks the point or group
 * under the cursor, or starts a rubber-band selection. It stores each picked point's offset from
 * the cursor in hashPointDelta and snapshots the points into an UndoPoint. MouseMove drags the
 * points by those offsets and carries the curve handles of attached lines along. While a lone free
 * ball is dragged, it also looks for a free player under the cursor, and MouseUp then commits the
 * undo or attaches the ball to that player. Keys nudge the selected points, track Shift, and
 * delete items at the selected points by per-type rules that check their associations.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
			
namespace peltevo.SportPro2 {
	public class FieldLogicMove : FieldLogicBase {
		/// <summary>
		/// Maps PointId to the cursor-minus-point offset taken at MouseDown, so a dragged point
		/// keeps its grab position: a click at (100,50) on a point at (90,40) stores (10,10), and
		/// the cursor at (130,70) then places the point at (120,60).
		/// </summary>
		private Hashtable hashPointDelta;
		/// <summary>
		/// Fixed corner of the rubber-band rectangle, set at MouseDown and paired with the live
		/// cursor in MouseMove.
		/// </summary>
		private Point pointSelectionStart;
		/// <summary>
		/// Snapshot of the grabbed points before they move, built at MouseDown and added to
		/// UndoList by MouseUp after a plain drag.
		/// </summary>
		private Undo oCurrentUndo;
		
		/// <summary>
		/// Free player under a dragged ball, set by MouseMove and used then cleared by MouseUp.
		/// </summary>
		FieldData.ItemPlayer oFoundPlayer;
		/// <summary>
		/// Mouse handlers receive only a Point, so Shift state is tracked here from KeyDown and
		/// KeyUp.
		/// </summary>
		private bool bShiftKey;
		
		public FieldLogicMove( FieldData oData, FieldInfo oInfo, RenderField oRender, FieldViewController oCtrl ) {
			Info = oInfo;
			Data = oData;
			CanPaint = true;
			oCurrentUndo = null;
			Render = oRender;
			ViewCtrl = oCtrl;
			oFoundPlayer = null;
			bShiftKey = false;
		}
		
		public override bool MouseUp ( Point e ) {
			bool ret = true; //Return true so canvas redraws
			ArrayList alPoints;
			
			switch (MouseState) {
					
				// A click without movement changed nothing, so no undo entry is added.
				case enMouseState.ItemSelected:	//mouse dropped w/o moving
					MouseState = enMouseState.None;
					break;
					
				case enMouseState.Moving:
					MouseState = enMouseState.None;
					if (oFoundPlayer != null) {
                                              
						//Get all selected points 
						alPoints = this.Data.Points.GetPointsByIsSelected(enPointMode.Normal, this.ViewCtrl.CurrentLayer);
						// MouseMove selects the found player's point next to the dragged ball's
						// point, so a ball dropped on a player leaves exactly two selected points.
						if (alPoints.Count == 2) {
							FieldData.ItemBall oBall = null;

							//Search ball item
							for (int iPoints = 0, iNotFound = 1; iNotFound == 1 && iPoints < alPoints.Count; iPoints++) {

								FieldData.Point oPoint = (FieldData.Point)alPoints[iPoints];
								oBall = (FieldData.ItemBall)this.Data.Items.GetItemByTypePoint(enItemType.Ball, oPoint);
								if (oBall != null) {
									iNotFound = 0; //exit
								}
							}
							
							if (oBall != null) {
								
								UndoItem oUndo = new UndoItem();
								// The new player-to-ball association is kept in the undo entry so
								// it can be taken back.
								oUndo.Assoications.Add(this.Data.AddAssociation( oFoundPlayer, oBall, null, true, enAssoicationMode.Normal ));
								oBall.OwnerId = oFoundPlayer.ItemId;
								// The copy is taken before ItemPoint is reassigned, so the undo
								// entry keeps the ball with its own point.
								oUndo.Item = oBall.Copy();
								oUndo.Point = oBall.ItemPoint;
								oUndo.Action = enUndoAction.Change;
								
							
							 //remove the ball's own point from the point list
								this.Data.Points.RemoveAt( this.Data.Points.IndexOf( oBall.ItemPoint.PointId ) );
								
								//assign ball to players point
								oBall.ItemPoint = oFoundPlayer.ItemPoint;
								
								this.Data.UndoList.Add(oUndo);

							}
						}
						
						// In this branch only the association UndoItem is added; oCurrentUndo is
						// not added here.
						this.oFoundPlayer = null;
					} else if (oCurrentUndo != null) {
						Data.UndoList.Add(oCurrentUndo);
						oCurrentUndo = null;
					}

					break;
					
				// Points inside the rectangle were already selected during MouseMove, so releasing
				// only ends the rubber band.
				case enMouseState.SelectingGroup:
					MouseState = enMouseState.None;
					alPoints = this.Data.Points.GetPointsByIsSelected(enPointMode.Normal, this.ViewCtrl.CurrentLayer);
					break;
					
				case enMouseState.None:
					break;
					
			}
			return ret;
		}

		public override bool MouseDown ( Point e ) {
			bool bRet = true;
			FieldData.Point oClickedPoint;
			ArrayList alPointsSelected;

			switch (MouseState) {
					
				case enMouseState.None:
					int iFoundSrc = 0 ;
					alPointsSelected = Data.Points.GetPointsByIsSelected(enPointMode.Normal, this.ViewCtrl.CurrentLayer);
				
					// SPECIAL CASE, it is a line mode curve and i try free his curve point
					if ( alPointsSelected.Count == 1 ) {
						
						ArrayList alItems = Data.Items.GetItemsToCurvesByPoint((FieldData.Point)alPointsSelected[0]);
						
						for ( int iMove = 0; iFoundSrc == 0 && iMove < alItems.Count; iMove++ ) {
							FieldData.ItemLine oLine = (FieldData.ItemLine) alItems[iMove];
							// The hit test looks for any Curve-mode point at the cursor on the
							// current layer.
							oClickedPoint = Data.Points.GetPointByXY( e.X, e.Y, enPointMode.Curve, ViewCtrl.CurrentLayer );
						
							if ( oClickedPoint != null ) {
								MouseState = enMouseState.ItemSelected;
								oClickedPoint.IsSelected = true;
								this.hashPointDelta = new Hashtable();
								Point oPoint = new Point((int)System.Math.Round((double)(e.X - oClickedPoint.PointX)),(int)System.Math.Round((double)(e.Y - oClickedPoint.PointY)));
								this.hashPointDelta.Add( oClickedPoint.PointId, oPoint );
												
								UndoPoint oUndo = new UndoPoint();
								oUndo.Action = enUndoAction.Change;
								oUndo.Points.Add(oClickedPoint.Copy());
								oCurrentUndo = oUndo;
								iFoundSrc = 1;
							} else {
								// A missed handle without Shift clears the selection, and the
								// general case below then runs on an empty selection.
								if (!bShiftKey) {
									Data.Points.ClearSelected();
								}							
							}
					}
				}	
				if ( iFoundSrc == 0 ) {
					// GENERAL CASE, the point is a normal point
					oClickedPoint = Data.Points.GetPointByXYIsSelected( e.X, e.Y, enPointMode.Normal, true, ViewCtrl.CurrentLayer );
					
					// if the point isn't select find another point
					if ( oClickedPoint == null ) {
					oClickedPoint = Data.Points.GetPointByXYIsSelected( e.X, e.Y, enPointMode.Normal, false, ViewCtrl.CurrentLayer );
					}
					
					// if i found a point...
					if ( oClickedPoint != null ) {
						
						MouseState = enMouseState.ItemSelected;
						alPointsSelected = Data.Points.GetPointsByIsSelected(enPointMode.Normal, this.ViewCtrl.CurrentLayer);
						// Clicking an unselected point replaces the selection, or with Shift adds
						// to it: with A and B selected, a Shift-click on C drags A, B and C.
						if ( alPointsSelected.IndexOf(oClickedPoint) == -1) {
							//un-select all points
							
							if (!bShiftKey || alPointsSelected.Count == 0 ) {
								Data.Points.ClearSelected(); 
								alPointsSelected = new ArrayList();
							}
							
							//select this point
							oClickedPoint.IsSelected = true;
							alPointsSelected.Add(oClickedPoint);
						} else {
							// A Shift-click on a selected point deselects it and rereads the list,
							// so it is left out of the drag.
							if (bShiftKey) {
								oClickedPoint.IsSelected = false;
								alPointsSelected = Data.Points.GetPointsByIsSelected(enPointMode.Normal, this.ViewCtrl.CurrentLayer);
							}
						}
					
					this.hashPointDelta = new Hashtable();
					UndoPoint oUndo = new UndoPoint();
					
					//update offset for each selected item
					foreach (FieldData.Point oPoint in alPointsSelected) {
						if ( hashPointDelta.ContainsKey( oPoint.PointId ) == false ) {
							Point oPointNew = new Point((int)System.Math.Round((double)(e.X - oPoint.PointX)), (int)System.Math.Round((double)(e.Y - oPoint.PointY)));
							this.hashPointDelta.Add( oPoint.PointId, oPointNew );
							
							oUndo.Action = enUndoAction.Change;
							oUndo.Points.Add(oPoint.Copy());
							
						}
					}
					oCurrentUndo = oUndo;
				} else {
					// A click on empty space without Shift starts a rubber band; with Shift the
					// state stays None.
					if (!bShiftKey) {
						//deselect
						Data.Points.ClearSelected();
						
						//start a group selection
						MouseState = enMouseState.SelectingGroup;
						pointSelectionStart = new Point(e.X, e.Y);
						Selection = new Rectangle(e.X, e.Y, 0, 0);
					}
				}
			}
		break;
      }
      return bRet;
	}
			
		public override bool MouseMove ( Point e ) {
			bool ret = true;
			int x, y, xsize, ysize;
			FieldData.Point oPoint;
			Point oDeltaPoint;
			float fPointX, fPointY;
			FieldData.ItemBall oBall;
			FieldData.Point oPointPlayer;
			
			switch (MouseState) {
				
				case enMouseState.None:
				// False tells the caller that nothing needs redrawing.
				ret = false;
					break;
					
				case enMouseState.ItemSelected:
				case enMouseState.Moving:
					
					// The first move turns ItemSelected into Moving, which is what makes MouseUp
					// commit the undo.
					MouseState = enMouseState.Moving;
					//move items
					
					foreach ( int iPointId in hashPointDelta.Keys ) {
						oPoint = (FieldData.Point)Data.Points[Data.Points.IndexOf(iPointId)];
						oDeltaPoint = (Point)hashPointDelta[iPointId];
						fPointX = oPoint.PointX;
						fPointY = oPoint.PointY;
						oPoint.SetXY(e.X - oDeltaPoint.X, e.Y - oDeltaPoint.Y);
						if ( oPoint.Mode == enPointMode.Normal ) {
							ArrayList alCurve = this.Data.Items.GetItemsByPointLineMode(enLineMode.Curve, oPoint);
							// The difference is old minus new, so subtracting it adds the
							// displacement to each curve handle: an endpoint going from X 10 to 15
							// gives -5, and the handle moves +5.
							fPointX = fPointX - oPoint.PointX;
							fPointY = fPointY - oPoint.PointY;
							foreach ( FieldData.Item oItem in alCurve) {
								((FieldData.ItemLine)oItem).CurvePoint.PointX -= fPointX;
								((FieldData.ItemLine)oItem).CurvePoint.PointY -= fPointY;
							}
						}
					}
					
					// The earlier candidate is deselected before the search, so only a player
					// under the current cursor stays highlighted.
					if ( this.oFoundPlayer != null ) {
						this.oFoundPlayer.ItemPoint.IsSelected = false;
					}
					//check if the mouse is over a ball
					ArrayList alPoints = this.Data.Points.GetPointsByIsSelected(enPointMode.Normal, this.ViewCtrl.CurrentLayer);
					if (alPoints.Count == 1) {
						oBall = (FieldData.ItemBall)this.Data.Items.GetItemByTypePoint(enItemType.Ball, (FieldData.Point)alPoints[0]);
						if (oBall != null) {
							// Only a ball with no owner that is not the target of any association
							// can be attached.
							if (this.Data.Associations.ItemIsTarget(oBall) == false && oBall.OwnerId == 0) {

								//check if the mouse is over a player
								
								bool iNotFound = false;
								int iPoints = 0;
								
								// Points under the cursor include the ball's own point, which is
								// not a player and is skipped. The first player with no
								// associations either way is selected and the loop stops.
								alPoints = this.Data.Points.GetPointsByXY(e.X, e.Y, enPointMode.Normal, this.ViewCtrl.CurrentLayer);
								while (iNotFound == false && iPoints < alPoints.Count) {
									//check for player
									oPointPlayer = (FieldData.Point)alPoints[iPoints];
									this.oFoundPlayer = (FieldData.ItemPlayer)this.Data.Items.GetItemByTypePoint(enItemType.Player, oPointPlayer);
									if (this.oFoundPlayer != null) {
										if ((this.Data.Associations.ItemIsSource(this.oFoundPlayer) == false)
										&& (this.Data.Associations.ItemIsTarget(this.oFoundPlayer) == false)) {
											iNotFound = true;
											oPointPlayer.IsSelected = true;
										} else {
											// A player that already has associations is rejected,
											// and the search goes on.
											this.oFoundPlayer = null;
										}
									}
									iPoints++;
								}
							
							} else {

								this.oFoundPlayer = null;

							}
						} else {
								 
							this.oFoundPlayer = null;

						}
					}

				break;
					
				case enMouseState.SelectingGroup:
					// The corners are normalized so the size is never negative: start (50,40) and
					// cursor (20,60) give x 20, width 30, y 40, height 20.
					if (e.X < pointSelectionStart.X) {
						x = e.X;
						xsize = pointSelectionStart.X - e.X;
					} else {
						x = pointSelectionStart.X;
						xsize = e.X - pointSelectionStart.X;
					}
					
					if (e.Y < pointSelectionStart.Y) {
						y = e.Y;
						ysize = pointSelectionStart.Y - e.Y;
					} else {
						y = pointSelectionStart.Y;
						ysize = e.Y - pointSelectionStart.Y;
					}
					
					Selection = new Rectangle(x, y, xsize, ysize);
					// The selection is recomputed from the rectangle on every move, so shrinking
					// it deselects points again.
					Data.Points.SetPointSelected(Selection, this.ViewCtrl.CurrentLayer);
					break;
			}
			return ret;
		}
		
		/// <summary>
		/// With one point selected, each line at that point gets an 8x8 grab handle centred on its
		/// curve point (hence the -4). Only curve-mode lines also get a dashed line from their
		/// ItemPoint to that handle. The painting offset is added to field coordinates throughout.
		/// </summary>
		public override void OnPaint( Graphics g, Point oOffset) {
			SolidBrush myBrush = null;
			Pen myPen = null;
			Rectangle oRectangle;

				ArrayList alPoints, alItems;
				alPoints = this.Data.Points.GetPointsByIsSelected(enPointMode.Normal, this.ViewCtrl.CurrentLayer);
				if (alPoints.Count == 1) {
					alItems = Data.Items.GetItemsToCurvesByPoint((FieldData.Point)alPoints[0]);
					foreach (FieldData.Item oItem in alItems) {
                                                Pen oPenCurve = null;
                                                if ( ((FieldData.ItemLine)oItem).LineMode == enLineMode.Curve ) {
							oPenCurve = new System.Drawing.Pen(System.Drawing.Color.FromArgb(100, System.Drawing.Color.Black),1.0F);
							oPenCurve.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
							g.DrawLine(oPenCurve,
									oOffset.X + (int)System.Math.Round((double)((FieldData.ItemLine)oItem).ItemPoint.PointX),
									oOffset.Y + (int)System.Math.Round((double)((FieldData.ItemLine)oItem).ItemPoint.PointY),
									oOffset.X + (int)System.Math.Round((double)((FieldData.ItemLine)oItem).CurvePoint.PointX),
									oOffset.Y + (int)System.Math.Round((double)((FieldData.ItemLine)oItem).CurvePoint.PointY));
						}
						
						oRectangle = new Rectangle((int)System.Math.Round((double)(oOffset.X + ((FieldData.ItemLine)oItem).CurvePoint.PointX - 4)),(int)System.Math.Round((double)(oOffset.Y + ((FieldData.ItemLine)oItem).CurvePoint.PointY - 4)), 8, 8);
						ControlPaint.DrawGrabHandle(g, oRectangle, false, true);
					}
				}
			
			switch (MouseState) {
				case enMouseState.SelectingGroup:
					// Selection is kept in the same coordinates as the mouse and is shifted by the
					// offset only for drawing.
					oRectangle = new Rectangle(Selection.X + oOffset.X, Selection.Y + oOffset.Y, Selection.Width, Selection.Height);
					
					//create the pens and brushes we will use to draw
					myBrush = new SolidBrush(System.Drawing.Color.FromArgb(50, System.Drawing.Color.DarkBlue));
					myPen = new Pen(System.Drawing.Color.DarkBlue, 1.0F);
					
					//Draw the rectange to screen
					g.FillRectangle(myBrush, oRectangle);
					g.DrawRectangle(myPen, oRectangle);
					myBrush.Dispose();
					myPen.Dispose();
					break;
			}
		}

		public override bool KeyDown(System.Windows.Forms.KeyEventArgs e) {
			bool ret = true;
			float fDeltaX = 0;
			float fDeltaY = 0;
			switch (e.KeyCode) {
				case Keys.Left:
					// The comparison needs Control alone, so Ctrl+Shift+arrow moves by 1, not 10.
					if (e.Modifiers == Keys.Control) {
						fDeltaX = -10;	
					} else {
						fDeltaX = -1;	
					}
				break;
				case Keys.Right:
					if (e.Modifiers == Keys.Control) {
						fDeltaX = 10;	
					} else {
						fDeltaX = 1;	
					}
				break;
				case Keys.Up:
					if (e.Modifiers == Keys.Control) {
						fDeltaY = -10;	
					} else {
						fDeltaY = -1;	
					}
				break;
				case Keys.Down:
					if (e.Modifiers == Keys.Control) {
						fDeltaY = 10;	
					} else {
						fDeltaY = 1;	
					}
				break;
				case Keys.ShiftKey:
					if (e.Modifiers == Keys.Shift) {
						bShiftKey = true;
					}
					// Pressing Shift only records state and returns false, so there is no redraw.
					ret = false;
					break;
				default:
					ret = false;
					break;
			}
			if (ret == true) {
				ArrayList alPointsSelected = Data.Points.GetPointsByIsSelected(enPointMode.Normal, this.ViewCtrl.CurrentLayer);
				// Only selected points that also have an offset entry from the last MouseDown
				// move. The nudge writes PointX and PointY directly, without moving curve handles
				// or adding an undo entry.
				foreach (FieldData.Point oPoint in alPointsSelected) {
					if ( hashPointDelta != null && hashPointDelta.ContainsKey(oPoint.PointId)) {
						Point oDeltaPoint = (Point)hashPointDelta[oPoint.PointId];
						oPoint.PointX = oPoint.PointX + fDeltaX;
						oPoint.PointY = oPoint.PointY + fDeltaY;
					}
				
				}
				
			}
			return ret;
		}
		
		/// <summary>
		/// Delete runs DeleteItem on every item at each selected point, and the result reflects
		/// only the last call. Shift is cleared when it is released with no Shift modifier left.
		/// </summary>
		public override bool KeyUp(System.Windows.Forms.KeyEventArgs e) {
			bool ret = false;
			
			// CANC operation
			if (e.KeyCode == Keys.Delete ) {
				ArrayList alPointsSelected;
				int iMove = 0;
				alPointsSelected = Data.Points.GetPointsByIsSelected(enPointMode.Normal, this.ViewCtrl.CurrentLayer);

				foreach ( FieldData.Point oPoint in alPointsSelected) {
					FieldData.ItemList itItemsTemp = this.Data.Items.GetItemsByPoint(oPoint);
					iMove = 0;
					while ( iMove < itItemsTemp.Count) {
						FieldData.Item oItemTemp = (FieldData.Item)itItemsTemp[iMove];
						ret = DeleteItem(ref oItemTemp);
						iMove++;
					}					
				}
				
			} else if (e.KeyCode == Keys.ShiftKey) {
				if (e.Modifiers != Keys.Shift) {
					bShiftKey = false;
				}
			}
			return ret;
		}
		
		/// <summary>
		/// Dispatches on ItemType to the matching rule; any other type returns false, and oItem is
		/// never reassigned.
		/// </summary>
		public virtual bool DeleteItem(ref FieldData.Item oItem) {
			bool ret = false;

			switch (oItem.ItemType) {
				case enItemType.Ball:
					if (DeleteBall((FieldData.ItemBall)oItem)) {
						ret = true;
					}
					break;
				case enItemType.Marker:
					if (DeleteMaker((FieldData.ItemMarker)oItem)) {
						ret = true;
					}
					break;
				case enItemType.Line:
					if (DeleteLine((FieldData.ItemLine)oItem)) {
						ret = true;
					}
					break;
				case enItemType.Player:
					if (DeletePlayer((FieldData.ItemPlayer)oItem)) {
						ret = true;
					}
					break;
			}
			return ret;
		}
		
		/// <summary>
		/// A ball targeted by exactly one association is deleted only if it is the source of none.
		/// When that source is a player, the ball and its association are removed by hand into one
		/// UndoItem, and otherwise Data.DeleteItem is used. With zero or several targets, the ball
		/// is deleted directly.
		/// </summary>
		private bool DeleteBall (FieldData.ItemBall oItem) {
			bool ret = false;
						
			ArrayList alAssociations = Data.Associations.GetTargetItems(oItem);
			if (alAssociations.Count == 1) {
				//not circular
				FieldData.ItemAssociation oAssociation = (FieldData.ItemAssociation)alAssociations[0];
				alAssociations = Data.Associations.GetSourceItems(oItem);
				if (alAssociations.Count == 0) {
					ret = true;
					if (oAssociation.SourceItem.ItemType == enItemType.Player) {
						UndoItem oUndo = new UndoItem();
						oUndo.Action = enUndoAction.Remove;
						oUndo.Item = oItem;
						oUndo.Assoications.Add(oAssociation);
						Data.Items.Remove(oItem);
						Data.Associations.Remove(oAssociation);
						Data.UndoList.Add(oUndo);
					} else {
						Data.DeleteItem(oItem);
					}
				}
			} else {
				ret = true;
				Data.DeleteItem(oItem);
			}
			return ret;
		}
			
		/// <summary>
		/// A single tag association and every delay association from the player are removed, each
		/// with its own item-less UndoItem. The source list was read before those removals, so the
		/// player itself goes only if it was empty and nothing targets the player.
		/// </summary>
		private bool DeletePlayer (FieldData.ItemPlayer oItem) {
			bool ret = false;
				
				ArrayList alSrcAssociations = Data.Associations.GetSourceItems(oItem);
				//tag mode
				ArrayList alAssociationsTag = Data.Associations.GetSourceItemsByMode(oItem, enAssoicationMode.Tag);
				if (alAssociationsTag.Count == 1) {
					FieldData.ItemAssociation oAssociation = (FieldData.ItemAssociation) alAssociationsTag[0];
					Data.Associations.Remove( oAssociation );
					UndoItem oUndo = new UndoItem();
					oUndo.Action = enUndoAction.Remove;
					oUndo.Item = null;
					oUndo.Point = null;
					oUndo.Assoications.Add(oAssociation);
					Data.UndoList.Add(oUndo);
				}
				
				//delay mode
				ArrayList alAssociationsDelay = Data.Associations.GetSourceItemsByMode(oItem, enAssoicationMode.Delay);
				if (alAssociationsDelay.Count > 0) {
					foreach ( FieldData.ItemAssociation oAssociation in alAssociationsDelay ) {
						Data.Associations.Remove( oAssociation );
						UndoItem oUndo = new UndoItem();
						oUndo.Action = enUndoAction.Remove;
						oUndo.Item = null;
						oUndo.Point = null;
						oUndo.Assoications.Add(oAssociation);
						Data.UndoList.Add(oUndo);
					}
				}
				
				
				
				if (alSrcAssociations.Count == 0) {
					alSrcAssociations = Data.Associations.GetTargetItems(oItem);
					if (alSrcAssociations.Count == 0) {
						ret = true;
						Data.DeleteItem(oItem);
					}
				}
			return ret;
		}
		
		/// <summary>
		/// Delay associations are removed first, but the deletion rules use the source list read
		/// before that. Move and Dribble lines need no source associations, and Receive needs
		/// exactly one. A Hit line is deleted with none, or with one whose target is a player that
		/// is the source of no association.
		/// </summary>
		private bool DeleteLine (FieldData.ItemLine oItem) {
			bool ret = false;
			ArrayList alAssociations = Data.Associations.GetSourceItems(oItem) as ArrayList;
			
			//remove the delay mode associations
			ArrayList alAssociationsDelay = Data.Associations.GetSourceItemsByMode(oItem, enAssoicationMode.Delay);
			if (alAssociationsDelay.Count > 0) {
				foreach ( FieldData.ItemAssociation oAssociation in alAssociationsDelay ) {
					Data.Associations.Remove( oAssociation );
					UndoItem oUndo = new UndoItem();
					oUndo.Action = enUndoAction.Remove;
					oUndo.Item = null;
					oUndo.Point = null;
					oUndo.Assoications.Add(oAssociation);
					Data.UndoList.Add(oUndo);
				}
			}			
			
			switch (oItem.LineType.BaseType) {
				case enBaseLineType.Move:
					if (alAssociations.Count == 0) {
						ret = true;
						Data.DeleteItem(oItem);
					}
					break;
				case enBaseLineType.Dribble:
					if (alAssociations.Count == 0) {
						ret = true;
						Data.DeleteItem(oItem);
					}				
					break;
				case enBaseLineType.Receive:
					if (alAssociations.Count == 1) {
						ret = true;
						Data.DeleteItem(oItem);
					}				
					break;
				case enBaseLineType.Hit:
					if (alAssociations.Count == 0) {
						ret = true;
						Data.DeleteItem(oItem);
					} else if (alAssociations.Count == 1) {
						FieldData.ItemAssociation oAssociation = (FieldData.ItemAssociation)alAssociations[0];
						if (oAssociation.TargetItem.ItemType == enItemType.Player) {
							alAssociations = Data.Associations.GetSourceItems(oAssociation.TargetItem);
							if (alAssociations.Count == 0) {
								Data.DeleteItem(oItem);
								ret = true;
							}
						}
					}
					break;
			}

			return ret;
		}

		/// <summary>
		/// Markers have no association checks and are always deleted.
		/// </summary>
		private bool DeleteMaker (FieldData.ItemMarker oItem) {
			bool ret = false;
			ret = true;
			Data.DeleteItem(oItem);
			return ret;
		}
	} 
}
