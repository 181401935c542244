/*
 * Handles the user's edits to the field editor: it holds the field data, field info, renderer and
 * view controller, tracks a mouse state, drops dragged items onto the field and runs the
 * right-click context menu. Subclasses supply the mouse, key and paint handlers, and the shared
 * references must be set before any drag or menu method runs. On a right click, MouseUpRight
 * hit-tests a point, InitMenu builds a fresh table of MenuStatus entries, and SetFieldMenu and the
 * per-type Menu helpers set their Visible, Checked and sub-menu state. ViewCtrl.ShowFieldItemMenu
 * then returns the choice, and ProcessMenuItem passes it to a ProcessMenu handler that edits Data
 * and usually adds an undo record. GetZoomByList is a static helper that steps through a fixed
 * ladder of zoom factors.
 */
using System;
using System.Xml.Schema;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using System.Reflection;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Summary description for FieldLogicBase.
	/// </summary>
	public abstract class FieldLogicBase
	{
		#region Mouse State
		/// <summary>
		/// The states the field's mouse handling moves through; MouseUpRight builds a context menu
		/// only while the state is None.
		/// </summary>
		public enum enMouseState
			{
			None = 0,
			ItemSelected = 1,
			Moving = 2,
			DrawingLine = 3,
			DrawingDelay = 4,
			DrawingZone = 5,
			InMenu = 6,
			InRename = 7,
			MovingField = 8,
			SelectingGroup = 9,
			GroupSelected = 10,
			GroupMoving = 11,
			ZoneSelected = 12,
			ZoneMoving = 13,
			ZoneResize = 14,
			ZoomIn = 15,
			ZoomOut = 16,
			}
		#endregion

		#region Fields
			/// <summary>
			/// Shared model and view references; the drag and menu methods dereference Data and
			/// ViewCtrl, and Info and Render are only exposed here.
			/// </summary>
			private FieldData oFieldData = null;
			private FieldInfo oFieldInfo = null;
			private FieldViewController oViewCtrl = null;
			private RenderField oFieldRender = null;

			/// <summary>
			/// iLastMouseState is written by the MouseState setter, so it always holds the state
			/// before the most recent assignment.
			/// </summary>
			private enMouseState iMouseState = enMouseState.None;
			private enMouseState iLastMouseState = enMouseState.None;
			/// <summary>
			/// Only read and written through the Selection property.
			/// </summary>
			private Rectangle rectSelection;

			/// <summary>
			/// Starts true and is reset to true by the full constructor.
			/// </summary>
			private bool bCanPaint = true;
		#endregion

		#region Form Stuff
			/// <summary>Allow code to modify Field Fixture data (e.g. Points, Items, Association, UndoList)
			/// </summary>
			public abstract bool MouseUp(Point e);
			/// <summary>Allow code to modify Field Fixture data (e.g. Points, Items, Association, UndoList)
			/// </summary>
			public abstract bool MouseDown(Point e);
			/// <summary>Allow code to modify Field Fixture data (e.g. Points, Items, Association, UndoList)
			/// </summary>
			public abstract bool MouseMove(Point e);
			/// <summary>Paint all items
			/// </summary>
			public abstract void OnPaint(Graphics g, Point oOffset);
			/// <summary>
			/// Process key up events
			/// </summary>
			public abstract bool KeyUp(KeyEventArgs e);
			/// <summary>
			/// Process key down events
			/// </summary>
			public abstract bool KeyDown(KeyEventArgs e);
		#endregion

		#region Properties
			/// <summary>Get or Set current Field state (see enum MouseState)
			/// </summary>
			public enMouseState MouseState
			{
				get{return this.iMouseState;}
				set
				{
					// The old value is saved before overwriting; going from None to Moving leaves
					// LastMouseState None, and setting Moving twice leaves both Moving.
					this.iLastMouseState = this.iMouseState;
					this.iMouseState = value;
				}
			}
			/// <summary>Get or Set the last Field state (see enum MouseState)
			/// </summary>
			public enMouseState LastMouseState
			{
				get{return this.iLastMouseState;}
				// Writing LastMouseState directly does not touch the current state.
				set{this.iLastMouseState = value;}
			}
			public FieldData Data
			{
				get{return this.oFieldData;}
				set{this.oFieldData = value;}
			}
			public FieldInfo Info
			{
				get{return this.oFieldInfo;}
				set{this.oFieldInfo = value;}
			}
			public RenderField Render
			{
				get{return this.oFieldRender;}
				set{this.oFieldRender = value;}
			}
			public FieldViewController ViewCtrl
			{
				get{return this.oViewCtrl;}
				set{this.oViewCtrl = value;}
			}
			public Rectangle Selection
			{
				get{return this.rectSelection;}
				set{this.rectSelection = value;}
			}
			public bool CanPaint
			{
				get{return this.bCanPaint;}
				set{this.bCanPaint = value;}
			}
		#endregion

		#region New
			/// <summary>
			/// Leaves every reference null, so Data, Info, Render and ViewCtrl must be assigned
			/// through the properties before dragging or opening a menu.
			/// </summary>
			public FieldLogicBase()
			{
			}
			
			/// <summary>
			/// Also resets both mouse states to None and CanPaint to true.
			/// </summary>
			public FieldLogicBase(FieldData oData, FieldInfo oInfo, RenderField oRender, FieldViewController oCtrl)
			{
				this.oFieldData = oData;
				this.oFieldInfo = oInfo;
				this.oFieldRender = oRender;
				this.oViewCtrl = oCtrl;
				this.iMouseState = enMouseState.None;
				this.iLastMouseState = enMouseState.None;

				this.bCanPaint = true;
			}
		#endregion

		#region Drag and Drop
			/// <summary>Tries to add an item to a point if there was only one item there (player)
			/// </summary>
			public bool DragDrop(Point e, ImageInfo oImgInfo)
			{
				bool b = true;
				enItemType iType = oImgInfo.ItemType;

				// The image info is scaled to the field's current scale only on a real drop;
				// DragOver creates nothing, so it skips this step.
				oImgInfo.Scale(this.Data.FieldHeader.Scale);
				b = this.DragFindItem(e, oImgInfo, true);	// do with save
				return b;
			}
			/// <summary>Test to see if an item can be dropped at the point
			/// </summary>
			public bool DragOver(Point e, ImageInfo oImgInfo)
			{
				// with no save
				return DragFindItem(e, oImgInfo, false);
			}

			/// <summary>Tries to add an item to a point if there was only one item there (player)
			/// </summary>
			private bool DragFindItem(Point e, ImageInfo oImgInfo, bool bSave)
			{
				// b starts true and no path sets it false, so DragDrop and DragOver return true
				// for every input, including drops that add nothing.
				bool b = true;
				enItemType iType = oImgInfo.ItemType;
				FieldData.Point oPoint;

				FieldData.Item oItemOwner = null;
				FieldData.Item oItem = null;

				// Every drag-over and drop clears all point selections first; the ball-on-player
				// case below then selects only the target point.
				this.Data.Points.ClearSelected();

				switch (iType)
				{
					// A ball dropped on an existing point of the current layer attaches only when
					// that point holds exactly one item, a Player with no outgoing associations;
					// any other occupied point gets nothing.
					case enItemType.Ball:
						// Returns null when no point is at these coordinates; the ball is then
						// placed free at the drop position.
						oPoint = this.Data.Points.GetPointByXY(e.X, e.Y, this.ViewCtrl.CurrentLayer);
						if (oPoint != null)
						{
							FieldData.ItemList aliItems = this.Data.Items.GetItemsByPoint(oPoint);
							if (aliItems.Count == 1)
							{
								oItemOwner = (FieldData.Item)aliItems[0];
								if (oItemOwner.ItemType == enItemType.Player)
								{
									ArrayList alAssoc = this.Data.Associations.GetSourceItems(oItemOwner);
									if (alAssoc.Count == 0)
									{
										// add ball and association and store
										// in Undo list
										b = true;
										// The target point is selected even without saving, so
										// DragOver highlights where the ball would attach.
										oPoint.IsSelected = true;

										if (bSave)
										{
											// The ball goes at the player's own point, its OwnerId
											// is the player's id, and the new Normal association
											// from player to ball is stored in the same undo
											// record as the ball.
											UndoItem oUndoOwned = new UndoItem();
											oItem = this.Data.AddItem(iType,
												oImgInfo, oItemOwner.ItemPoint);
											oUndoOwned.Item = oItem;
											oItem.OwnerId = oItemOwner.ItemId;
											oUndoOwned.Assoications.Add(this.Data.AddAssociation(oItemOwner, oItem, null, true, enAssoicationMode.Normal));
											Data.UndoList.Add(oUndoOwned);
										}
									}
								}
							}
						}
						else
						{
							// A free ball is recorded as a plain Add undo entry with no
							// associations.
							if (bSave)
							{
								oItem = this.Data.AddItem(iType, oImgInfo, e.X, e.Y, this.ViewCtrl.CurrentLayer);
								UndoItemOwner oUndoMarker = new UndoItemOwner();
								oUndoMarker.Action = enUndoAction.Add;
								oUndoMarker.Item = oItem;
								Data.UndoList.Add(oUndoMarker);
							}
						}
						break;
					// Any other item type is placed at the drop coordinates on the current layer
					// with no hit test, and only when saving.
					default:
						if (bSave)
						{
							oItem = this.Data.AddItem(iType, oImgInfo, e.X, e.Y, this.ViewCtrl.CurrentLayer);
							UndoItemOwner oUndoOwner = new UndoItemOwner();
							oUndoOwner.Action = enUndoAction.Add;
							oUndoOwner.Item = oItem;
							Data.UndoList.Add(oUndoOwner);
						}
						break;
				}
				return b;
			}
		#endregion

		#region Context Menu

		/// <summary>
		/// One MenuStatus per enFieldItemMenu value, rebuilt on every right click; the Menu helpers
		/// cast entries from it, so it must be built before SetFieldMenu runs.
		/// </summary>
		private Hashtable htMenuList = null;

		private void InitMenu()
		{
			// 33 is only the starting capacity. Building new MenuStatus objects each time means no
			// Visible, Checked or sub-menu state carries over from the last menu.
			htMenuList = new Hashtable(33);
			MenuStatus oStatus;
			foreach(enFieldItemMenu menu in Enum.GetValues(typeof(enFieldItemMenu)))
			{
				oStatus = new MenuStatus();
				htMenuList.Add(menu, oStatus);
			}
		}

		/// <summary>
		/// e is used both to hit-test the field and as the position where the menu is shown; the
		/// result is always true.
		/// </summary>
		public virtual bool MouseUpRight(Point e)
		{
			bool b = true;
			Point oPointScreen = e;
			// The table is rebuilt even when the state is not None and no menu will be shown.
			InitMenu();
			if (this.MouseState == enMouseState.None)
			{
				FieldData.Point oPoint = this.Data.Points.GetPointByXY(e.X, e.Y, this.ViewCtrl.CurrentLayer);
				if (oPoint != null)
				{
					bool c = true;
					FieldData.ItemList aliItems = this.Data.Items.GetItemsByPoint(oPoint);
					if (aliItems.Count > 0)
					{
						c = SetFieldMenu(ref aliItems);
						// Alignment entries appear only when the right-clicked point is itself
						// selected and more than one normal-mode point is selected on the current
						// layer; the clicked point becomes the reference.
						if (oPoint.IsSelected && this.Data.Points.PointsSelectedCount(enPointMode.Normal, this.ViewCtrl.CurrentLayer) > 1)
						{
							((MenuStatus)htMenuList[enFieldItemMenu.Align]).Visible = true;
							((MenuStatus)htMenuList[enFieldItemMenu.AlignLeft]).Visible = true;
							((MenuStatus)htMenuList[enFieldItemMenu.AlignRight]).Visible = true;
							((MenuStatus)htMenuList[enFieldItemMenu.AlignTop]).Visible = true;
							((MenuStatus)htMenuList[enFieldItemMenu.AlignBottom]).Visible = true;
							((MenuStatus)htMenuList[enFieldItemMenu.AlignCentreH]).Visible = true;
							((MenuStatus)htMenuList[enFieldItemMenu.AlignCentreV]).Visible = true;
						}
					}
					else
					{
						// No menu items for item
						c = false;
						Trace.WriteLine("Point has no items.", "Field Logic Item Menu");
					}
					if (c)
					{
						// The returned string holds the menu value as an integer, optionally
						// followed by '-' and a line item id that hit-line sub-menu entries carry;
						// "5-3" gives menu value 5 and iLineNo 3.
						string sMenuItem = ViewCtrl.ShowFieldItemMenu(oPointScreen, this.htMenuList);
						int iLineNo=0;

						// An empty result splits to one empty part, so a dismissed menu does
						// nothing; a non-numeric part makes int.Parse throw.
						string[] aryMenuItem = sMenuItem.Split('-');
						if (aryMenuItem[0] != "")
						{

							enFieldItemMenu iMenuItem = (enFieldItemMenu)int.Parse(aryMenuItem[0]);
							iLineNo = 0;
							if (aryMenuItem.Length > 1)
							{
								iLineNo = int.Parse(aryMenuItem[1]);
							}
							// A None choice falls through without any change.
							if (iMenuItem == enFieldItemMenu.None)
							{
								// skip out of method
							}
							else
							{
								this.ProcessMenuItem(iMenuItem, ref aliItems, ref oPoint, oPointScreen, iLineNo);
							}
						}
					}
				}
			}
			return b;
		}

		/// <summary>
		/// Returns true when at least one item at the point added menu entries; item types not in
		/// the switch add nothing. All items write into the same shared table, so later items can
		/// change what earlier ones set.
		/// </summary>
		public virtual bool SetFieldMenu(ref FieldData.ItemList alItems)
		{
			bool b = false;
			// Hit lines are counted first, so each can be numbered when a point holds several.
			// With two Hit lines and one Receive line, the Hit lines go through MenuLineHit as 1
			// and 2 of 2 and the Receive line goes through MenuLine.
			int iHitlinesCount = alItems.GetBaseLineTypeCount(enBaseLineType.Hit);
			int iHitLineNo = 0;
			foreach (FieldData.Item oItem in alItems)
			{
				switch (oItem.ItemType)
				{
					case enItemType.Ball:
						if (this.MenuBall((FieldData.ItemBall)oItem))
						{
							b = true;
						}
						break;
					case enItemType.Marker:
						if (this.MenuMaker((FieldData.ItemMarker)oItem))
						{
							b = true;
						}
						break;
					case enItemType.Line:
						if (oItem.IsBaseLineType(enBaseLineType.Hit) && iHitlinesCount > 1) // more than 1 hitline present
						{
							iHitLineNo++;
							if (this.MenuLineHit((FieldData.ItemLine)oItem, iHitLineNo, iHitlinesCount))
							{
								b = true;
							}
						}
						else if (this.MenuLine((FieldData.ItemLine)oItem))
						{
							b = true;
						}
						break;
					case enItemType.Player:
						if (this.MenuPlayer((FieldData.ItemPlayer)oItem))
						{
							b = true;
						}
						break;
					// Labels get their own properties and delete entries, plus the facing entries
					// checked from the label's current facing.
					case enItemType.Label:
						((MenuStatus)htMenuList[enFieldItemMenu.LabelProperties]).Visible = true;
						((MenuStatus)htMenuList[enFieldItemMenu.DeleteLabel]).Visible = true;
						((MenuStatus)htMenuList[enFieldItemMenu.PlayerMenu]).Visible = true;
						((MenuStatus)htMenuList[enFieldItemMenu.FaceLeft]).Visible = true;
						((MenuStatus)htMenuList[enFieldItemMenu.FaceRight]).Visible = true;
						((MenuStatus)htMenuList[enFieldItemMenu.FaceUp]).Visible = true;
						((MenuStatus)htMenuList[enFieldItemMenu.FaceDown]).Visible = true;
						((MenuStatus)htMenuList[enFieldItemMenu.FaceLeft]).Checked = oItem.IsFacing(FieldData.Item.enFacing.Left);
						((MenuStatus)htMenuList[enFieldItemMenu.FaceRight]).Checked = oItem.IsFacing(FieldData.Item.enFacing.Right);
						((MenuStatus)htMenuList[enFieldItemMenu.FaceUp]).Checked = oItem.IsFacing(FieldData.Item.enFacing.Up);
						((MenuStatus)htMenuList[enFieldItemMenu.FaceDown]).Checked = oItem.IsFacing(FieldData.Item.enFacing.Down);
						b = true;
						break;
				}
			}
			return b;
		}

		/// <summary>
		/// Offers DeleteDelay when the ball starts any Delay association, and a delete entry that
		/// depends on how the ball is linked.
		/// </summary>
		private bool MenuBall(FieldData.ItemBall oItem)
		{
			bool b = false;
			// Associations that end at the ball; their SourceItem is the item the ball came from.
			ArrayList alAssoc = Data.Associations.GetTargetItems(oItem);
			ArrayList alDelay = Data.Associations.GetSourceItemsByMode(oItem, enAssoicationMode.Delay);
			if (alDelay.Count > 0)
			{
				((MenuStatus)htMenuList[enFieldItemMenu.DeleteDelay]).Visible = true;
			}
			// With exactly one incoming association and no outgoing ones, a ball held by a Player
			// offers DeleteBall and any other ball offers DeleteLine. With one incoming and some
			// outgoing, the result is false. With zero or several incoming, DeleteBall is offered.
			if (alAssoc.Count == 1)
			{
				FieldData.ItemAssociation oAssoc = (FieldData.ItemAssociation)alAssoc[0];
				alAssoc = Data.Associations.GetSourceItems(oItem);
				if (alAssoc.Count == 0)
				{
					b = true;
					if (oAssoc.SourceItem.ItemType == enItemType.Player)
					{
						((MenuStatus)htMenuList[enFieldItemMenu.DeleteBall]).Visible = true;
					}
					else
					{
						((MenuStatus)htMenuList[enFieldItemMenu.DeleteLine]).Visible = true;
					}
				}
			}
			else
			{
				b = true;
				((MenuStatus)htMenuList[enFieldItemMenu.DeleteBall]).Visible = true;
			}
			return b;
		}

		/// <summary>
		/// Always returns true: properties and facing entries are always shown, and the entries
		/// below are added by association checks.
		/// </summary>
		private bool MenuPlayer(FieldData.ItemPlayer oItem)
		{
			bool b = false;

			ArrayList alAssoc = this.Data.Associations.GetSourceItems(oItem);
			b = true;
			((MenuStatus)htMenuList[enFieldItemMenu.PlayerMenu]).Visible = true;
			((MenuStatus)htMenuList[enFieldItemMenu.PlayerProperties]).Visible = true;
			((MenuStatus)htMenuList[enFieldItemMenu.FaceLeft]).Visible = true;
			((MenuStatus)htMenuList[enFieldItemMenu.FaceRight]).Visible = true;
			((MenuStatus)htMenuList[enFieldItemMenu.FaceUp]).Visible = true;
			((MenuStatus)htMenuList[enFieldItemMenu.FaceDown]).Visible = true;
			((MenuStatus)htMenuList[enFieldItemMenu.FaceLeft]).Checked = oItem.IsFacing(FieldData.Item.enFacing.Left);
			((MenuStatus)htMenuList[enFieldItemMenu.FaceRight]).Checked = oItem.IsFacing(FieldData.Item.enFacing.Right);
			((MenuStatus)htMenuList[enFieldItemMenu.FaceUp]).Checked = oItem.IsFacing(FieldData.Item.enFacing.Up);
			((MenuStatus)htMenuList[enFieldItemMenu.FaceDown]).Checked = oItem.IsFacing(FieldData.Item.enFacing.Down);
			// Tag entries need exactly one Tag association from the player.
			ArrayList alTag = this.Data.Associations.GetSourceItemsByMode(oItem, enAssoicationMode.Tag);
			if (alTag.Count == 1)
			{
				((MenuStatus)htMenuList[enFieldItemMenu.TagProperties]).Visible = true;
				((MenuStatus)htMenuList[enFieldItemMenu.DeleteTag]).Visible = true;
			}
			ArrayList alDelay = this.Data.Associations.GetSourceItemsByMode(oItem, enAssoicationMode.Delay);
			if (alDelay.Count > 0)
			{
				((MenuStatus)htMenuList[enFieldItemMenu.DeleteDelay]).Visible = true;
			}
			// DeletePlayer appears only for a player with no associations in either direction, so
			// a player that owns a dropped ball is not deletable here.
			if (alAssoc.Count == 0)
			{
				alAssoc = Data.Associations.GetTargetItems(oItem);
				if (alAssoc.Count == 0)
				{
					b = true;
					((MenuStatus)htMenuList[enFieldItemMenu.DeletePlayer]).Visible = true;
				}
			}
			return b;
		}

		/// <summary>
		/// Always returns true. ToCurve is reset to hidden for each line, so its check mark is set
		/// fresh, and Receive and Hit lines later hide it again in favour of their own curve
		/// entries.
		/// </summary>
		private bool MenuLine(FieldData.ItemLine oItem)
		{
			bool b = false;

			ArrayList alAssoc = Data.Associations.GetSourceItems(oItem);
			b = true;
			((MenuStatus)htMenuList[enFieldItemMenu.ChangeLine]).Visible = true;
			((MenuStatus)htMenuList[enFieldItemMenu.ToCurve]).Visible = false;
			// Rebound lines never offer ToCurve; the entry is checked when the line is already in
			// Curve mode.
			if (oItem.LineType.CanCurve && oItem.LineMode != enLineMode.Rebound)
			{
				if (!(((MenuStatus)htMenuList[
					enFieldItemMenu.ToCurve]).Visible))
				{
					((MenuStatus)htMenuList[
						enFieldItemMenu.ToCurve]).Visible = true;
					if (oItem.LineMode == enLineMode.Curve)
					{
						((MenuStatus)htMenuList[
							enFieldItemMenu.ToCurve]).Checked = true;
					}
					else
					{
						((MenuStatus)htMenuList[
							enFieldItemMenu.ToCurve]).Checked = false;
					}
				}
				else
				{
					((MenuStatus)htMenuList[
						enFieldItemMenu.ToCurve]).Visible = true;
				}
			}

			// ToRebound needs the field info to allow extending hit lines, a Hit base type and a
			// mode other than Curve; it is checked when the line is already Rebound.
			if (Info.CanExtendHitLine)
			{
				if (oItem.LineType.BaseType == enBaseLineType.Hit)
				{
					if (oItem.LineMode != enLineMode.Curve)
					{
						((MenuStatus)htMenuList[enFieldItemMenu.ToRebound]).Visible = true;
						if (oItem.LineMode == enLineMode.Rebound)
						{
							((MenuStatus)htMenuList[enFieldItemMenu.ToRebound]
								).Checked = true;
						}
						else
						{
							((MenuStatus)htMenuList[enFieldItemMenu.ToRebound]
								).Checked = false;
						}
					}
				}
			}

			ArrayList alDelay = this.Data.Associations.GetSourceItemsByMode(oItem, enAssoicationMode.Delay);
			if (alDelay.Count > 0)
			{
				((MenuStatus)htMenuList[enFieldItemMenu.DeleteDelay]).Visible = true;
			}
			// Whether DeleteLine appears depends on the base type and on the line's outgoing
			// associations.
			switch (oItem.LineType.BaseType)
			{
				// Move and Dribble lines can be deleted only when nothing starts from them, and
				// they never offer the hit or receive curve entries.
				case enBaseLineType.Move:
					if (alAssoc.Count == 0)
					{
						b = true;
						((MenuStatus)htMenuList[enFieldItemMenu.DeleteLine]).Visible = true;
					}
					((MenuStatus)htMenuList[enFieldItemMenu.ToCurveHit]).Visible = false;
					((MenuStatus)htMenuList[enFieldItemMenu.ToCurveReceive]).Visible = false;
					break;
				case enBaseLineType.Dribble:
					if (alAssoc.Count == 0)
					{
						b = true;
						((MenuStatus)htMenuList[enFieldItemMenu.DeleteLine]).Visible = true;
					}
					((MenuStatus)htMenuList[enFieldItemMenu.ToCurveHit]).Visible = false;
					((MenuStatus)htMenuList[enFieldItemMenu.ToCurveReceive]).Visible = false;
					break;
				case enBaseLineType.Receive:
					// A Receive line is deletable only when exactly one association starts from
					// it.
					if (alAssoc.Count == 1)
					{
						b = true;
						((MenuStatus)htMenuList[enFieldItemMenu.DeleteLine]).Visible = true;
					}
					if (oItem.LineType.CanCurve && oItem.LineMode != enLineMode.Rebound)
					{
						((MenuStatus)htMenuList[
							enFieldItemMenu.ToCurveReceive]).Visible = true;
						if (oItem.LineMode == enLineMode.Normal)
						{
							((MenuStatus)htMenuList[
								enFieldItemMenu.ToCurveReceive]).Checked = false;
						}
						else
						{
							((MenuStatus)htMenuList[
								enFieldItemMenu.ToCurveReceive]).Checked = true;
						}
						((MenuStatus)htMenuList[
							enFieldItemMenu.ToCurve]).Visible = false;
					}
					((MenuStatus)htMenuList[enFieldItemMenu.ReceiveMode]).Visible = true;
					((MenuStatus)htMenuList[enFieldItemMenu.ReceiveModeWait]).Visible = true;
					((MenuStatus)htMenuList[enFieldItemMenu.ReceiveModeNoWait]).Visible = true;
					((MenuStatus)htMenuList[enFieldItemMenu.ReceiveModeLookAHead]).Visible = true;
					((MenuStatus)htMenuList[enFieldItemMenu.ReceiveModeNoWait]).Checked = false;
					((MenuStatus)htMenuList[enFieldItemMenu.ReceiveModeLookAHead]).Checked = false;
					// Checks the entry that matches the line's current receive mode.
					switch (oItem.ReceiveMode)
					{
						case enReceiveMode.Wait:
							((MenuStatus)htMenuList[enFieldItemMenu.ReceiveModeWait]).Checked = true;
							break;
						case enReceiveMode.NoWait:
							((MenuStatus)htMenuList[enFieldItemMenu.ReceiveModeNoWait]).Checked = true;
							break;
						case enReceiveMode.LookAHead:
							((MenuStatus)htMenuList[enFieldItemMenu.ReceiveModeLookAHead]).Checked = true;
							break;
					}
					break;
				case enBaseLineType.Hit:
					// A Hit line with nothing after it is deletable only if IsItemLastLine holds
					// for its owner and id.
					if (alAssoc.Count == 0)
					{
						if (this.Data.Associations.IsItemLastLine(oItem.OwnerId, oItem.ItemId))
						{
							b = true;
							((MenuStatus)htMenuList[enFieldItemMenu.DeleteLine]).Visible = true;
							((MenuStatus)htMenuList[enFieldItemMenu.ToCurveReceive]).Visible = false;
						}
					}
					else if (alAssoc.Count == 1)
					{
						// With one outgoing association, the line is deletable when that
						// association's target itself has exactly one outgoing association.
						FieldData.ItemAssociation oAssoc = (FieldData.ItemAssociation)alAssoc[0];
						alAssoc = this.Data.Associations.GetSourceItems(oAssoc.TargetItem);
						if (alAssoc.Count == 1)
						{
							b = true;
							((MenuStatus)htMenuList[enFieldItemMenu.DeleteLine]).Visible = true;
						}
					}
					if (oItem.LineType.CanCurve && oItem.LineMode != enLineMode.Rebound)
					{
						((MenuStatus)htMenuList[
							enFieldItemMenu.ToCurveHit]).Visible = true;
						if (oItem.LineMode == enLineMode.Normal)
						{
							((MenuStatus)htMenuList[
								enFieldItemMenu.ToCurveHit]).Checked = false;
						}
						else
						{
							((MenuStatus)htMenuList[
								enFieldItemMenu.ToCurveHit]).Checked = true;
						}
						((MenuStatus)htMenuList[
							enFieldItemMenu.ToCurve]).Visible = false;
					}
					break;
				// Label lines are always deletable.
				case enBaseLineType.LabelLine:
					b = true;
					((MenuStatus)htMenuList[enFieldItemMenu.DeleteLine]).Visible = true;
					break;
			}
			return b;
		}

		/// <summary>
		/// Used when a point holds several Hit lines. Instead of top-level entries, each line adds
		/// a sub-menu entry carrying its ItemId, which comes back after the '-' as iLineNo. The
		/// result is always true.
		/// </summary>
		private bool MenuLineHit(FieldData.ItemLine oItem, int iHitNo, int iTotalHitlines)
		{
			bool b = true;

			ArrayList alAssoc = this.Data.Associations.GetSourceItems(oItem);

			// The label is the item's text plus its 1-based ordinal among the hit lines at the
			// point, for example "...(2)" for the second.
			string sItemName = oItem.ToString() + "(" + iHitNo.ToString() + ")";
			((MenuStatus)htMenuList[enFieldItemMenu.ChangeLine]).Visible = true;
			((MenuStatus)htMenuList[enFieldItemMenu.ChangeLine]).SubMenu.Add(
				new MenuStatus(true, false, oItem.ItemId, sItemName));
			((MenuStatus)htMenuList[enFieldItemMenu.ToCurve]).Visible = false;
			((MenuStatus)htMenuList[enFieldItemMenu.ToRebound]).Visible = false;

			ArrayList alDelay = this.Data.Associations.GetSourceItemsByMode(oItem, enAssoicationMode.Delay);
			if (alDelay.Count > 0)
			{
				((MenuStatus)htMenuList[enFieldItemMenu.DeleteDelay]).Visible = true;
			}
			// Deletability follows the same rules as the Hit case in MenuLine, but adds a
			// DeleteLine sub-entry instead of showing DeleteLine.
			if (alAssoc.Count == 0)
			{
				if (this.Data.Associations.IsItemLastLine(oItem.OwnerId, oItem.ItemId))
				{
					b = true;
					((MenuStatus)htMenuList[
						enFieldItemMenu.DeleteLine]).SubMenu.Add(new MenuStatus(
						true, false, oItem.ItemId, sItemName));
					((MenuStatus)htMenuList[enFieldItemMenu.ToCurveReceive]
						).Visible = false;
				}
			}
			else if (alAssoc.Count == 1)
			{
				FieldData.ItemAssociation oAssoc = (FieldData.ItemAssociation)alAssoc[0];
				alAssoc = this.Data.Associations.GetSourceItems(oAssoc.TargetItem);
				if (alAssoc.Count == 1)
				{
					b = true;
					((MenuStatus)htMenuList[enFieldItemMenu.DeleteLine]).SubMenu.Add(
						new MenuStatus(
						true, false, oItem.ItemId, sItemName));
				}
			}
			// The ToCurveHit sub-entry is checked when the line is not Normal, and Rebound lines
			// get no entry.
			if (oItem.LineType.CanCurve && oItem.LineMode != enLineMode.Rebound)
			{
				if (oItem.LineMode == enLineMode.Normal)
				{
					((MenuStatus)htMenuList[enFieldItemMenu.ToCurveHit]
						).SubMenu.Add(new MenuStatus(
						true, false, oItem.ItemId, sItemName));
				}
				else
				{
					((MenuStatus)htMenuList[
						enFieldItemMenu.ToCurveHit]).SubMenu.Add(new MenuStatus(
						true, true, oItem.ItemId, sItemName));
				}
				b = true;
			}
			return b;
		}

		/// <summary>
		/// Always returns true, with marker properties, delete and facing entries checked from the
		/// marker's facing.
		/// </summary>
		private bool MenuMaker(FieldData.ItemMarker oItem)
		{
			bool b = false;
			b = true;
			((MenuStatus)htMenuList[enFieldItemMenu.MarkerProperties]).Visible = true;
			((MenuStatus)htMenuList[enFieldItemMenu.DeleteMarker]).Visible = true;
			((MenuStatus)htMenuList[enFieldItemMenu.PlayerMenu]).Visible = true;
			((MenuStatus)htMenuList[enFieldItemMenu.FaceLeft]).Visible = true;
			((MenuStatus)htMenuList[enFieldItemMenu.FaceRight]).Visible = true;
			((MenuStatus)htMenuList[enFieldItemMenu.FaceUp]).Visible = true;
			((MenuStatus)htMenuList[enFieldItemMenu.FaceDown]).Visible = true;
			((MenuStatus)htMenuList[enFieldItemMenu.FaceLeft]).Checked = oItem.IsFacing(FieldData.Item.enFacing.Left);
			((MenuStatus)htMenuList[enFieldItemMenu.FaceRight]).Checked = oItem.IsFacing(FieldData.Item.enFacing.Right);
			((MenuStatus)htMenuList[enFieldItemMenu.FaceUp]).Checked = oItem.IsFacing(FieldData.Item.enFacing.Up);
			((MenuStatus)htMenuList[enFieldItemMenu.FaceDown]).Checked = oItem.IsFacing(FieldData.Item.enFacing.Down);
			return b;
		}

		/// <summary>
		/// alItems and oItemPoint are passed by reference but never reassigned here.
		/// </summary>
		public virtual void ProcessMenuItem(
			enFieldItemMenu iMenuItem, ref FieldData.ItemList alItems,
			ref FieldData.Point oItemPoint, Point pointScreen, int iLineNo)
		{
			// Marks the document dirty before dispatching, even when the handler changes nothing,
			// such as a cancelled form or an item that does not qualify.
			this.ViewCtrl.DocumentDirty();
			// Menu values without a case, such as the group headers, only mark the document dirty.
			switch(iMenuItem)
			{
				case enFieldItemMenu.PlayerProperties:
					ProcessMenuProperties(enItemType.Player, alItems);
					break;
				case enFieldItemMenu.MarkerProperties:
					ProcessMenuProperties(enItemType.Marker, alItems);
					break;
				case enFieldItemMenu.ChangeLine:
					ProcessMenuChangeLine(alItems, iLineNo, pointScreen);
					break;
				case enFieldItemMenu.TagProperties:
					ProcessMenuTagProperties(alItems, pointScreen);
					break;
				case enFieldItemMenu.FaceLeft:
					ProcessMenuFace(FieldData.Item.enFacing.Left, alItems);
					break;
				case enFieldItemMenu.FaceRight:
					ProcessMenuFace(FieldData.Item.enFacing.Right, alItems);
					break;
				case enFieldItemMenu.FaceUp:
					ProcessMenuFace(FieldData.Item.enFacing.Up, alItems);
					break;
				case enFieldItemMenu.FaceDown:
					ProcessMenuFace(FieldData.Item.enFacing.Down, alItems);
					break;
				case enFieldItemMenu.DeleteBall:
					ProcessMenuDeleteBall(alItems);
					break;
				case enFieldItemMenu.DeleteMarker:
					ProcessMenuDeleteMarker(alItems);
					break;
				case enFieldItemMenu.DeleteLabel:
					ProcessMenuDeleteLabel();
					break;
				case enFieldItemMenu.DeletePlayer:
					ProcessMenuDeletePlayer(alItems);
					break;
				case enFieldItemMenu.DeleteLine:
					ProcessMenuDeleteLine(alItems, iLineNo);
					break;
				case enFieldItemMenu.DeleteTag:
					ProcessMenuDeleteTag(alItems);
					break;
				case enFieldItemMenu.DeleteDelay:
					ProcessMenuDeleteDelay(alItems);
					break;
				// ToCurve and ToCurveReceive share a handler that picks the Receive line when the
				// point holds several items.
				case enFieldItemMenu.ToCurve:
				case enFieldItemMenu.ToCurveReceive:
					ProcessMenuToCurve(alItems);
					break;
				case enFieldItemMenu.ToCurveHit:
					ProcessMenuToCurveHit(alItems, iLineNo);
					break;
				case enFieldItemMenu.ToRebound:
					ProcessMenuToRebound(alItems);
					break;
				case enFieldItemMenu.ReceiveModeWait:
				case enFieldItemMenu.ReceiveModeNoWait:
				case enFieldItemMenu.ReceiveModeLookAHead:
					ProcessMenuReceiveMode(iMenuItem, alItems);
					break;
				case enFieldItemMenu.LabelProperties:
					ProcessMenuLabelProperties(alItems);
					break;
				case enFieldItemMenu.AlignLeft:
					ProcessMenuAlignLeft(oItemPoint);
					break;
				case enFieldItemMenu.AlignRight:
					ProcessMenuAlignRight(oItemPoint);
					break;
				case enFieldItemMenu.AlignTop:
					ProcessMenuAlignTop(oItemPoint);
					break;
				case enFieldItemMenu.AlignBottom:
					ProcessMenuAlignBottom(oItemPoint);
					break;
				case enFieldItemMenu.AlignCentreH:
					ProcessMenuAlignCentreH(oItemPoint);
					break;
				case enFieldItemMenu.AlignCentreV:
					ProcessMenuAlignCentreV(oItemPoint);
					break;
			}
		}

		/// <summary>
		/// Process properties
		/// </summary>
		private void ProcessMenuProperties(enItemType iType, FieldData.ItemList alItems)
		{
			// The item is rescaled to the field's scale only when the property form returns true.
			FieldData.Item oItem = alItems.GetItemByType(iType);
			if (this.ViewCtrl.ShowPropertyForm(oItem))
			{
				oItem.Scale(this.Data.FieldHeader.Scale);
			}
		}

		/// <summary>
		/// Process Change Line
		/// </summary>
		private void ProcessMenuChangeLine(
			FieldData.ItemList alItems, int iLineNo, Point pointScreen
			)
		{
			FieldData.Item oItemLine;
			LineTypeInfo oImgInfo;
			bool bSelected = false;
			ArrayList alBaseLines = new ArrayList();

			// Builds the list of base line types the chooser may offer. A lone Dribble line is
			// offered Hit types, and bSelected is true only for a lone line.
			if (alItems.Count == 1)
			{
				oItemLine = alItems.GetItemByType(enItemType.Line);
				if (oItemLine.IsBaseLineType(enBaseLineType.Dribble))
				{
					alBaseLines.Add(enBaseLineType.Hit);
					bSelected = true;
				}
				else
				{
					alBaseLines.Add(((FieldData.ItemLine)oItemLine).LineType.BaseType);
					bSelected = true;
				}
			}
			else if (iLineNo == 0)
			{
				// Several items with no line id: a point with a Receive line offers Receive and
				// Hit types, otherwise the first line's own base type.
				oItemLine = alItems.GetItemByTypeLine(enBaseLineType.Receive);
				if (oItemLine != null)
				{
					alBaseLines.Add(enBaseLineType.Receive);
					alBaseLines.Add(enBaseLineType.Hit);
				}
				else
				{
					oItemLine = alItems.GetItemByType(enItemType.Line);
					alBaseLines.Add(((FieldData.ItemLine)oItemLine).LineType.BaseType);
				}
			}
			else
			{
				// A nonzero iLineNo is the ItemId taken from a hit-line sub-entry;
				// IndexOf(iLineNo) is used to find that line in the list.
				oItemLine = (FieldData.Item)alItems[alItems.IndexOf(iLineNo)];
				alBaseLines.Add(((FieldData.ItemLine)oItemLine).LineType.BaseType);
			}

			oImgInfo = this.ViewCtrl.ShowLineTypeSelectionForm(
				pointScreen, alBaseLines, bSelected
				);

			if (oImgInfo != null)
			{
				// When several items are at the point and a Hit type was picked without a line id,
				// the Hit line gets the new type instead of the Receive line.
				if (alItems.Count > 1 && oImgInfo.BaseType == enBaseLineType.Hit
					&& iLineNo == 0)
				{
					oItemLine = alItems.GetItemByTypeLine(enBaseLineType.Hit);
				}
				((FieldData.ItemLine)oItemLine).LineType = (LineTypeInfo)
					oImgInfo.Copy();
			}
		}

		/// <summary>
		/// Process Tag Properties
		/// </summary>
		private void ProcessMenuTagProperties(FieldData.ItemList alItems, Point pointScreen)
		{
			// Acts only on a point with exactly one item that has exactly one Tag association; the
			// chooser offers only Move types, a copy is stored, and no undo record is added.
			if(alItems.Count==1)
			{
				ArrayList alAssoc = Data.Associations.GetSourceItemsByMode(
					(FieldData.Item)alItems[0],
					enAssoicationMode.Tag);
				if(alAssoc.Count==1)
				{
					FieldData.ItemAssociation oAssoc = (FieldData.ItemAssociation)
						alAssoc[0];
					LineTypeInfo oImgInfo = this.ViewCtrl.ShowLineTypeSelectionForm(
						pointScreen, enBaseLineType.Move
						);

					if (oImgInfo != null)
					{
						oAssoc.TagLineType = (LineTypeInfo)
							oImgInfo.Copy();
					}
				}
			}
		}

		/// <summary>
		/// Process Facing
		/// </summary>
		private void ProcessMenuFace(FieldData.Item.enFacing iFace, FieldData.ItemList alItems)
		{
			// Applies to every selected non-line item in the field; only when none is selected
			// does it fall back to the non-line items at the clicked point.
			ArrayList alListItemsNoLines = Data.Items.GetItemsByNoLinesSelected();
			if(alListItemsNoLines.Count == 0)
			{
				alListItemsNoLines = alItems.GetItemsByNoLines();
			}
			foreach(FieldData.Item oItem in alListItemsNoLines)
			{
				UndoItemOwner oUndo = new UndoItemOwner();
				oUndo.Action = enUndoAction.Change;
				// The copy is taken before Facing changes so the undo record keeps the old facing;
				// each item gets its own undo record.
				oUndo.Item = oItem.Copy();
				oItem.Facing = iFace;
				Data.UndoList.Add(oUndo);
			}
		}

		/// <summary>
		/// Process Ball Delete
		/// </summary>
		private void ProcessMenuDeleteBall(FieldData.ItemList alItems)
		{
			// A ball with no incoming association goes through Data.DeleteItem. A ball held by a
			// Player has the ball and its association removed directly and recorded together, and
			// a ball fed by any other source is left unchanged.
			FieldData.Item oBall = alItems.GetItemByType(enItemType.Ball);
			ArrayList alAssoc = Data.Associations.GetTargetItems(oBall);

			if (alAssoc.Count == 0)
			{
				Data.DeleteItem(alItems.GetItemByType(enItemType.Ball));
			}
			else
			{
				// remove the ball and its association to the player
				FieldData.ItemAssociation oAssoc = (FieldData.ItemAssociation)alAssoc[0];
				if (oAssoc.SourceItem.ItemType == enItemType.Player)
				{
					UndoItem oUndo = new UndoItem();
					oUndo.Action = enUndoAction.Remove;
					oUndo.Item = oBall;
					oUndo.Assoications.Add(oAssoc);
					Data.Items.Remove(oBall);
					Data.Associations.Remove(oAssoc);
					Data.UndoList.Add(oUndo);
				}
			}
		}

		/// <summary>
		/// Process Marker Delete
		/// </summary>
		private void ProcessMenuDeleteMarker(FieldData.ItemList alItems)
		{
			// Deletes the first Marker at the point through Data.DeleteItem.
			Data.DeleteItem(alItems.GetItemByType(enItemType.Marker));
		}

		/// <summary>
		/// Process Label Delete
		/// </summary>
		private void ProcessMenuDeleteLabel()
		{
			// Ignores the clicked point and deletes every selected Label in the field.
			ArrayList alLabels = Data.Items.GetItemsBySelectedType(enItemType.Label);
			foreach(FieldData.Item oLabel in alLabels)
			{
				Data.DeleteItem(oLabel);
			}
		}
		/// <summary>
		/// Process Player Delete
		/// </summary>
		private void ProcessMenuDeletePlayer(FieldData.ItemList alItems)
		{
			// Deletes the first Player at the point through Data.DeleteItem.
			Data.DeleteItem(alItems.GetItemByType(enItemType.Player));
		}

		/// <summary>
		/// Process Delete Line
		/// </summary>
		private void ProcessMenuDeleteLine(FieldData.ItemList alItems, int iLineNo)
		{
			FieldData.Item oItemLine;

			// Without a line id, a lone line is used; otherwise the Receive line unless it is
			// Hidden, and failing that the first line at the point.
			if (iLineNo == 0)
			{
				if (alItems.Count == 1)
				{
					oItemLine = alItems.GetItemByType(enItemType.Line);
				}
				else
				{
					oItemLine = alItems.GetItemByTypeLine(
						enBaseLineType.Receive
						);
					if (oItemLine != null)
					{
						if (oItemLine.Hidden)
						{
							oItemLine = null;
						}
					}
					if (oItemLine == null)
					{
						oItemLine = alItems.GetItemByType(enItemType.Line);
					}
				}
			}
			else
			{
				oItemLine = (FieldData.Item)alItems[alItems.IndexOf(iLineNo)];
			}
			Data.DeleteItem(oItemLine);
		}

		/// <summary>
		/// Process Delete Tag
		/// </summary>
		private void ProcessMenuDeleteTag(FieldData.ItemList alItems)
		{
			// Needs exactly one item with exactly one Tag association. The undo record has no item
			// or point, only the removed association.
			if(alItems.Count==1)
			{
				ArrayList alAssoc = Data.Associations.GetSourceItemsByMode(
					(FieldData.Item)alItems[0],
					enAssoicationMode.Tag);
				if(alAssoc.Count==1)
				{
					FieldData.ItemAssociation oAssoc =
						(FieldData.ItemAssociation)alAssoc[0];
					Data.Associations.Remove(oAssoc);
					UndoItem oUndo = new UndoItem();
					oUndo.Action = enUndoAction.Remove;
					oUndo.Item = null;
					oUndo.Point = null;
					oUndo.Assoications.Add(oAssoc);
					Data.UndoList.Add(oUndo);
				}
			}
		}

		/// <summary>
		/// Removes every Delay association starting from any item at the point, with one undo
		/// record per association.
		/// </summary>
		private void ProcessMenuDeleteDelay(FieldData.ItemList alItems)
		{
			UndoItem oUndo;
			for (int i = 0; i < alItems.Count; i++)
			{
				ArrayList alAssoc = Data.Associations.GetSourceItemsByMode(
					(FieldData.Item)alItems[i],
					enAssoicationMode.Delay);
				foreach(FieldData.ItemAssociation oAssoc in alAssoc)
				{
					Data.Associations.Remove(oAssoc);
					oUndo = new UndoItem();
					oUndo.Action = enUndoAction.Remove;
					oUndo.Item = null;
					oUndo.Point = null;
					oUndo.Assoications.Add(oAssoc);
					Data.UndoList.Add(oUndo);
				}
			}
		}

		/// <summary>
		/// Process To Curve
		/// </summary>
		private void ProcessMenuToCurve(FieldData.ItemList alItems)
		{
			// toggle between normal and curve
			FieldData.Item oItem;
			UndoItem oUndo = new UndoItem();
			oUndo.Action = enUndoAction.Change;
			// A lone line is used; with several items the Receive line is preferred, then the
			// first line.
			if (alItems.Count == 1)
			{
				oItem = alItems.GetItemByType(enItemType.Line);
			}
			else
			{
				oItem = alItems.GetItemByTypeLine(enBaseLineType.Receive);
				if (oItem == null)
				{
					oItem = alItems.GetItemByType(enItemType.Line);
				}
			}
			// The snapshot gets the line's current curve point object, so undo refers to the same
			// instance the else branch removes from Data.Points.
			oUndo.Item = oItem.Copy();
			((FieldData.ItemLine) oUndo.Item).CurvePoint =
				((FieldData.ItemLine) oItem).CurvePoint;
			if (((FieldData.ItemLine) oItem).LineMode == enLineMode.Normal)
			{
				// Normal to Curve: the control point is the line's point plus half the offset to
				// its source item, plus 5 on each axis. A line at (100,40) with source (60,80)
				// gives 100-20+5=85 and 40+20+5=65, so (85,65).
				int iLineCurveX = (int) Math.Round((double)
					oItem.ItemPoint.PointX);
				int iLineCurveY = (int) Math.Round((double)
					oItem.ItemPoint.PointY);
				// The line must have at least one incoming association, whose SourceItem is the
				// other end; only the first is used.
				ArrayList alAssoc = Data.Associations.GetTargetItems(oItem);
				FieldData.ItemAssociation oAssoc =
					(FieldData.ItemAssociation) alAssoc[0];
				// Math.Round uses banker's rounding, so a half offset of -20.5 becomes -20.
				iLineCurveX = iLineCurveX + (int) Math.Round((double)
					(
					(oAssoc.SourceItem.ItemPoint.PointX -
					oItem.ItemPoint.PointX)/2.0
					)) + 5;
				iLineCurveY = iLineCurveY + (int) Math.Round((double)
					(
					(oAssoc.SourceItem.ItemPoint.PointY -
					oItem.ItemPoint.PointY)/2.0
					)) + 5;
				((FieldData.ItemLine) oItem).LineMode = enLineMode.Curve;
				((FieldData.ItemLine) oItem).CurvePoint =
					new FieldData.Point(
					iLineCurveX, iLineCurveY, this.ViewCtrl.CurrentLayer);
				((FieldData.ItemLine) oItem).CurvePoint.CurrentScale =
					Data.FieldHeader.Scale;
				((FieldData.ItemLine) oItem).CurvePoint.Mode = enPointMode.Curve;
				// The control point is scaled to the field and added to the point list in Curve
				// mode, so it can be hit and dragged like other points.
				Data.Points.Add(((FieldData.ItemLine) oItem).CurvePoint, true);
			}
			else
			{
				((FieldData.ItemLine) oItem).LineMode = enLineMode.Normal;
				// Any mode other than Normal returns to Normal, and the control point is removed
				// from the list and cleared.
				Data.Points.Remove(((FieldData.ItemLine) oItem).CurvePoint);
				((FieldData.ItemLine) oItem).CurvePoint = null;
			}
			Data.UndoList.Add(oUndo);
		}

		/// <summary>
		/// Process To Curve
		/// </summary>
		private void ProcessMenuToCurveHit(
			FieldData.ItemList alItems, int iLineNo
			)
		{
			// toggle between normal and curve
			FieldData.Item oItem;
			UndoItem oUndo = new UndoItem();
			oUndo.Action = enUndoAction.Change;
			// Without a line id the first Hit line is used; with one, the line carrying that
			// ItemId. The toggle and control point math match ProcessMenuToCurve.
			if (iLineNo == 0)
			{
				oItem = alItems.GetItemByTypeLine(enBaseLineType.Hit);
			}
			else
			{
				oItem = (FieldData.Item)alItems[alItems.IndexOf(
					iLineNo)];
			}
			oUndo.Item = oItem.Copy();
			((FieldData.ItemLine) oUndo.Item).CurvePoint =
				((FieldData.ItemLine) oItem).CurvePoint;
			if (((FieldData.ItemLine) oItem).LineMode == enLineMode.Normal)
			{
				int iLineCurveX = (int) Math.Round((double)
					oItem.ItemPoint.PointX);
				int iLineCurveY = (int) Math.Round((double)
					oItem.ItemPoint.PointY);
				ArrayList alAssoc = Data.Associations.GetTargetItems(oItem);
				FieldData.ItemAssociation oAssoc =
					(FieldData.ItemAssociation) alAssoc[0];
				iLineCurveX = iLineCurveX + (int) Math.Round((double)
					(
					(oAssoc.SourceItem.ItemPoint.PointX -
					oItem.ItemPoint.PointX)/2.0
					)) + 5;
				iLineCurveY = iLineCurveY + (int) Math.Round((double)
					(
					(oAssoc.SourceItem.ItemPoint.PointY -
					oItem.ItemPoint.PointY)/2.0
					)) + 5;
				((FieldData.ItemLine) oItem).LineMode = enLineMode.Curve;
				((FieldData.ItemLine) oItem).CurvePoint =
					new FieldData.Point(
					iLineCurveX, iLineCurveY, this.ViewCtrl.CurrentLayer);
				((FieldData.ItemLine) oItem).CurvePoint.Mode = enPointMode.Curve;
				((FieldData.ItemLine) oItem).CurvePoint.CurrentScale = Data.
					FieldHeader.Scale;
				Data.Points.Add(((FieldData.ItemLine) oItem).CurvePoint, true);
			}
			else
			{
				((FieldData.ItemLine) oItem).LineMode = enLineMode.Normal;
				Data.Points.Remove(((FieldData.ItemLine) oItem).CurvePoint);
				((FieldData.ItemLine) oItem).CurvePoint = null;
			}
			Data.UndoList.Add(oUndo);
		}

		/// <summary>
		/// Process To Rebound
		/// </summary>
		private void ProcessMenuToRebound(FieldData.ItemList alItems)
		{
			// toggle between normal and rebound
			FieldData.Item oItem;
			UndoItem oUndo = new UndoItem();
			oUndo.Action = enUndoAction.Change;
			// Always works on the first Hit line at the point and ignores any line id.
			oItem = alItems.GetItemByTypeLine(enBaseLineType.Hit);
			oUndo.Item = oItem.Copy();
			((FieldData.ItemLine) oUndo.Item).CurvePoint =
				((FieldData.ItemLine) oItem).CurvePoint;
			// Normal becomes Rebound with the same midpoint-plus-5 control point as a curve; any
			// other mode returns to Normal. The menu hides this entry for Curve lines.
			if (((FieldData.ItemLine) oItem).LineMode == enLineMode.Normal)
			{
				int iLineCurveX = (int) Math.Round((double)
					oItem.ItemPoint.PointX);
				int iLineCurveY = (int) Math.Round((double)
					oItem.ItemPoint.PointY);
				ArrayList alAssoc = Data.Associations.GetTargetItems(oItem);
				FieldData.ItemAssociation oAssoc =
					(FieldData.ItemAssociation) alAssoc[0];
				iLineCurveX = iLineCurveX + (int) Math.Round((double)
					(
					(oAssoc.SourceItem.ItemPoint.PointX -
					oItem.ItemPoint.PointX)/2.0
					)) + 5;
				iLineCurveY = iLineCurveY + (int) Math.Round((double)
					(
					(oAssoc.SourceItem.ItemPoint.PointY -
					oItem.ItemPoint.PointY)/2.0
					)) + 5;
				((FieldData.ItemLine) oItem).LineMode = enLineMode.Rebound;
				((FieldData.ItemLine) oItem).CurvePoint =
					new FieldData.Point(
					iLineCurveX, iLineCurveY, this.ViewCtrl.CurrentLayer);
				((FieldData.ItemLine) oItem).CurvePoint.Mode = enPointMode.Curve;
				((FieldData.ItemLine) oItem).CurvePoint.CurrentScale =
					Data.FieldHeader.Scale;
				Data.Points.Add(((FieldData.ItemLine) oItem).CurvePoint, true);
			}
			else
			{
				((FieldData.ItemLine) oItem).LineMode = enLineMode.Normal;
				Data.Points.Remove(((FieldData.ItemLine) oItem).CurvePoint);
				((FieldData.ItemLine) oItem).CurvePoint = null;
			}
			Data.UndoList.Add(oUndo);
		}

		private void ProcessMenuReceiveMode(
			enFieldItemMenu iMenuItem, FieldData.ItemList alItems)
		{
			// Changes the receive mode only when the point holds more than one item and one of
			// them is a Receive line; no undo record is added.
			if (alItems.Count > 1)
			{
				FieldData.Item oItemLine =
					alItems.GetItemByTypeLine(enBaseLineType.Receive);
				if (oItemLine != null)
				{
					if (iMenuItem == enFieldItemMenu.ReceiveModeWait)
					{
						((FieldData.ItemLine)oItemLine).ReceiveMode =
							enReceiveMode.Wait;
					}
					else if (iMenuItem == enFieldItemMenu.ReceiveModeNoWait)
					{
						((FieldData.ItemLine)oItemLine).ReceiveMode =
							enReceiveMode.NoWait;
					}
					else if (iMenuItem == enFieldItemMenu.ReceiveModeLookAHead)
					{
						((FieldData.ItemLine)oItemLine).ReceiveMode =
							enReceiveMode.LookAHead;
					}
				}
			}
		}

		/// <summary>
		/// Process Label Properties
		/// </summary>
		private void ProcessMenuLabelProperties(FieldData.ItemList alItems)
		{
			// The label is rescaled only when its properties form returns true.
			FieldData.Item oItem = alItems.GetItemByType(enItemType.Label);
			if (this.ViewCtrl.ShowLabelPropertiesForm(oItem))
			{
				oItem.Scale(this.Data.FieldHeader.Scale);
			}
		}

		/// <summary>
		/// Process align left items
		/// </summary>
		private void ProcessMenuAlignLeft(FieldData.Point oItemPoint)
		{
			// Every selected normal-mode point on the current layer except the clicked one is
			// moved, and all old positions go into one undo record.
			ArrayList alPoints = Data.Points.GetPointsByIsSelected(
				enPointMode.Normal,
				this.ViewCtrl.CurrentLayer);
			UndoPoint oUndo = new UndoPoint();
			oUndo.Action = enUndoAction.Change;
			foreach(FieldData.Point oPoint in alPoints)
			{
				if(oPoint.PointId != oItemPoint.PointId)
				{
					oUndo.Points.Add(oPoint.Copy());
					// PointX is treated as a centre. With reference X 100 and width 40 the left
					// edge is 80, so a point of width 20 gets X 90 and the same left edge.
					oPoint.PointX = oItemPoint.PointX -
						(oItemPoint.PointW/2) + (oPoint.PointW/2);
				}
			}
			Data.UndoList.Add(oUndo);
		}

		/// <summary>
		/// Process align right items
		/// </summary>
		private void ProcessMenuAlignRight(FieldData.Point oItemPoint)
		{
			ArrayList alPoints = Data.Points.GetPointsByIsSelected(
				enPointMode.Normal,
				this.ViewCtrl.CurrentLayer);
			UndoPoint oUndo = new UndoPoint();
			oUndo.Action = enUndoAction.Change;
			foreach(FieldData.Point oPoint in alPoints)
			{
				if(oPoint.PointId != oItemPoint.PointId)
				{
					oUndo.Points.Add(oPoint.Copy());
					// Right edges match: reference X 100 and width 40 put the edge at 120, so a
					// point of width 20 gets X 110.
					oPoint.PointX = oItemPoint.PointX +
						(oItemPoint.PointW/2) - (oPoint.PointW/2);
				}
			}
			Data.UndoList.Add(oUndo);
		}

		/// <summary>
		/// Process align top items
		/// </summary>
		private void ProcessMenuAlignTop(FieldData.Point oItemPoint)
		{
			ArrayList alPoints = Data.Points.GetPointsByIsSelected(
				enPointMode.Normal,
				this.ViewCtrl.CurrentLayer);
			UndoPoint oUndo = new UndoPoint();
			oUndo.Action = enUndoAction.Change;
			foreach(FieldData.Point oPoint in alPoints)
			{
				if(oPoint.PointId != oItemPoint.PointId)
				{
					oUndo.Points.Add(oPoint.Copy());
					// Top edges match, using half heights the same way as the left alignment uses
					// half widths.
					oPoint.PointY = oItemPoint.PointY -
						(oItemPoint.PointH/2) + (oPoint.PointH/2);
				}
			}
			Data.UndoList.Add(oUndo);
		}

		/// <summary>
		/// Process align bottom items
		/// </summary>
		private void ProcessMenuAlignBottom(FieldData.Point oItemPoint)
		{
			ArrayList alPoints = Data.Points.GetPointsByIsSelected(
				enPointMode.Normal,
				this.ViewCtrl.CurrentLayer);
			UndoPoint oUndo = new UndoPoint();
			oUndo.Action = enUndoAction.Change;
			foreach(FieldData.Point oPoint in alPoints)
			{
				if(oPoint.PointId != oItemPoint.PointId)
				{
					oUndo.Points.Add(oPoint.Copy());
					// Bottom edges match: the reference's centre plus half its height, minus half
					// the moved point's height.
					oPoint.PointY = oItemPoint.PointY +
						(oItemPoint.PointH/2) - (oPoint.PointH/2);
				}
			}
			Data.UndoList.Add(oUndo);
		}

		/// <summary>
		/// Process align centreH items
		/// </summary>
		private void ProcessMenuAlignCentreH(FieldData.Point oItemPoint)
		{
			ArrayList alPoints = Data.Points.GetPointsByIsSelected(
				enPointMode.Normal,
				this.ViewCtrl.CurrentLayer);
			UndoPoint oUndo = new UndoPoint();
			oUndo.Action = enUndoAction.Change;
			foreach(FieldData.Point oPoint in alPoints)
			{
				if(oPoint.PointId != oItemPoint.PointId)
				{
					oUndo.Points.Add(oPoint.Copy());
					// Centres share the reference's Y, putting the points in a horizontal row.
					oPoint.PointY = oItemPoint.PointY;
				}
			}
			Data.UndoList.Add(oUndo);
		}

		/// <summary>
		/// Process align centreV items
		/// </summary>
		private void ProcessMenuAlignCentreV(FieldData.Point oItemPoint)
		{
			ArrayList alPoints = Data.Points.GetPointsByIsSelected(
				enPointMode.Normal,
				this.ViewCtrl.CurrentLayer);
			UndoPoint oUndo = new UndoPoint();
			oUndo.Action = enUndoAction.Change;
			foreach(FieldData.Point oPoint in alPoints)
			{
				if(oPoint.PointId != oItemPoint.PointId)
				{
					oUndo.Points.Add(oPoint.Copy());
					// Centres share the reference's X, putting the points in a vertical column.
					oPoint.PointX = oItemPoint.PointX;
				}
			}
			Data.UndoList.Add(oUndo);
		}

		/// <summary>
		/// Steps the zoom to the next or previous entry of a fixed ladder of factors. If fCurrent
		/// is at or above the last entry (16), zoom in leaves it unchanged, so zoom stops at 16,
		/// and zoom out steps down (16 gives 12). If fCurrent is below the first entry, zoom in
		/// gives 0.25 and zoom out leaves it unchanged. Values between entries snap to a ladder
		/// entry: 1.5 zoomed in gives 2 and zoomed out gives 1.0.
		/// </summary>
		public static float GetZoomByList(float fCurrent, bool bZoomIn)
		{
			float fZoom = fCurrent;
			float[] aryZooms = new float[] {
				.25f,.33f,.50f,.66f,
				1.0f,
				2f,3f,4f,5f,6f,7f,8f,
				12f,16f};
			bool b = false;
			int i = 0;
			// Finds the first entry greater than fCurrent; if none is greater, b stays false and i
			// ends at the array length.
			while (!b && i < aryZooms.Length)
			{
				if (fCurrent < aryZooms[i])
				{
					b = true;
					if (i > 0)
					{
						// back up an index if out
						if (fCurrent == aryZooms[i - 1] && !bZoomIn)
						{
							i--;
						}
					}
				}
				else
				{
					i++;
				}
			}
			if (b)
			{
				// Zoom in takes the first greater entry, so an exact 1.0 goes to 2.
				if (bZoomIn)
				{
					fZoom = aryZooms[i];
				}
				else
				{
					if (i > 0)
					{
						fZoom = aryZooms[i - 1];
					}
				}
			}
			else if (!bZoomIn)
			{
				// At or above the last entry, zoom out takes the entry below it.
				fZoom = aryZooms[fCurrent == aryZooms[i - 1] ? i - 2 : i - 1];
			}
			return fZoom;
		}
		#endregion
	}
}
