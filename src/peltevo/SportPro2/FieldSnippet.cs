using System;
using System.Drawing;
using System.Collections;

namespace peltevo.SportPro2
{
	/// <summary>
	/// FieldSnippet - defines a container object for transfering data
	/// </summary>
	public class FieldSnippet
	{
		#region Private attributes
		private FieldData oData; // transfer data
		private SportController oSportCtrl;
		private Hashtable hashItemList;
		private Hashtable hashPointList;
		private ArrayList alNewItems;
		private Size fieldSize;
		#endregion

		#region Public properties
		/// <summary>SportController</summary>
		public SportController SportCtrl
		{
			get{return oSportCtrl;}
			set{oSportCtrl=value;}
		}

		/// <summary>ArrayList</summary>
		public ArrayList AddedItems
		{
			get{return alNewItems;}
		}

		/// <summary>Size</summary>
		public Size SizeField
		{
			get{return fieldSize;}
		}

		/// <summary>FieldData</summary>
		public FieldData Data
		{
			get{return oData;}
			set{oData = value;}
		}
		#endregion

		/// <summary>Constructor</summary>
		public FieldSnippet()
		{
		}

		/// <summary>Cut item</summary>
		/// <param name="oCurrentData">FieldData</param>
		public void Cut(FieldData oCurrentData)
		{
		}

		/// <summary>Copy item</summary>
		/// <param name="oCurrentData">FieldData</param>
		/// <returns>bool</returns>
		public bool Copy(FieldData oCurrentData)
		{
			bool bResult = true;

			// Each copy replaces the earlier snippet data, even when nothing is selected.
			oData = new FieldData();
			// retain scale and field rotation
			oData.FieldHeader.Scale = oCurrentData.FieldHeader.Scale;
			oData.FieldHeader.Rotation = oCurrentData.FieldHeader.Rotation;
			// The field id is kept so CanPaste can compare line types when pasting into another
			// field.
			oData.FieldHeader.FieldId = oCurrentData.FieldHeader.FieldId;

			// grab items from existing field data
			ArrayList alItems = oCurrentData.Items.GetItemsByNoLinesSelected();
			// The result is false when no item is selected, in which case the snippet is left
			// empty.
			bResult = (alItems.Count > 0);
			foreach(FieldData.Item oItem in alItems)
			{
				FieldData.Item oItemNew = oItem.Copy();
				oData.Items.Add(oItem.Copy(), false);
				// A point shared by several items is stored once, keyed by PointId.
				if(oData.Points.IndexOf(oItemNew.ItemPoint.PointId) == -1)
					oData.Points.Add(oItemNew.ItemPoint, false);

				// grab associations
				if(oItem.ItemType != enItemType.Ball)
					CopyAssociations(oItem, oCurrentData);
			}

			return bResult;
		}

		/// <summary>Copy item associations</summary>
		/// <param name="oItem">FieldData.Item</param>
		/// <param name="oCurrentData">FieldData</param>
		private void CopyAssociations(FieldData.Item oItem, FieldData oCurrentData)
		{
			// Each item resolves to its OwnerId, or to its own ItemId when OwnerId is 0; the
			// association chain is followed recursively, but stops at a receive line whose
			// target has a different owner, so the copy does not run into another owner's chain.
			ArrayList alItems = oCurrentData.Associations.GetSourceItemsSelected(oItem);
			int iId;
			if(oItem.OwnerId != 0)
				iId = oItem.OwnerId;
			else
				iId = oItem.ItemId;
			foreach(FieldData.ItemAssociation oAssoc in alItems)
			{
				bool bRecurse = true;
				FieldData.ItemAssociation oAssocNew = oAssoc.CopySnippet();
				oData.Associations.Add(oAssocNew);

				if(oAssoc.TargetItem.IsBaseLineType(
					enBaseLineType.Receive) &&	oAssoc.TargetItem.OwnerId != iId)
				{
					bRecurse = false;
				}
				if(oAssoc.SourceItem.IsBaseLineType(
					enBaseLineType.Receive) && oAssoc.TargetItem.OwnerId != iId)
				{
					bRecurse = false;
				}

				if(bRecurse)
					CopyAssociations(oAssocNew.TargetItem, oCurrentData);
			}
		}

