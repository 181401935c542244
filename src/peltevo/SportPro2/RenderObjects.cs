/*
 * Render is the one entry point that draws. It keeps the visible items, sorts them by layer and
 * z-order, and draws them in passes, so zones and connecting lines sit beneath markers, players
 * and balls, and selection marks go on top. GetLinePath, PathLength and PathPoint are static, so
 * callers can get a line's geometry without an instance. Every option field is read during each
 * Render call, so a changed property shows at the next call. Alpha sets how faded each item is.
 * That value feeds both the colour alpha of pens and brushes and the image matrix that Fade
 * builds.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Draws a drill's items over the field background: zones, the lines and links between the
	/// items, markers, players and balls in z-order, labels, the name and line labels and the
	/// selection marks. Item points are field coordinates at the current zoom; the offset moves
	/// them onto the drawing surface.
	/// </summary>
	public class RenderObjects
	{
		#region Class Members
		private bool bShowLabels = true;
		private bool bShowLineLabels = true;
		private bool bShowMakerLabels = true;
		private bool bShowLines = true;
		private bool bShowCurrentLayer = false;
		private bool bIsPrinting = false;
		private bool bColouredLines = true;
		private bool bShowOwners = true;
		private bool bShowFixed = true;
		/// <summary>
		/// Alpha treats any negative id as no current layer, not only -1, so fading needs an id of
		/// 0 or more.
		/// </summary>
		private int iCurrentLayerId = -1;
		private Color colourSelect = Color.Black;
		private string sFontFace = "Arial";
		/// <summary>
		/// Multiplied by the field's Scale at draw time, with a floor of 1. It sizes the names and
		/// the line labels, while free labels use their own size.
		/// </summary>
		private float fFontSize = 8;
		/// <summary>
		/// Line pens are 2 × LineWidth × Scale wide, at least 1. With the default of 1 and a scale
		/// of 0.5, that gives 1.
		/// </summary>
		private float fLineWidth = 1;
		#endregion

		#region Accessors
		public bool ShowLabels { get { return bShowLabels; } set { bShowLabels = value; } }
		public bool ShowLineLabels { get { return bShowLineLabels; } set { bShowLineLabels = value; } }
		public bool ShowMakerLabels { get { return bShowMakerLabels; } set { bShowMakerLabels = value; } }
		public bool ShowLines { get { return bShowLines; } set { bShowLines = value; } }
		/// <summary>
		/// With a current layer set, the items of the other layers are drawn faded.
		/// </summary>
		public bool ShowCurrentLayer { get { return bShowCurrentLayer; } set { bShowCurrentLayer = value; } }
		/// <summary>
		/// Printing leaves the selection marks out.
		/// </summary>
		public bool IsPrinting { get { return bIsPrinting; } set { bIsPrinting = value; } }
		public bool ColouredLines { get { return bColouredLines; } set { bColouredLines = value; } }
		/// <summary>
		/// -1 draws every layer alike.
		/// </summary>
		public int CurrentLayerId { get { return iCurrentLayerId; } set { iCurrentLayerId = value; } }
		/// <summary>
		/// Colour of the name labels and the selection marks.
		/// </summary>
		public Color SelectColour { get { return colourSelect; } set { colourSelect = value; } }
		public string FontFace { get { return sFontFace; } set { sFontFace = value; } }
		public float FontSize { get { return fFontSize; } set { fFontSize = value; } }
		public float LineWidth { get { return fLineWidth; } set { fLineWidth = value; } }
		/// <summary>
		/// Players and balls; the play engine draws them apart from the items that stay put.
		/// </summary>
		internal bool ShowOwners { get { return bShowOwners; } set { bShowOwners = value; } }
		/// <summary>
		/// Zones, lines, markers and labels.
		/// </summary>
		internal bool ShowFixed { get { return bShowFixed; } set { bShowFixed = value; } }
		#endregion

		public RenderObjects()
		{
		}

		#region Render
		/// <summary>
		/// Draws in fixed passes: zones, then association lines, then players, balls, markers and
		/// labels in sorted order, then selection marks. Later passes cover earlier ones. The
		/// offset is added to each field point, while fScale only sizes the fonts and line widths.
		/// The method returns true on every path.
		/// </summary>
		public bool Render(Graphics g, Point pointOffset, FieldData oData)
		{
			float fScale = oData.FieldHeader.Scale;
			ArrayList alItems = new ArrayList();
			// Hidden items and items on a hidden layer are dropped here, so no later pass sees
			// them. Associations are checked separately, in DrawAssociation.
			foreach (FieldData.Item oItem in oData.Items)
			{
				if (!oItem.Hidden && IsLayerVisible(oData, oItem.ItemPoint.LayerId))
				{
					alItems.Add(oItem);
				}
			}
			alItems.Sort(new LayerOrder(oData));

			// a player on the same point as the ball he owns is drawn holding it
			Hashtable htHolders = new Hashtable();
			foreach (FieldData.Item oItem in alItems)
			{
				// The owner is found by id in the full item list, not the filtered one. The match
				// is by a shared PointId, not by equal coordinates.
				if (oItem.ItemType == enItemType.Ball && oItem.OwnerId != 0)
				{
					int iOwner = oData.Items.IndexOf(oItem.OwnerId);
					if (iOwner != -1 && ((FieldData.Item)oData.Items[iOwner]).ItemPoint.PointId == oItem.ItemPoint.PointId)
					{
						// Keyed by the owner's id, so the player pass can look itself up. The
						// stored value is the ball object, which lets the ball pass skip that
						// exact ball.
						htHolders[oItem.OwnerId] = oItem;
					}
				}
			}

			// With ShowFixed off, zones and association lines are left out along with markers and
			// labels. Players and balls still come in the next pass if ShowOwners is on.
			if (bShowFixed)
			{
				foreach (FieldData.Item oItem in alItems)
				{
					if (oItem.ItemType == enItemType.Zone)
					{
						DrawZone(g, pointOffset, (FieldData.ItemZone)oItem, Alpha(oItem));
					}
				}
				if (bShowLines)
				{
					// Every association is handed on, and DrawAssociation itself skips any link
					// with an end on a hidden layer.
					foreach (FieldData.ItemAssociation oAssoc in oData.Associations)
					{
						DrawAssociation(g, pointOffset, oData, oAssoc, fScale);
					}
				}
			}

			// One font serves every name in this pass and is disposed after the loop. The floor
			// keeps the size positive at small scales: 8 × 0.1 = 0.8 becomes 1.
			Font oFont = new Font(sFontFace, Math.Max(1f, fFontSize * fScale));
			foreach (FieldData.Item oItem in alItems)
			{
				switch (oItem.ItemType)
				{
					case enItemType.Player:
						if (bShowOwners)
						{
							// An item whose image info is not an ImageInfoImage gets a null image,
							// and DrawImage then draws nothing for it.
							ImageInfoImage oInfo = ((FieldData.ItemPlayer)oItem).ImgInfo as ImageInfoImage;
							Image oImage = oInfo == null ? null : oInfo.MainImageScale;
							// A holding player switches to the ball picture only when its image
							// info has one; otherwise the main picture stays.
							if (htHolders.ContainsKey(oItem.ItemId) && oInfo != null && oInfo.BallImageScale != null)
							{
								oImage = oInfo.BallImageScale;
							}
							DrawImage(g, pointOffset, oItem.ItemPoint, oImage, Alpha(oItem));
							if (bShowLabels)
							{
								DrawName(g, pointOffset, oItem, oFont);
							}
						}
						break;
					case enItemType.Ball:
						if (bShowOwners && !htHolders.ContainsValue(oItem))
						{
							ImageInfoImage oInfo = ((FieldData.ItemBall)oItem).ImgInfo as ImageInfoImage;
							DrawImage(g, pointOffset, oItem.ItemPoint, oInfo == null ? null : oInfo.MainImageScale, Alpha(oItem));
						}
						break;
					case enItemType.Marker:
						if (bShowFixed)
						{
							ImageInfoImage oInfo = ((FieldData.ItemMarker)oItem).ImgInfo as ImageInfoImage;
							DrawImage(g, pointOffset, oItem.ItemPoint, oInfo == null ? null : oInfo.MainImageScale, Alpha(oItem));
							// Marker names follow ShowMakerLabels, not ShowLabels, so player and
							// marker names can be switched apart.
							if (bShowMakerLabels)
							{
								DrawName(g, pointOffset, oItem, oFont);
							}
						}
						break;
					case enItemType.Label:
						if (bShowFixed)
						{
							DrawLabel(g, pointOffset, (FieldData.ItemLabel)oItem, fScale, Alpha(oItem));
						}
						break;
				}
			}
			oFont.Dispose();

			if (!bIsPrinting)
			{
				DrawSelection(g, pointOffset, alItems);
			}
			return true;
		}
		#endregion

		#region Lines
		/// <summary>
		/// The path a line takes from its start: straight, a curve through its curve point, or a
		/// rebound off it. The play engine moves items along the same path.
		/// </summary>
		public static PointF[] GetLinePath(PointF pointStart, FieldData.ItemLine oLine)
		{
			// The end is the line item's own point, and the start is supplied by the caller, such
			// as an association's source item. Normal mode, or any mode with no curve point, gives
			// a straight two-point path.
			PointF pointEnd = new PointF(oLine.ItemPoint.PointX, oLine.ItemPoint.PointY);
			if (oLine.LineMode == enLineMode.Normal || oLine.CurvePoint == null)
			{
				return new PointF[] { pointStart, pointEnd };
			}
			PointF pointCurve = new PointF(oLine.CurvePoint.PointX, oLine.CurvePoint.PointY);
			if (oLine.LineMode == enLineMode.Rebound)
			{
				// Rebound gives two straight segments that meet at the curve point.
				return new PointF[] { pointStart, pointCurve, pointEnd };
			}
			// a quadratic curve that passes through the curve point half way
			PointF pointControl = new PointF(2 * pointCurve.X - (pointStart.X + pointEnd.X) / 2, 2 * pointCurve.Y - (pointStart.Y + pointEnd.Y) / 2);
			// The control point makes the curve pass through the curve point at t = 0.5. Start
			// (0,0), end (100,0) and curve point (50,20) give control (50,40), and at t = 0.5 the
			// y value is 0.25·0 + 0.5·40 + 0.25·0 = 20. Twenty-one samples in steps of 0.05
			// include both ends exactly.
			PointF[] aPoints = new PointF[21];
			for (int i = 0; i < aPoints.Length; i++)
			{
				float t = i / 20f;
				float u = 1 - t;
				aPoints[i] = new PointF(u * u * pointStart.X + 2 * u * t * pointControl.X + t * t * pointEnd.X,
					u * u * pointStart.Y + 2 * u * t * pointControl.Y + t * t * pointEnd.Y);
			}
			return aPoints;
		}

		/// <summary>
		/// Adds up the straight segment lengths, so a curve's length is that of its 20-segment
		/// approximation. A path of one point or none gives 0.
		/// </summary>
		internal static float PathLength(PointF[] aPath)
		{
			float fLength = 0;
			for (int i = 1; i < aPath.Length; i++)
			{
				fLength += Distance(aPath[i - 1], aPath[i]);
			}
			return fLength;
		}

		/// <summary>
		/// The point that far along the path.
		/// </summary>
		internal static PointF PathPoint(PointF[] aPath, float fDistance)
		{
			// Walks the segments, subtracting each length until the remaining distance fits. For
			// path (0,0),(30,0),(30,40) and distance 50, the first segment leaves 20, which lands
			// half way along the second segment at (30,20). Zero-length segments are passed over,
			// and a distance past the end gives the last point.
			for (int i = 1; i < aPath.Length; i++)
			{
				float fSegment = Distance(aPath[i - 1], aPath[i]);
				if (fDistance <= fSegment && fSegment > 0)
				{
					float f = fDistance / fSegment;
					return new PointF(aPath[i - 1].X + (aPath[i].X - aPath[i - 1].X) * f, aPath[i - 1].Y + (aPath[i].Y - aPath[i - 1].Y) * f);
				}
				fDistance -= fSegment;
			}
			return aPath[aPath.Length - 1];
		}

		private static float Distance(PointF a, PointF b)
		{
			return (float)Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
		}

		/// <summary>
		/// The layers lower in the layer list are drawn first, so a layer's items lie over those
		/// of the layers below it; within a layer the items' z-order counts.
		/// </summary>
		private class LayerOrder : IComparer
		{
			private FieldData oData;
			private IComparer oZOrder = new FieldData.ItemRenderComparer();

			public LayerOrder(FieldData oData)
			{
				this.oData = oData;
			}

			public int Compare(object x, object y)
			{
				int iLayerX = oData.Layers.IndexOf(((FieldData.Item)x).ItemPoint.LayerId);
				int iLayerY = oData.Layers.IndexOf(((FieldData.Item)y).ItemPoint.LayerId);
				// Reversing the comparison draws higher list indices first. With layers [A, B],
				// B's items come first and A's are drawn over them. A layer missing from the list
				// has index -1, so its items sort last and end up on top. Ties fall to the item
				// z-order comparer.
				return iLayerX != iLayerY ? iLayerY.CompareTo(iLayerX) : oZOrder.Compare(x, y);
			}
		}

		/// <summary>
		/// Normal mode draws the target line's styled path starting at the source item. Tag draws a
		/// dash-dot straight line between the two items, and Delay draws a thin grey dotted one.
		/// The alpha comes from the target, so a link fades when its target lies outside the
		/// current layer.
		/// </summary>
		private void DrawAssociation(Graphics g, Point pointOffset, FieldData oData, FieldData.ItemAssociation oAssoc, float fScale)
		{
			FieldData.Item oSource = oAssoc.SourceItem;
			FieldData.Item oTarget = oAssoc.TargetItem;
			if (!IsLayerVisible(oData, oSource.ItemPoint.LayerId) || !IsLayerVisible(oData, oTarget.ItemPoint.LayerId))
			{
				return;
			}
			PointF pointStart = new PointF(oSource.ItemPoint.PointX + pointOffset.X, oSource.ItemPoint.PointY + pointOffset.Y);
			PointF pointEnd = new PointF(oTarget.ItemPoint.PointX + pointOffset.X, oTarget.ItemPoint.PointY + pointOffset.Y);
			// For example, width 1 at scale 0.25 gives 0.5, which is raised to 1.
			float fWidth = Math.Max(1f, 2f * fLineWidth * fScale);
			int iAlpha = Alpha(oTarget);

			switch (oAssoc.AssociationMode)
			{
				case enAssoicationMode.Normal:
					// Draws only when the target is a visible line item and the link is not
					// flagged NotRendered.
					if (oAssoc.NotRendered || oTarget.ItemType != enItemType.Line || oTarget.Hidden)
					{
						return;
					}
					FieldData.ItemLine oLine = (FieldData.ItemLine)oTarget;
					// The path is built in field coordinates and only then shifted by the offset,
					// so GetLinePath stays independent of the drawing surface.
					PointF[] aPath = GetLinePath(new PointF(oSource.ItemPoint.PointX, oSource.ItemPoint.PointY), oLine);
					for (int i = 0; i < aPath.Length; i++)
					{
						aPath[i] = new PointF(aPath[i].X + pointOffset.X, aPath[i].Y + pointOffset.Y);
					}
					Color colourLine = bColouredLines ? oLine.LineType.LineColourObj : Color.Black;
					Pen oPen = new Pen(Color.FromArgb(iAlpha, colourLine), fWidth);
					// Dribble lines are dotted and Hit lines dashed; any other base type keeps a
					// solid pen.
					switch (oLine.LineType.BaseType)
					{
						case enBaseLineType.Dribble:
							oPen.DashStyle = DashStyle.Dot;
							break;
						case enBaseLineType.Hit:
							oPen.DashStyle = DashStyle.Dash;
							break;
					}
					g.DrawLines(oPen, aPath);
					oPen.Dispose();
					// The head points along the last segment, which on a curve is its last
					// twentieth. GetLinePath always returns at least two points, so both indices
					// exist. Label lines get no head.
					if (oLine.LineType.BaseType != enBaseLineType.LabelLine)
					{
						DrawArrowHead(g, aPath[aPath.Length - 2], aPath[aPath.Length - 1], Color.FromArgb(iAlpha, colourLine), fWidth);
					}
					if (bShowLineLabels && !String.IsNullOrEmpty(oLine.LineType.Label))
					{
						// The text's top-left corner, not its centre, goes at the half-length
						// point of the path.
						PointF pointMiddle = PathPoint(aPath, PathLength(aPath) / 2);
						Font oFont = new Font(sFontFace, Math.Max(1f, fFontSize * fScale));
						Brush oBrush = new SolidBrush(Color.FromArgb(iAlpha, colourLine));
						g.DrawString(oLine.LineType.Label, oFont, oBrush, pointMiddle);
						oBrush.Dispose();
						oFont.Dispose();
					}
					break;
				case enAssoicationMode.Tag:
					Color colourTag = bColouredLines && oAssoc.TagLineType != null ? oAssoc.TagLineType.LineColourObj : Color.Black;
					Pen oTagPen = new Pen(Color.FromArgb(iAlpha, colourTag), fWidth);
					oTagPen.DashStyle = DashStyle.DashDot;
					g.DrawLine(oTagPen, pointStart, pointEnd);
					oTagPen.Dispose();
					break;
				case enAssoicationMode.Delay:
					// Half the line width, still at least 1, and grey whether or not lines are
					// coloured.
					Pen oDelayPen = new Pen(Color.FromArgb(iAlpha, Color.Gray), Math.Max(1f, fWidth / 2));
					oDelayPen.DashStyle = DashStyle.Dot;
					g.DrawLine(oDelayPen, pointStart, pointEnd);
					oDelayPen.Dispose();
					break;
			}
		}

		/// <summary>
		/// A filled triangle with its tip on pointTo and its two sides 0.4 radians either side of
		/// the reversed direction. The sides are 4 × width + 4 long, for example 8 for width 1.
		/// </summary>
		private static void DrawArrowHead(Graphics g, PointF pointFrom, PointF pointTo, Color colour, float fWidth)
		{
			double dAngle = Math.Atan2(pointTo.Y - pointFrom.Y, pointTo.X - pointFrom.X);
			float fLength = 4f * fWidth + 4f;
			PointF[] aHead = new PointF[3];
			aHead[0] = pointTo;
			aHead[1] = new PointF((float)(pointTo.X - fLength * Math.Cos(dAngle - 0.4)), (float)(pointTo.Y - fLength * Math.Sin(dAngle - 0.4)));
			aHead[2] = new PointF((float)(pointTo.X - fLength * Math.Cos(dAngle + 0.4)), (float)(pointTo.Y - fLength * Math.Sin(dAngle + 0.4)));
			Brush oBrush = new SolidBrush(colour);
			g.FillPolygon(oBrush, aHead);
			oBrush.Dispose();
		}
		#endregion

		#region Items
		/// <summary>
		/// Zones are placed by their top-left corner, while images and names are centred on their
		/// point. A shape zone's own colour alpha is scaled by the fade: alpha 200 with fade 100
		/// gives 200 × 100 / 255 = 78. Its black outline takes the fade directly. An image zone is
		/// stretched to the zone's width and height, and any other kind of image info draws
		/// nothing.
		/// </summary>
		private void DrawZone(Graphics g, Point pointOffset, FieldData.ItemZone oZone, int iAlpha)
		{
			Point pointTopLeft = new Point(oZone.ItemPoint.Xi + pointOffset.X, oZone.ItemPoint.Yi + pointOffset.Y);
			if (oZone.ImgInfo is ImageInfoShape)
			{
				RenderShape oShape = new RenderShape();
				oShape.Info = ((ImageInfoShape)oZone.ImgInfo).MainShape.Info;
				Color colourZone = Color.FromArgb(oZone.ZoneColour);
				oShape.DrawAllShapesFilled(g, pointTopLeft, Color.FromArgb(colourZone.A * iAlpha / 255, colourZone));
				oShape.DrawAllShapes(g, pointTopLeft, Color.FromArgb(iAlpha, Color.Black), 1);
			}
			else if (oZone.ImgInfo is ImageInfoImageFile)
			{
				Image oImage = ((ImageInfoImageFile)oZone.ImgInfo).MainImageScale;
				if (oImage != null)
				{
					g.DrawImage(oImage, new Rectangle(pointTopLeft.X, pointTopLeft.Y, oZone.ItemPoint.Wi, oZone.ItemPoint.Hi), 0, 0, oImage.Width, oImage.Height, GraphicsUnit.Pixel, Fade(iAlpha));
				}
			}
		}

		/// <summary>
		/// Drawn at the image's own pixel size, centred on the point; a null image draws nothing.
		/// </summary>
		private static void DrawImage(Graphics g, Point pointOffset, FieldData.Point oPoint, Image oImage, int iAlpha)
		{
			if (oImage == null)
			{
				return;
			}
			Rectangle rect = new Rectangle(
				(int)Math.Round(oPoint.PointX - oImage.Width / 2f) + pointOffset.X,
				(int)Math.Round(oPoint.PointY - oImage.Height / 2f) + pointOffset.Y,
				oImage.Width, oImage.Height);
			g.DrawImage(oImage, rect, 0, 0, oImage.Width, oImage.Height, GraphicsUnit.Pixel, Fade(iAlpha));
		}

		private void DrawName(Graphics g, Point pointOffset, FieldData.Item oItem, Font oFont)
		{
			if (String.IsNullOrEmpty(oItem.Name))
			{
				return;
			}
			SizeF sizeText = g.MeasureString(oItem.Name, oFont);
			// Centred across the item, with the top of the text at the item's lower edge, PointY +
			// PointH / 2.
			PointF pointText = new PointF(oItem.ItemPoint.PointX - sizeText.Width / 2 + pointOffset.X,
				oItem.ItemPoint.PointY + oItem.ItemPoint.PointH / 2 + pointOffset.Y);
			Brush oBrush = new SolidBrush(Color.FromArgb(Alpha(oItem), colourSelect));
			g.DrawString(oItem.Name, oFont, oBrush, pointText);
			oBrush.Dispose();
		}

		/// <summary>
		/// A label's text, centred on its point and turned with its facing (Up reads normally).
		/// </summary>
		private static void DrawLabel(Graphics g, Point pointOffset, FieldData.ItemLabel oLabel, float fScale, int iAlpha)
		{
			if (String.IsNullOrEmpty(oLabel.Name))
			{
				return;
			}
			// Uses Arial when the label has no face, and the floor of 1 keeps small scales from
			// giving a size that is zero or less.
			Font oFont = new Font(String.IsNullOrEmpty(oLabel.FontFace) ? "Arial" : oLabel.FontFace, Math.Max(1f, oLabel.FontSize * fScale));
			SizeF sizeText = g.MeasureString(oLabel.Name, oFont);
			// Save and Restore keep this translate and rotate out of everything drawn afterwards.
			GraphicsState oState = g.Save();
			g.TranslateTransform(oLabel.ItemPoint.PointX + pointOffset.X, oLabel.ItemPoint.PointY + pointOffset.Y);
			// Right, Down and Left turn the text clockwise by 90, 180 and 270 degrees about the
			// label's point.
			switch (oLabel.Facing)
			{
				case FieldData.Item.enFacing.Right:
					g.RotateTransform(90);
					break;
				case FieldData.Item.enFacing.Down:
					g.RotateTransform(180);
					break;
				case FieldData.Item.enFacing.Left:
					g.RotateTransform(270);
					break;
			}
			// Centred on the origin, which the translate placed at the label's point, so the
			// rotation turns the text about its own centre.
			RectangleF rectText = new RectangleF(-sizeText.Width / 2, -sizeText.Height / 2, sizeText.Width, sizeText.Height);
			// The label's alpha times the layer fade: 128 with fade 100 gives 50. The back colour
			// uses the same alpha.
			int iTextAlpha = oLabel.Alpha * iAlpha / 255;
			if (oLabel.ShowBackColour)
			{
				Brush oBack = new SolidBrush(Color.FromArgb(iTextAlpha, Color.FromArgb(oLabel.BackColour)));
				g.FillRectangle(oBack, rectText);
				oBack.Dispose();
			}
			Brush oBrush = new SolidBrush(Color.FromArgb(iTextAlpha, Color.FromArgb(oLabel.ForeColour)));
			g.DrawString(oLabel.Name, oFont, oBrush, rectText.Location);
			oBrush.Dispose();
			g.Restore(oState);
			oFont.Dispose();
		}

		private void DrawSelection(Graphics g, Point pointOffset, ArrayList alItems)
		{
			// Keyed on PointId, so items that share one point get a single mark.
			Hashtable htDone = new Hashtable();
			Pen oPen = new Pen(colourSelect, 1);
			oPen.DashStyle = DashStyle.Dot;
			foreach (FieldData.Item oItem in alItems)
			{
				FieldData.Point oPoint = oItem.ItemPoint;
				if (oPoint.IsSelected && !htDone.ContainsKey(oPoint.PointId))
				{
					htDone[oPoint.PointId] = oPoint;
					// Zone points are top-left corners and other points are centres, so the second
					// box is shifted back by half its size. Inflate adds 2 on each side, so a
					// 20×20 item gets a 24×24 mark.
					RectangleF rect = oPoint.Mode == enPointMode.Zone
						? new RectangleF(oPoint.PointX, oPoint.PointY, oPoint.PointW, oPoint.PointH)
						: new RectangleF(oPoint.PointX - oPoint.PointW / 2, oPoint.PointY - oPoint.PointH / 2, oPoint.PointW, oPoint.PointH);
					rect.Offset(pointOffset);
					rect.Inflate(2, 2);
					g.DrawRectangle(oPen, rect.X, rect.Y, rect.Width, rect.Height);
				}
			}
			oPen.Dispose();
		}
		#endregion

		#region Layers
		private static bool IsLayerVisible(FieldData oData, int iLayerId)
		{
			// items of a layer the list does not know are drawn
			return oData.Layers.IndexOf(iLayerId) == -1 || oData.Layers.IsVisible(iLayerId);
		}

		private int Alpha(FieldData.Item oItem)
		{
			// Gives 100 of 255, about 39 % opacity, for items off the current layer when
			// ShowCurrentLayer is on; 255 in every other case.
			if (bShowCurrentLayer && iCurrentLayerId >= 0 && oItem.ItemPoint.LayerId != iCurrentLayerId)
			{
				return 100;
			}
			return 255;
		}

		private static ImageAttributes Fade(int iAlpha)
		{
			ImageAttributes oAttributes = new ImageAttributes();
			// Matrix33 scales the alpha channel of every pixel, so fade 100 gives a factor of
			// about 0.39. At 255 the attributes are left empty, and images draw unchanged.
			if (iAlpha < 255)
			{
				ColorMatrix oMatrix = new ColorMatrix();
				oMatrix.Matrix33 = iAlpha / 255f;
				oAttributes.SetColorMatrix(oMatrix);
			}
			return oAttributes;
		}
		#endregion
	}
}
