/*
 * Holds the settings for one image item: an id, a title, the item and image types, paths to the
 * main, selection, ball and toolbox files, a pixel scale, a z-order and an in-memory toolbox
 * image. The editor attribute on each file path property makes a property grid edit it with
 * FilePickUITypeEditor. Copy duplicates every setting and clones the toolbox image, so the two
 * objects never share it. Dispose releases only that image. Scale, Rotate and GetMainSize are
 * virtual; in this class they change nothing, and GetMainSize returns an empty size.
 */
namespace peltevo.SportPro2
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;

    /// <summary>
    /// Summary description for ImageInfo.
    /// </summary>
    public class ImageInfo : IDisposable
    {

        #region " Members "
        private int iId;
        private String sTitle;

        private enItemType iItemType;
        private enImageType iImageType;

        private String sMainFile;

        private String sSelectionFile;

        private String sBallFile;

        private String sToolboxFile;

        private float fPixelScale;

        private int iZOrder;

        /// <summary>
        /// This is the only field that holds a resource: Dispose releases it, and Copy gives each
        /// copy its own clone.
        /// </summary>
        private Image imgToolbox;
        #endregion

        #region " Properties "
        public int Id
        {
            get { return iId; }
            set { iId = value; }
        }
        public String Title
        {
            get { return sTitle; }
            set { sTitle = value; }
        }
        public enItemType ItemType
        {
            get { return iItemType; }
            set { iItemType = value; }
        }

        public enImageType ImageType
        {
            get { return iImageType; }
            set { iImageType = value; }
        }

        public float PixelScale
        {
            get { return fPixelScale; }
            set { fPixelScale = value; }
        }

        [Editor(typeof(FilePickUITypeEditor), typeof(UITypeEditor))]
        public String MainFile
        {
            get { return sMainFile; }
            set { sMainFile = value; }
        }

        [Editor(typeof(FilePickUITypeEditor), typeof(UITypeEditor))]
        public String SelectionFile
        {
            get { return sSelectionFile; }
            set { sSelectionFile = value; }
        }

        [Editor(typeof(FilePickUITypeEditor), typeof(UITypeEditor))]
        public String BallFile
        {
            get { return sBallFile; }
            set { sBallFile = value; }
        }

        [Editor(typeof(FilePickUITypeEditor), typeof(UITypeEditor))]
        public String ToolboxFile
        {
            get { return sToolboxFile; }
            set { sToolboxFile = value; }
        }

        public int ZOrder
        {
            get { return iZOrder; }
            set { iZOrder = value; }
        }

        /// <summary>
        /// Setting this replaces the reference without disposing the image it held before.
        /// </summary>
        public Image ToolboxImage
        {
            get { return imgToolbox; }
            set { imgToolbox = value; }
        }
        #endregion

        #region " Constructors "
        public ImageInfo()
        {
        }
        #endregion

        #region " Methods "
        /// <summary>
        /// Strings and enum values are copied as they are, while the toolbox image is cloned, so
        /// disposing either object leaves the other's image usable; a null image stays null in the
        /// copy.
        /// </summary>
        public virtual ImageInfo Copy()
        {
            ImageInfo objCopy = new ImageInfo();

            objCopy.Id = this.Id;
            objCopy.Title = this.Title;
            objCopy.ItemType = this.ItemType;
            objCopy.ImageType = this.ImageType;
            objCopy.MainFile = this.MainFile;
            objCopy.SelectionFile = this.SelectionFile;
            objCopy.BallFile = this.BallFile;
            objCopy.ToolboxFile = this.ToolboxFile;
            objCopy.PixelScale = this.PixelScale;
            objCopy.ZOrder = this.ZOrder;

            if (this.ToolboxImage != null)
            {
                objCopy.ToolboxImage = (Image)this.ToolboxImage.Clone();
            }

            return objCopy;
        }

        public virtual void Scale(float fScale)
        {
        }
        /// <summary>
        /// This overload takes separate width and height factors; neither overload changes any
        /// field in this class.
        /// </summary>
        public virtual void Scale(float fScaleW, float fScaleH)
        {
        }

        public virtual void Rotate(RotateFlipType rotateFlipType)
        {

        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// GC.SuppressFinalize stops a finalizer in a derived type from running again after an
        /// explicit Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The toolbox image is released only on the explicit path, where disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.imgToolbox != null)
                {
                    this.imgToolbox.Dispose();
                }
            }
        }

        #endregion

        /// <summary>
        /// In this class the result is always 0 by 0, whatever files are set.
        /// </summary>
        public virtual Size GetMainSize()
        {
            Size sz = new Size(0, 0);
            return sz;
        }
    }
}
