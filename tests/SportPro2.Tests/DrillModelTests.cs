/*
 * Exercises the drill model through its public calls: a saved drill is reopened into a fresh
 * FieldData and compared item by item, a file whose version tag is raised is refused, undo entries
 * are pushed by hand and then undone and redone, and a copied selection is pasted into a second
 * drill. Each test builds its own TestDrill and writes to its own file from Sport.TempFile.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace peltevo.SportPro2.Tests
{
	public class DrillModelTests
	{
		/// <summary>
		/// Both the save and the open must report success, so a broken round trip fails at this
		/// point rather than at a later comparison.
		/// </summary>
		static FieldData Reopen(TestDrill oDrill, string sFile)
		{
			Assert.True(oDrill.Data.Save(sFile));
			FieldData oBack = new FieldData();
			Assert.True(oBack.Open(sFile, oDrill.Ctrl, 1f));
			return oBack;
		}

		[Fact]
		public void SavedDrillOpensWithTheSameItemsLinksAndHeader()
		{
			TestDrill oDrill = new TestDrill();
			oDrill.Data.FieldHeader.PrintRotation = enFieldRotation.Vertical;
			oDrill.Data.FieldHeader.VertPos = 2;
			FieldData oBack = Reopen(oDrill, Sport.TempFile(".spro"));

			Assert.Equal(oDrill.Data.Items.Count, oBack.Items.Count);
			foreach (FieldData.Item oItem in oDrill.Data.Items)
			{
				// Items are found by ItemId, not by position, so the round trip may reorder items
				// without failing the test.
				FieldData.Item oLoaded = (FieldData.Item)oBack.Items[oBack.Items.IndexOf(oItem.ItemId)];
				Assert.Equal(oItem.ItemType, oLoaded.ItemType);
				Assert.Equal(oItem.Name, oLoaded.Name);
				Assert.Equal(oItem.OwnerId, oLoaded.OwnerId);
				Assert.Equal(oItem.Hidden, oLoaded.Hidden);
				Assert.Equal(TestDrill.Pos(oItem), TestDrill.Pos(oLoaded));
				Assert.Equal(oItem.ItemPoint.LayerId, oLoaded.ItemPoint.LayerId);
			}
			FieldData.ItemLine oRun = (FieldData.ItemLine)oBack.Items[oBack.Items.IndexOf(oDrill.Run.ItemId)];
			Assert.Equal(enLineMode.Curve, oRun.LineMode);
			Assert.Equal(240f, oRun.CurvePoint.PointX);
			Assert.Equal(enBaseLineType.Hit, ((FieldData.ItemLine)oBack.Items[oBack.Items.IndexOf(oDrill.Pass.ItemId)]).LineType.BaseType);
			// Assert.Same requires P1 and the Ball to come back sharing one Point object, not just
			// two points with equal coordinates.
			Assert.Same(((FieldData.Item)oBack.Items[oBack.Items.IndexOf(oDrill.P1.ItemId)]).ItemPoint, ((FieldData.Item)oBack.Items[oBack.Items.IndexOf(oDrill.Ball.ItemId)]).ItemPoint);

			// Each link is flattened to source, target, mode, ball id (0 when there is no ball)
			// and NotRendered, then both lists are sorted, so the order of links in the file does
			// not matter but any changed field does.
			string Link(FieldData.ItemAssociation a) => a.SourceItem.ItemId + ">" + a.TargetItem.ItemId + ":" + a.AssociationMode + ":" + (a.Ball == null ? 0 : a.Ball.ItemId) + ":" + a.NotRendered;
			Assert.Equal(oDrill.Data.Associations.Cast<FieldData.ItemAssociation>().Select(Link).OrderBy(s => s),
				oBack.Associations.Cast<FieldData.ItemAssociation>().Select(Link).OrderBy(s => s));
			Assert.Equal(new[] { "Defence", "Base Layer" }, oBack.Layers.Cast<FieldData.LayerItem>().Select(l => l.Name));
			FieldData.VideoItem oVideo = (FieldData.VideoItem)Assert.Single(oBack.VideoLibrary.Cast<FieldData.VideoItem>());
			Assert.Equal("/videos/drill.avi", oVideo.Filename);
			Assert.Equal("Pass and cut", oBack.FieldHeader.Comments);
			Assert.Equal(enFieldRotation.Vertical, oBack.FieldHeader.PrintRotation);
			Assert.Equal(2, oBack.FieldHeader.VertPos);

			// an item of a kind the program does not know is left out, the rest opens
			string sFile = Sport.TempFile(".spro");
			Assert.True(oDrill.Data.Save(sFile));
			// Rewriting the tag turns every item saved with type 4 into type 6; the count dropping
			// by exactly one and the Cone's id going missing mean the Cone is the only item
			// carrying that tag.
			File.WriteAllText(sFile, File.ReadAllText(sFile).Replace("<ItemType>4</ItemType>", "<ItemType>6</ItemType>"));
			oBack = new FieldData();
			Assert.True(oBack.Open(sFile, oDrill.Ctrl, 1f));
			Assert.Equal(oDrill.Data.Items.Count - 1, oBack.Items.Count);
			Assert.Equal(-1, oBack.Items.IndexOf(oDrill.Cone.ItemId));
		}

		[Fact]
		public void FileOfANewerVersionIsRefused()
		{
			TestDrill oDrill = new TestDrill();
			string sFile = Sport.TempFile(".spro");
			Assert.True(oDrill.Data.Save(sFile));
			// After the version tag is raised, Open must return false, set RequiresNewerVersion
			// and leave Items empty, so nothing from the refused file is kept.
			File.WriteAllText(sFile, File.ReadAllText(sFile).Replace("<Version>2.2</Version>", "<Version>2.3</Version>"));

			FieldData oBack = new FieldData();
			Assert.False(oBack.Open(sFile, oDrill.Ctrl, 1f));
			Assert.True(oBack.RequiresNewerVersion);
			Assert.Empty(oBack.Items);
		}

		[Fact]
		public void UndoAndRedoRestoreAddMoveAndDelete()
		{
			TestDrill oDrill = new TestDrill();
			FieldData oData = oDrill.Data;
			int iCount = oData.Items.Count;

			FieldData.Item oAdded = oData.AddItem(enItemType.Marker, oDrill.Image("Chair"), 100, 500, 0);
			// The Add entry is pushed by hand after AddItem; the counts check that Undo removes
			// exactly one item and that Redo restores it.
			UndoItemOwner oAdd = new UndoItemOwner();
			oAdd.Action = enUndoAction.Add;
			oAdd.Item = oAdded;
			oData.UndoList.Add(oAdd);
			oData.UndoList.Undo();
			Assert.Equal(iCount, oData.Items.Count);
			oData.UndoList.Redo();
			Assert.Equal(iCount + 1, oData.Items.Count);

			UndoPoint oMove = new UndoPoint();
			oMove.Action = enUndoAction.Change;
			// The copy of the point is taken before the move, so Undo can restore 500,300 from it
			// after SetXYWH has moved the live point to 520,320.
			oMove.Points.Add(oDrill.P2.ItemPoint.Copy());
			oData.UndoList.Add(oMove);
			oDrill.P2.ItemPoint.SetXYWH(520, 320, oDrill.P2.ItemPoint.PointW, oDrill.P2.ItemPoint.PointH);
			oData.UndoList.Undo();
			Assert.Equal(new System.Drawing.PointF(500, 300), TestDrill.Pos(oDrill.P2));
			oData.UndoList.Redo();
			Assert.Equal(new System.Drawing.PointF(520, 320), TestDrill.Pos(oDrill.P2));

			// a resized zone gets its size back
			FieldData.Point oZone = oDrill.Zone.ItemPoint;
			float fWidth = oZone.PointW;
			UndoPoint oResize = new UndoPoint();
			oResize.Action = enUndoAction.Change;
			// Only the width changes here, so the asserts check that an undo entry restores the
			// size as well as the position.
			oResize.Points.Add(oZone.Copy());
			oData.UndoList.Add(oResize);
			oZone.SetXYWH(oZone.PointX, oZone.PointY, fWidth + 40, oZone.PointH);
			oData.UndoList.Undo();
			Assert.Equal(fWidth, oZone.PointW);
			oData.UndoList.Redo();
			Assert.Equal(fWidth + 40, oZone.PointW);

			int iLinks = oData.Associations.Count;
			// No entry is pushed for the delete, so DeleteItem must record its own; it also
			// removes one link, and Undo has to bring both the item and that link back.
			oData.DeleteItem(oDrill.Dribble);
			Assert.Equal(-1, oData.Items.IndexOf(oDrill.Dribble.ItemId));
			Assert.Equal(iLinks - 1, oData.Associations.Count);
			oData.UndoList.Undo();
			Assert.NotEqual(-1, oData.Items.IndexOf(oDrill.Dribble.ItemId));
			Assert.Equal(iLinks, oData.Associations.Count);
			oData.UndoList.Redo();
			Assert.Equal(-1, oData.Items.IndexOf(oDrill.Dribble.ItemId));
		}

		[Fact]
		public void CopyAndPasteDuplicatesTheSelectionOntoTheCurrentLayer()
		{
			TestDrill oDrill = new TestDrill();
			oDrill.P1.ItemPoint.IsSelected = true;
			oDrill.Run.ItemPoint.IsSelected = true;
			FieldSnippet oSnippet = new FieldSnippet();
			oSnippet.SportCtrl = oDrill.Ctrl;
			Assert.True(oSnippet.Copy(oDrill.Data));

			// The target is a separate drill built on the same Ctrl, so the paste goes into a
			// model that never held the copied items.
			TestDrill oTarget = new TestDrill(oDrill.Ctrl);
			int iItems = oTarget.Data.Items.Count;
			Assert.True(oSnippet.CanPaste(oTarget.Data));
			// Every added item must land on layer 1, and a single Undo must remove all of them
			// together, bringing the count back to iItems.
			oSnippet.Paste(oTarget.Data, oTarget.Field.FieldSize, 1);

			Assert.Contains(oSnippet.AddedItems.OfType<FieldData.Item>(), i => i.ItemType == enItemType.Player && i.Name == "Offence 1");
			Assert.All(oSnippet.AddedItems.OfType<FieldData.Item>(), i => Assert.Equal(1, i.ItemPoint.LayerId));
			Assert.Contains(oSnippet.AddedItems.OfType<FieldData.Item>(), i => i.ItemType == enItemType.Line);
			Assert.Equal(iItems + oSnippet.AddedItems.OfType<FieldData.Item>().Count(), oTarget.Data.Items.Count);
			oTarget.Data.UndoList.Undo();
			Assert.Equal(iItems, oTarget.Data.Items.Count);
		}
	}
}
