/*
 * Three ImageInfo kinds, each keeping an unchanged source and a working copy built from it for
 * display. ImageInfoImage and ImageInfoImageFile redraw their source bitmaps at a new size with
 * bicubic interpolation and then apply the stored RotateFlipType to the result. Their Rotate
 * methods store the new rotation and run Scale again, so rotation always lands on a freshly drawn
 * image. ImageInfoShape does the same with a ShapeController: when it is scaled by separate width
 * and height factors, it rebuilds the main shape from its kept copy. Each Copy clones the images
 * or shapes it copies, so copies do not share them with the source.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Used for objects with one image
	/// </summary>
	public class ImageInfoImage : ImageInfo
	{
		#region Class Members
		/// <summary>
		/// These are the source images as loaded. Scaling always draws from these, never from the
		/// scaled images.
		/// </summary>
		private Image imgMain;
		private Image imgSelection;
		private Image imgBall;

		/// <summary>
		/// Scaled and rotated images for display, built again by each Scale call.
		/// </summary>
		private Image imgMainScale;
		private Image imgSelectionScale;
		private Image imgBallScale;

		/// <summary>
		/// This rotation is applied again after every rescale.
		/// </summary>
		private RotateFlipType iCurrentRotate;
		private float fCurrentScale;
		#endregion
		
		#region Accessors
		public float CurrentScale
		{
			get { return fCurrentScale; }
			set {fCurrentScale = value;}
		}
		public Image MainImage
		{
			get 
			{
				return imgMain;
			}
			set 
			{
				imgMain = value;
			}
		}
		public Image SelectionImage
		{
			get 
			{
				return imgSelection;
			}
			set 
			{
				imgSelection = value;
			}
		}
		public Image BallImage
		{
			get 
			{
				return imgBall;
			}
			set 
			{
				imgBall = value;
			}
		}
		public Image MainImageScale
		{
			get 
			{
				return imgMainScale;
			}
			set 
			{
				imgMainScale = value;
			}
		}
		public Image SelectionImageScale
		{
			get 
			{
				return imgSelectionScale;
			}
			set 
			{
				imgSelectionScale = value;
			}
		}
		public Image BallImageScale
		{
			get 
			{
				return imgBallScale;
			}
			set 
			{
				imgBallScale = value;
			}
		}
		#endregion 

		public ImageInfoImage()
		{
			this.ImageType = enImageType.Image;
			fCurrentScale=1f;
			iCurrentRotate = RotateFlipType.RotateNoneFlipNone;
		}

		/// <summary>
		/// Copies the shared ImageInfo fields from a base instance. ImageType ends up as the
		/// source's value because the later assignment overwrites the first one. Images are not
		/// copied here.
		/// </summary>
		public ImageInfoImage(ImageInfo oImgInfo)
		{
			this.ImageType = enImageType.Image;
			this.Id = oImgInfo.Id;
			this.Title = oImgInfo.Title;
			this.ItemType = oImgInfo.ItemType;
			this.ImageType = oImgInfo.ImageType;
			this.MainFile = oImgInfo.MainFile;
			this.SelectionFile = oImgInfo.SelectionFile;
			this.BallFile = oImgInfo.BallFile;
			this.ToolboxFile = oImgInfo.ToolboxFile;
			this.PixelScale = oImgInfo.PixelScale;
			this.ZOrder = oImgInfo.ZOrder;
			if(oImgInfo.ToolboxImage != null)
			{
				this.ToolboxImage = oImgInfo.ToolboxImage;
			}
			iCurrentRotate = RotateFlipType.RotateNoneFlipNone;
			fCurrentScale=1f;
		}
		
		public override ImageInfo Copy()
		{
			// base.Copy supplies the common fields. Each bitmap is then cloned, so the copy owns
			// separate images that its own Dispose can release.
			ImageInfoImage oImgInfo = new ImageInfoImage(base.Copy());
			if(this.MainImage!= null)
			{
				oImgInfo.MainImage = (Image)this.MainImage.Clone();
			}
			if(this.SelectionImage!= null)
			{
				oImgInfo.SelectionImage = (Image)this.SelectionImage.Clone();
			}
			if(this.BallImage!= null)
			{
				oImgInfo.BallImage = (Image)this.BallImage.Clone();
			}
			if(this.MainImageScale!= null)
			{
				oImgInfo.MainImageScale = (Image)this.MainImageScale.Clone();
			}
			if(this.SelectionImageScale!= null)
			{
				oImgInfo.SelectionImageScale = (Image)this.SelectionImageScale.Clone();
			}
			if(this.BallImageScale!= null)
			{
				oImgInfo.BallImageScale = (Image)this.BallImageScale.Clone();
			}
			oImgInfo.CurrentScale = this.CurrentScale;
			oImgInfo.iCurrentRotate = this.iCurrentRotate;

			return oImgInfo;

		}

		/// <summary>
		/// The ratio relates the requested scale to the image's pixel scale. For example, scale 10
		/// with PixelScale 20 gives 0.5, so a 200 by 100 main image is redrawn at 100 by 50. Only
		/// the main and ball images are scaled here.
		/// </summary>
		public override void Scale(float fScale) 
		{
			float fRatioScale = fScale/this.PixelScale;
			this.fCurrentScale = fScale;
			
			if(this.MainImage!= null)
			{
				this.MainImageScale = ImageScale(this.MainImage,fRatioScale);
			}
			if(this.BallImage!= null)
			{
				this.BallImageScale = ImageScale(this.BallImage,fRatioScale);
			}
			// Rotation is applied to the bitmaps just drawn, so repeated calls never stack
			// rotations.
			RotateBase(iCurrentRotate); 
		}

		 
		/// <summary>
		/// Scale reads iCurrentRotate, so the new value has to be stored before Scale is called.
		/// </summary>
		public override void Rotate(RotateFlipType rotateFlipType)
		{
			iCurrentRotate = rotateFlipType;
			Scale(fCurrentScale);
		}

	
		/// <summary>
		/// RotateFlip changes the scaled bitmaps in place. This method therefore expects Scale to
		/// have built them, and it should run once for each rebuild.
		/// </summary>
		public void RotateBase(System.Drawing.RotateFlipType rotateFlipType)
		{
			if(this.MainImage!= null)
			{
				this.MainImageScale.RotateFlip(rotateFlipType);
			}
			if(this.BallImage!= null)
			{
				this.BallImageScale.RotateFlip(rotateFlipType);
			}

		}
		/// <summary>
		/// Returns a new bitmap that the caller owns, sized at the source size times the factor,
		/// rounded. The Graphics object is released before the method returns.
		/// </summary>
		private Image ImageScale(Image oImg,float fScale)
		{
			Bitmap bm = new Bitmap((int)Math.Round(oImg.Width * fScale),(int)Math.Round(oImg.Height * fScale));
			Graphics gr = Graphics.FromImage(bm);
			gr.SmoothingMode = SmoothingMode.HighQuality;
			gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
			gr.DrawImage(oImg,0,0,bm.Width,bm.Height);
			gr.Dispose();
			return bm;
		}
		/// <summary>
		/// Reports the scaled and rotated size, or 0 by 0 before the first Scale.
		/// </summary>
		public override Size GetMainSize()
		{
			Size oSize = new Size(0,0);
			if(this.MainImageScale!= null)
			{
				oSize = this.MainImageScale.Size;
			}
			return oSize;
		}

		/// <summary>
		/// When disposing explicitly, the base class is disposed first and then the owned images
		/// are released.
		/// </summary>
		protected override void  Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if(disposing)
			{
				if(imgMain != null)
				{
					imgMain.Dispose();
				}
				if(imgBall != null)
				{
					imgBall.Dispose();
				}
				if(imgMainScale != null)
				{
					imgMainScale.Dispose();
				}
				if(imgBallScale != null)
				{
					imgBallScale.Dispose();
				}
			}
		}


	}

	/// <summary>
	/// Used for objects with one image that images loaded from image files
	/// </summary>
	public class ImageInfoImageFile : ImageInfo
	{
		#region Class Members
		private Image imgMain;
		private Image imgMainScale;
		private RotateFlipType iCurrentRotate;
		private float fCurrentScale;
		#endregion
		
		#region Accessors
		public float CurrentScale
		{
			get { return fCurrentScale; }
			set {fCurrentScale = value;}
		}
		public Image MainImage
		{
			get 
			{
				return imgMain;
			}
			set 
			{
				imgMain = value;
			}
		}
		public Image MainImageScale
		{
			get 
			{
				return imgMainScale;
			}
			set 
			{
				imgMainScale = value;
			}
		}
		
		#endregion 

		public ImageInfoImageFile()
		{
			this.ImageType = enImageType.ImageFile;
			fCurrentScale=1f;
			iCurrentRotate = RotateFlipType.RotateNoneFlipNone;
		}

		public ImageInfoImageFile(ImageInfo oImgInfo)
		{
			this.ImageType = enImageType.ImageFile;
			this.Id = oImgInfo.Id;
			this.Title = oImgInfo.Title;
			this.ItemType = oImgInfo.ItemType;
			this.ImageType = oImgInfo.ImageType;
			this.MainFile = oImgInfo.MainFile;
			this.SelectionFile = oImgInfo.SelectionFile;
			this.BallFile = oImgInfo.BallFile;
			this.ToolboxFile = oImgInfo.ToolboxFile;
			this.PixelScale = oImgInfo.PixelScale;
			this.ZOrder = oImgInfo.ZOrder;
			if(oImgInfo.ToolboxImage != null)
			{
				this.ToolboxImage = oImgInfo.ToolboxImage;
			}
			iCurrentRotate = RotateFlipType.RotateNoneFlipNone;
			fCurrentScale=1f;
		}
		
		public override ImageInfo Copy()
		{
			ImageInfoImageFile oImgInfo = new ImageInfoImageFile(base.Copy());
			oImgInfo.iCurrentRotate = this.iCurrentRotate;
			
			if(this.MainImage!= null)
			{
				oImgInfo.MainImage = (Image)this.MainImage.Clone();
			}
			if(this.MainImageScale!= null)
			{
				oImgInfo.MainImageScale = (Image)this.MainImageScale.Clone();
			}
			oImgInfo.CurrentScale = this.CurrentScale;

			return oImgInfo;

		}
		/// <summary>
		/// Rescales from the current scaled image rather than from the source, so a stretch made by
		/// Scale(w, h) is kept. Dividing the scaled size by fCurrentScale gives the unscaled size.
		/// An odd RotateFlipType value (a 90 or 270 degree turn) has swapped that size, so it is
		/// swapped back. For example, a 200 by 100 source at scale 0.5 turned 90 degrees is stored
		/// as 50 by 100. Rescaling to 1 gives 100 by 200, which is swapped to 200 by 100, redrawn
		/// and then turned. MainImage must be set, because its size is read first.
		/// </summary>
		public override void Scale(float fScale) 
		{
			int iW = (int)Math.Round(this.MainImage.Width * fScale);
			int iH = (int)Math.Round(this.MainImage.Height * fScale);
			if(this.MainImageScale!= null)
			{
				iW = (int)Math.Round(this.MainImageScale.Width/fCurrentScale);
				iH = (int)Math.Round(this.MainImageScale.Height/fCurrentScale);
				if((int)iCurrentRotate % 2 == 1)
				{
					int iT = iW;
					iW = iH;
					iH = iT;
				}
				iW = (int)Math.Round(iW * fScale);
				iH = (int)Math.Round(iH * fScale);
			}

			if(this.MainImage!= null)
			{
				this.MainImageScale = ImageScale(this.MainImage,iW,iH);
			}

			// The new scale is stored only after the old value has been used to recover the
			// unscaled size.
			this.fCurrentScale = fScale;
			RotateBase(iCurrentRotate); 
		}	

		/// <summary>
		/// Stretches the source by separate factors without changing fCurrentScale. A later
		/// Scale(float) therefore divides this stretched size by the earlier scale and keeps the
		/// stretch.
		/// </summary>
		public override void Scale(float fScaleW, float fScaleH) 
		{
			int iW;
			int iH;
			
			iW = (int)Math.Round(this.MainImage.Width*fScaleW);
			iH= (int)Math.Round(this.MainImage.Height*fScaleH);
			
			if(this.MainImage!= null)
			{
				this.MainImageScale = ImageScale(this.MainImage,iW,iH);
			}

			RotateBase(iCurrentRotate); 
		}		

		
		public override void Rotate(RotateFlipType rotateFlipType)
		{
			// When the new rotation differs in parity from the current one, the scaled image is
			// turned 90 degrees first. This makes its width and height match the new rotation, so
			// the swap in Scale recovers the correct unscaled size. For example, 100 by 50 at
			// scale 0.5 becomes 50 by 100, and Scale then swaps 100 by 200 back to 200 by 100.
			if(this.MainImageScale != null && (int)iCurrentRotate % 2 != (int)rotateFlipType % 2)
			{
				this.MainImageScale.RotateFlip(RotateFlipType.Rotate90FlipNone);
			}
			iCurrentRotate = rotateFlipType;
			Scale(fCurrentScale);
		}

	
		/// <summary>
		/// Turns the scaled bitmap in place. It relies on Scale having built MainImageScale.
		/// </summary>
		public void RotateBase(System.Drawing.RotateFlipType rotateFlipType)
		{
			if(this.MainImage!= null)
			{
				this.MainImageScale.RotateFlip(rotateFlipType);
			}
		}
		private Image ImageScale(Image oImg,int iW, int iH)
		{
			Bitmap bm = new Bitmap(iW,iH);
			Graphics gr = Graphics.FromImage(bm);
			gr.SmoothingMode = SmoothingMode.HighQuality;
			gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
			gr.DrawImage(oImg,0,0,bm.Width,bm.Height);
			gr.Dispose();
			return bm;
		}
		/// <summary>
		/// Falls back to the source size before any scaling has been done.
		/// </summary>
		public override Size GetMainSize()
		{
			Size oSize ;
			if(this.MainImageScale!= null)
			{
				oSize = this.MainImageScale.Size;
			}
			else
			{
				oSize = this.MainImage.Size;
			}

			return oSize;
		}
		/// <summary>
		/// Always returns the unscaled source size, whatever the scale or rotation.
		/// </summary>
		public Size GetMainSizeCopy()
		{
			Size oSize = this.MainImage.Size;
			return oSize;
		}

		protected override void  Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if(disposing)
			{
				if(imgMain != null)
				{
					imgMain.Dispose();
				}
				if(imgMainScale != null)
				{
					imgMainScale.Dispose();
				}
			}
		}


	}

	/// <summary>
	/// Used for objects with one image
	/// </summary>
	public class ImageInfoShape : ImageInfo
	{
		#region Class Members
		/// <summary>
		/// ShapeCopy is kept unchanged as the source for rebuilding. MainShape is the one that is
		/// scaled and drawn.
		/// </summary>
		ShapeController oShapeCopy;
		ShapeController oShapeMain;

		#endregion
		
		#region Accessors
		public ShapeController MainShape
		{
			get 
			{
				return oShapeMain;
			}
			set 
			{
				 oShapeMain = value;
			}
		}
		public ShapeController ShapeCopy
		{
			get 
			{
				return oShapeCopy;
			}
			set 
			{
				oShapeCopy = value;
			}
		}
		#endregion 

		public ImageInfoShape()
		{
			this.ImageType = enImageType.Vector;
		}

		/// <summary>
		/// Copies the shared ImageInfo fields only. The shapes are attached afterwards, for example
		/// by Copy.
		/// </summary>
		public ImageInfoShape(ImageInfo oImgInfo)
		{
			this.ImageType = enImageType.Vector;
			this.Id = oImgInfo.Id;
			this.Title = oImgInfo.Title;
			this.ItemType = oImgInfo.ItemType;
			this.ImageType = oImgInfo.ImageType;
			this.MainFile = oImgInfo.MainFile;
			this.SelectionFile = oImgInfo.SelectionFile;
			this.BallFile = oImgInfo.BallFile;
			this.ToolboxFile = oImgInfo.ToolboxFile;
			this.ZOrder = oImgInfo.ZOrder;
			if(oImgInfo.ToolboxImage != null)
			{
				this.ToolboxImage = oImgInfo.ToolboxImage;
			}
		}
		
		public override ImageInfo Copy()
		{
			// Both shapes are copied through ShapeController.Copy, so the two instances do not
			// share shapes.
			ImageInfoShape oImgInfo = new ImageInfoShape(base.Copy());
			if(this.MainShape != null)
			{
				oImgInfo.MainShape = this.MainShape.Copy();
			}
			if(this.ShapeCopy != null)
			{
				oImgInfo.ShapeCopy = oShapeCopy.Copy() ;
			}
			return oImgInfo;

		}

		public override void Scale(float fScale) 
		{
			this.MainShape.Scale(fScale); 
		}

		/// <summary>
		/// Drops any earlier stretching by rebuilding MainShape from ShapeCopy. Only the current
		/// scale value is carried over before the two factors are applied, and both shapes must be
		/// set.
		/// </summary>
		public override void Scale(float fScaleW, float fScaleH) 
		{
			float fCopySacle = this.MainShape.CurrentScale;
			this.MainShape = this.ShapeCopy.Copy();
			this.MainShape.CurrentScale = fCopySacle;
			this.MainShape.Scale(fScaleW,fScaleH); 
		}
		public override Size GetMainSize()
		{
			Size oSize = this.MainShape.GetSize();
			return oSize;
		}
		/// <summary>
		/// Size of the kept source shape, which scaling does not change.
		/// </summary>
		public Size GetMainSizeCopy()
		{
			Size oSize = this.ShapeCopy.GetSize();
			return oSize;
		}

	}
}
