/*
 * Keeps an undo/redo history of edits to a FieldData. UndoList stores entries newest-first at
 * index 0, and CurrentIndex counts how many of them have been undone. Undo applies the entry at
 * CurrentIndex and moves forward. Redo steps back one entry and reapplies it, and adding a new
 * entry first drops everything already undone. Each Undo subclass holds a snapshot that it swaps
 * with the live data, so one entry can be toggled either way. Before replaying an entry, the list
 * scales it with the value last given to UndoList.Scale.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Drawing;


using peltevo.SportPro2;

namespace peltevo.SportPro2 {
	public class UndoList : System.Collections.ArrayList
	{
        /// <summary>
        /// Entries [0, iCurrentIndex) have been undone and can be redone; entries from
        /// iCurrentIndex on can still be undone. 0 means nothing has been undone yet.
        /// </summary>
        private int									iCurrentIndex;
		private FieldData							oFieldData;
        /// <summary>
        /// Holds only the latest value given to Scale; each entry is scaled just before it is
        /// replayed, not when this changes.
        /// </summary>
        private float fScale;
        public int CurrentIndex
		{
			get { return iCurrentIndex; }
			set { iCurrentIndex = value; }
		}
		/// <summary>
		/// Equivalent to CurrentIndex &lt; Count: with 3 entries, CurrentIndex 2 still allows one
		/// undo, CurrentIndex 3 allows none.
		/// </summary>
		public bool CanUndo { get { if (this.Count > 0 && this.CurrentIndex+1 <= this.Count) return true; return false; } }
		/// <summary>
		/// Any entry in front of CurrentIndex has been undone and is available to Redo.
		/// </summary>
		public bool CanRedo { get { if (this.CurrentIndex > 0 ) return true; return false; } }
        /// <summary>
        /// Raised after every Add, once the new entry sits at index 0.
        /// </summary>
        public event EventHandler OnAdd;
        public UndoList (FieldData oData)
		{
			oFieldData = oData;
			iCurrentIndex = 0;
		}
		/// <summary>
		/// Example: list [C,B,A] after one undo has CurrentIndex 1; adding D removes C (the
		/// redoable part), giving [B,A], then inserts D to give [D,B,A] with index 0. The return
		/// value is therefore always 0.
		/// </summary>
		public override int Add(object obj) 
		{
			if (iCurrentIndex > 0 && Count > 0) 
				this.RemoveRange(0, iCurrentIndex);
			iCurrentIndex = 0;
			this.Insert(iCurrentIndex, obj);
            if (OnAdd != null)
		    {
		        OnAdd(this, new EventArgs());
		    }
			return iCurrentIndex;
		}
        /// <summary>
        /// Only fNew is kept; stored entries are not touched here.
        /// </summary>
        public void Scale(float fCurrent, float fNew)
        {
            fScale = fNew;
        }
		/// <summary>
		/// Callers should check CanUndo first: when CurrentIndex equals Count the ArrayList indexer
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		public bool Undo() 
		{
			bool bSuccess = false;
			Undo oUndo = (Undo)this[iCurrentIndex];
            iCurrentIndex++;
            // The entry is scaled before it is applied so its stored data matches the current
            // scale when it is written back into oFieldData.
            oUndo.Scale(fScale);
            oUndo.DoUndo(oFieldData);
			return bSuccess;
		}
		/// <summary>
		/// Reapplies the most recently undone entry, the one just in front of CurrentIndex, then
		/// moves the index back; does nothing when nothing has been undone.
		/// </summary>
		public bool Redo() 
		{
			bool bSuccess = false;
			if (iCurrentIndex>0) 
			{
                Undo oUndo = (Undo)this[iCurrentIndex-1];
                oUndo.Scale(fScale);
                oUndo.DoRedo(oFieldData);
                iCurrentIndex--;
			}	
			return bSuccess;
		}

	}

	/// <summary>
	/// Base of every history entry. Action selects the branch that DoUndo and DoRedo take, and each
	/// must reverse the other so UndoList can step an entry back and forth.
	/// </summary>
	public abstract class Undo 
	{
		private enUndoAction						iAction;
		public enUndoAction Action 
		{
			get { return iAction; }
			set { iAction = value; }
		}
		public Undo() 
		{
		}
		public abstract bool DoUndo(FieldData oData);
		public abstract bool DoRedo(FieldData oData);
        public abstract void Scale(float fNew);
	}


	/// <summary>
	/// Entry for a single item plus its ItemPoint, added, removed or changed as a unit.
	/// </summary>
	public class UndoItemOwner	: Undo 
	{
		private FieldData.Item						oItem;
		public FieldData.Item Item 
		{
			get { return oItem; }
			set { oItem = value; }
		}
        
        public override bool DoUndo(FieldData oData)
        {
            bool bSuccess = true;
            switch (Action)
            {
                case enUndoAction.Add:
                    // Undoing an add removes the item and then its point, each located in its
                    // collection by id.
                    oData.Items.RemoveAt(oData.Items.IndexOf(oItem.ItemId));
                    oData.Points.RemoveAt(oData.Points.IndexOf(oItem.ItemPoint.PointId));
                    break;
                case enUndoAction.Remove:
                    // The point is restored before the item that refers to it.
                    oData.Points.Add(oItem.ItemPoint,false);
                    oData.Items.Add(oItem,false);
                    break;
                case enUndoAction.Change:
                    // Swap: the live item is copied, overwritten from the stored snapshot, and the
                    // copy becomes the new snapshot. Calling this again restores the other state,
                    // which is why DoRedo's Change branch is identical.
                    FieldData.Item oMyOriginalItem = (FieldData.Item)oData.Items[oData.Items.IndexOf(oItem.ItemId)];
                    FieldData.Item oUndoItem = oMyOriginalItem.Copy();
                    oMyOriginalItem.Update(oItem);
                    oItem.Update(oUndoItem);
                    break;
            }
            return bSuccess;
        }
        /// <summary>
        /// Mirror of DoUndo: Add and Remove trade places, while Change performs the same swap.
        /// </summary>
        public override bool DoRedo(FieldData oData)
        {
            bool bSuccess = true;
            switch (Action)
            {
                case enUndoAction.Add:
                    oData.Points.Add(oItem.ItemPoint, false);
                    oData.Items.Add(oItem, false);
                    break;
                case enUndoAction.Remove:
                    oData.Items.RemoveAt(oData.Items.IndexOf(oItem.ItemId));
                    oData.Points.RemoveAt(oData.Points.IndexOf(oItem.ItemPoint.PointId));
                    break;
                case enUndoAction.Change:
                    FieldData.Item oMyOriginalItem = (FieldData.Item)oData.Items[oData.Items.IndexOf(oItem.ItemId)];
                    FieldData.Item oUndoItem = oMyOriginalItem.Copy();
                    oMyOriginalItem.Update(oItem);
                    oItem.Update(oUndoItem);
                    break;
            }
            return bSuccess;


        }

        public override void Scale(float fNew)
        {
            // Both the point and the item are scaled, since Remove and Add put both back into the
            // data.
            oItem.ItemPoint.Scale(fNew);
            oItem.Scale(fNew);
        }
	}

	/// <summary>
	/// Entry for an item with an optional second item (ReceiveItem), a point and associations. It
	/// can also swap a line's type and move an item onto a different point.
	/// </summary>
	public class UndoItem	: Undo 
	{
		private FieldData.Item						oItem;
		public FieldData.Item Item 
		{
			get { return oItem; }
			set { oItem = value; }
		}
        private FieldData.Item oReceiveItem;
        public FieldData.Item ReceiveItem
        {
            get { return oReceiveItem; }
            set { oReceiveItem = value; }
        }
		private FieldData.Point						oPoint;
        public FieldData.Point Point 
		{
			get { return oPoint; }
			set { oPoint = value; }
		}
		/// <summary>
		/// Associations that are removed and restored together with the items; in the Change case
		/// their presence selects the point-swap branch.
		/// </summary>
		private ArrayList							alAssoications;
		/// <summary>
		/// Line type held for swapping with a line's current type; after each swap it holds the
		/// type that was replaced.
		/// </summary>
		private LineTypeInfo						oLineType;
		public LineTypeInfo LineType {
			get { return oLineType; }
			set { oLineType = value; }
		}
		/// <summary>
		/// Id of the line whose type DoUndo swaps; -1 means none.
		/// </summary>
		private int									iConvertedLineId;
		public int ConvertedLineId {
			get { return iConvertedLineId; }
			set { iConvertedLineId = value; }
		} 
		public System.Collections.ArrayList Assoications {
			get { return alAssoications; }
			set { alAssoications = value; }
		}
		public UndoItem() 
		{
			alAssoications = new ArrayList();
			oLineType = null;
			iConvertedLineId = -1;
			oReceiveItem = null;
			oItem = null;
			oPoint = null;
		}
        public override bool DoUndo(FieldData oData)
        {
            bool bSuccess = true;
			
            switch (Action)
            {
                case enUndoAction.Add:
                    // Each part is optional; only the non-null ones are removed, each located by
                    // its id.
                    if (oPoint != null) oData.Points.RemoveAt(oData.Points.IndexOf(oPoint.PointId));
                    if (oItem != null) oData.Items.RemoveAt(oData.Items.IndexOf(oItem.ItemId));
                    if (oReceiveItem != null) oData.Items.RemoveAt(oData.Items.IndexOf(oReceiveItem.ItemId));
					
                    foreach (FieldData.ItemAssociation oAss in this.alAssoications)
                    {
                        oData.Associations.RemoveAt(oData.Associations.IndexOf(oAss.ItemId));				
						// Removing an association that targets a Ball sets that ball's OwnerId
						// back to 0.
						if (oAss.TargetItem.ItemType == enItemType.Ball) oAss.TargetItem.OwnerId = 0;
                        else if ((oAss.SourceItem.ItemType == enItemType.Line) && (oLineType!=null) && (oAss.SourceItem.ItemId == this.iConvertedLineId)) 
                        {
                            // The line gets a copy of the stored type and the replaced type is
                            // kept in oLineType, so redo can swap it back.
                            LineTypeInfo oTemp = ((FieldData.ItemLine)oAss.SourceItem).LineType;
                            ((FieldData.ItemLine)oAss.SourceItem).LineType = (LineTypeInfo)oLineType.Copy();
                            oLineType = oTemp;
                            
                        }
                    }

                    break;
                case enUndoAction.Remove:
                    // Removed parts are restored point first, then items, then associations, so
                    // items and associations are re-added after what they refer to.
                    if (oPoint != null) oData.Points.Add(oPoint,false);
                    if (oItem != null) oData.Items.Add(oItem,false);
                    if (oReceiveItem != null) oData.Items.Add(oReceiveItem,false);
					
                    foreach (FieldData.ItemAssociation oAss in this.alAssoications)
                    {
                        oData.Associations.Add(oAss,false);
                    }

                    break;
                case enUndoAction.Change:
                    // Two kinds of change: a plain item swap when the item is not a Ball and has
                    // no associations, otherwise a point swap driven by oPoint.
                    if (oItem!=null) {
                        FieldData.Item oMyOriginalItem = (FieldData.Item)oData.Items[oData.Items.IndexOf(oItem.ItemId)];
                        FieldData.Item oUndoItem = oMyOriginalItem.Copy();
                        if ((oItem.ItemType!=enItemType.Ball) && (this.alAssoications.Count == 0)) {
                            // The copy takes over the live line's CurvePoint, so after the swap
                            // the snapshot in oItem still refers to that curve point.
                            if (oUndoItem.ItemType==enItemType.Line) ((FieldData.ItemLine)oUndoItem).CurvePoint = ((FieldData.ItemLine)oMyOriginalItem).CurvePoint;
                            oMyOriginalItem.Update(oItem);
                            // If the restored line has a curve point, it is added back into
                            // Points.
                            if ((oMyOriginalItem.ItemType==enItemType.Line) && (((FieldData.ItemLine)oMyOriginalItem).CurvePoint!=null))  {
                                oData.Points.Add(((FieldData.ItemLine)oMyOriginalItem).CurvePoint,false);
                            }
                            oItem.Update(oUndoItem);
                        } else if (oPoint!=null) {
                            // Point swap: oPoint goes back into Points and onto the live item, and
                            // the item's previous point is kept in oPoint for redo.
                            oData.Points.Add(oPoint,false);
                            FieldData.Point oMyOriginalItemPoint = oMyOriginalItem.ItemPoint;
                            oMyOriginalItem.ItemPoint = oPoint;
                            // The live OwnerId is saved into the snapshot so DoRedo can restore
                            // it.
                            oItem.OwnerId = oMyOriginalItem.OwnerId;
                            oPoint = oMyOriginalItemPoint;
                            foreach (FieldData.ItemAssociation oAss in this.alAssoications)
                            {
                                // The associations made with this change are removed, and ball
                                // targets lose their owner.
                                oData.Associations.RemoveAt(oData.Associations.IndexOf(oAss.ItemId));				
								if (oAss.TargetItem.ItemType == enItemType.Ball) oAss.TargetItem.OwnerId = 0;
                            }
                        }
                    }
                    break;
            }
            return bSuccess;
        }
        /// <summary>
        /// Reverses DoUndo; for Change it repeats the same swaps, but the point and association
        /// handling runs in the opposite direction.
        /// </summary>
        public override bool DoRedo(FieldData oData)
        {
            bool bSuccess = true;
			
            switch (Action)
            {
                case enUndoAction.Add:
                    if (oPoint != null) oData.Points.Add(oPoint,false);
                    if (oItem != null) oData.Items.Add(oItem,false);
                    if (oReceiveItem != null) oData.Items.Add(oReceiveItem,false);
                    foreach (FieldData.ItemAssociation oAss in this.alAssoications)
                    {
                        oData.Associations.Add(oAss, false);
						if (oAss.TargetItem.ItemType == enItemType.Ball) {
							// A ball takes the source's owner if it has one, otherwise the source
							// itself: source id 7 with OwnerId 0 gives the ball OwnerId 7, and
							// source OwnerId 3 gives 3.
							if (oAss.SourceItem.OwnerId != 0) oAss.TargetItem.OwnerId = oAss.SourceItem.OwnerId;
							else oAss.TargetItem.OwnerId = oAss.SourceItem.ItemId;
						} else if ((oAss.SourceItem.ItemType == enItemType.Line) && (oLineType!=null) && (((FieldData.ItemLine)oAss.SourceItem).LineType.BaseType == enBaseLineType.Move)) {
							// Unlike DoUndo, the line is chosen by its current base type being
							// Move, not by ConvertedLineId.
							LineTypeInfo oTemp = ((FieldData.ItemLine)oAss.SourceItem).LineType;
							((FieldData.ItemLine)oAss.SourceItem).LineType = (LineTypeInfo)oLineType.Copy();
							oLineType = oTemp;
						}
                    }

                    break;
                case enUndoAction.Remove:
                    // Re-removes the parts, each located by its id.
                    if (oPoint != null) oData.Points.RemoveAt(oData.Points.IndexOf(oPoint.PointId));
                    if (oItem != null) oData.Items.RemoveAt(oData.Items.IndexOf(oItem.ItemId));
                    if (oReceiveItem != null) oData.Items.RemoveAt(oData.Items.IndexOf(oReceiveItem.ItemId));
					
                    foreach (FieldData.ItemAssociation oAss in this.alAssoications)
                    {
                        oData.Associations.RemoveAt(oData.Associations.IndexOf(oAss.ItemId));				
                    }

                    break;
                case enUndoAction.Change:
                    if (oItem!=null) {
                        FieldData.Item oMyOriginalItem = (FieldData.Item)oData.Items[oData.Items.IndexOf(oItem.ItemId)];
                        FieldData.Item oUndoItem = oMyOriginalItem.Copy();
                        if ((oItem.ItemType!=enItemType.Ball) && (this.alAssoications.Count == 0)) {
                            if (oUndoItem.ItemType==enItemType.Line) ((FieldData.ItemLine)oUndoItem).CurvePoint = ((FieldData.ItemLine)oMyOriginalItem).CurvePoint;
                            oMyOriginalItem.Update(oItem);
                            // If the line now has no curve point, the one it had (kept in the
                            // copy) is removed from Points by id.
                            if ((oMyOriginalItem.ItemType==enItemType.Line)&&(((FieldData.ItemLine)oMyOriginalItem).CurvePoint==null)) oData.Points.RemoveAt(oData.Points.IndexOf(((FieldData.ItemLine)oUndoItem).CurvePoint.PointId));
                            oItem.Update(oUndoItem);
                        } else {
                            // The live item's current point leaves Points and the stored point
                            // takes its place on the item. The item's old point is kept in oPoint,
                            // and the saved OwnerId is put back.
                            oData.Points.RemoveAt(oData.Points.IndexOf(oMyOriginalItem.ItemPoint.PointId));
                            FieldData.Point oMyOriginalItemPoint = oMyOriginalItem.ItemPoint;
                            oMyOriginalItem.ItemPoint = (FieldData.Point)oPoint;
                            oMyOriginalItem.OwnerId = oItem.OwnerId;
                            oPoint = oMyOriginalItemPoint;
                            foreach (FieldData.ItemAssociation oAss in this.alAssoications)
                            {
                                // The associations removed by DoUndo are added back.
                                oData.Associations.Add(oAss);
                            }
                        }
                    }
                    break;
            }
            return bSuccess;
        }

        public override void Scale(float fNew)
        {
            if (oItem!=null) oItem.Scale(fNew);
            if (oPoint!=null) oPoint.Scale(fNew);
        }
	}

	/// <summary>
	/// Entry for moved or resized points; each stored point is a snapshot swapped with the live
	/// point of the same PointId.
	/// </summary>
	public class UndoPoint : Undo 
	{
		private ArrayList							alPoints;
		public System.Collections.ArrayList Points 
		{
			get { return alPoints; }
			set { alPoints = value; }
		}
        
        public UndoPoint() 
		{
			alPoints = new ArrayList();
        }

        public override bool DoUndo(FieldData oData)
        {
            bool bSuccess = true;
            // Only Change is handled; any other action leaves the data as is and still reports
            // true.
            switch (Action)
            {
                case enUndoAction.Change:
                    foreach (FieldData.Point oPoint in alPoints)
                    {
						int iDataIndex = oData.Points.IndexOf(oPoint.PointId);
                        FieldData.Point oMyOriginalPoint = (FieldData.Point)oData.Points[iDataIndex];
                        // The live point is copied before being overwritten, so its old position,
                        // size and scale can be written into the snapshot for the next swap.
                        FieldData.Point oUndoPoint = oMyOriginalPoint.Copy();
                        oMyOriginalPoint.PointX = oPoint.PointX;
                        oMyOriginalPoint.PointY = oPoint.PointY;
                        oMyOriginalPoint.CurrentScale = oPoint.CurrentScale;
                        // Undo calls SetXYWH for every point while redo calls it
                        // only for zones, so the two directions take different paths.
                        oMyOriginalPoint.SetXYWH(oPoint.PointX,oPoint.PointY,oPoint.PointW,oPoint.PointH);
                        // After this the snapshot holds the prior live state, so calling DoRedo
                        // next moves the point back.
                        oPoint.PointX = oUndoPoint.PointX;
                        oPoint.PointY = oUndoPoint.PointY;
                        oPoint.PointW = oUndoPoint.PointW;
                        oPoint.PointH = oUndoPoint.PointH;
                        oPoint.CurrentScale = oUndoPoint.CurrentScale;
                    }
                    break;
            }
            return bSuccess;
        }

        public override bool DoRedo(FieldData oData)
        {
			bool bSuccess = true;

			switch (Action)
			{
				case enUndoAction.Change:
					foreach (FieldData.Point oPoint in alPoints)
					{
						int iDataIndex = oData.Points.IndexOf(oPoint.PointId);
						FieldData.Point oMyOriginalPoint = (FieldData.Point)oData.Points[iDataIndex];
						FieldData.Point oUndoPoint = oMyOriginalPoint.Copy();
						oMyOriginalPoint.PointX = oPoint.PointX;
						oMyOriginalPoint.PointY = oPoint.PointY;
						oMyOriginalPoint.CurrentScale = oPoint.CurrentScale;
						// Width and height are applied only to zone points here; for other points
						// only X, Y and scale are written back.
						if (oPoint.Mode==enPointMode.Zone) oMyOriginalPoint.SetXYWH(oPoint.PointX,oPoint.PointY,oPoint.PointW,oPoint.PointH);
						oPoint.PointX = oUndoPoint.PointX;
						oPoint.PointY = oUndoPoint.PointY;
						oPoint.PointW = oUndoPoint.PointW;
						oPoint.PointH = oUndoPoint.PointH;
						oPoint.CurrentScale = oUndoPoint.CurrentScale;
					}
					break;
			}
            return bSuccess;
        }
        public override void Scale(float fNew)
        {
            // Scales each stored snapshot; live points are reached only through DoUndo and DoRedo.
            foreach (FieldData.Point oPoint in alPoints)
            {
            	oPoint.Scale(fNew);
            }
        }
	}

	/// <summary>
	/// Entry for a paste. Undo removes what the snippet added; redo pastes the snippet again into
	/// the stored layer.
	/// </summary>
	public class UndoPaste	: Undo 
	{
		private FieldSnippet						oSnippet;
		public FieldSnippet Snippet 
		{
			get { return oSnippet; }
			set { oSnippet = value; }
		}
		private int									iLayerId;
        public int LayerId
        {
            get { return iLayerId; }
            set { iLayerId = value; }
        }
		public UndoPaste() 
		{
		}
        public override bool DoUndo(FieldData oData)
        {
            bool bSuccess = true;
            switch (Action)
            {
                case enUndoAction.Add:
                    // AddedItems holds both items and associations; each is removed according to
                    // its type.
                    foreach (Object oObj in oSnippet.AddedItems)
                    {
                        if (oObj is FieldData.Item)
                        {
                            FieldData.Item oItem = (FieldData.Item)oObj;
                            // Each removal is guarded by an IndexOf check so entries already gone
                            // from the data are skipped. An item's point is removed only together
                            // with the item.
                            if (oData.Items.IndexOf(oItem.ItemId) != -1) {
                                oData.Items.RemoveAt(oData.Items.IndexOf(oItem.ItemId));
                                if (oData.Points.IndexOf(oItem.ItemPoint.PointId) != -1) oData.Points.RemoveAt(oData.Points.IndexOf(oItem.ItemPoint.PointId));
                            }
                        }
                        else if (oObj is FieldData.ItemAssociation)
                        {
                            FieldData.ItemAssociation oAss = (FieldData.ItemAssociation)oObj;
                            if (oData.Associations.IndexOf(oAss.ItemId) != -1)
                                oData.Associations.RemoveAt(oData.Associations.IndexOf(oAss.ItemId));
                        }
                    }

                    break;
                case enUndoAction.Remove:
                    break;
                case enUndoAction.Change:
                    break;
            }
            return bSuccess;
        }
        public override bool DoRedo(FieldData oData)
        {
            bool bSuccess = true;
            switch (Action)
            {
                case enUndoAction.Add:
                    // Redo pastes the snippet again, using its own SizeField and the layer saved
                    // in LayerId.
                    oSnippet.Paste(oData,this.oSnippet.SizeField, this.iLayerId);
                    break;
                case enUndoAction.Remove:
                    break;
                case enUndoAction.Change:
                    break;
            }
            return bSuccess;
        }

        /// <summary>
        /// Nothing is scaled; the snippet is left as it was stored.
        /// </summary>
        public override void Scale(float fNew)
        {
            
        }
	}
}