		/// <summary>Paste item</summary>
		/// <param name="oCurrentData">FieldData</param>
		/// <param name="sizeField">Size</param>
		/// <param name="iLayerId">int</param>
		public void Paste(FieldData oCurrentData, Size sizeField, int iLayerId)
		{
			// The maps are rebuilt on every paste, so one snippet can be pasted again and each
			// paste creates new items.
			hashItemList = new Hashtable();
			hashPointList = new Hashtable();
			alNewItems = new ArrayList();
			fieldSize = sizeField;
			// deselect all points - OK, even when data is lost
			oCurrentData.Points.ClearSelected();
			// bring data scaling to the right size
			oData.Scale(oCurrentData.FieldHeader.Scale);
			// bring rotation to the right direction
			if(oCurrentData.FieldHeader.Rotation != oData.FieldHeader.Rotation)
				oData.Rotate(sizeField);

			// In the first pass every item and its point is cloned onto the target layer, and
			// hashItemList maps snippet ItemIds to the new items for the second pass.
			foreach(FieldData.Item oItem in oData.Items)
			{
				FieldData.Item oNewItem = oItem.Copy();
				oNewItem.ItemPoint = oItem.ItemPoint.Copy();
				oNewItem.ItemPoint.LayerId = iLayerId;

				// don't create duplicate points
				if(!hashPointList.ContainsKey(oItem.ItemPoint.PointId))
				{
					oCurrentData.Points.Add(oNewItem.ItemPoint, true);
					hashPointList.Add(oItem.ItemPoint.PointId, oNewItem.ItemPoint);
				}
				else
				{ // use point from list
					oNewItem.ItemPoint = (FieldData.Point) hashPointList[oItem.ItemPoint.PointId];
				}

				oCurrentData.Items.Add(oNewItem, true);
				oNewItem.ItemPoint.IsSelected = true;
				hashItemList.Add(oItem.ItemId, oNewItem);
				alNewItems.Add(oNewItem);
			}

			// Associations are linked only after all items exist, so any pasted item can be a
			// target.
			foreach(FieldData.Item oItem in oData.Items)
			{
				FieldData.Item oItemNew = (FieldData.Item) hashItemList[oItem.ItemId];
				if(oItem.ItemType != enItemType.Ball)
					PasteAssociations(oItem, oItemNew, oCurrentData, iLayerId);
			}

			// create undo item
			UndoPaste oUndo = new UndoPaste();
			oUndo.Action = enUndoAction.Add;
			oUndo.Snippet = this;
			oUndo.LayerId = iLayerId;
			oCurrentData.UndoList.Add(oUndo);
		}

		/// <summary>Paste item associations</summary>
		/// <param name="oItem">FieldData.Item</param>
		/// <param name="oNew">FieldData.Item</param>
		/// <param name="oCurrentData">FieldData</param>
		/// <param name="iLayerId">int</param>
		private void PasteAssociations(FieldData.Item oItem, FieldData.Item oNew, FieldData oCurrentData, int iLayerId)
		{
			ArrayList alItems = oData.Associations.GetSourceItems(oItem);
			int iId;
			if(oItem.OwnerId != 0)
				iId = oItem.OwnerId;
			else
				iId = oItem.ItemId;
			foreach(FieldData.ItemAssociation oAssoc in alItems)
			{
				bool bRecurse = true;
				FieldData.Item oTarget = null;

				// A target that is not in the map is created new; when it sits on the source's
				// point, it reuses the source's new point.
				if(hashItemList.ContainsKey(oAssoc.TargetItem.ItemId))
				{
					oTarget = (FieldData.Item) hashItemList[oAssoc.TargetItem.ItemId];
				}
				else
				{ // if the source and target point are same, reassoc to new point
					if(oItem.ItemPoint.PointId == oAssoc.TargetItem.ItemPoint.PointId)
					{
						oTarget = oCurrentData.AddItem(oAssoc.TargetItem.ItemType,
							oAssoc.TargetItem.GetImageInfo(), oNew.ItemPoint);
					}
					else
					{
						oTarget = oCurrentData.AddItem(oAssoc.TargetItem.ItemType,
							oAssoc.TargetItem.GetImageInfo(), oAssoc.TargetItem.ItemPoint.PointX,
							oAssoc.TargetItem.ItemPoint.PointY, iLayerId);
					}
					oTarget.ItemPoint.IsSelected = true;
					// carry over curve points
					if(oAssoc.TargetItem.ItemType == enItemType.Line &&
						((FieldData.ItemLine) oAssoc.TargetItem).LineMode != enLineMode.Normal)
					{
						((FieldData.ItemLine) oTarget).LineMode = ((FieldData.ItemLine)oAssoc.TargetItem).LineMode;
						((FieldData.ItemLine) oTarget).CurvePoint = ((FieldData.ItemLine)oAssoc.TargetItem).CurvePoint.Copy();
						((FieldData.ItemLine) oTarget).CurvePoint.LayerId = iLayerId;
						oCurrentData.Points.Add(((FieldData.ItemLine)oTarget).CurvePoint, true);
					}
					hashItemList.Add(oAssoc.TargetItem.ItemId, oTarget);
					alNewItems.Add(oTarget);
				}

				// copy owner id
				if(oAssoc.TargetItem.OwnerId == iId)
				{
					if(oNew.OwnerId == 0)
						oTarget.OwnerId = oNew.ItemId;
					else
						oTarget.OwnerId = oNew.OwnerId;
				}

				FieldData.ItemBall oBall = null;
				if(oAssoc.Ball != null)
					oBall = (FieldData.ItemBall) hashItemList[oAssoc.Ball.ItemId];

				// pass ball return value
				alNewItems.Add(oCurrentData.AddAssociation(oNew, oTarget, oBall, oAssoc.NotRendered, 
					oAssoc.AssociationMode));

				// The same rule as in CopyAssociations stops recursion into another owner's chain.
				if(oAssoc.TargetItem.IsBaseLineType(
					enBaseLineType.Receive) && oAssoc.TargetItem.OwnerId != iId)
				{
					bRecurse = false;
				}
				if(oAssoc.SourceItem.IsBaseLineType(
					enBaseLineType.Receive) && oAssoc.TargetItem.OwnerId != iId)
				{
					bRecurse = false;
				}

				if(bRecurse)
					PasteAssociations(oAssoc.TargetItem, oTarget, oCurrentData, iLayerId);
			}
		}

