/*
 * Implements the tagging tool: the user presses on a point that holds a player, drags a yellow
 * line to a point holding a different player, and releases to record a Tag association between
 * them. MouseDown hit-tests the current layer and calls LineStart, which picks the start player
 * and keeps it in oSelectedItemStart. MouseMove updates the line end and calls LineEnd without
 * saving, only to highlight a valid target. MouseUp calls LineEnd with saving, which adds the
 * association and an undo entry. The shared mouse state gates the mouse and paint handlers, and
 * OnPaint draws the line only while it is DrawingLine.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Collections;

namespace peltevo.SportPro2 {
    /// <summary>
    /// Summary description for FieldLogicTag.
    /// </summary>
    public class FieldLogicTags : FieldLogicBase {

        /// <summary>
        /// Start and end of the line being dragged, in field coordinates without the view offset;
        /// OnPaint adds the offset when drawing.
        /// </summary>
        private Point oPointNewLineStart;
        private Point oPointNewLineEnd;
        /// <summary>
        /// Point pressed or hovered over, set by MouseDown and MouseMove and read by LineStart,
        /// OnPaint and the drag hit test.
        /// </summary>
        private FieldData.Point oSelectedPoint;
        /// <summary>
        /// Player chosen by LineStart, or null when the start was refused; LineEnd compares the
        /// target against it so a player cannot be tagged to itself.
        /// </summary>
        private FieldData.Item oSelectedItemStart;

        public FieldLogicTags(FieldData oData, FieldInfo oInfo, RenderField oRender, FieldViewController oCtrl) {
            this.Data = oData;
            this.Info = oInfo;
            this.CanPaint = true;
            this.Render = oRender;
            this.ViewCtrl = oCtrl;

        }

        public override bool MouseUp(Point e) {
            bool bRedraw = true;
            FieldLogicBase.enMouseState iState;

            iState = this.MouseState;

            // The drag completes only once the end has moved off the start; a release before the
            // pointer left the start point keeps DrawingLine, so the drag goes on and a later
            // release can finish it.
            if ( (iState != FieldLogicBase.enMouseState.None) && 
                (iState == FieldLogicBase.enMouseState.DrawingLine)
                && !this.oPointNewLineStart.Equals(this.oPointNewLineEnd)) {
                // LineEnd checks the point under the last recorded end, not under the release
                // position, and saves only when it holds a different player; the state returns to
                // None and the selection is cleared whether or not it succeeds.
                this.LineEnd(this.oPointNewLineEnd, true);

                this.MouseState = FieldLogicBase.enMouseState.None;
                this.Data.Points.ClearSelected();
            }

            return bRedraw;
        }
        public override bool MouseDown(Point e) {
            bool bRedraw = true;
            FieldLogicBase.enMouseState iState;

            iState = this.MouseState;

            if (iState == FieldLogicBase.enMouseState.None) {

                // A drag starts only from a point in the current layer whose player passes
                // LineStart; otherwise the state stays None.
                this.oSelectedPoint = this.Data.Points.GetPointByXY(e.X, e.Y, ViewCtrl.CurrentLayer);
                if (this.oSelectedPoint != null) {
                    
                    if (LineStart()) {
                        this.oSelectedPoint.IsSelected = true;
                        // Start and end both sit on the rounded point centre, giving a zero-length
                        // line until the pointer moves off the point.
                        this.oPointNewLineStart= new Point((int)Math.Round((double)oSelectedPoint.PointX), (int)Math.Round((double)oSelectedPoint.PointY));
                        this.oPointNewLineEnd = new Point((int)Math.Round((double)oSelectedPoint.PointX), (int)Math.Round((double)oSelectedPoint.PointY));
                        this.MouseState = FieldLogicBase.enMouseState.DrawingLine;
                    }
                }   
            }

            return bRedraw;
        }

        public override bool MouseMove(Point e) {
            bool bRedraw = false;
            FieldLogicBase.enMouseState iState;

            iState = this.MouseState;

            switch (iState) {

                case FieldLogicBase.enMouseState.None:
                    // Hover feedback: the selection is cleared on every move and only a point that
                    // could start a tag is highlighted.
                    this.oSelectedPoint = this.Data.Points.GetPointByXY(e.X, e.Y, ViewCtrl.CurrentLayer);
                    this.Data.Points.ClearSelected();
                    if (this.oSelectedPoint != null) {
                        if (this.LineStart()) {
                            this.oSelectedPoint.IsSelected = true;
                            bRedraw = true;
                        }
                    }

                    break;

                case FieldLogicBase.enMouseState.DrawingLine:

                    // While the pointer is still inside the start point, the end is left where it
                    // was.
                    if (!this.oSelectedPoint.InRect(e.X, e.Y)) {
                        this.Data.Points.ClearSelected();
                        this.oPointNewLineEnd = new Point(e.X, e.Y);
                        // Passing false only highlights a valid target point; nothing is added to
                        // the data.
                        this.LineEnd(this.oPointNewLineEnd, false);
                    }

                    bRedraw = true;
                    break;
            }    

            return bRedraw;
        }
        public override void OnPaint(Graphics g, Point oOffset) {

            int iPenWidth;
            Pen oLinePen;
            Rectangle oRect;
            int iThresholdX, iThresholdY;
            GraphicsPath oPath;
            FieldLogicBase.enMouseState iState;

            iState = this.MouseState;

            if (iState != FieldLogicBase.enMouseState.DrawingLine)
                return;

            // Pen width is 30 percent of the field scale, rounded and at least 1: scale 10 gives
            // 3, while scale 1 gives 0.3, rounded to 0 and raised to 1.
            iPenWidth = (int)Math.Round((double)(this.Data.FieldHeader.Scale * 0.3f));
            if (iPenWidth <= 0)
                iPenWidth = 1;

            oLinePen = new Pen(Color.Yellow, (float)iPenWidth);

            // Bounding box of the start point, centred on its coordinates and shifted by the view
            // offset.
            oRect = new Rectangle(oOffset.X + (int)Math.Round((double)(oSelectedPoint.PointX - oSelectedPoint.PointW/2)), 
                oOffset.Y + (int)Math.Round((double)(oSelectedPoint.PointY - oSelectedPoint.PointH/2)), 
                (int)Math.Round((double)oSelectedPoint.PointW), 
                (int)Math.Round((double)oSelectedPoint.PointH));

            // The box grows by 30 percent of the point size on each side, so a point 20 wide gives
            // a threshold of 6 and an ellipse 32 wide.
            iThresholdX = (int)Math.Round((double)(oSelectedPoint.PointW * 0.3f));
            iThresholdY = (int)Math.Round((double)(oSelectedPoint.PointH * 0.3f));
            oRect.Inflate(iThresholdX, iThresholdY);
            oPath = new GraphicsPath();
            oPath.AddEllipse(oRect);

            // Excluding the ellipse keeps the line off the start marker; the clip is reset
            // afterwards so later painting on this Graphics is not cut.
            g.SetClip(oPath, CombineMode.Exclude);
            g.DrawLine(oLinePen, oOffset.X+ this.oPointNewLineStart.X, oOffset.Y+this.oPointNewLineStart.Y, 
                oOffset.X + this.oPointNewLineEnd.X, oOffset.Y + this.oPointNewLineEnd.Y);
            oLinePen.Dispose();
            g.ResetClip();
        }

        /// <summary>
        /// The tool handles no keys and never asks for a redraw from the keyboard.
        /// </summary>
        public override bool KeyDown(System.Windows.Forms.KeyEventArgs e) {
            return false;
        }

        public override bool KeyUp(System.Windows.Forms.KeyEventArgs e) {
            return false;
        }

        /// <summary>
        /// Accepts the selected point as a start only when it holds a Player item and the Tag-mode
        /// association lookup for that player returns an empty list; the chosen player, or null on
        /// refusal, is kept in oSelectedItemStart for LineEnd.
        /// </summary>
        private bool LineStart() {
            bool bResult = false;
            FieldData.Item oItem = null;
            FieldData.ItemList oItems;

            oItems = this.Data.Items.GetItemsByPoint(this.oSelectedPoint);

            if (oItems.Count > 0) {
                oItem = oItems.GetItemByType(enItemType.Player);
                if(oItem != null) {
                    ArrayList oAssociations;
                    oAssociations = this.Data.Associations.GetSourceItemsByMode(oItem, enAssoicationMode.Tag);
                    if(oAssociations.Count == 0)
                        bResult = true;
                }
            }
            else {
                bResult = false;
                // A point without items is only traced and the start is refused.
                Trace.WriteLine("Point has no items.", "Field Logic Tags");
            }

            if (bResult) {
                this.oSelectedItemStart = oItem;
            }
            else {
                this.oSelectedItemStart = null;
            }

            return bResult;
        }
        private bool LineEnd(Point e, bool bSave) {
            FieldData.Point oPoint;
            bool bResult = false;
            FieldData.Item oItem = null;
            UndoItem oUndo;
            FieldData.ItemAssociation oAssociation;

            oPoint = this.Data.Points.GetPointByXY(e.X, e.Y, ViewCtrl.CurrentLayer);

            if (oPoint != null) {
                FieldData.ItemList oItems;
                oItems = this.Data.Items.GetItemsByPoint(oPoint);

                if (oItems.Count > 0) {
                    oItem = oItems.GetItemByType(enItemType.Player);
                    // Casting to object forces a reference comparison, so the target must be a
                    // different player instance from the start regardless of any == overload on
                    // Item.
                    if (oItem != null && (object)oItem != (object)this.oSelectedItemStart) {
                        bResult = true;
                        // The target point is selected as visual feedback both during the drag and
                        // at release.
                        oPoint.IsSelected = true;
                    }
                }
            }

            if (bResult) {
                if (bSave) {
                    oUndo = new UndoItem();

                    // The undo entry records only the new association; Item and Point stay null
                    // because no item or point was added.
                    oUndo.Action = enUndoAction.Add;
                    oUndo.Item = null;
                    oUndo.Point = null;

                    // Info.LineTypes must hold at least one Move base line type, or the [0] index
                    // below throws.
                    oAssociation = this.Data.AddAssociation(this.oSelectedItemStart, oItem, null, false, enAssoicationMode.Tag);

                    // add default linetype
                    oAssociation.TagLineType = (LineTypeInfo)this.Info.LineTypes.GetByBaseType(enBaseLineType.Move)[0];

                    // Registering the undo entry and marking the document dirty happen only when
                    // saving, never for the preview calls from MouseMove.
                    oUndo.Assoications.Add(oAssociation);
                    this.Data.UndoList.Add(oUndo);
                    this.ViewCtrl.DocumentDirty();
                }
            }

            return bResult;
        }
    }
}
