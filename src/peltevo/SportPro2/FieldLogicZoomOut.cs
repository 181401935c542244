/*
 * Implements the zoom-out tool: a mouse release zooms out one step from GetZoomByList and scrolls
 * the view around the release point, while press, move and paint do nothing beyond reading the
 * mouse state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using peltevo.SportPro2;

namespace peltevo.SportPro2 {
    /// <summary>
    /// Summary description for FieldLogicZoomOut.
    /// </summary>
    public class FieldLogicZoomOut : FieldLogicBase {
        public FieldLogicZoomOut(FieldData oData, FieldInfo oInfo, RenderField oRender, FieldViewController oCtrl) {
            
            this.Data = oData;
            this.Info = oInfo;
            this.CanPaint = true;
            this.Render = oRender;
            this.ViewCtrl = oCtrl;

        }

        public override bool MouseUp(Point e) {
            bool bRedraw = true;
            float fZoom = 0;

            // Called with false, where the zoom-in tool passes true. The release position is then
            // scaled to the new zoom and half the display subtracted: x 300, scale 4, zoom 2 and
            // width 800 give 150 - 400, clamped to 0.
            fZoom = GetZoomByList(this.Data.FieldHeader.Scale, false);
            // Calc new offset and translate

            int iLeft = (int)Math.Round((double)((float)e.X / this.Data.FieldHeader.Scale * fZoom - Render.DisplaySize.Width / 2));
            int iTop = (int)Math.Round((double)((float)e.Y / this.Data.FieldHeader.Scale * fZoom - Render.DisplaySize.Height / 2));

            // Negative values are clamped to 0 so the offset never becomes positive.
            if (iLeft < 0)
                iLeft = 0;

            if (iTop < 0)
                iTop = 0;

            // The offset is set before ScaleField so its redraw uses it.
            Point p = new Point(-iLeft, -iTop);
            Render.FieldOffset = p;

            // Set new zoom factor
            // Fires redrawing event
            ViewCtrl.ScaleField(fZoom);

            return bRedraw;
        }
        public override bool MouseDown(Point e) {
            bool bRedraw = true;
            FieldLogicBase.enMouseState iState;

            iState = this.MouseState;

            // Returns true, asking for a redraw, although the press changes nothing.
            return bRedraw;
        }

        public override bool MouseMove(Point e) {
            bool bRedraw = false;
            FieldLogicBase.enMouseState iState;

            iState = this.MouseState;

            return bRedraw;
        }
        public override void OnPaint(Graphics g, Point oOffset) {
            FieldLogicBase.enMouseState iState;

            iState = this.MouseState;
        }
        public override bool KeyDown(System.Windows.Forms.KeyEventArgs e) {
            return false;
        }

        public override bool KeyUp(System.Windows.Forms.KeyEventArgs e) {
            return false;
        }
    }
}