		/// <summary>Check to see if you can paste this item into that item</summary>
		/// <param name="oCurrentData">FieldData</param>
		/// <returns>bool</returns>
		public bool CanPaste(FieldData oCurrentData)
		{
			// Pasting into the same field is always allowed; another field needs matching line
			// types.
			bool bResult = true;
			// check to see if can paste
			if(oData.FieldHeader.FieldId != oCurrentData.FieldHeader.FieldId)
			{
				bResult = 
					CompareLineInfo(
					((FieldInfo)oSportCtrl.Info.Fields[oData.FieldHeader.FieldId]).LineTypes, 
					((FieldInfo)oSportCtrl.Info.Fields[oCurrentData.FieldHeader.FieldId]).LineTypes
					);
			}
			return bResult;
		}

		/// <summary>Save image file</summary>
		/// <param name="sFilename">string</param>
		/// <param name="sizeImg">Size</param>
		public void SaveImage(string sFilename, Size sizeImg)
		{
		}

		/// <summary>get min/max point bounds</summary>
		/// <returns>Rectangle</returns>
		private Rectangle GetPointBoundingBox()
		{
			// Min values start at float.MaxValue, so with no points the result is Rectangle.Empty.
			float fMinX, fMinY, fMaxX, fMaxY;
			fMinX = fMinY = float.MaxValue;
			fMaxX = fMaxY = 0.0f;

			foreach(FieldData.Point oPoint in oData.Points)
			{
				fMinX = Math.Min(fMinX, oPoint.PointX);
				fMinY = Math.Min(fMinY, oPoint.PointY);
				fMaxX = Math.Max(fMaxX, oPoint.PointX + oPoint.PointW);
				fMaxY = Math.Max(fMaxY, oPoint.PointY + oPoint.PointH);
			}

			if(fMinX > fMaxX || fMinY > fMaxY)
				return Rectangle.Empty;

			return new Rectangle((int)Math.Round(fMinX), (int)Math.Round(fMinY), 
				(int)Math.Round(fMaxX - fMinX), (int)Math.Round(fMaxY - fMinY));
		}

		/// <summary>compare LineTypeInfo</summary>
		/// <param name="oList1">LineTypeList</param>
		/// <param name="oList2">LineTypeList</param>
		/// <returns>bool</returns>
		private bool CompareLineInfo(LineTypeList oList1, LineTypeList oList2)
		{
			bool bResult = true;
			// check compatible
			if(oList1.Count == oList2.Count)
			{
				for(int i=0; bResult && i<oList1.Count; i++)
				{
					LineTypeInfo li1 = (LineTypeInfo) oList1[i];
					LineTypeInfo li2 = (LineTypeInfo) oList2[i];
					if(li1.BaseType != li2.BaseType || li1.CanCurve != li2.CanCurve)
					{
						bResult = false;
					}
				}
			}
			else
			{
				bResult = false;
			}

			return bResult;
		}
}
}
