using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Plays a drill, one frame for each NextScreen. Every player runs the lines of its chain in
	/// order at the line type's speed; a ball travels along a Hit line to its end; a receive line
	/// holds its player until the pass arrives, as its ReceiveMode says; a delay holds the item
	/// it ends on until the item it starts from is reached. The document's data is not moved:
	/// the play works on a copy without the hidden layers.
	/// </summary>
	public class FieldLogicPlay : FieldLogicBase
	{
		#region Class Members
		private FieldData oPlay;
		private FieldData.RenderHashList htRender;
		private RenderObjects oRenderObj;
		// association -> where its movement started
		private Hashtable htStart;
		// passes whose ball is in the air
		private ArrayList alFlights;
		private bool bShowOwners = true;
		#endregion

		#region Accessors
		public bool ShowLabels { get { return oRenderObj.ShowLabels; } set { oRenderObj.ShowLabels = value; } }
		public bool ShowLineLabels { get { return oRenderObj.ShowLineLabels; } set { oRenderObj.ShowLineLabels = value; } }
		public bool ShowMakerLabels { get { return oRenderObj.ShowMakerLabels; } set { oRenderObj.ShowMakerLabels = value; } }
		public bool ShowLines { get { return oRenderObj.ShowLines; } set { oRenderObj.ShowLines = value; } }
		/// <summary>
		/// Players and balls, the items that move.
		/// </summary>
		public bool ShowOwners { get { return bShowOwners; } set { bShowOwners = value; } }
		public string FontFace { get { return oRenderObj.FontFace; } set { oRenderObj.FontFace = value; } }
		public float FontSize { get { return oRenderObj.FontSize; } set { oRenderObj.FontSize = value; } }
		public float LineWidth { get { return oRenderObj.LineWidth; } set { oRenderObj.LineWidth = value; } }
		public Color SelectColour { get { return oRenderObj.SelectColour; } set { oRenderObj.SelectColour = value; } }
		#endregion

		public FieldLogicPlay(FieldData oData, FieldInfo oInfo, RenderField oRender, FieldViewController oCtrl) : base(oData, oInfo, oRender, oCtrl)
		{
			oRenderObj = new RenderObjects();
			oRenderObj.IsPrinting = true;
			// the view draws nothing under the moving items
			CanPaint = false;
			htStart = new Hashtable();
			alFlights = new ArrayList();

			oPlay = oData.CopyPlay();
			foreach (FieldData.ItemAssociation oAssoc in oPlay.Associations)
			{
				oAssoc.PlayState = enPlayState.NotProcessed;
				oAssoc.DistPlayed = 0;
			}
			foreach (FieldData.Item oBall in oPlay.Items.GetItemsByType(enItemType.Ball))
			{
				// a held ball shares its holder's point, so it moves with him
				FieldData.Item oHolder = Find(oBall.OwnerId);
				if (oHolder != null && oHolder.ItemPoint.PointId == oBall.ItemPoint.PointId)
				{
					oBall.ItemPoint = oHolder.ItemPoint;
				}
			}
			htRender = oPlay.GetFieldRenderList();
		}

		#region Play
		/// <summary>
		/// Moves every item one step; returns true when the drill has finished.
		/// </summary>
		public bool NextScreen()
		{
			bool bMoved = false;
			foreach (FieldData.ItemAssociation oPass in alFlights.ToArray())
			{
				bMoved = true;
				if (Step(((FieldData.ItemAssociation)oPass).Ball, oPass))
				{
					oPass.PlayState = enPlayState.Processed;
					alFlights.Remove(oPass);
				}
			}

			ArrayList alOwners = new ArrayList(htRender.Keys);
			alOwners.Sort();
			foreach (int iOwner in alOwners)
			{
				bMoved |= StepChain((FieldData.RenderItem)htRender[iOwner]);
			}

			bool bDone = alFlights.Count == 0 && htRender.CountCompleted() >= htRender.CountTotal();
			// a chain that can never go on (a receive without its pass) ends the play
			return bDone || !bMoved;
		}

		/// <summary>
		/// Goes through one owner's chain: what needs no time is done at once, a moving item
		/// takes one step. Returns false when nothing happened: the chain is done or waiting.
		/// </summary>
		private bool StepChain(FieldData.RenderItem oRenderItem)
		{
			ArrayList alChain = oRenderItem.AssociationList;
			bool bProgress = false;
			while (oRenderItem.CurrentAssocId < alChain.Count)
			{
				if (oRenderItem.CurrentAssocId < 0)
				{
					oRenderItem.CurrentAssocId = 0;
					continue;
				}
				FieldData.ItemAssociation oAssoc = oRenderItem.GetCurrentAssoication();
				if (!CanStart(oAssoc))
				{
					oAssoc.PlayState = enPlayState.Waiting;
					return bProgress;
				}
				FieldData.Item oTarget = oAssoc.TargetItem;
				if (oAssoc.NotRendered || oTarget.ItemType == enItemType.Ball)
				{
					if (oTarget.ItemType == enItemType.Ball)
					{
						Hold((FieldData.ItemBall)oTarget, oRenderItem.OwnerItem);
					}
					oAssoc.PlayState = enPlayState.Processed;
					oRenderItem.CurrentAssocId++;
					bProgress = true;
					continue;
				}
				if (oTarget.IsBaseLineType(enBaseLineType.Hit) && oAssoc.Ball != null)
				{
					// the pass leaves; the passer's chain goes on while the ball flies
					FieldData.ItemBall oBall = oAssoc.Ball;
					oBall.ItemPoint = oBall.ItemPoint.Copy();
					oBall.OwnerId = 0;
					oAssoc.PlayState = enPlayState.Processing;
					htStart[oAssoc] = new PointF(oBall.ItemPoint.PointX, oBall.ItemPoint.PointY);
					alFlights.Add(oAssoc);
					oRenderItem.CurrentAssocId++;
					bProgress = true;
					continue;
				}

				oAssoc.PlayState = enPlayState.Processing;
				float fBefore = oAssoc.DistPlayed;
				bool bArrived = Step(oRenderItem.OwnerItem, oAssoc);
				bProgress |= oAssoc.DistPlayed > fBefore;
				if (bArrived && oTarget.IsBaseLineType(enBaseLineType.Receive))
				{
					FieldData.ItemAssociation oPass = GetPass(oTarget);
					if (oPass != null)
					{
						if (oPass.PlayState != enPlayState.Processed)
						{
							oAssoc.PlayState = enPlayState.Waiting;
							return bProgress;
						}
						Hold(oPass.Ball, oRenderItem.OwnerItem);
					}
				}
				if (bArrived)
				{
					oAssoc.PlayState = enPlayState.Processed;
					oRenderItem.CurrentAssocId++;
					bProgress = true;
				}
				return bProgress;
			}
			return bProgress;
		}

		/// <summary>
		/// Moves the item one step along the association's line; true once it is at the end.
		/// </summary>
		private bool Step(FieldData.Item oMoving, FieldData.ItemAssociation oAssoc)
		{
			FieldData.ItemLine oLine = (FieldData.ItemLine)oAssoc.TargetItem;
			if (!htStart.ContainsKey(oAssoc))
			{
				htStart[oAssoc] = new PointF(oMoving.ItemPoint.PointX, oMoving.ItemPoint.PointY);
			}
			PointF[] aPath = RenderObjects.GetLinePath((PointF)htStart[oAssoc], oLine);
			float fLength = RenderObjects.PathLength(aPath);
			oAssoc.DistPlayed = Math.Min(fLength, oAssoc.DistPlayed + Math.Max(1, oLine.LineType.Speed) * oPlay.FieldHeader.Scale);
			PointF pointAt = RenderObjects.PathPoint(aPath, oAssoc.DistPlayed);
			oMoving.ItemPoint.PointX = pointAt.X;
			oMoving.ItemPoint.PointY = pointAt.Y;
			return oAssoc.DistPlayed >= fLength;
		}

		/// <summary>
		/// A delay holds the item it ends on until the item it starts from is reached; a receive
		/// line starts as its mode says: Wait when the pass leaves, NoWait at once, LookAHead so
		/// that it arrives with the ball.
		/// </summary>
		private bool CanStart(FieldData.ItemAssociation oAssoc)
		{
			foreach (FieldData.ItemAssociation oDelay in oPlay.Associations)
			{
				if (oDelay.AssociationMode == enAssoicationMode.Delay && oDelay.TargetItem == oAssoc.SourceItem && !IsReached(oDelay.SourceItem))
				{
					return false;
				}
			}
			if (oAssoc.PlayState != enPlayState.NotProcessed && oAssoc.PlayState != enPlayState.Waiting || !oAssoc.TargetItem.IsBaseLineType(enBaseLineType.Receive) || oAssoc.NotRendered)
			{
				return true;
			}
			FieldData.ItemAssociation oPass = GetPass(oAssoc.TargetItem);
			if (oPass == null || oPass.PlayState == enPlayState.Processed)
			{
				return true;
			}
			FieldData.ItemLine oReceive = (FieldData.ItemLine)oAssoc.TargetItem;
			switch (oReceive.ReceiveMode)
			{
				case enReceiveMode.NoWait:
					return true;
				case enReceiveMode.LookAHead:
					if (oPass.PlayState != enPlayState.Processing)
					{
						return false;
					}
					FieldData.ItemLine oHit = (FieldData.ItemLine)oPass.TargetItem;
					float fBallTicks = (RenderObjects.PathLength(RenderObjects.GetLinePath((PointF)htStart[oPass], oHit)) - oPass.DistPlayed) / Math.Max(1, oHit.LineType.Speed);
					PointF pointFrom = new PointF(oAssoc.SourceItem.ItemPoint.PointX, oAssoc.SourceItem.ItemPoint.PointY);
					float fRunTicks = RenderObjects.PathLength(RenderObjects.GetLinePath(pointFrom, oReceive)) / Math.Max(1, oReceive.LineType.Speed);
					return fRunTicks >= fBallTicks;
				default:
					return oPass.PlayState == enPlayState.Processing;
			}
		}

		/// <summary>
		/// A player is reached when his chain is done; a line when its owner is at its end.
		/// </summary>
		private bool IsReached(FieldData.Item oItem)
		{
			if (oItem.ItemType == enItemType.Player)
			{
				FieldData.RenderItem oRenderItem = (FieldData.RenderItem)htRender[oItem.ItemId];
				return oRenderItem == null || oRenderItem.CurrentAssocId >= oRenderItem.AssociationList.Count;
			}
			foreach (FieldData.ItemAssociation oAssoc in oPlay.Associations.GetTargetItems(oItem))
			{
				if (!oAssoc.NotRendered && oAssoc.PlayState != enPlayState.Processed)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The pass a receive line takes: the association into the Hit line it is linked with.
		/// </summary>
		private FieldData.ItemAssociation GetPass(FieldData.Item oReceive)
		{
			foreach (FieldData.ItemAssociation oLink in oPlay.Associations.GetSourceItems(oReceive))
			{
				if (oLink.NotRendered && oLink.TargetItem.IsBaseLineType(enBaseLineType.Hit))
				{
					foreach (FieldData.ItemAssociation oPass in oPlay.Associations.GetTargetItems(oLink.TargetItem))
					{
						if (!oPass.NotRendered && oPass.Ball != null)
						{
							return oPass;
						}
					}
				}
			}
			return null;
		}

		private void Hold(FieldData.ItemBall oBall, FieldData.Item oHolder)
		{
			if (oBall != null && oHolder.ItemType == enItemType.Player)
			{
				oBall.OwnerId = oHolder.ItemId;
				oBall.ItemPoint = oHolder.ItemPoint;
			}
		}

		private FieldData.Item Find(int iItemId)
		{
			int iIndex = oPlay.Items.IndexOf(iItemId);
			return iIndex == -1 ? null : (FieldData.Item)oPlay.Items[iIndex];
		}

		#endregion

		#region Paint
		/// <summary>
		/// The lines, zones, markers and labels stay where the drill has them; the players and
		/// balls are drawn where the play has moved them.
		/// </summary>
		public override void OnPaint(Graphics g, Point oOffset)
		{
			oRenderObj.ShowFixed = true;
			oRenderObj.ShowOwners = false;
			oRenderObj.Render(g, oOffset, Data);
			if (bShowOwners)
			{
				oRenderObj.ShowFixed = false;
				oRenderObj.ShowOwners = true;
				oRenderObj.Render(g, oOffset, oPlay);
			}
		}
		#endregion

		#region Input
		/// <summary>
		/// No editing while playing; a click at the end of the play goes back to editing.
		/// </summary>
		public override bool MouseUp(Point e)
		{
			if (ViewCtrl != null)
			{
				ViewCtrl.PlayStop();
			}
			return false;
		}

		public override bool MouseDown(Point e)
		{
			return false;
		}

		public override bool MouseMove(Point e)
		{
			return false;
		}

		public override bool MouseUpRight(Point e)
		{
			return false;
		}

		public override bool KeyUp(KeyEventArgs e)
		{
			return false;
		}

		public override bool KeyDown(KeyEventArgs e)
		{
			return false;
		}
		#endregion
	}
}
