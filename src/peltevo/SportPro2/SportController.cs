using System;
using System.Reflection;
using System.Data;
using System.IO;
using peltevo.SportPro2.XML;

namespace peltevo.SportPro2
{
	/// <summary>
	/// Summary description for SportController.
	/// </summary>
	public class SportController
	{
		// constants
		static private int iUserImageId = 10000; // user items will start at this id 
		static private int iOfficalImageId = 1000; // image id range allowed for items

		// vars
		// dataset used when reading or writing.
		private SportInfoDataSet oDataSet;

		// main sport info object
		private SportInfo oSportInfo;

		// image list for the custom toolbox items
		private ImageInfoList alCustomToolbox;

		// hold the path to the common data
		private string sCommonDataPath;
		private string sUserDataPath;

		//properties
		public SportInfo Info { get { return oSportInfo; } }
		public ImageInfoList CustomToolbox { get { return alCustomToolbox; } }
		public int UserImageId { get { return iUserImageId; } }
		public int OfficalImageId { get { return iOfficalImageId; } }
		public string CommonDataPath { get { return sCommonDataPath; } set { sCommonDataPath = value; } }
		public string UserDataPath { get { return sUserDataPath; } set { sUserDataPath = value; } }

		public SportController()
		{
			// make sure the lists are create on creation.
			alCustomToolbox = new ImageInfoList(iUserImageId);
		}

		// make a new sport
		public bool New(string sName)
		{
			bool bResult = true;

			try 
			{
				// create a new sportinfo object
				oSportInfo = new SportInfo();

				// set the name
				oSportInfo.Name = sName;
			}
			catch(Exception ex) 
			{
				bResult = false;

				// log the exception.
				Logging.ProcessExpetion(ex);
			}

			return bResult;
		}

		// read the xml file from disk
		public bool Open(string sFilename)
		{
			// This method has no try block, so errors from ReadXml reach the caller. The other
			// open methods instead log them and return false.
			bool bResult = true;

			// create a new SportInfoDataSet
			oDataSet = new SportInfoDataSet();

			// read the xml from the file
			oDataSet.ReadXml(sFilename);

			// call the main load function
			bResult = LoadData();

			return bResult;
		}

		// read the xml from a resource of the executing assembly
		public bool OpenFormAssembly(string sAssembly)
		{
			bool bResult = true;

			// try to read the xml
			try 
			{
				// load the xml from the assembly 
				System.IO.Stream myStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(sAssembly);
				oDataSet = new SportInfoDataSet();
				// If the resource name does not match, GetManifestResourceStream returns null, the
				// read fails and the catch returns false.
				oDataSet.ReadXml(myStream);

				// call the main load function
				bResult = LoadData();
			}
			catch(Exception ex) 
			{
				bResult = false;

				// log the exception.
				Logging.ProcessExpetion(ex);
			}

			return bResult;
		}

		// read the xml file from a stream
		public bool OpenFormStream(System.IO.Stream oStream)
		{
			bool bResult = true;

			// try to read the xml
			try 
			{
				oDataSet = new SportInfoDataSet();
				// The stream is neither closed nor rewound here; it stays owned by the caller.
				oDataSet.ReadXml(oStream);

				// call the main load function
				bResult = LoadData();
			}
			catch(Exception ex) 
			{
				bResult = false;

				// log the exception.
				Logging.ProcessExpetion(ex);
			}

			return bResult;
		}

		// write the current data to file
		public bool Save(string sFilename)
		{
			bool bResult = true;

			// create a new DataSet
			try 
			{
				// create the new object
				oDataSet = new SportInfoDataSet();

				// populate the new object
				bResult = UpdateData();

				// write the xml out
				if (bResult)
					oDataSet.WriteXml(sFilename);
			}
			catch(Exception ex) 
			{
				bResult = false;

				// log the exception.
				Logging.ProcessExpetion(ex);
			}

			return bResult;
		}

