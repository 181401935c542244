/*
 * Tests the embedded basketball sport definition: loading it through OpenFormStream, refusing a
 * truncated stream, drawing the court with RenderField, saving and loading a custom toolbox, and
 * reading a zone shape file. Image files are loaded from the test output folder given by
 * Sport.Folder.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace peltevo.SportPro2.Tests
{
	public class SportDefinitionTests
	{
		[Fact]
		public void EmbeddedSportLoadsWithFieldsLineTypesAndImages()
		{
			// A bare controller loads only the data, so every image set is loaded explicitly
			// below.
			SportController oCtrl = new SportController();
			Assert.True(oCtrl.OpenFormStream(Sport.DataStream()));

			SportInfo oInfo = oCtrl.Info;
			Assert.Equal("Basketball", oInfo.Name);
			Assert.Equal("spro", oInfo.FieldExtension);
			Assert.Equal("spl", oInfo.PlanExtension);
			Assert.Equal(new[] { "Full Court", "Half Court" }, oInfo.Fields.Cast<FieldInfo>().Select(f => f.Name));
			FieldInfo oField = (FieldInfo)oInfo.Fields[0];
			Assert.Equal("Out Field", ((ObjectInfo)oField.Objects[0]).Name);
			Assert.Equal(new Size(1020, 580), oField.FieldSize);
			// Each base line type from 1 to 5 must have at least one line type on the full court.
			for (int iBase = 1; iBase <= 5; iBase++)
			{
				Assert.NotEmpty(oField.LineTypes.GetByBaseType((enBaseLineType)iBase));
			}
			// The image list entry found by IndexOf(28) is a LineTypeInfo, so line types sit in
			// the same list as images.
			Assert.IsType<LineTypeInfo>(oInfo.Images[oInfo.Images.IndexOf(28)]);

			ImageInfoImage oPlayer = (ImageInfoImage)oInfo.Images.GetFirstOfType(enItemType.Player);
			// LoadImages reads files from the folder and returns true. The player then has a 40×40
			// main image plus ball and toolbox images.
			Assert.True(oCtrl.LoadImages(oPlayer, Sport.Folder));
			Assert.Equal(new Size(40, 40), oPlayer.MainImage.Size);
			Assert.NotNull(oPlayer.BallImage);
			Assert.NotNull(oPlayer.ToolboxImage);
			ImageInfoShape oZone = (ImageInfoShape)oInfo.Images.GetFirstOfType(enItemType.Zone);
			Assert.True(oCtrl.LoadImages(oZone, Sport.Folder));
			Assert.Equal(new Size(100, 100), oZone.MainShape.GetSize());
		}

		[Fact]
		public void DamagedSportStreamIsRefused()
		{
			SportController oCtrl = new SportController();
			// The XML stops inside an unclosed element. OpenFormStream must return false for it,
			// not throw.
			MemoryStream oStream = new MemoryStream(Encoding.UTF8.GetBytes("<SportInfoDataSet><SPORT><NAME>Broken"));
			Assert.False(oCtrl.OpenFormStream(oStream));
		}

		[Fact]
		public void RenderFieldDrawsTheCourt()
		{
			FieldInfo oField = (FieldInfo)Sport.Load().Info.Fields[0];
			RenderField oRender = new RenderField(oField);
			Assert.True(oRender.Render(oField.FieldSize));

			Bitmap oBmp = oRender.FieldBMP;
			// Colours are compared as ARGB integers because Color equality also compares whether a
			// colour is named. A colour from FromArgb would not equal a named one with the same
			// value.
			Assert.Equal(Color.FromArgb(unchecked((int)0xFF336666)).ToArgb(), oBmp.GetPixel(10, 10).ToArgb());
			Assert.Equal(Color.FromArgb(unchecked((int)0xFFDEB887)).ToArgb(), oBmp.GetPixel(300, 120).ToArgb());
			Assert.Equal(Color.FromArgb(unchecked((int)0xFFB22222)).ToArgb(), oBmp.GetPixel(130, 240).ToArgb());
		}

		[Fact]
		public void CustomToolboxSavesAndLoadsTheSameItems()
		{
			SportController oCtrl = Sport.Load();
			ImageInfoImage oItem = new ImageInfoImage();
			oItem.Title = "My Player";
			oItem.ItemType = enItemType.Player;
			oItem.ImageType = enImageType.Image;
			// BallFile holds the %SportName% placeholder. After loading, it is expected to read
			// Basketball, replaced from the ShortName passed to LoadCustomToolbox.
			oItem.MainFile = "/Images/Basketball/offence.png";
			oItem.BallFile = "/Images/%SportName%/offence_ball.png";
			oItem.ToolboxFile = "/Images/Basketball/offence.png";
			oItem.ZOrder = 2;
			oCtrl.CustomToolbox.Add(oItem, true);

			string sFile = Sport.TempFile(".spdb");
			oCtrl.SaveCustomToolbox(sFile);
			ImageInfoList alLoaded = oCtrl.LoadCustomToolbox(sFile, oCtrl.Info.ShortName, Sport.Folder);

			ImageInfoImage oBack = (ImageInfoImage)Assert.Single(alLoaded.Cast<ImageInfo>());
			Assert.Equal(oItem.Id, oBack.Id);
			// The round trip keeps the item's id, and that id lies above UserImageId.
			Assert.True(oBack.Id > oCtrl.UserImageId);
			Assert.Equal("My Player", oBack.Title);
			Assert.Equal(enItemType.Player, oBack.ItemType);
			Assert.Equal("/Images/Basketball/offence_ball.png", oBack.BallFile);
			Assert.NotNull(oBack.BallImage);
		}

		[Fact]
		public void ShapeControllerReadsAZoneShape()
		{
			ShapeController oShape = new ShapeController();
			// The shape file is opened by a path built from the test folder and the image's
			// relative path.
			Assert.True(oShape.Open(Sport.Folder + "/Images/Basketball/zone_ellipse.xml"));

			ShapeInfo oInfo = (ShapeInfo)Assert.Single(oShape.Info.Cast<ShapeInfo>());
			Assert.Equal(enShapeType.Ellipse, oInfo.Type);
			// The ellipse is stored as two points and measures 100×100.
			Assert.Equal(2, oInfo.Points.Count);
			Assert.Equal(new Size(100, 100), oShape.GetSize());
		}
	}
}
