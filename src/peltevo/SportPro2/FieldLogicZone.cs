/*
 * Handles MouseUp, mouse-move, paint and context-menu input for the zone editing mode of a field
 * view. It selects a zone point on the current layer, drags it, resizes it by one of eight grab
 * handles, sets its facing or deletes it. MouseState carries the interaction between events:
 * MouseUp selects, a press on the selected zone enters moving or resizing, moves apply the change,
 * and the next MouseUp returns to ZoneSelected. A snapshot taken on press waits in oCurrentUndo
 * and goes to Data.UndoList only when the first move arrives. The handle rectangles from
 * GetZoneGrabHandles are used both for painting and for hit-testing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace peltevo.SportPro2 {
  public class FieldLogicZone : FieldLogicBase {

    #region -- #### M E M B E R S #### --

    /// <summary>
    /// Offset of the cursor from the zone's top-left corner at the moment of grabbing, so a drag
    /// keeps that offset instead of snapping the corner to the cursor.
    /// </summary>
    private Point pointDelta;
    /// <summary>
    /// Undo snapshot taken in MouseDown and held back until the first MouseMove of a drag or
    /// resize, then pushed and cleared.
    /// </summary>
    private Undo oCurrentUndo;
    /// <summary>
    /// Handle grabbed in MouseDown and read by the resize branch of MouseMove; hovering in
    /// ZoneSelected also overwrites it, but MouseDown sets it again before any resize starts.
    /// </summary>
    private enZoneGrabHandle iSelectedHandle;
    /// <summary>
    /// Context-menu flags keyed by enFieldItemMenu value; the same MenuStatus objects are reused
    /// for every menu this instance shows.
    /// </summary>
    private Hashtable htMenuList;

    #endregion


    #region -- #### C O N S T R U C T O R #### --

    /// <summary>
    /// Constructor
    /// </summary>
    public FieldLogicZone (FieldData oData, FieldInfo oInfo, RenderField oRender, FieldViewController oCtrl) {
      this.Data = oData;
      this.Info = oInfo;
      this.CanPaint = true;
      this.Render = oRender;
      this.ViewCtrl = oCtrl;
      htMenuList = new Hashtable (25);
      MenuStatus ms;
      // Build Menu Structure
      foreach (enFieldItemMenu menuItem in Enum.GetValues(typeof(enFieldItemMenu))) {
        // One MenuStatus per enFieldItemMenu value, so the casts of htMenuList lookups in
        // SetFieldMenu always find an entry.
        ms = new MenuStatus();
        htMenuList.Add (menuItem, ms);
      }
    }

    #endregion


    #region -- #### M O U S E   E V E N T S #### --

    public override bool MouseUp (Point e) {
      bool refresh = true;
      FieldData.Point oPoint= null;

      switch (MouseState) {
        case enMouseState.None:          
        case enMouseState.ZoneSelected:
          // With no zone under the cursor, the selection is still cleared but MouseState keeps its
          // value, so ZoneSelected can remain with nothing selected; the Count == 1 checks
          // elsewhere then fall through.
          oPoint = Data.Points.GetPointByXY (e.X, e.Y, enPointMode.Zone, ViewCtrl.CurrentLayer);
          Data.Points.ClearSelected ();
          if (oPoint != null) {
            oPoint.IsSelected = true;
            MouseState = enMouseState.ZoneSelected;
           }
        break;
        case enMouseState.ZoneMoving:
        case enMouseState.ZoneResize:
          // Releasing the button ends a drag or resize; the zone stays selected.
          MouseState = enMouseState.ZoneSelected;
        break;
      }

      return refresh;
    }

    public override bool MouseDown(Point e) {
      bool refresh = true;
      FieldData.Point oPoint = null;
      ArrayList alSelected;
      switch (MouseState) {
        // CASE: Item Selected
        case enMouseState.ZoneSelected:
          // A drag or resize only starts when exactly one zone is selected and the press lands
          // inside its rectangle.
          alSelected = Data.Points.GetPointsByIsSelected (enPointMode.Zone, ViewCtrl.CurrentLayer);
          if (alSelected.Count == 1) {
            oPoint = (FieldData.Point)alSelected[0];
            // Check if "Hit" shure clicked on!
            if (oPoint.InRect(e.X, e.Y)) {
              // On a hit, IsMouseOverGrabHandle also sets the matching resize cursor.
              iSelectedHandle = (enZoneGrabHandle)IsMouseOverGrabHandle (oPoint, e);
              if (iSelectedHandle != enZoneGrabHandle.None) {
                // Set MouseState for Resize Zone
                MouseState = enMouseState.ZoneResize;
              }
              else {
                // Set MouseState for Moving Zone
                ViewCtrl.SetZoneCursor (enZoneGrabHandle.All);
                // Example: a zone at (100, 50) pressed at (120, 60) gives a delta of (20, 10);
                // moving the cursor to (200, 100) then places the zone at (180, 90).
                MouseState = enMouseState.ZoneMoving;
                // Move the Point by Delta (Delta = Pos - Offset)
                pointDelta = new Point(
                  (int)Math.Round(e.X-oPoint.PointX),
                  (int)Math.Round(e.Y-oPoint.PointY) );	
              }
              // Save Position for Undo			
              UndoPoint oUndoPoint = new UndoPoint();
              // The copy is taken before anything changes, so it holds the position and size to
              // restore; it is not on the undo list yet.
              oUndoPoint.Action = enUndoAction.Change;
              oUndoPoint.Points.Add (oPoint.Copy());
              oCurrentUndo = oUndoPoint;
            }
            else {
              // A press outside the selected zone only resets the cursor; the selection stays
              // until MouseUp hit-tests again.
              ViewCtrl.SetZoneCursor(enZoneGrabHandle.None);
            }          
          }
          else {
            ViewCtrl.SetZoneCursor(enZoneGrabHandle.None);
          }
          break;
     }  
     return refresh;                 
   }
    public override bool MouseMove(Point e) {
      bool refresh = false;
      FieldData.Point oPoint = null;
      ArrayList alSelected;

      switch (MouseState) {
        case enMouseState.ZoneSelected:
          // Hover feedback only: the cursor changes but refresh stays false.
          alSelected = Data.Points.GetPointsByIsSelected (enPointMode.Zone, ViewCtrl.CurrentLayer);
          if (alSelected.Count == 1) {
            oPoint = (FieldData.Point)alSelected[0];
            // Check if "Hit" shure clicked on!
            if (oPoint.InRect(e.X, e.Y)) {
              // When a handle is under the cursor, IsMouseOverGrabHandle has already set the
              // resize cursor, so only the move cursor is set here.
              iSelectedHandle = (enZoneGrabHandle)IsMouseOverGrabHandle (oPoint, e);              
              if (iSelectedHandle == enZoneGrabHandle.None) {
                ViewCtrl.SetZoneCursor (enZoneGrabHandle.All);
              }
            }
            else {
              ViewCtrl.SetZoneCursor(enZoneGrabHandle.None);
            }          
          }
          else {
            ViewCtrl.SetZoneCursor(enZoneGrabHandle.None);
          }        
          break;
        case enMouseState.ZoneMoving:
          // Save Position for Undo
          if (oCurrentUndo != null) {
            // Pushed on the first move only and then cleared, so a click without a drag adds no
            // undo entry and one drag adds exactly one.
            Data.UndoList.Add (oCurrentUndo);
            oCurrentUndo = null;
          }

          alSelected = Data.Points.GetPointsByIsSelected (enPointMode.Zone, ViewCtrl.CurrentLayer);
          if (alSelected.Count == 1) {
            // The new top-left is the cursor minus pointDelta.
            oPoint = (FieldData.Point)alSelected[0];
            // Move the Item Zone
            oPoint.SetXY (e.X-pointDelta.X, e.Y-pointDelta.Y);
          }
          refresh = true;
          break;

        case enMouseState.ZoneResize:
          // Save Position for Undo
          if (oCurrentUndo != null) {
            Data.UndoList.Add (oCurrentUndo);
            oCurrentUndo = null;
          }
          alSelected = Data.Points.GetPointsByIsSelected (enPointMode.Zone, ViewCtrl.CurrentLayer);
          if (alSelected.Count == 1) {
            oPoint = (FieldData.Point)alSelected[0];
            // The first item attached to the point is taken as the zone whose size is recomputed
            // after the resize.
            FieldData.ItemZone iZone = (FieldData.ItemZone)Data.Items.GetItemsByPoint(oPoint)[0];
            float fX = 0;
            float fY = 0;
            float fX2 = 0;
            float fY2 = 0;
            // Get Current Position
            fX = oPoint.PointX;
            fY = oPoint.PointY;
            // The rectangle is handled as edges: fX and fY for left and top, fX2 and fY2 for right
            // and bottom; each handle moves only its own edges.
            fX2 = oPoint.PointX + oPoint.PointW;
            fY2 = oPoint.PointY + oPoint.PointH;
            // Resize the Point(s)
            switch (iSelectedHandle) {
              // Each moved edge is clamped so it cannot pass the opposite edge, keeping width and
              // height at zero or more. With PointX 10 and PointW 50, fX2 is 60; dragging TopLeft
              // to x 80 gives fX 60 and a width of 0.
              case enZoneGrabHandle.TopLeft:
                fX = e.X;
                fY = e.Y;
                if (fX > fX2) { fX = fX2; }
                if (fY > fY2) { fY = fY2; }
                break;
              case enZoneGrabHandle.Top:
                fY = e.Y;
                if (fY > fY2) { fY = fY2; }
                break;
              case enZoneGrabHandle.TopRight:
                fX2 = e.X;
                fY = e.Y;
                if (fX > fX2) { fX2 = fX; }
                if (fY > fY2) { fY = fY2; }
                break;
              case enZoneGrabHandle.Left:
                fX = e.X;
                if (fX > fX2) { fX = fX2; }
                break;
              case enZoneGrabHandle.Right:
                fX2 = e.X;
                if (fX > fX2) { fX2 = fX; }
                break;
              case enZoneGrabHandle.BottomLeft:
                fX = e.X;
                fY2 = e.Y;
                if (fX > fX2) { fX = fX2; }
                if (fY > fY2) { fY2 = fY; }
                break;
              case enZoneGrabHandle.Bottom:
                fY2 = e.Y;
                if (fY > fY2) { fY2 = fY; }
                break;
              case enZoneGrabHandle.BottomRight:
                fX2 = e.X;
                fY2 = e.Y;
                if (fX > fX2) { fX2 = fX; }
                if (fY > fY2) { fY2 = fY; }
                break;
              default:
                // Else do nothing!
                break;
            }
            // Edges are turned back into position and size, then the zone updates its size using
            // the field's rotation.
            oPoint.SetXYWH (fX, fY, fX2-fX, fY2-fY);
            iZone.SetZoneSize (Data.FieldHeader.Rotation);
          }
          refresh = true;
          break;
      }
      return refresh;
    }  
 
    #endregion


    #region -- #### P R O P E R T I E S #### --

    /// <summary>
    /// Grab handles are drawn only while exactly one zone is selected. Rectangle is a value type,
    /// so Offset changes only the drawing copy and the handle rectangles stay in field coordinates
    /// for hit-testing.
    /// </summary>
    public override void OnPaint(Graphics g, Point oOffset) {

      // Zone must be selected 
      ArrayList points = Data.Points.GetPointsByIsSelected(enPointMode.Zone, ViewCtrl.CurrentLayer);
      if (points.Count == 1) {
        FieldData.Point oPoint = (FieldData.Point)points[0];
        // Zone ist selected
        Rectangle[] aiHandles = GetZoneGrabHandles(oPoint);
        foreach  (Rectangle rHandle in aiHandles) {
          Rectangle rDraw = rHandle;
          rDraw.Offset (oOffset);
          ControlPaint.DrawGrabHandle(g, rDraw, true, true);
        }
      }
    }

    /// <summary>
    /// Keyboard input is not handled in this mode; false reports that no repaint is needed.
    /// </summary>
    public override bool KeyDown(KeyEventArgs e) {
      
      return false;
    }

    public override bool KeyUp(KeyEventArgs e) {
    
      return false;
    }


    #region -- "Context Menu - I T E M  Properties" --

    /// <summary>
    /// Event: Mouse Right (UP) Released
    /// </summary>
    /// <param name="e">Event Arguments</param>
    /// <returns>True if refresh is needed else False</returns>
    public override bool MouseUpRight(Point e) {
      bool refresh = true;
      Point oPointScreen = e;

      // The menu opens only in ZoneSelected, and it acts on the zone under the cursor, which is
      // looked up again here.
      if (MouseState == enMouseState.ZoneSelected) {
        FieldData.Point oPoint = Data.Points.GetPointByXY(e.X, e.Y, enPointMode.Zone, ViewCtrl.CurrentLayer);
        // A Point was found
        if (oPoint != null) {
       
          bool bShow = true;
          // Get Items for this Point
          FieldData.ItemList alItems = Data.Items.GetItemsByPoint(oPoint);
          // Check if an Item was found
          if (alItems.Count > 0) {
            bShow = this.SetFieldMenu(ref alItems);
          }
          else {
            bShow = false;
            System.Diagnostics.Trace.WriteLine("Point has no items.", "Field Logic Item Menu");
          }
        
          if (bShow) {
            // An empty string means no choice; otherwise the string holds the integer value of an
            // enFieldItemMenu member.
            string sReturn = ViewCtrl.ShowFieldItemMenu (oPointScreen, htMenuList); 

            // Menu Item was selected
            if (sReturn.Length > 0) {
              enFieldItemMenu iReturn = (enFieldItemMenu)Int32.Parse(sReturn);
              // Menu Item was selected
              if (iReturn != enFieldItemMenu.None) {
                // Zones have no line number, so 0 is passed.
                ProcessMenuItem (iReturn, ref alItems, ref oPoint, oPointScreen, 0);
              }
            }        
          }
        }
      }      
      return refresh;
    }

    /// <summary>
    /// DeleteZone and ZoneProperties are shown for every zone, and the facing entries only when the
    /// point has a single item. Flags set here stay on the shared MenuStatus objects for later
    /// menus; this method only ever turns ZoneProperties off. Always returns true.
    /// </summary>
    public override bool SetFieldMenu (ref FieldData.ItemList alItems) { 

      // Each Zone may be deleted or editet ...
      ((MenuStatus)htMenuList[enFieldItemMenu.DeleteZone]).Visible = true;
      ((MenuStatus)htMenuList[enFieldItemMenu.ZoneProperties]).Visible = true;

      // Player Icon, Team Zone Only!
      if (alItems.Count == 1) {
        // With a single item, that item is treated as an ItemZone, and its current facing checks
        // the matching menu entry.
        FieldData.ItemZone iZone = (FieldData.ItemZone)alItems[0];
        ((MenuStatus)htMenuList[enFieldItemMenu.PlayerMenu]).Visible = true;
        ((MenuStatus)htMenuList[enFieldItemMenu.FaceLeft]).Visible = true;
        ((MenuStatus)htMenuList[enFieldItemMenu.FaceRight]).Visible = true;
        ((MenuStatus)htMenuList[enFieldItemMenu.FaceUp]).Visible = true;
        ((MenuStatus)htMenuList[enFieldItemMenu.FaceDown]).Visible = true;
        ((MenuStatus)htMenuList[enFieldItemMenu.FaceLeft]).Checked = iZone.IsFacing(FieldData.Item.enFacing.Left);
        ((MenuStatus)htMenuList[enFieldItemMenu.FaceRight]).Checked = iZone.IsFacing(FieldData.Item.enFacing.Right);
        ((MenuStatus)htMenuList[enFieldItemMenu.FaceUp]).Checked = iZone.IsFacing(FieldData.Item.enFacing.Up);
        ((MenuStatus)htMenuList[enFieldItemMenu.FaceDown]).Checked = iZone.IsFacing(FieldData.Item.enFacing.Down);
        // We have no image so we do not need this menu
        if (iZone.ImageId == -1) {
          ((MenuStatus)htMenuList[enFieldItemMenu.ZoneProperties]).Visible = false;
        }
      }

      return true;
    }

    /// <summary>
    /// Acts on the first item of alItems as an ItemZone; pointScreen and iLineNo are not read.
    /// </summary>
    public override void ProcessMenuItem (
      enFieldItemMenu iMenuItem, ref FieldData.ItemList alItems, ref FieldData.Point oItemPoint, Point pointScreen, int iLineNo) {

      // Get the Player/Zone out of the FieldData.Items.List
      FieldData.ItemZone iZone = (FieldData.ItemZone)alItems[0];
      UndoItemOwner oUndoItemOwner;
      switch (iMenuItem) {
        // ####################################
        // ## Properties for Team Zones (Item)
        case enFieldItemMenu.ZoneProperties:
          // Show Properties For Item (OK)
          if (ViewCtrl.ShowZonePropertiesForm (iZone, Data.FieldHeader.Rotation)) {
            // If Position was modified recalculate!
            // (no Undo because settings may be canceled ...)
            iZone.ItemPoint.SetXYWH (iZone.ItemPoint.PointX, iZone.ItemPoint.PointY, iZone.ItemPoint.PointW, iZone.ItemPoint.PointH);
          }
          break;
        // #########################################
        // ## Delete the Zone (Item)
        case enFieldItemMenu.DeleteZone:
          // The zone is deleted without an undo entry being added here.
          Data.DeleteItem(iZone);
          break;

        // #############################################
        // ## Facing Direction
        case enFieldItemMenu.FaceLeft:
          // Save Position for Undo
          oUndoItemOwner = new UndoItemOwner();
          // For each facing choice, a copy of the zone is taken before Facing changes, so the undo
          // entry holds the previous direction.
          oUndoItemOwner.Action = enUndoAction.Change;
          oUndoItemOwner.Item = iZone.Copy ();
          // Set new Facing Direction
          iZone.Facing = FieldData.Item.enFacing.Left;
          Data.UndoList.Add (oUndoItemOwner);
        break;
        
        case enFieldItemMenu.FaceRight:
          // Save Position for Undo
          oUndoItemOwner = new UndoItemOwner();
          oUndoItemOwner.Action = enUndoAction.Change;
          oUndoItemOwner.Item = iZone.Copy ();
          // Set new Facing Direction
          iZone.Facing = FieldData.Item.enFacing.Right;
          Data.UndoList.Add (oUndoItemOwner);
        break;
        
        case enFieldItemMenu.FaceUp:
          // Save Position for Undo
          oUndoItemOwner = new UndoItemOwner();
          oUndoItemOwner.Action = enUndoAction.Change;
          oUndoItemOwner.Item = iZone.Copy ();
          // Set new Facing Direction
          iZone.Facing = FieldData.Item.enFacing.Up;
          Data.UndoList.Add (oUndoItemOwner);
        break;
        
        case enFieldItemMenu.FaceDown:
          // Save Position for Undo
          oUndoItemOwner = new UndoItemOwner();
          oUndoItemOwner.Action = enUndoAction.Change;
          oUndoItemOwner.Item = iZone.Copy ();
          // Set new Facing Direction
          iZone.Facing = FieldData.Item.enFacing.Down;
          Data.UndoList.Add (oUndoItemOwner);
        break;

        // Chosen tag properties do nothing for zones.
        case enFieldItemMenu.TagProperties:
          break;
      }
    }
    #endregion

    #endregion


    #region -- #### H E L P   M E T H O D S #### --
 
    /// <summary>
    /// Tests the eight handles in array order and stops at the first hit, returning its index or
    /// -1. Each hit area runs from the handle's Left to Right + 5, so a 5-pixel handle accepts 11
    /// pixels across: a handle at x 100 accepts x 100 to 110. On a hit, the index is cast to
    /// enZoneGrabHandle to set the cursor.
    /// </summary>
    private int IsMouseOverGrabHandle (FieldData.Point oPoint, Point e) {
      bool gotcha = false;
      int i = 0;
      Rectangle[] aiHandles = GetZoneGrabHandles(oPoint);
      while ((!gotcha) && i < aiHandles.Length) {
        if ((System.Math.Round((double)e.X) >= aiHandles[i].Left) && (System.Math.Round((double)e.X) <= aiHandles[i].Right + 5)
        && (System.Math.Round((double)e.Y) >= aiHandles[i].Top)  && (System.Math.Round((double)e.Y) <= aiHandles[i].Bottom + 5)) {
          gotcha = true;
          ViewCtrl.SetZoneCursor((enZoneGrabHandle)i);
        }
        else {
          i++;
        }
      }
      if (!gotcha) {
        i = -1;
      }
      return i;
    }

    /// <summary>
    /// Builds eight 5 by 5 handles around the zone's rounded rectangle, in order top-left, top,
    /// top-right, left, right, bottom-left, bottom, bottom-right, which matches the index
    /// IsMouseOverGrabHandle returns. For x 10, y 20, width 100 and height 40, the top-middle
    /// handle starts at x 58 and spans 58 to 63 around the middle, 60, and the right-hand handles
    /// start at x 105.
    /// </summary>
    private Rectangle[] GetZoneGrabHandles (FieldData.Point oPoint) {     
      Rectangle r = new Rectangle(
        (int)Math.Round(oPoint.PointX),
        (int)Math.Round(oPoint.PointY),
        (int)Math.Round(oPoint.PointW),
        (int)Math.Round(oPoint.PointH));
      Rectangle[] aiGripBounds = new Rectangle[8];
      aiGripBounds[0] = new Rectangle(r.Left,  r.Top, 5, 5);                      // Top Left
      aiGripBounds[1] = new Rectangle(r.Left + r.Width / 2 - 2, r.Top, 5, 5);     // Top Middle
      aiGripBounds[2] = new Rectangle(r.Right - 5, r.Top, 5, 5);                  // Top Right
      aiGripBounds[3] = new Rectangle(r.Left, r.Top + r.Height / 2 - 2, 5, 5);    // Middle Left
      aiGripBounds[4] = new Rectangle(r.Right - 5, r.Top + r.Height / 2 - 2, 5, 5);// Middle Right
      aiGripBounds[5] = new Rectangle(r.Left, r.Bottom - 5, 5, 5);                // Bottom Left
      aiGripBounds[6] = new Rectangle(r.Left + r.Width / 2 - 2, r.Bottom - 5, 5, 5); // Bottom Middle
      aiGripBounds[7] = new Rectangle(r.Right - 5, r.Bottom - 5, 5, 5);           // Bottom Right
      return aiGripBounds;
    }

    #endregion

  }
}