		// main load logic. dataset already exists.
		private bool LoadData()
		{		
			bool bResult = true;

			// clear out the current object if there is one
			oSportInfo = new SportInfo();

			// get the entry data first
			SportInfoDataSet.SPORTRow dr = (SportInfoDataSet.SPORTRow) this.oDataSet.SPORT.Rows[0];

			// try to read the xml
			try 
			{
				// get the basic info read in first
				oSportInfo.Name = dr.NAME;
				oSportInfo.FieldExtension = dr.FIELD_EXTENSION;
				oSportInfo.PlanExtension = dr.PLAN_EXTENSION;
				oSportInfo.RecevieModeDefault = (enReceiveModeDefault)dr.RECEIVE_MODE;
				oSportInfo.ShortName = dr.SHORT_NAME;
				oSportInfo.BGColour1 = dr.BG_COLOUR1;
				oSportInfo.BGColour2 = dr.BG_COLOUR2;
				oSportInfo.TextColour = dr.TEXT_COLOUR;
				oSportInfo.SelectColour = dr.SELECT_COLOUR;

				// load the fields
				foreach(SportInfoDataSet.FIELDRow frField in dr.GetFIELDRows())
				{ 
					// create a new field info object
					FieldInfo oField = new FieldInfo();
					oField.Name = frField.NAME;
					oField.CanExtendHitLine = frField.CanExtendHitLine;
					oField.PixelScale = frField.PixelScale;

					// load the objects
					foreach(SportInfoDataSet.OBJECTRow orObject in frField.GetOBJECTRows())
					{ 
						// create a new FieldObjectInfo object
						ObjectInfo oOI = new ObjectInfo();

						oOI.Text = orObject.Text;
						oOI.FontName = orObject.FontName;
						oOI.Alpha = orObject.Alpha;

						// Only the first BOX, FILL and LINE child is read. An object missing one
						// throws and ends the load with false. Fields finished before that point
						// stay in the sport.
						SportInfoDataSet.BOXRow boBox = orObject.GetBOXRows()[0];
						SportInfoDataSet.FILLRow fiFill = orObject.GetFILLRows()[0];
						SportInfoDataSet.LINERow liLine = orObject.GetLINERows()[0];

						// do the easy pickings first
						oOI.BoxLeft = (float)boBox.LEFT;
						oOI.BoxTop = (float)boBox.TOP;
						oOI.BoxRight = (float)boBox.RIGHT;
						oOI.BoxBottom = (float)boBox.BOTTOM;
						oOI.StartAngle = boBox.START_ANG;
						oOI.EndAngle = boBox.END_ANG;
						oOI.LineStyle = (enLineStyle)liLine.STYLE;
						oOI.LineWidth = liLine.WIDTH;
						oOI.Name = orObject.NAME;
						oOI.Type = (enObjectType)orObject.TYPE;
						oOI.FillColour = fiFill.COLOUR;
						oOI.LineColour = liLine.COLOUR;

						
						// append to the fields objects list
						oField.Objects.Add(oOI); 
					}

					// now do the line type ones
					foreach(SportInfoDataSet.LineTypeRow ltiLineType in frField.GetLineTypeRows())
					{ 
						// create a new LineTypeInfo object
						LineTypeInfo oLTI = new LineTypeInfo();

						// simple way - two of the fields directly mapable
						oLTI.Id = (int) ltiLineType.LineTypeId;
						oLTI.Name = ltiLineType.TypeName;
						oLTI.Label = ltiLineType.Label;
						oLTI.LineColour = (int) ltiLineType.Color;
						oLTI.Speed = (int) ltiLineType.Speed;
						oLTI.BaseType =  (enBaseLineType) ltiLineType.BaseType;
						oLTI.CanCurve = ltiLineType.CanCurve;


						// add the line type to the sports line types
						oField.LineTypes.Add(oLTI); 

					}

					// add the field to the collection
					oSportInfo.Fields.Add(oField);
				}
				
				// image list items 
				foreach(SportInfoDataSet.ImageListRow imImages in dr.GetImageListRows())
				{
					ImageInfo oImage;

					// if this line id is line type then we need a different thing
					if (imImages.ItemType == (int)enItemType.Label )
					{
						oImage = new LineTypeInfo();
						((LineTypeInfo)oImage).BaseType = enBaseLineType.LabelLine;
					}
					else
					{
						// get the type and make up the right object
						if (imImages.ImageType == (int)enImageType.Image)
						{
							oImage = new ImageInfoImage();
						}
						else
						{
							oImage = new ImageInfoShape();
						}
					}

					// set the properties
					oImage.Id = imImages.Id;
					oImage.Title = imImages.Title;
					oImage.ItemType = (enItemType) imImages.ItemType;
					oImage.ImageType = (enImageType) imImages.ImageType;
					oImage.MainFile = imImages.MainFile;
					oImage.SelectionFile = imImages.SelectionFile;
					oImage.BallFile = imImages.BallFile;
					oImage.ToolboxFile = imImages.ToolboxFile;
					oImage.ZOrder = imImages.ZOrder;

					// add to the list
					oSportInfo.Images.Add(oImage, false);

					// load the images in right now
					LoadImages(oImage, Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath));

				}

			}
			catch (Exception ex)
			{
				bResult = false;

				// log the exception.
				Logging.ProcessExpetion(ex);
			}

