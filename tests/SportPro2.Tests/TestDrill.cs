/*
 * Builds one drill in a new FieldData against the first field of the loaded sport, so tests start
 * from known layers, items and associations. The constructor adds the layers first, then the
 * players and ball, then the lines and the associations that link them, and last the extras. Image
 * and LineType turn toolbox entries into copies set to this field's scale. Line adds a line item
 * and ties it to the item it starts from.
 */
using System.Drawing;

namespace peltevo.SportPro2.Tests
{
	/// <summary>
	/// A drill built the way the tools build one: two offence players on the base layer, a
	/// defender on a second layer marking the first, the ball held by the first player, a
	/// curved run and a pass to the second player (with its hidden receive line), a dribble, a
	/// delay, a zone, a label, a cone and a video entry.
	/// </summary>
	class TestDrill
	{
		public SportController Ctrl;
		public FieldInfo Field;
		public FieldData Data;
		public FieldData.Item P1, P2, D1, Ball, Run, Pass, Receive, Dribble, Zone, Label, Cone;

		public TestDrill() : this(Sport.Load())
		{
		}

		public TestDrill(SportController oCtrl)
		{
			Ctrl = oCtrl;
			Field = ((FieldInfo)oCtrl.Info.Fields[0]).Copy();
			Data = new FieldData();
			FieldData.LayerItem oBase = new FieldData.LayerItem();
			oBase.LayerId = 0;
			oBase.Name = "Base Layer";
			oBase.IsVisible = true;
			Data.Layers.Add(oBase, false);
			FieldData.LayerItem oDefence = new FieldData.LayerItem();
			oDefence.Name = "Defence";
			oDefence.IsVisible = true;
			Data.Layers.Insert(0, oDefence, true);

			P1 = Data.AddItem(enItemType.Player, Image("Offence 1"), 200, 200, 0);
			P2 = Data.AddItem(enItemType.Player, Image("Offence 2"), 500, 300, 0);
			D1 = Data.AddItem(enItemType.Player, Image("Defence 1"), 260, 200, 1);
			// The ball starts on P1's point and is owned by P1, so the pass below can carry it
			// away from P1.
			Ball = Data.AddItem(enItemType.Ball, Image("Ball"), P1.ItemPoint);
			Ball.OwnerId = P1.ItemId;
			Data.AddAssociation(P1, Ball, null, true, enAssoicationMode.Normal);

			Run = Line(P1, enBaseLineType.Move, 300, 150, null);
			((FieldData.ItemLine)Run).LineMode = enLineMode.Curve;
			((FieldData.ItemLine)Run).CurvePoint = new FieldData.Point(240, 140, 0);
			((FieldData.ItemLine)Run).CurvePoint.Mode = enPointMode.Curve;
			((FieldData.ItemLine)Run).CurvePoint.CurrentScale = Data.FieldHeader.Scale;
			Data.Points.Add(((FieldData.ItemLine)Run).CurvePoint, true);
			Pass = Data.AddItem(enItemType.Line, LineType(enBaseLineType.Hit), P2.ItemPoint);
			Pass.OwnerId = P1.ItemId;
			Data.AddAssociation(Run, Pass, (FieldData.ItemBall)Ball, false, enAssoicationMode.Normal);
			// The receive line sits on P2's point, is owned by P2 and is hidden. It is associated
			// in both directions with the pass, with the flag set to true each way.
			Receive = Data.AddItem(enItemType.Line, LineType(enBaseLineType.Receive), P2.ItemPoint);
			Receive.OwnerId = P2.ItemId;
			Receive.Hidden = true;
			Data.AddAssociation(P2, Receive, (FieldData.ItemBall)Ball, false, enAssoicationMode.Normal);
			Data.AddAssociation(Receive, Pass, (FieldData.ItemBall)Ball, true, enAssoicationMode.Normal);
			Data.AddAssociation(Pass, Receive, (FieldData.ItemBall)Ball, true, enAssoicationMode.Normal);
			// The dribble starts from the receive line, so Line takes its owner from
			// Receive.OwnerId, which is P2.
			Dribble = Line(Receive, enBaseLineType.Dribble, 700, 300, (FieldData.ItemBall)Ball);

			Data.AddAssociation(P1, P2, null, false, enAssoicationMode.Delay);
			FieldData.ItemAssociation oTag = Data.AddAssociation(D1, P1, null, false, enAssoicationMode.Tag);
			// The tag from D1 to P1 is the marking described above, and it is drawn with a move
			// line type.
			oTag.TagLineType = LineType(enBaseLineType.Move);

			Zone = Data.AddItem(enItemType.Zone, Image("Rectangle Zone"), 600, 100, 0);
			Label = Data.AddItem(enItemType.Label, Image("Label"), 450, 450, 0);
			Label.Name = "Fast break";
			Cone = Data.AddItem(enItemType.Marker, Image("Cone"), 800, 450, 0);

			FieldData.VideoItem oVideo = new FieldData.VideoItem();
			oVideo.Filename = "/videos/drill.avi";
			oVideo.Comments = "first half";
			Data.VideoLibrary.Add(oVideo, true);
			Data.FieldHeader.Comments = "Pass and cut";
		}

		/// <summary>
		/// A toolbox entry as a drop makes it: a copy at the field's pixel scale.
		/// </summary>
		public ImageInfo Image(string sTitle)
		{
			foreach (ImageInfo oInfo in Ctrl.Info.Images)
			{
				if (oInfo.Title == sTitle)
				{
					ImageInfo oCopy = oInfo.Copy();
					// The pixel scale is set to the field's before Scale is applied with the
					// header scale.
					oCopy.PixelScale = Field.PixelScale;
					oCopy.Scale(Data.FieldHeader.Scale);
					return oCopy;
				}
			}
			// With no matching title this returns null, and the caller passes that null on to
			// AddItem.
			return null;
		}

		public LineTypeInfo LineType(enBaseLineType iBase)
		{
			// Takes the first line type with the given base type and returns a copy of it.
			return (LineTypeInfo)((LineTypeInfo)Field.LineTypes.GetByBaseType(iBase)[0]).Copy();
		}

		public FieldData.Item Line(FieldData.Item oFrom, enBaseLineType iBase, float fX, float fY, FieldData.ItemBall oBall)
		{
			// The new line goes on the same layer as the item it starts from.
			FieldData.Item oLine = Data.AddItem(enItemType.Line, LineType(iBase), fX, fY, oFrom.ItemPoint.LayerId);
			// An item whose OwnerId is 0 owns the new line itself. A line started from another
			// line takes that line's owner, so a chain of lines keeps one owner.
			oLine.OwnerId = oFrom.OwnerId == 0 ? oFrom.ItemId : oFrom.OwnerId;
			Data.AddAssociation(oFrom, oLine, oBall, false, enAssoicationMode.Normal);
			return oLine;
		}

		public static PointF Pos(FieldData.Item oItem)
		{
			return new PointF(oItem.ItemPoint.PointX, oItem.ItemPoint.PointY);
		}
	}
}
