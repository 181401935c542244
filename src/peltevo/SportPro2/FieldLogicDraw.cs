/*
 * Turns mouse drags on the field into new line items that link a start item to whatever lies under
 * the release point. MouseDown picks a point in the current layer and asks LineStart whether any
 * item there may begin a line. MouseMove previews the end with LineEnd(..., false), and OnPaint
 * draws the rubber-band line. MouseUp commits the line with LineEnd(..., true). LineStart stores
 * the accepted item in oSelectedItemStart, which every LineEnd helper reads, so a start must be
 * accepted before any end is evaluated; the end helpers choose the line's base type, its ball and
 * a second association target, which LineEnd turns into items, associations and one undo entry.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	public class FieldLogicDraw : FieldLogicBase
	{
		#region Private Member Variables
		/// <summary>
		/// Start and end of the line being dragged, in field coordinates; OnPaint adds the paint
		/// offset. The start is the rounded centre of the picked point.
		/// </summary>
		private Point oPointNewLineStart;
		private Point oPointNewLineEnd;
		/// <summary>
		/// Point under the cursor; while dragging, its rectangle decides whether the cursor has
		/// left the start yet.
		/// </summary>
		private FieldData.Point oSelectedPoint;
		/// <summary>
		/// Item accepted by LineStart as the origin of the new line, or null when none accepted.
		/// LineEnd and all its helpers read it, so it must be set before they run.
		/// </summary>
		private FieldData.Item oSelectedItemStart;
		#endregion

		#region Properties
		#endregion

		#region Construction & Initialization
		/// <summary>
		/// Only stores the shared collaborators in base-class properties; no drawing state is set
		/// until MouseDown.
		/// </summary>
		public FieldLogicDraw( FieldData oData, FieldInfo oInfo, RenderField oRender, FieldViewController oCtrl )
		{
			Info = oInfo;
			Data = oData;
			Render = oRender;
			CanPaint = true;
			ViewCtrl = oCtrl;
		}
		#endregion

		#region Mouse Overrides
		/// <summary>
		/// Commits the dragged line. A release on the start position itself leaves the state at
		/// DrawingLine, so later moves keep updating the drag. Always returns true.
		/// </summary>
		public override bool MouseUp(Point e)
		{
			bool bResult = true;

			switch (MouseState)
			{
				case enMouseState.None:
					break;
				case enMouseState.DrawingLine:
					if (!oPointNewLineStart.Equals(oPointNewLineEnd))
					{
						// Saves the line; if the user cancels the line-type form, LineEnd returns
						// false but the drag state is still reset below.
						LineEnd(oPointNewLineEnd, true);
						MouseState = enMouseState.None;
						Data.Points.ClearSelected();
					}
					break;
			}

			return bResult;
		}
		/// <summary>
		/// Begins a drag only when LineStart accepts one of the items at the clicked point;
		/// otherwise the state stays None and nothing is selected.
		/// </summary>
		public override bool MouseDown(Point e)
		{
			bool bResult = true;

			switch ( MouseState )
			{
				case enMouseState.None:
					oSelectedPoint = Data.Points.GetPointByXY(e.X, e.Y, ViewCtrl.CurrentLayer);
					if (oSelectedPoint != null)
					{
						if (LineStart())
						{
							oSelectedPoint.IsSelected = true;
							// Both ends start at the same rounded point, so a MouseUp before any
							// move sees equal ends and saves nothing.
							oPointNewLineStart = new Point((int)Math.Round(oSelectedPoint.PointX), (int)Math.Round(oSelectedPoint.PointY));
							oPointNewLineEnd = new Point((int)Math.Round(oSelectedPoint.PointX), (int)Math.Round(oSelectedPoint.PointY));
							MouseState = enMouseState.DrawingLine;
						}
					}
					break;
			}

			return bResult;
		}
		/// <summary>
		/// With no drag, highlights a point only if a line could start there; during a drag,
		/// previews the end.
		/// </summary>
		public override bool MouseMove(Point e)
		{
			bool bResult = true;

			switch ( MouseState )
			{
				case enMouseState.None:
					oSelectedPoint = Data.Points.GetPointByXY(e.X, e.Y, ViewCtrl.CurrentLayer);
					// Clearing first drops the previous highlight before the hovered point is
					// tested. LineStart here also overwrites oSelectedItemStart, which MouseDown
					// recomputes before a drag.
					Data.Points.ClearSelected();
					if (oSelectedPoint != null)
					{
						if (LineStart())
						{
							oSelectedPoint.IsSelected = true;
							bResult = true;
						}
					}
					break;
				case enMouseState.DrawingLine:
					// While the cursor stays inside the start point's rectangle the end is not
					// moved, so small movements around the start produce no line.
					if (!oSelectedPoint.InRect(e.X, e.Y))
					{
						Data.Points.ClearSelected();
						oPointNewLineEnd = new Point(e.X, e.Y);
						// Preview only: with bSave false, LineEnd just highlights a valid end
						// point and leaves the data unchanged.
						LineEnd(oPointNewLineEnd, false);
					}
					bResult = true;
					break;
			}

			return bResult;
		}
		#endregion

		#region Paint Override
		/// <summary>
		/// Draws the rubber-band line only during a drag; in any other state nothing is painted.
		/// </summary>
		public override void OnPaint(Graphics g, Point oOffset)
		{
			switch(MouseState)
			{
				case enMouseState.DrawingLine:
					// Pen width grows with the field scale: Scale 3 gives round(2.0) = 2, while
					// Scale 0 gives round(0.5) = 0, because Math.Round rounds halves to even, and
					// that 0 is raised to 1 below.
					int iLineWidth = (int)Math.Round(((Data.FieldHeader.Scale+1) * .5f));
					if (iLineWidth <= 0)
					{
						iLineWidth = 1;
					}
					Pen oPen = new Pen(Color.Yellow, iLineWidth);
					Rectangle oBounds = new Rectangle(
							oOffset.X + (int)Math.Round(oSelectedPoint.PointX - oSelectedPoint.PointW / 2),
							oOffset.Y + (int)Math.Round(oSelectedPoint.PointY - oSelectedPoint.PointH / 2),
							(int)Math.Round(oSelectedPoint.PointW),
							(int)Math.Round(oSelectedPoint.PointH));
					int iX = (int)Math.Round(oSelectedPoint.PointW * .15f);
					int iY = (int)Math.Round(oSelectedPoint.PointH * .15f);
					oBounds.Inflate(iX, iY);
					g.DrawLine(oPen, (oOffset.X+oPointNewLineStart.X), (oOffset.Y+oPointNewLineStart.Y), (oOffset.X+oPointNewLineEnd.X), (oOffset.Y+oPointNewLineEnd.Y));
					oPen.Dispose();
					break;
			}
		}
		#endregion

		#region Keyboard
		/// <summary>
		/// Keyboard input is not handled in this mode: both key handlers return false for every
		/// key.
		/// </summary>
		public override bool KeyDown(KeyEventArgs e)
		{
			return false;
		}
		public override bool KeyUp(KeyEventArgs e)
		{
			return false;
		}
		#endregion

		#region Private Implementation
		/// <summary>
		/// Tests the items at oSelectedPoint from the last in the list to the first and stops at
		/// the first that may start a line; items other than balls, lines and players are skipped.
		/// The accepted item becomes oSelectedItemStart, otherwise that field is set to null.
		/// </summary>
		private bool LineStart()
		{
			bool bResult = false;
			FieldData.Item oStartItem = null;

			FieldData.ItemList oList = Data.Items.GetItemsByPoint(oSelectedPoint);
			if (oList.Count > 0)
			{
				for (int i=oList.Count-1; (!bResult && i >=0); i--)
				{
					oStartItem = (FieldData.Item)oList[i];
					switch (oStartItem.ItemType)
					{
						case enItemType.Ball:
							bResult = LineStartBall((FieldData.ItemBall)oStartItem);
							break;
						case enItemType.Line:
							bResult = LineStartLine((FieldData.ItemLine)oStartItem);
							break;
						case enItemType.Player:
							bResult = LineStartPlayer((FieldData.ItemPlayer)oStartItem);
							break;
					}
				}
			}
			else
			{
				bResult = false;
				Trace.WriteLine("Point has no items.", "Field Logic Draw");
			}
			if (bResult)
			{
				oSelectedItemStart = oStartItem;
			}
			else
			{
				oSelectedItemStart = null;
			}
			return bResult;
		}
		/// <summary>
		/// A ball can start a line only with exactly one target association. The source
		/// associations then decide: none accepts; one rejects if its target is a line and accepts
		/// otherwise; two reject; more than two keep the initial true.
		/// </summary>
		private bool LineStartBall(FieldData.ItemBall oItem)
		{
			bool bResult = true;

			//Balls may only have a single line that has movement;
			ArrayList oList = Data.Associations.GetTargetItems(oItem);
			if (oList.Count == 1)
			{
				oList = Data.Associations.GetSourceItems(oItem);
				switch (oList.Count)
				{
					case 0:
						bResult = true;
						break;
					case 1:
						FieldData.ItemAssociation oAssociation = (FieldData.ItemAssociation)oList[0];
						if (oAssociation.TargetItem.ItemType == enItemType.Line)
						{
							bResult = false;
						}
						break;
					case 2:
						bResult = false;
						Trace.WriteLine("Ball has required lines.", "Field Logic Draw");
						break;
				}
			}
			else
			{
				bResult = false;
				Trace.WriteLine("Ball not picked up.", "Field Logic Draw");
			}

			return bResult;
		}
		/// <summary>
		/// A player accepts with no source associations, or with exactly one whose target is a Hit
		/// line or a ball; any other target, base type or count rejects.
		/// </summary>
		private bool LineStartPlayer(FieldData.ItemPlayer oItem)
		{
			bool bResult = false;

			ArrayList oList = Data.Associations.GetSourceItems(oItem);
			if (oList.Count == 0)
			{
				bResult = true;
			}
			else if (oList.Count == 1)
			{
				if (((FieldData.ItemAssociation)oList[0]).TargetItem.ItemType == enItemType.Line)
				{
					enBaseLineType bltype = ((FieldData.ItemLine)((FieldData.ItemAssociation)oList[0]).TargetItem).LineType.BaseType;
					if (bltype == enBaseLineType.Hit)
					{
						bResult = true;
					}
					else
					{
						bResult = false;
					}
				}
				else if (((FieldData.ItemAssociation)oList[0]).TargetItem.ItemType == enItemType.Ball)
				{
					bResult = true;
				}
				else
				{
					bResult = false;
				}
			}
			else
			{
				bResult = false;
			}

			return bResult;
		}
		/// <summary>
		/// Rules depend on the start line's base type and are checked against its source
		/// associations. Base types other than Move, Dribble and Receive always reject.
		/// </summary>
		private bool LineStartLine(FieldData.ItemLine oItem)
		{
			bool bResult = false;

			ArrayList oList = Data.Associations.GetSourceItems(oItem);
			switch (oItem.LineType.BaseType)
			{
				case enBaseLineType.Move:
					//Move line may only have three types of starts.
					//1) no line at origination
					//2) Line at beginning off Receive and beginning via Ball
					//3) Player start.
					if (oList.Count == 0)
					{
						bResult = true;
					}
					else if (oList.Count == 1)
					{
						FieldData.ItemAssociation oAssociation = (FieldData.ItemAssociation)oList[0];
						if (oAssociation.TargetItem.ItemType == enItemType.Ball)
						{
							// One source association into a ball: accept only if that ball itself
							// has exactly one source association, and its target is a Hit line.
							ArrayList oList2 = Data.Associations.GetSourceItems(oAssociation.TargetItem);
							if (oList2.Count == 1)
							{
								FieldData.ItemAssociation oAssoc2 = (FieldData.ItemAssociation)oList2[0];
								if (oAssoc2.TargetItem.IsBaseLineType(enBaseLineType.Hit))
								{
									bResult = true;
								}
							}
						}
						else
						{
							bResult = false;
							Trace.WriteLine("Move line already has a line.", "Field Logic Draw");
						}
					}
					else
					{
						bResult = false;
						Trace.WriteLine("Move line already has a line.", "Field Logic Draw");
					}
					break;
				case enBaseLineType.Dribble:
					// Dribble: accept with no source associations, or with one whose target is a
					// Hit line; two or more reject.
					if (oList.Count == 0)
					{
						bResult = true;
					}
					else if (oList.Count == 1)
					{
						if (((FieldData.ItemAssociation)oList[0]).TargetItem.IsBaseLineType(enBaseLineType.Hit))
						{
							bResult = true;
						}
					}
					else
					{
						bResult = false;
					}
					break;
				case enBaseLineType.Receive:
					// Receive: only the last source association is tested, so earlier non-Hit
					// targets do not block.
					if (oList.Count == 0)
					{
						bResult = true;
					}
					else if (((FieldData.ItemAssociation)oList[oList.Count - 1]).TargetItem.IsBaseLineType(enBaseLineType.Hit))
					{
						bResult = true;
					}
					else
					{
						bResult = false;
						Trace.WriteLine("Line was not a hit", "Field Logic Draw");
					}
					break;
			}

			return bResult;
		}

		/// <summary>
		/// Resolves what the line at oPoint would end on and chooses its type and ball. With bSave
		/// true it writes the line, its associations and one undo entry. Returns false only when
		/// the user cancels the line-type form; with bSave false, nothing but the selection
		/// changes.
		/// </summary>
		private bool LineEnd(Point oPoint, bool bSave)
		{
			bool bResult = false;
			FieldData.Point oPt = null;
			FieldData.ItemLine oLine = null;
			FieldData.ItemBall oBall = null;
			ImageInfo oImageInfo = null;
			FieldData.ItemAssociation o2ndAssociation = null;

			oPt = Data.Points.GetPointByXY(oPoint.X, oPoint.Y, ViewCtrl.CurrentLayer);
			if (oPt != null)
			{
				bResult = LineWithEnd(oPt, ref oImageInfo, ref oBall, ref o2ndAssociation);
			}
			// When no item at the end point accepts the line, LineNoEnd picks a free-standing
			// type. It always returns true, so from here on bResult is true, and a line with no
			// accepting end lies in open space with oPt cleared.
			if (!bResult)
			{
				//No end found, so default to a standard line.
				bResult = LineNoEnd(ref oImageInfo, ref oBall);
				if (bResult)
				{
					oPt = null;			//If we do not have an end point, make the new line its own point.
				}
			}
			//Have we found an end? If so, keep track of it.
			if (oPt != null)
			{
				if (bResult)
				{
					oPt.IsSelected = true;
				}
			}

			if (bResult)
			{
				if (bSave)
				{
					UndoItem oUndo = new UndoItem();
					oUndo.Action = enUndoAction.Add;
					// Only a LineTypeInfo brings up the type form, preset to the proposed base
					// type; the user's choice then replaces the proposal.
					if (oImageInfo is LineTypeInfo)
					{
						if (ViewCtrl.SportCtrl.Info.RecevieModeDefault != enReceiveModeDefault.Move)
						{
							oImageInfo = ViewCtrl.ShowLineTypeSelectionForm(oPoint, ((LineTypeInfo)oImageInfo).BaseType);
						}
						else
						{
							//Make sure receive and move of Move type is not an option.
							if (((LineTypeInfo)oImageInfo).BaseType == enBaseLineType.Receive)
							{
								oImageInfo = ViewCtrl.ShowLineTypeSelectionForm(oPoint, enBaseLineType.Move);
							}
							else
							{
								oImageInfo = ViewCtrl.ShowLineTypeSelectionForm(oPoint, ((LineTypeInfo)oImageInfo).BaseType);
							}
						}

						if (oImageInfo == null)
						{
							//If we did not pick a line type, do not add the new line.
							return false;
						}
					}
					// With no end point, the line is placed at the raw coordinates and gets a new
					// point, which the undo entry records. On an existing point the point is
					// shared, so the undo entry keeps Point null.
					if (oPt == null)
					{
						oLine = (FieldData.ItemLine)Data.AddItem(enItemType.Line, oImageInfo.Copy(), oPoint.X, oPoint.Y, ViewCtrl.CurrentLayer);
						oUndo.Item = oLine;
						oUndo.Point = oLine.ItemPoint;
					}
					else
					{
						oLine = (FieldData.ItemLine)Data.AddItem(enItemType.Line, oImageInfo.Copy(), oPt);
						oUndo.Item = oLine;
						oUndo.Point = null;
					}

					//As default receive mode is set by user, override ie.
					if (ViewCtrl.SportCtrl.Info.RecevieModeDefault != enReceiveModeDefault.Move)
					{
						// The cast maps by underlying value, so the enReceiveModeDefault and
						// enReceiveMode values must line up.
						oLine.ReceiveMode = (enReceiveMode)ViewCtrl.SportCtrl.Info.RecevieModeDefault;
					}

					// OwnerId 0 marks the start as an owner itself, so the line belongs to it at
					// level 1. Otherwise the owner is inherited, and a line started from a line
					// goes one level deeper: starting on a level-2 line owned by item 7 gives
					// owner 7, level 3.
					if (oSelectedItemStart.OwnerId == 0)
					{
						oLine.OwnerId = oSelectedItemStart.ItemId;
						oLine.LineLevel = 1;
					}
					else
					{
						oLine.OwnerId = oSelectedItemStart.OwnerId;
						if (oSelectedItemStart.ItemType == enItemType.Line)
						{
							oLine.LineLevel = ((FieldData.ItemLine)oSelectedItemStart).LineLevel + 1;
						}
						else
						{
							oLine.LineLevel = 1;
						}
					}

					// The start-to-line association carries the ball chosen by the end helpers,
					// which may be null.
					FieldData.ItemAssociation oAssociation = Data.AddAssociation(oSelectedItemStart, oLine, oBall, false, enAssoicationMode.Normal);
					oUndo.Assoications.Add(oAssociation);
					// o2ndAssociation is only a carrier for the end item. Its TargetItem's type
					// decides which extra items and associations link the new line to that end.
					if (o2ndAssociation != null)
					{
						if (o2ndAssociation.TargetItem.ItemType == enItemType.Line)
						{
							// Ending on a pass (Hit) line: associations are added both ways
							// between the new line and that line.
							if (o2ndAssociation.TargetItem.IsBaseLineType(enBaseLineType.Hit))
							{
								//Add a new association between this new line and the received line.
								oUndo.Assoications.Add(
									Data.AddAssociation(oLine, o2ndAssociation.TargetItem, oBall, true, enAssoicationMode.Normal));
								//Add a new association between this receive line and the passed line.
								oUndo.Assoications.Add(
									Data.AddAssociation(o2ndAssociation.TargetItem, oLine, oBall, true, enAssoicationMode.Normal));
							}
							else if (o2ndAssociation.TargetItem.IsBaseLineType(enBaseLineType.Move))
							{
								// Ending on a Move line: link to it, offer to convert it to a
								// Receive type, then link back. The old type and the line id go
								// into the undo entry only when the user picks a type.
								oUndo.Assoications.Add(
									Data.AddAssociation(oLine, o2ndAssociation.TargetItem, oBall, true, enAssoicationMode.Normal));
								//Change the move line to a receive.
								LineTypeInfo oType = ViewCtrl.ShowLineTypeSelectionForm(oPoint, enBaseLineType.Receive);
								if (oType != null)
								{
									oUndo.LineType = (LineTypeInfo)((LineTypeInfo)((FieldData.ItemLine)o2ndAssociation.TargetItem).LineType).Copy();
									oUndo.ConvertedLineId = o2ndAssociation.TargetItem.ItemId;
									((FieldData.ItemLine)o2ndAssociation.TargetItem).LineType = oType;
								}

								oUndo.Assoications.Add(
									Data.AddAssociation(o2ndAssociation.TargetItem, oLine, oBall, true, enAssoicationMode.Normal));
							}
							else if (o2ndAssociation.TargetItem.IsBaseLineType(enBaseLineType.Receive) || o2ndAssociation.TargetItem.IsBaseLineType(enBaseLineType.Dribble))
							{
								// Ending on a Receive or Dribble line: a hidden Receive line,
								// using the first defined Receive type, is placed on that line's
								// point and given that line's owner. It is then chained as target
								// → hidden receive, with associations both ways between the hidden
								// receive and the new line.
								FieldData.ItemLine oReceieveLine = (FieldData.ItemLine)Data.AddItem(enItemType.Line, (ImageInfo)Info.LineTypes.GetByBaseType(enBaseLineType.Receive)[0], o2ndAssociation.TargetItem.ItemPoint);
								oReceieveLine.ReceiveMode = (enReceiveMode)ViewCtrl.SportCtrl.Info.RecevieModeDefault;
								oReceieveLine.OwnerId = o2ndAssociation.TargetItem.OwnerId;
								oReceieveLine.Hidden = true;			//Do not want to see this new receieveline so hide it.
								oUndo.ReceiveItem = oReceieveLine;

								oUndo.Assoications.Add(
									Data.AddAssociation(o2ndAssociation.TargetItem, oReceieveLine, oBall, false, enAssoicationMode.Normal));
								oUndo.Assoications.Add(
									Data.AddAssociation(oReceieveLine, oLine, oBall, true, enAssoicationMode.Normal));
								oUndo.Assoications.Add(
									Data.AddAssociation(oLine, oReceieveLine, oBall, true, enAssoicationMode.Normal));
							}
						}
						else if (o2ndAssociation.TargetItem.ItemType == enItemType.Ball)
						{
							oUndo.Assoications.Add(
								Data.AddAssociation(oLine, o2ndAssociation.TargetItem, oBall, true, enAssoicationMode.Normal));
							// The ball passes to the owner of the line that now reaches it.
							o2ndAssociation.TargetItem.OwnerId = oLine.OwnerId;
						}
						else if (o2ndAssociation.TargetItem.ItemType == enItemType.Player)
						{
							//Get receive line type
							FieldData.ItemLine oReceieveLine = (FieldData.ItemLine)Data.AddItem(enItemType.Line, (ImageInfo)Info.LineTypes.GetByBaseType(enBaseLineType.Receive)[0], o2ndAssociation.TargetItem.ItemPoint);
							oReceieveLine.ReceiveMode = (enReceiveMode)ViewCtrl.SportCtrl.Info.RecevieModeDefault;
							// Unlike the line case above, this hidden Receive line is owned by the
							// player itself, not by the player's owner.
							oReceieveLine.OwnerId = o2ndAssociation.TargetItem.ItemId;
							oReceieveLine.Hidden = true;			//Do not want to see this new receieveline so hide it.
							oUndo.ReceiveItem = oReceieveLine;

							oUndo.Assoications.Add(
								Data.AddAssociation(o2ndAssociation.TargetItem, oReceieveLine, oBall, false, enAssoicationMode.Normal));
							oUndo.Assoications.Add(
								Data.AddAssociation(oReceieveLine, oLine, oBall, true, enAssoicationMode.Normal));
							oUndo.Assoications.Add(
								Data.AddAssociation(oLine, oReceieveLine, oBall, true, enAssoicationMode.Normal));
						}
					}
					
					// Every item and association made above goes into this single undo entry, and
					// then the document is marked changed.
					Data.UndoList.Add(oUndo);
					ViewCtrl.DocumentDirty();
				}
			}

			return bResult;
		}

		/// <summary>
		/// Chooses the type for a line ending in open space: Hit when the start holds a ball
		/// ("chief"), otherwise Move, each time the first type of that base. Always returns true;
		/// an empty type list makes the [0] index throw.
		/// </summary>
		private bool LineNoEnd(ref ImageInfo oImageInfo, ref FieldData.ItemBall oBall)
		{
			bool bResult = false;
			ArrayList oList;
			bool bChief = false;	//Do we have a chief?
			ArrayList oSourceAssoications = Data.Associations.GetSourceItems(oSelectedItemStart);
			switch(oSelectedItemStart.ItemType)
			{
				case enItemType.Ball:
					// Ball: chief only with no source associations, and the ball itself is
					// carried.
					if (oSourceAssoications.Count == 0)
					{
						bChief = true;
						oBall = (FieldData.ItemBall)oSelectedItemStart;
					}
					else
					{
						bChief = false;
					}
					break;
				case enItemType.Player:
					// Player: chief with at most one source association and exactly one target
					// association, whose ball is carried.
					if (oSourceAssoications.Count <= 1)
					{
						ArrayList oTargetAssociations = Data.Associations.GetTargetItems(oSelectedItemStart);
						if (oTargetAssociations.Count == 1)
						{
							bChief = true;
							oBall = ((FieldData.ItemAssociation)oTargetAssociations[0]).Ball;
						}
					}
					else
					{
						bChief = false;
					}
					break;
				case enItemType.Line:
					// A Dribble with no source associations is chief even when no single target
					// association supplies a ball. A Receive needs exactly one source association
					// and takes its ball. Other line base types stay Move.
					if (((FieldData.ItemLine)oSelectedItemStart).LineType.BaseType == enBaseLineType.Dribble)
					{
						//Check for a ball at origination.
						if (oSourceAssoications.Count == 0)
						{
							bChief = true;
							oSourceAssoications = Data.Associations.GetTargetItems(oSelectedItemStart);
							if (oSourceAssoications.Count == 1)
							{
								oBall = ((FieldData.ItemAssociation)oSourceAssoications[0]).Ball;
							}
						}
						else
						{
							bChief = false;
						}
					}
					else if (((FieldData.ItemLine)oSelectedItemStart).LineType.BaseType == enBaseLineType.Receive)
					{
						if (oSourceAssoications.Count == 1)
						{
							bChief = true;
							oBall = ((FieldData.ItemAssociation)oSourceAssoications[0]).Ball;
						}
						else
						{
							bChief = false;
						}
					}
					break;
			}
			if (!bChief)
			{
				oList = Info.LineTypes.GetByBaseType(enBaseLineType.Move);
				oImageInfo = (ImageInfo)oList[0];
				bResult = true;
			}
			else
			{
				oList = Info.LineTypes.GetByBaseType(enBaseLineType.Hit);
				oImageInfo = (ImageInfo)oList[0];
				bResult = true;
			}
			return bResult;
		}
		/// <summary>
		/// Scans the items at the end point from first to last. A ball or a player ends the scan
		/// after its test, whether it accepted or not; lines are tried in turn, label lines
		/// skipped, until one accepts. The ref arguments are filled by the helper that accepts.
		/// </summary>
		private bool LineWithEnd(FieldData.Point oPoint, ref ImageInfo oImageInfo, ref FieldData.ItemBall oBall, ref FieldData.ItemAssociation o2ndAssoication)
		{
			bool bResult = false;
			FieldData.Item oItem = null;
			bool bDone = false;

			FieldData.ItemList oList = Data.Items.GetItemsByPoint(oPoint);
			int i=0;
			if (oList.Count > 0)
			{
				while ((!bResult && !bDone && (i < oList.Count)))
				{
					oItem = (FieldData.Item)oList[i];
					switch (oItem.ItemType)
					{
						case enItemType.Ball:
							bResult = LineEndBall((FieldData.ItemBall)oItem, ref oImageInfo, ref oBall, ref o2ndAssoication);
							bDone = true;
							break;
						case enItemType.Line:
							if (!oItem.IsBaseLineType(enBaseLineType.LabelLine))
							{
								bResult = LineEndLine((FieldData.ItemLine)oItem, ref oImageInfo, ref oBall, ref o2ndAssoication);
							}
							break;
						case enItemType.Player:
							bResult = LineEndPlayer((FieldData.ItemPlayer)oItem, ref oImageInfo, ref oBall, ref o2ndAssoication);
							bDone = true;
							break;
					}
					i++;
				}
			}
			else
			{
				bResult = false;
				Trace.WriteLine("Point has no items.", "Field Logic Draw");
			}

			return bResult;
		}
		/// <summary>
		/// Accepts a player as the end only when the start carries a ball, and then proposes a Hit
		/// (pass) line with the player as the second association target. Any other start item type,
		/// and any start line other than Dribble or Receive, is rejected.
		/// </summary>
		private bool LineEndPlayer(FieldData.ItemPlayer oItem, ref ImageInfo oImageInfo, ref FieldData.ItemBall oBall, ref FieldData.ItemAssociation o2ndAssoication)
		{
			bool bResult = false;
			ArrayList oList;
			bool bChief = false;	//Do we have a chief?
			ArrayList oSourceAssoications = Data.Associations.GetSourceItems(oItem);
			switch(oSelectedItemStart.ItemType)
			{
				case enItemType.Ball:
					//route 1 - Above condition will only happen if user clicks twice on a player.
					//Work on checking just on the player.
					if (oSourceAssoications.Count == 0)
					{
						bChief = true;
						oBall = (FieldData.ItemBall)oSelectedItemStart;
					}
					else
					{
						//
						//Making certain we cannot have an "LP" situation. (Line to Pass)
						//To do this we need to check the source assoications for a line that has no source being
						//a pass line and no shared point.
						//
						bChief = false;
						// These are the associations GetItemsByTargetOwner finds for this player.
						// With one, it must be a Hit line; with several, lines with a shared point
						// also pass. Any other line blocks the pass, and an empty list allows it.
						oSourceAssoications = Data.Associations.GetItemsByTargetOwner(oItem.ItemId);
						int j=0;
						bool bFoundNotPassLine = false;
						while ((j<oSourceAssoications.Count) && !bFoundNotPassLine)
						{
							FieldData.ItemAssociation oAssoc = (FieldData.ItemAssociation)oSourceAssoications[j];

							//Check for two lines with the same player as an owner. This is normal.
							if (oSourceAssoications.Count > 1)
							{
								if (!oAssoc.TargetItem.IsBaseLineType(enBaseLineType.Hit) && !oAssoc.HasSharedPoint())
								{
									bFoundNotPassLine = true;
								}
							}
							else
							{
								if (!oAssoc.TargetItem.IsBaseLineType(enBaseLineType.Hit))
								{
									bFoundNotPassLine = true;
								}
							}
							j++;
						}
						if (!bFoundNotPassLine)
						{
							oBall = (FieldData.ItemBall)oSelectedItemStart;
							bChief = true;
						}
					}
					break;
				case enItemType.Line:
					if ( (((FieldData.ItemLine)oSelectedItemStart).LineType.BaseType == enBaseLineType.Dribble)
						 || (((FieldData.ItemLine)oSelectedItemStart).LineType.BaseType == enBaseLineType.Receive) )
					{
						//
						//Making certain we cannot have an "LP" situation. (Line to Pass)
						//To do this we need to check the source assoications for a line that has no source being
						//a pass line and no shared point.
						//
						oSourceAssoications = Data.Associations.GetItemsByTargetOwner(oItem.ItemId);
						int j=0;
						bool bFoundNotPassLine = false;
						while ((j<oSourceAssoications.Count) && !bFoundNotPassLine)
						{
							FieldData.ItemAssociation oAssoc = (FieldData.ItemAssociation)oSourceAssoications[j];
							//We are looking for two lines with the same player as the owner.
							//The other line CANNOT be a pass line.
							if (!oAssoc.TargetItem.IsBaseLineType(enBaseLineType.Hit) && !oAssoc.HasSharedPoint())
							{
								bFoundNotPassLine = true;
							}
							j++;
						}
						if (!bFoundNotPassLine)
						{
							// The ball comes from the start line's single association: the source
							// side for a Receive start, the target side for a Dribble start. Any
							// other count leaves the end rejected.
							ArrayList oList2 = null;
							if (oSelectedItemStart.IsBaseLineType(enBaseLineType.Receive))
							{
								oList2 = Data.Associations.GetSourceItems(oSelectedItemStart);
							}
							else
							{
								oList2 = Data.Associations.GetTargetItems(oSelectedItemStart);
							}
							if (oList2.Count == 1)
							{
								oBall = ((FieldData.ItemAssociation)oList2[0]).Ball;
								bChief = true;
							}
						}
					}
					break;
			}
			if (bChief)
			{
				oList = Info.LineTypes.GetByBaseType(enBaseLineType.Hit);
				oImageInfo = (ImageInfo)oList[0];
				o2ndAssoication = new FieldData.ItemAssociation();
				o2ndAssoication.TargetItem = oItem;
				bResult = true;
			}
			else
			{
				bResult = false;
			}
			return bResult;
		}
		/// <summary>
		/// Accepts a ball with no target associations as the end when the start is a Move line, a
		/// Dribble line with at least one source association, a player or a ball. The proposed type
		/// is Move; oBall is not set here, so it stays as passed in.
		/// </summary>
		private bool LineEndBall(FieldData.ItemBall oItem, ref ImageInfo oImageInfo, ref FieldData.ItemBall oBall, ref FieldData.ItemAssociation o2ndAssoication)
		{
			bool bResult = false;
			ArrayList oList;
			ArrayList oTargetAssociations = Data.Associations.GetTargetItems(oItem);
			if (oTargetAssociations.Count == 0)
			{
				//No Move lines currently have this ball as an owner.
				switch(oSelectedItemStart.ItemType)
				{
					case enItemType.Line:
						switch (((FieldData.ItemLine)oSelectedItemStart).LineType.BaseType)
						{
							case enBaseLineType.Move:
								bResult = true;
								break;
							case enBaseLineType.Dribble:
								oTargetAssociations = Data.Associations.GetSourceItems(oSelectedItemStart);
								if (oTargetAssociations.Count > 0)
								{
									bResult = true;
								}
								break;
							default:
								break;
						}
						break;
					case enItemType.Player:
						bResult = true;
						break;
					case enItemType.Ball:
						bResult = true;
						break;
				}
			}
			if (bResult)
			{
				oList = Info.LineTypes.GetByBaseType(enBaseLineType.Move);
				oImageInfo = (ImageInfo)oList[0];
				o2ndAssoication = new FieldData.ItemAssociation();
				o2ndAssoication.TargetItem = oItem;
			}
			return bResult;
		}
		/// <summary>
		/// Accepts a line as the end depending on HasBallBeenPassed for it and for the start.
		/// Ending on a Hit line proposes Receive, with the ball from the Hit line's single target
		/// association; any other line proposes Hit, with the ball taken from the start.
		/// </summary>
		private bool LineEndLine(FieldData.ItemLine oItem, ref ImageInfo oImageInfo, ref FieldData.ItemBall oBall, ref FieldData.ItemAssociation o2ndAssoication)
		{
			bool bResult = false;
			ArrayList oList;
			ArrayList oTargetAssociations = Data.Associations.GetSourceItems(oItem);
			bool bFailed = false;
			int iHasPassed = HasBallBeenPassed(oItem);
			// -1 (no source associations): a Dribble end is rejected, and a Hit end is rejected
			// from a Hit line, from a ball, or from a Dribble line whose own check gives 1. A
			// result of 1 always rejects; 0 goes on.
			if (iHasPassed == -1)
			{
				if (oItem.IsBaseLineType(enBaseLineType.Dribble))
				{
					bFailed = true;
				}
				else if (oItem.IsBaseLineType(enBaseLineType.Hit))
				{
					if (oSelectedItemStart.IsBaseLineType(enBaseLineType.Hit)
						|| (oSelectedItemStart.ItemType == enItemType.Ball) )
					{
						bFailed = true;
					}
					else if (oSelectedItemStart.IsBaseLineType(enBaseLineType.Dribble))
					{
						//Means we are cutting down a line. This would only happen if the line only
						//has one line as its end. If we have already made that association we can pass.
						int iResult = HasBallBeenPassed(oSelectedItemStart);
						if (iResult == 1)
						{
							bFailed = true;
						}
					}
				}
			}
			else
			{
				if (iHasPassed == 1)
				{
					bFailed = true;
				}
			}

			if (!bFailed)
			{
				if (oItem.IsBaseLineType(enBaseLineType.Hit))
				{
					oTargetAssociations = Data.Associations.GetTargetItems(oItem);
					if (oTargetAssociations.Count == 1)
					{
						oBall = ((FieldData.ItemAssociation)oTargetAssociations[0]).Ball;
						bResult = true;
						oList = Info.LineTypes.GetByBaseType(enBaseLineType.Receive);
						oImageInfo = (ImageInfo)oList[0];
						o2ndAssoication = new FieldData.ItemAssociation();
						o2ndAssoication.TargetItem = oItem;
					}
				}
				else
				{
					oList = Info.LineTypes.GetByBaseType(enBaseLineType.Hit);
					oImageInfo = (ImageInfo)oList[0];
					o2ndAssoication = new FieldData.ItemAssociation();
					o2ndAssoication.TargetItem = oItem;
					
					switch(oSelectedItemStart.ItemType)
					{
						case enItemType.Ball:
							oBall = (FieldData.ItemBall)oSelectedItemStart;
							bResult = true;
							break;
						case enItemType.Line:
							if (!oSelectedItemStart.IsBaseLineType(enBaseLineType.Dribble))
							{
								// The start's ball comes from exactly one association: the target
								// side for a Dribble start, the source side otherwise. A player
								// start finds no ball here.
								oTargetAssociations = Data.Associations.GetSourceItems(oSelectedItemStart);
							}
							else
							{
								oTargetAssociations = Data.Associations.GetTargetItems(oSelectedItemStart);
							}
							if (oTargetAssociations.Count == 1)
							{
								oBall = ((FieldData.ItemAssociation)oTargetAssociations[0]).Ball;
								bResult = true;
							}
							break;
					}
				}
			}
			// With no ball, no end is accepted, and the second association is dropped. oImageInfo
			// may still hold the proposal, which a later accepting helper or LineNoEnd overwrites.
			if (oBall == null)
			{
				bResult = false;
				o2ndAssoication = null;
			}
			return bResult;
		}
		/// <summary>
		/// Returns -1 when the item has no source associations. Returns 1 when any association has
		/// a Receive source whose target shares the start item's owner, or has a non-Hit target
		/// without a shared point. Returns 0 otherwise, and the scan stops at the first such
		/// association.
		/// </summary>
		private int HasBallBeenPassed(FieldData.Item oItem)
		{
			ArrayList oSource = Data.Associations.GetSourceItems(oItem);
			int i=0;
			bool bFailed = false;
			if (oSource.Count > 0)
			{
				while ((i<oSource.Count) && !bFailed)
				{
					FieldData.ItemAssociation oAssoc = (FieldData.ItemAssociation)oSource[i];
					if (oAssoc.SourceItem.IsBaseLineType(enBaseLineType.Receive) &&
						oAssoc.TargetItem.OwnerId == oSelectedItemStart.OwnerId)
					{
						bFailed = true;
					}
					else if (!oAssoc.TargetItem.IsBaseLineType(enBaseLineType.Hit) && !oAssoc.HasSharedPoint())
					{
						bFailed = true;
					}
					i++;
				}
			}
			// i is 0 here only when the list was empty, since the loop runs at least once
			// otherwise.
			if (i==0 && !bFailed)
			{
				return -1;
			}
			else if (bFailed)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}
		#endregion
	}
}