			return bResult;
		}

		// update the dataset with the current data
		private bool UpdateData()
		{
			bool bResult = true;

			try 
			{
				// start with the sport info class
				SportInfoDataSet.SPORTRow dr = oDataSet.SPORT.AddSPORTRow(oSportInfo.Name, 
					oSportInfo.FieldExtension, 
					oSportInfo.PlanExtension, 
					(int)oSportInfo.RecevieModeDefault, 
					oSportInfo.ShortName, 
					oSportInfo.BGColour1, oSportInfo.BGColour2, 
					oSportInfo.TextColour,
					oSportInfo.SelectColour);


                // fields
				foreach (FieldInfo oField in oSportInfo.Fields)
				{
					SportInfoDataSet.FIELDRow frField = oDataSet.FIELD.AddFIELDRow(oField.Name, oField.CanExtendHitLine, oField.PixelScale, dr);

					foreach(ObjectInfo oiObject in oField.Objects)
					{ 
						SportInfoDataSet.OBJECTRow orObject = oDataSet.OBJECT.AddOBJECTRow(oiObject.Name, 
							(int)oiObject.Type, 
							oiObject.FontName, 
							oiObject.Text,
							oiObject.Alpha,
							frField); 

						oDataSet.BOX.AddBOXRow(oiObject.BoxLeft, oiObject.BoxTop, oiObject.BoxRight, oiObject.BoxBottom, (int)oiObject.StartAngle, oiObject.EndAngle, orObject);
						oDataSet.LINE.AddLINERow(oiObject.LineColour, (int)oiObject.LineStyle, oiObject.LineWidth, orObject);
						oDataSet.FILL.AddFILLRow(oiObject.FillColour, orObject);
					}


					// line types
					// add the line type to the sports line types
					foreach(LineTypeInfo oLineType in oField.LineTypes)
					{ 
						oDataSet.LineType.AddLineTypeRow(oLineType.Id, 
							oLineType.Name, 
							oLineType.Label, 
							(int)oLineType.BaseType,
							oLineType.Speed,
							oLineType.LineColour,
							oLineType.CanCurve,
							frField); 
					}

				}
				
				// image list items 
				foreach(ImageInfo oImage in oSportInfo.Images)
				{
					// create a new row
					SportInfoDataSet.ImageListRow irImage = oDataSet.ImageList.AddImageListRow(oImage.Title,
						(int)oImage.ItemType,
						(int)oImage.ImageType,
						oImage.MainFile,
						oImage.SelectionFile,
						oImage.BallFile,
						oImage.ToolboxFile,
						oImage.Id,
						oImage.ZOrder,
						dr);
				}
			}
			catch (Exception ex)
			{
				bResult = false;

				// log the exception.
				Logging.ProcessExpetion(ex);
			}

			return bResult;
		}

