/*
 * Implements the zoom-in tool: a drag marks a rectangle that is enlarged to fill the field area,
 * while a click, or a drag of 10 pixels or less in either direction, zooms in one step from
 * GetZoomByList. MouseDown anchors the drag and enters the ZoomIn state, MouseMove keeps the
 * Selection rectangle normalised, and OnPaint shades it. MouseUp computes the new scale and
 * offset, sets Render.FieldOffset and then calls ViewCtrl.ScaleField.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using peltevo.SportPro2;

namespace peltevo.SportPro2 {
    /// <summary>
    /// Summary description for FieldLogicZoomIn.
    /// </summary>
    public class FieldLogicZoomIn : FieldLogicBase {

        /// <summary>
        /// Anchor of the drag; the selection rectangle is rebuilt from it on each move.
        /// </summary>
        private Point pointSelectionStart;

        public FieldLogicZoomIn(FieldData oData, FieldInfo oInfo, RenderField oRender, FieldViewController oCtrl) {
            this.Data = oData;
            this.Info = oInfo;
            this.CanPaint = true;
            this.Render = oRender;
            this.ViewCtrl = oCtrl;

        }

        public override bool MouseUp(Point e) {
            bool bRedraw = true;
            float fZoom = 0;
            // The state is reset first, so OnPaint stops drawing the rectangle whichever branch
            // runs.
            this.MouseState = FieldLogicBase.enMouseState.None;

            // Check if the user selected an area to zoom into
            if ((this.Selection.Width > 10) && (this.Selection.Height > 10)) {

                // Calc max zoom
                if (this.Selection.Width >= this.Selection.Height)
                    fZoom = Render.FieldRect.Width / ((float)this.Selection.Width / this.Data.FieldHeader.Scale);
                else
                    fZoom = Render.FieldRect.Height / ((float)this.Selection.Height / this.Data.FieldHeader.Scale);

                // The longer side decides the zoom: with a field width of 800, a selection 200
                // wide and scale 2, the selection covers 100 unscaled units and fZoom becomes 8.
                // The result is capped at 16.
                if (fZoom > 16)
                    fZoom = 16;

                // The selection's corner is turned into unscaled field units by adding the current
                // scroll distance and dividing by the old scale, then multiplied by the new zoom:
                // offset -100, left 50, scale 2 and zoom 8 give 600, so the new offset is -600.
                int iXOld = (int)Math.Round((double)((Math.Abs(Render.FieldOffset.X) + this.Selection.Left) / this.Data.FieldHeader.Scale * fZoom));
                int iYOld = (int)Math.Round((double)((Math.Abs(Render.FieldOffset.Y) + this.Selection.Top) / this.Data.FieldHeader.Scale * fZoom));

                // Calc new offset and translate
                Point p = new Point(-iXOld, -iYOld);
                // The offset is set before ScaleField so the redraw it triggers already uses it.
                Render.FieldOffset = p;

                // Set new zoom factor
                // Fires redrawing event
                ViewCtrl.ScaleField(fZoom);
            }
            else {

                // Click branch: the next zoom value comes from GetZoomByList, called with true
                // here and with false by the zoom-out tool.
                fZoom = GetZoomByList(this.Data.FieldHeader.Scale, true);

                // Calc new offset and translate

                int iLeft = (int)Math.Round((double)((float)e.X / this.Data.FieldHeader.Scale * fZoom - Render.DisplaySize.Width / 2));
                // The click position is scaled to the new zoom and half the display size is
                // subtracted: x 300, scale 2, zoom 4 and display width 800 give 600 - 400 = 200,
                // an offset of -200.
                int iTop = (int)Math.Round((double)((float)e.Y / this.Data.FieldHeader.Scale * fZoom - Render.DisplaySize.Height / 2));

                // Clamping to zero keeps the offset from turning positive near the top-left edge.
                if (iLeft < 0)
                    iLeft = 0;

                if (iTop < 0)
                    iTop = 0;

                Point p = new Point(-iLeft, -iTop);
                Render.FieldOffset = p;

                // Set new zoom factor
                // Fires redrawing event
                ViewCtrl.ScaleField(fZoom);


                bRedraw = true;
            }

            return bRedraw;
        }
        public override bool MouseDown(Point e) {
            bool bRedraw = true;
            FieldLogicBase.enMouseState iState;

            iState = this.MouseState;

            // A press starts a selection only from the idle state; the empty rectangle makes a
            // plain click fall into the click branch of MouseUp.
            if (iState == FieldLogicBase.enMouseState.None) {
                this.MouseState = FieldLogicBase.enMouseState.ZoomIn;
                this.pointSelectionStart = new Point(e.X, e.Y);
                this.Selection = new Rectangle(e.X, e.Y, 0, 0);
            }

            return bRedraw;
        }

        public override bool MouseMove(Point e) {
            bool bRedraw = false;
            FieldLogicBase.enMouseState iState;
            int iLeft; int iTop; int iW; int iH;

            iState = this.MouseState;

            if (iState == FieldLogicBase.enMouseState.ZoomIn) {

                // The rectangle is normalised so width and height are never negative: start
                // (100,100) and pointer (60,130) give left 60, top 100, width 40 and height 30.
                if (e.X < this.pointSelectionStart.X) {
                    iLeft = e.X;
                    iW = this.pointSelectionStart.X-e.X;
                } else {
                    iLeft = this.pointSelectionStart.X;
                    iW = e.X -this.pointSelectionStart.X;
                }
                if (e.Y < this.pointSelectionStart.Y) {
                    iTop = e.Y;
                    iH = this.pointSelectionStart.Y - e.Y;
                } else {
                    iTop = this.pointSelectionStart.Y;
                    iH = e.Y - this.pointSelectionStart.Y;
                }
                            

                this.Selection = new Rectangle(iLeft, iTop, iW, iH);
                bRedraw = true;
            }

            return bRedraw;
        }
        public override void OnPaint(Graphics g, Point oOffset) {

            SolidBrush oBrush = null;
            Pen oPen = null;
            Rectangle oRect;
            FieldLogicBase.enMouseState iState;

            iState = this.MouseState;

            if (iState != FieldLogicBase.enMouseState.ZoomIn)
                return;

            // Selection is in view coordinates and is shifted by the paint offset; the fill uses
            // alpha 50 so the field stays visible beneath it.
            oRect = new Rectangle(this.Selection.X + oOffset.X, this.Selection.Y + oOffset.Y, this.Selection.Width, this.Selection.Height);

            oBrush = new SolidBrush(Color.FromArgb(50, Color.DarkBlue));
            oPen = new Pen(Color.DarkBlue, 1);

            g.FillRectangle(oBrush, oRect);
            g.DrawRectangle(oPen, oRect);

            oBrush.Dispose();
            oPen.Dispose();

        }

        public override bool KeyDown(System.Windows.Forms.KeyEventArgs e) {
            return false;
        }

        public override bool KeyUp(System.Windows.Forms.KeyEventArgs e) {
            return false;
        }


    }
}