		// load the images required for the passed imageinfo object.
		// sPath contains the root path to find image asset files, 
		// is passed in as it can be changed from calling routine if required
		public bool LoadImages(ImageInfo oImgInfo, string sPath)
		{
			bool bResult = true;

            // image type or shapetype
            if (oImgInfo.ImageType == enImageType.Image)
            {
                // ie image type

                // if type isnt label load image
                if (oImgInfo.ItemType != enItemType.Label)
                {
                    // check if mainfile exists
                    if (File.Exists(sPath + @"" + oImgInfo.MainFile))
                    {
                        ((ImageInfoImage)oImgInfo).MainImage = SportController.LoadImageFromFile(sPath + @"" + oImgInfo.MainFile);
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine(sPath + @"" + oImgInfo.MainFile + " not found.");
                        bResult = false;
                    }

                    // player?
                    if (oImgInfo.ItemType == enItemType.Player)
                    {
                        // check if ball file exists
                        if (File.Exists(sPath + @"" + oImgInfo.BallFile))
                        {
                            ((ImageInfoImage)oImgInfo).BallImage = SportController.LoadImageFromFile(sPath + @"" + oImgInfo.BallFile);
                        }
                        else
                        {
                            System.Diagnostics.Trace.WriteLine(sPath + @"" + oImgInfo.BallFile + " not found.");
                            bResult = false;
                        }
                    }
                }
            }
            else if (oImgInfo.ImageType == enImageType.Vector)
            {
                if (File.Exists(sPath + @"" + oImgInfo.MainFile))
                {
                    ShapeController oShape = new ShapeController();
                    // The result of Open is not checked, so a shape that fails to read is still
                    // assigned, with empty lists.
                    oShape.Open(sPath + @"" + oImgInfo.MainFile);

                    ((ImageInfoShape)oImgInfo).MainShape = oShape;

                    // duplicate the shape to the shape copy. this will be the one that
                    // can be refined when the user uses the reference in their field.
                    ((ImageInfoShape)oImgInfo).ShapeCopy = oShape.Copy();
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine("Shape - " + sPath + @"" + oImgInfo.MainFile + " not found.");
                    bResult = false;
                }
            }

            // check if toolbox file exists
            if (File.Exists(sPath + @"" + oImgInfo.ToolboxFile))
            {
                // images in the tool bar are always images
                oImgInfo.ToolboxImage = SportController.LoadImageFromFile(sPath + @"" + oImgInfo.ToolboxFile);
            }
            else
            {
                System.Diagnostics.Trace.WriteLine(sPath + @"" + oImgInfo.ToolboxFile + " not found.");
                bResult = false;
            }

			// return the result
			return bResult;
		}
		
		// NEW FIELD
		public FieldInfo NewField(FieldInfo oInfo)
		{
            // add it to the existing fields
			Info.Fields.Add(oInfo);

			// return the item for use
			return oInfo;
		}

		/// <summary>
		/// This creates a field with only a name and adds it to the current sport, so Info must
		/// already exist through New or Open.
		/// </summary>
		public FieldInfo NewField(string sName)
		{
			// create the field info object
			FieldInfo oInfo = new FieldInfo();
			oInfo.Name = sName;

			// add it as if it came from outside
			return NewField(oInfo);
		}

		/// <summary>
		/// The schema is read outside the try, so a missing resource throws to the caller. A
		/// failure partway through returns the items loaded up to that point. SelectionFile is not
		/// read.
		/// </summary>
		public ImageInfoList LoadCustomToolbox(string sFilename, string sShortName, string sPath)
		{
			// create the image list
			ImageInfoList alResults = new ImageInfoList();

			// create a new DataSet
			DataSet myDataSet = new DataSet();

			// load the schema from the assembly
			System.IO.Stream myStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro2.XML.Toolbox.xsd");
            myDataSet.ReadXmlSchema(myStream);
			
			// try to read the xml
			try 
			{
				// read in the data
				myDataSet.ReadXml(sFilename);

				// load the images
				DataTable dt = myDataSet.Tables["ImageList"];
				foreach(DataRow dr in dt.Select("", "Id"))
				{
					ImageInfo oImage;

					// check image type
					if (int.Parse(dr["ImageType"].ToString()) == (int) enImageType.Image)
					{
						oImage = new ImageInfoImage();
					} 
					else
					{
						oImage = new ImageInfoShape();
					}

					oImage.Id = int.Parse(dr["Id"].ToString());
					oImage.Title = dr["Title"].ToString();
					oImage.ItemType = (enItemType) int.Parse(dr["ItemType"].ToString());
					oImage.ImageType = (enImageType) int.Parse(dr["ImageType"].ToString());
					oImage.MainFile = dr["MainFile"].ToString();
					oImage.BallFile = dr["BallFile"].ToString();
					// The %SportName% placeholder is replaced with the sport's short name, and
					// only in BallFile.
					oImage.BallFile = oImage.BallFile.Replace("%SportName%", sShortName); // insert the correctl short name (from sportinfo
					oImage.ToolboxFile = dr["ToolboxFile"].ToString();
					oImage.ZOrder = int.Parse(dr["ZOrder"].ToString());

					// load the images 
					if (LoadImages(oImage, sPath))
					{
						// only add to the resultant list if this suceeded.
						// with a custom list we couldnt hope to force the path of the base assets
						// folder so this may fail if its not correct - so just skip the entry.
						alResults.Add(oImage);
					}
				}
			}
			catch (Exception ex)
			{
				// log the exception.
				Logging.ProcessExpetion(ex);
			}

			return alResults;
		}

		/// <summary>
		/// This method has no try block, so write errors reach the caller. A null Title or file
		/// name throws when the row is built. SelectionFile is not saved, which matches
		/// LoadCustomToolbox.
		/// </summary>
		public void SaveCustomToolbox(string sFilename)
		{
			// create a new DataSet
			DataSet myDataSet = new DataSet();

			// load the schema from the assembly
			System.IO.Stream myStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro2.XML.Toolbox.xsd");
			myDataSet.ReadXmlSchema(myStream);

			// get the table
			DataTable dt = myDataSet.Tables["ImageList"];

			// add each item into the table and its row items
			for (int i=0;i<alCustomToolbox.Count;i++)
			{													
				// get each imageinfo item from the store
				ImageInfo oItem = (ImageInfo)alCustomToolbox[i];

				// add to table
				DataRow dr = dt.NewRow();
				dr["Id"] = oItem.Id.ToString();
				dr["Title"] = oItem.Title.ToString();
				dr["ItemType"] = ((int) oItem.ItemType).ToString();
				dr["ImageType"] = ((int) oItem.ImageType).ToString();
				dr["MainFile"] = oItem.MainFile.ToString();
				dr["BallFile"] = oItem.BallFile.ToString();
				dr["ToolboxFile"] = oItem.ToolboxFile.ToString();
				dr["ZOrder"] = oItem.ZOrder.ToString();
				dt.Rows.Add(dr);
		
			}

			myDataSet.WriteXml(sFilename);
		}

		// note this is duplicated but not defined in image list class staticly to avoid circular reference errors using dl's
		static public System.Drawing.Image LoadImageFromFile(string sFile) 
		{
			System.Drawing.Image oImage;
			System.IO.Stream ioStreamR; // for loading up

			// The file is opened only for reading; the stream is closed again once the
			// image has been copied.
			ioStreamR = System.IO.File.OpenRead(sFile);

			oImage = System.Drawing.Image.FromStream(ioStreamR);

			// now build up a full size image.

			// create the resultant image buffer
			System.Drawing.Bitmap oBmp = new System.Drawing.Bitmap( oImage.Width, oImage.Height);

			// graphics
			System.Drawing.Graphics oGfx = System.Drawing.Graphics.FromImage(oBmp);
				oGfx.DrawImageUnscaled(oImage, 0,0, oImage.Width, oImage.Height);
				oGfx.Dispose();

			// dispose of the file image
			oImage.Dispose();

			ioStreamR.Close();
			ioStreamR.Dispose(); // try to forece unlock
			
			//return the new image
			return oBmp;

		} 
    }
}
