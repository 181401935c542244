using System;
using System.Data;
using System.Reflection;
using System.IO;
using System.Collections;
using System.Drawing;
using peltevo.SportPro2;

namespace peltevo.SportPro2
{
	/// <summary>
	/// The Field data class, stored in the field DataSet
	/// </summary>
	public class FieldData
	{	
		#region Interface

		/// <summary>
		/// Returns the items list
		/// </summary>
		public FieldData.ItemList Items
		{
			get
			{
				return oItems; 
			}
		}

		/// <summary>
		/// Property to get and set the collection list of the points
		/// </summary>
		public FieldData.PointList Points
		{
			get
			{
				return oPoints; 
			}
			set
			{
				oPoints = value;
			}
		}

		/// <summary>
		/// Gets the association List
		/// </summary>
		public FieldData.ItemAssociationList Associations
		{
			get
			{
				return oAssociations; 
			}
		}

		/// <summary>
		/// Returns the video library list
		/// </summary>
		public FieldData.VideoList VideoLibrary
		{
			get
			{
				return oVideoLibrary; 
			}
		}

		/// <summary>
		/// Property to get and set the collection list of the layers
		/// </summary>
		public FieldData.LayerList Layers
		{
			get
			{
				return oLayers; 
			}
			set
			{
				oLayers = value;
			}
		}

		/// <summary>
		/// Gets or sets the field header
		/// </summary>
		public FieldData.Header FieldHeader
		{
			get
			{
				return oHeader; 
			}
			set
			{
				oHeader = value;
			}
		}

		/// <summary>
		/// Returns the undo list for this field
		/// </summary>
		public UndoList UndoList
		{
			get
			{
				return oUndoList;
			}
		}

		/// <summary>
		/// Gets the value of RequiresNewerVersion
		/// </summary>
		public bool RequiresNewerVersion
		{
			get
			{
				return bRequiresNewerVersion; 
			}
		}

		#endregion

		#region Field Variables

		/// <summary>
		/// the fields Items lists
		/// </summary>
		private FieldData.ItemList oItems;

		/// <summary>
		/// private points list
		/// </summary>
		private FieldData.PointList oPoints;

		/// <summary>
		/// private association list
		/// </summary>
		private FieldData.ItemAssociationList  oAssociations;

		/// <summary>
		/// private video library list
		/// </summary>
		private FieldData.VideoList oVideoLibrary;

		/// <summary>
		/// private layer info list
		/// </summary>
		private FieldData.LayerList oLayers;

		/// <summary>
		/// the fields header
		/// </summary>
		private FieldData.Header oHeader;

		/// <summary>
		/// private undolist
		/// </summary>
		private UndoList oUndoList;

		private bool bRequiresNewerVersion;

		#endregion

		#region Constructors
		
		/// <summary>
		/// Default constructor for the field data.
		/// </summary>
		public FieldData()
		{
			// setup the Header
			oHeader = new FieldData.Header();
			oHeader.FieldId = 0;
			oHeader.Scale = 1.0F;
			oHeader.Version = "2.0";
            oHeader.Rotation = enFieldRotation.Horizontal;
            oHeader.PrintRotation = enFieldRotation.Horizontal;
            oHeader.PrintScale = 0;
            oHeader.VertPos = 1;
            oHeader.HorizPos = 1;
            oHeader.ColouredField = true;
			oHeader.ColourLines = true;
			oHeader.SectionLeft = 0.0F;
			oHeader.SectionTop = 0.0F;
			oHeader.SectionWidth = 1.0F;
			oHeader.SectionHeight = 1.0F;
			// create all the list
			oItems = new FieldData.ItemList();
			oPoints = new FieldData.PointList();
			oAssociations = new FieldData.ItemAssociationList();
			oVideoLibrary = new FieldData.VideoList();
			oLayers = new FieldData.LayerList();
			// setup undo list
			oUndoList = new UndoList(this);
			oUndoList.Scale(1.0F,1.0F);
			bRequiresNewerVersion = false;
		}
		
		#endregion

		#region Save and Load Field
		
		/// <summary>
		/// Method will save the current data of the field to the specified file name.
		/// </summary>
		/// <param name="sFileName">Path to file where the field will be saved to.</param>
		/// <returns>Returns a true if save successful, otherwise a false is returned.</returns>
		public bool Save(String sFileName)
		{
			bool bRetVal = true;
        	
			DataSet dsField = new DataSet();

			// get the schema definition and load it into our dataset
			Stream inStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro2.XML.SportProDB.xsd");
			dsField.ReadXmlSchema(inStream);

			try
			{
				// update the version info
				oHeader.Version = "2.2";

                UpdateHeader(dsField);
				WriteData(dsField);

				// save the field data to the xml file
				dsField.WriteXml(sFileName);
			}
			catch (Exception ex)
			{
				bRetVal = false;
				Logging.ProcessExpetion(ex);
			}

			return bRetVal;
		}

		/// <summary>
		/// Method will open the field data found at the specified file path
		/// </summary>
		/// <param name="sFileName">Path to the file that needs to be opened.</param>
		/// <param name="oCtrl">base of field, layer, and item controls.</param>
		/// <param name="fPixelScale">float value of the image pixcel scale.</param>
		/// <returns>True if field data was opened successfully, otherwise false.</returns>
		public bool Open(String sFileName, SportController oCtrl, float fPixelScale)
		{
			bool bRetVal = true;
			DataSet dsField = new DataSet();

			// get the schema definition and load it into our dataset
			Stream inStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro2.XML.SportProDB.xsd");
			dsField.ReadXmlSchema(inStream);

			try
			{
				// load the field data
				dsField.ReadXml(sFileName);
				GetHeader(dsField);

                // Convert the x version to x.x
                if (oHeader.Version.Length == 1)
                {
                    // System.Version needs at least a major and a minor part, so a stored "2"
                    // becomes "2.0" before parsing. Without this a single-digit version throws and
                    // the open fails.
                    oHeader.Version += ".0";
                }

                // check to make sure it does not requires newer version
                Version fieldVersion = new Version(oHeader.Version);
                // Files newer than this value are rejected without loading anything and
                // RequiresNewerVersion is set, so the caller can tell "too new" apart from a read
                // error. Keep it equal to the version Save writes.
                Version soft = new Version("2.2");
                
                if (fieldVersion <= soft)
                {
					// load the data
                    FieldInfo foundFieldInfo = (FieldInfo)oCtrl.Info.Fields[FieldHeader.FieldId];

					LoadData(dsField, oCtrl.Info.Images, 
						foundFieldInfo.LineTypes, 
						foundFieldInfo.PixelScale * fPixelScale);

					// scale the data so it is the correct size
					Scale(oHeader.Scale);

					// get the undo ready
					oUndoList.Scale(oHeader.Scale, oHeader.Scale);
                }
                else
                {
                    bRetVal = false;
                    bRequiresNewerVersion = true;
                }
			}
			catch (Exception ex)
			{
				bRetVal = false;
				Logging.ProcessExpetion(ex);
			}

			return bRetVal;
		}

		/// <summary>
		/// Method will load the data from the file
		/// </summary>
		/// <param name="dsField">Refrence to field data set</param>
		/// <param name="oImgInfoList"> List of all images in the sport</param>
		/// <param name="oLineTypeList">List of line image in th sport</param>
		/// <param name="fPixelScale">image size refrence</param>
		/// <returns>Returns true.</returns>
		private bool LoadData(DataSet dsField, ImageInfoList oImgInfoList, LineTypeList oLineTypeList, float fPixelScale)
		{
			bool bRetVal = true;

			// load the field points
			FieldData.PointList oFieldPoints = new FieldData.PointList();
			DataTable tbPoints = dsField.Tables["Point"];
            // Points are read in PointId order into a temporary list. Only points that an item, a
            // curve or a zone refers to are copied into the field's own list further down, so a
            // stored point that no item uses is dropped on load.
            DataRow[] rowPointSorted = tbPoints.Select("", "PointId");

			foreach(DataRow oPointRow in rowPointSorted)
			{
				FieldData.Point oPoint = new FieldData.Point();
				oPoint.PointId = int.Parse(oPointRow["PointId"].ToString());
				oPoint.PointX = float.Parse(oPointRow["PointX"].ToString());
				oPoint.PointY = float.Parse(oPointRow["PointY"].ToString());
				
				// due to poor aproach at correcting the upgrade issues with the
				// scaling, the scale is assumed to be sync with the field
				oPoint.CurrentScale = oHeader.Scale;

				if (oPointRow["LayerId"] != DBNull.Value)
				{
					oPoint.LayerId = int.Parse(oPointRow["LayerId"].ToString());
				}
				else
				{
					oPoint.LayerId = 0;
				}

				oFieldPoints.Add(oPoint, false);
			}

			// load the field items
			DataTable tbItems = dsField.Tables["Item"];
            // Items are read in ItemId order and added without new ids, so the item list's last id
            // ends at the highest stored id and later additions do not reuse an id.
            DataRow[] rowItemSorted = tbItems.Select("", "ItemId");

			foreach (DataRow oItemsRow in rowItemSorted)
			{
				FieldData.Item oItem = null;
                Size sizeCurrentImage = new Size(0, 0);

				// 1 player, 2 lines, 3 ball, 4 marker, 5 zones, 6 ??, 7 labels
				switch ((enItemType)int.Parse(oItemsRow["ItemType"].ToString()))
				{
				    case enItemType.Player:
					    oItem = new FieldData.ItemPlayer();
					
					    ((FieldData.ItemPlayer)oItem).ImageId = int.Parse(oItemsRow["ImageId"].ToString());

					    if (oImgInfoList.IndexOf(((FieldData.ItemPlayer)oItem).ImageId) != -1)
					    {
						    ((FieldData.ItemPlayer)oItem).ImgInfo = (ImageInfo)oImgInfoList[oImgInfoList.IndexOf(((FieldData.ItemPlayer)oItem).ImageId)];
						    ((FieldData.ItemPlayer)oItem).ImgInfo = ((FieldData.ItemPlayer)oItem).ImgInfo.Copy();
					    }
					    else 
					    {	
						    // image could not be found, use the first player image
						    ((FieldData.ItemPlayer)oItem).ImgInfo = oImgInfoList.GetFirstOfType(enItemType.Player);
						    ((FieldData.ItemPlayer)oItem).ImgInfo = ((FieldData.ItemPlayer)oItem).ImgInfo.Copy();
					    }
					
					    ((ImageInfo)((FieldData.ItemPlayer)oItem).ImgInfo).PixelScale = fPixelScale;
					    ((ImageInfo)((FieldData.ItemPlayer)oItem).ImgInfo).Scale(FieldHeader.Scale);

					    ((FieldData.ItemPlayer)oItem).Facing = (FieldData.Item.enFacing)int.Parse(oItemsRow["Facing"].ToString());
					
						// get the size of the file image
					    sizeCurrentImage = ((FieldData.ItemPlayer)oItem).ImgInfo.GetMainSize();
					    break;
				        
                    case enItemType.Line:
					    oItem = new FieldData.ItemLine();
					
					    // A line type id of -1 means the stored line had no image; it gets a label
					    // line instead. Any other id must exist in the sport's line types, or the
					    // lookup throws and the whole open fails.
					    if (int.Parse(oItemsRow["LineTypeId"].ToString()) != -1)
					    {
						    ((FieldData.ItemLine)oItem).LineType = (LineTypeInfo)((LineTypeInfo)oLineTypeList[oLineTypeList.IndexOf(int.Parse(oItemsRow["LineTypeId"].ToString()))]).Copy();
					    }
					    else 
					    {	
						    //image missing, set label
						    ((FieldData.ItemLine)oItem).LineType = LineTypeInfo.CreateLabelLine();
					    }
					
					    ((FieldData.ItemLine)oItem).LineLevel = int.Parse(oItemsRow["LineLevel"].ToString());

					    // check for the old way of do nothing lines
					    if (oItemsRow["ToCurve"] != DBNull.Value)
					    {
						    if (oItemsRow["ToCurve"].ToString() == "true")
						    {
							    ((FieldData.ItemLine)oItem).LineMode = enLineMode.Curve;
						    }
						    else
						    {
							    ((FieldData.ItemLine)oItem).LineMode = enLineMode.Normal;
						    }
					    }
					    else if (oItemsRow["LineMode"] != DBNull.Value)
					    {
						    //trap for player lines
						    ((FieldData.ItemLine)oItem).LineMode = (enLineMode)int.Parse(oItemsRow["LineMode"].ToString());
					    }
					    else
					    {
						    ((FieldData.ItemLine)oItem).LineMode = enLineMode.Normal;
					    }

					    // only use the image part that not scaled, on lines images needs to be resized not scaled
					    ((ImageInfo)((FieldData.ItemLine)oItem).LineType).Scale(FieldHeader.Scale);

					    // setup the curve point if it is in that mode
					    if (((FieldData.ItemLine)oItem).LineMode != enLineMode.Normal)
					    {
						    FieldData.Point oCurvePoint = (FieldData.Point)oFieldPoints[oFieldPoints.IndexOf(int.Parse(oItemsRow["ZoneEndPointId"].ToString()))];
						    oCurvePoint.Mode = enPointMode.Curve;

						    ((FieldData.ItemLine)oItem).CurvePoint = oCurvePoint;
						    this.oPoints.Add(oCurvePoint, false);
					    }
                        sizeCurrentImage = ((FieldData.ItemLine)oItem).LineType.GetMainSize();

                        // Files without a ReceiveMode value load as LookAHead, while a new line
                        // made by the constructor starts as Wait.
                        if (oItemsRow["ReceiveMode"] != DBNull.Value)
                        {
                            ((FieldData.ItemLine)oItem).ReceiveMode = (enReceiveMode)int.Parse(oItemsRow["ReceiveMode"].ToString());
                        }
                        else
                        {
                            ((FieldData.ItemLine)oItem).ReceiveMode = enReceiveMode.LookAHead;
                        }
				        break;
                    
                    case enItemType.Ball:
					    oItem = new FieldData.ItemBall();

					    ((FieldData.ItemBall)oItem).ImageId = int.Parse(oItemsRow["ImageId"].ToString());

					    if (oImgInfoList.IndexOf(((FieldData.ItemBall)oItem).ImageId) != -1)
					    {
						    ((FieldData.ItemBall)oItem).ImgInfo = (ImageInfo)oImgInfoList[oImgInfoList.IndexOf(((FieldData.ItemBall)oItem).ImageId)];
						    ((FieldData.ItemBall)oItem).ImgInfo = ((ImageInfo)((FieldData.ItemBall)oItem).ImgInfo).Copy();
					    }
					    else 
					    {	
						    // image could not be found, use the first ball image
						    ((FieldData.ItemBall)oItem).ImgInfo = oImgInfoList.GetFirstOfType(enItemType.Ball);
						    ((FieldData.ItemBall)oItem).ImgInfo = ((ImageInfo)((FieldData.ItemBall)oItem).ImgInfo).Copy();
					    }
					
					    ((ImageInfo)((FieldData.ItemBall)oItem).ImgInfo).PixelScale = fPixelScale;
					    ((ImageInfo)((FieldData.ItemBall)oItem).ImgInfo).Scale(FieldHeader.Scale);

						// get the size of the file image
					    sizeCurrentImage = ((FieldData.ItemBall)oItem).ImgInfo.GetMainSize();
					    break;
				        
                    case enItemType.Marker:
					    oItem = new FieldData.ItemMarker();

					    ((FieldData.ItemMarker)oItem).ImageId = int.Parse(oItemsRow["ImageId"].ToString());

					    if (oImgInfoList.IndexOf(((FieldData.ItemMarker)oItem).ImageId) != -1)
					    {
						    ((FieldData.ItemMarker)oItem).ImgInfo = (ImageInfo)oImgInfoList[oImgInfoList.IndexOf(((FieldData.ItemMarker)oItem).ImageId)];
						    ((FieldData.ItemMarker)oItem).ImgInfo = ((ImageInfo)((FieldData.ItemMarker)oItem).ImgInfo).Copy();
					    }
					    else 
					    {	
						    // image could not be found, use the first marker image
						    ((FieldData.ItemMarker)oItem).ImgInfo = oImgInfoList.GetFirstOfType(enItemType.Marker);
						    ((FieldData.ItemMarker)oItem).ImgInfo = ((ImageInfo)((FieldData.ItemMarker)oItem).ImgInfo).Copy();
					    }
					
					    ((ImageInfo)((FieldData.ItemMarker)oItem).ImgInfo).PixelScale = fPixelScale;
					    ((ImageInfo)((FieldData.ItemMarker)oItem).ImgInfo).Scale(FieldHeader.Scale);

                        ((FieldData.ItemMarker)oItem).Facing = (FieldData.Item.enFacing)int.Parse(oItemsRow["Facing"].ToString());
                        // A stored facing of None on a marker is read as Up, the same facing a new
                        // marker gets.
                        if (((FieldData.ItemMarker)oItem).Facing == FieldData.Item.enFacing.None)
                        {
                            // update the default marker
                            ((FieldData.ItemMarker)oItem).Facing = FieldData.Item.enFacing.Up;
                        }

					    // get the size of the file image
					    sizeCurrentImage = ((FieldData.ItemMarker)oItem).ImgInfo.GetMainSize();
					    break;

				    case enItemType.Label:
					    oItem = new FieldData.ItemLabel();
						((FieldData.ItemLabel)oItem).Facing = (FieldData.Item.enFacing)int.Parse(oItemsRow["Facing"].ToString());
					    ((FieldData.ItemLabel)oItem).FontFace = oItemsRow["FontFace"].ToString();
					    ((FieldData.ItemLabel)oItem).FontSize = float.Parse(oItemsRow["FontSize"].ToString());
					    ((FieldData.ItemLabel)oItem).ForeColour = int.Parse(oItemsRow["FontColour"].ToString());
					    ((FieldData.ItemLabel)oItem).BackColour = int.Parse(oItemsRow["BackColour"].ToString());
					    ((FieldData.ItemLabel)oItem).ShowBackColour = bool.Parse(oItemsRow["ShowBackColour"].ToString());
					    ((FieldData.ItemLabel)oItem).Alpha = int.Parse(oItemsRow["FontAlpha"].ToString());
					    
                        // check if it is the label 'provider'
					    if (int.Parse(oItemsRow["ImageId"].ToString()) == 27)
					    {
						    ((FieldData.ItemLabel)oItem).ImageInfo = (ImageInfo)((ImageInfo)oImgInfoList[oImgInfoList.IndexOf(28)]).Copy() as LineTypeInfo ?? (LineTypeInfo)((ImageInfo)oImgInfoList[oImgInfoList.IndexOf(28)]).Copy();
					    }
					    else 
					    {	
						    ((FieldData.ItemLabel)oItem).ImageInfo = (LineTypeInfo)((ImageInfo)oImgInfoList[oImgInfoList.IndexOf(int.Parse(oItemsRow["ImageId"].ToString()))]).Copy();
					    }
					    break;
				        
                    case enItemType.Zone:
					    oItem = new FieldData.ItemZone();

					    ((FieldData.ItemZone)oItem).ZoneColour = int.Parse(oItemsRow["ZoneColour"].ToString());
                        
						#region New Zone Tag
					    // in SP Version 3 I have changed the image so it
					    // is not required to keep a image reference on the
					    // zones

					    ((FieldData.ItemZone)oItem).ImageId = int.Parse(oItemsRow["ImageId"].ToString());
					    // if the image = -1, that means the image data is stored in the data
					    ImageInfoImageFile oShapeImageInfo;
					    // An image id of -1 means the zone's picture is stored in the row itself
					    // as base64 text. Any other id is looked up in the sport images and must
					    // refer to a shape image, because the copy is cast to ImageInfoShape.
					    if (((FieldData.ItemZone)oItem).ImageId != -1)
					    {
						    ((FieldData.ItemZone)oItem).ImgInfo = (ImageInfo)(ImageInfo)oImgInfoList[oImgInfoList.IndexOf(((FieldData.ItemZone)oItem).ImageId)];
						    ((FieldData.ItemZone)oItem).ImgInfo = ((ImageInfo)((FieldData.ItemZone)oItem).ImgInfo).Copy();
						    ((ImageInfoShape)((FieldData.ItemZone)oItem).ImgInfo).MainShape.CurrentScale = oHeader.Scale;
					    }
					    else 
					    {
						    oShapeImageInfo = new ImageInfoImageFile();
						    oShapeImageInfo.MainImage = Image.FromStream(new MemoryStream(Convert.FromBase64String(oItemsRow["ImageData"].ToString())));
						    ((FieldData.ItemZone)oItem).ImgInfo = oShapeImageInfo;
					    }
					    #endregion

					    #region SP2V3 zone upgrade
					    // due to the upgrade issue i am performing,
					    // zone points need to be pre-processed:
					    //	adjust point end values so they are actual WH.
					    /***************************
					    * Point Correction
					    ***************************/							
							
					    FieldData.Point oEndPoint = (FieldData.Point)oFieldPoints[oFieldPoints.IndexOf(int.Parse(oItemsRow["ZoneEndPointId"].ToString()))];
					    FieldData.Point oZonePoint = (FieldData.Point)oFieldPoints[oFieldPoints.IndexOf(int.Parse(oItemsRow["ItemPoint"].ToString()))];
					
					    oZonePoint.PointW = oEndPoint.PointX - oZonePoint.PointX;
					    oZonePoint.PointH = oEndPoint.PointY - oZonePoint.PointY;
					    oZonePoint.Mode = enPointMode.Zone;
					    this.oPoints.Add(oZonePoint, false);
					    #endregion

					    ((FieldData.ItemZone)oItem).Facing = (FieldData.Item.enFacing)int.Parse(oItemsRow["Facing"].ToString());
                        // A zone stored with facing None is loaded facing Up.
                        if (((FieldData.ItemZone)oItem).Facing == FieldData.Item.enFacing.None)
                        {
                            // update the default marker
                            ((FieldData.ItemZone)oItem).Facing = FieldData.Item.enFacing.Up;
                        }

					    break;
				}
	
				// can be null due to the previous data error
				if (oItem != null)
				{
					oItem.ItemId = int.Parse(oItemsRow["ItemId"].ToString());
					oItem.ItemType = (enItemType)int.Parse(oItemsRow["ItemType"].ToString());
					oItem.Name = oItemsRow["ItemName"].ToString();
					oItem.OwnerId = int.Parse(oItemsRow["OwnerId"].ToString());
					oItem.ItemPoint = (FieldData.Point)oFieldPoints[oFieldPoints.IndexOf(int.Parse(oItemsRow["ItemPoint"].ToString()))];
					
					// due to the issues with the new zones and upgrade, the point
					// size is reset for all but zone points
					if (oItem.ItemPoint.Mode != enPointMode.Zone)
					{
						oItem.ItemPoint.PointW = 0.0F;
						oItem.ItemPoint.PointH = 0.0F;
					}
					else
					{
						((FieldData.ItemZone)oItem).SetPointEvent();
						// fire the point change event so the size is the correct one
						oItem.ItemPoint.SetXYWH(oItem.ItemPoint.PointX, 
							oItem.ItemPoint.PointY, 
							oItem.ItemPoint.PointW, 
							oItem.ItemPoint.PointH);

						// use new method for resize and rotate
						((FieldData.ItemZone)oItem).SetZoneSize(this.FieldHeader.Rotation);
					}

					// PointList.Add ignores a point id that is already in the list, so several
					// items sharing one point store it only once.
					this.oPoints.Add(oItem.ItemPoint, false);

					this.oItems.Add(oItem, false);
				}
			}

			// load the associations
			DataTable tbAssociationItems = dsField.Tables["ItemAssociation"];
			// Associations are read in id order. Each one is resolved inside its own try block, so
			// a row whose source, target, ball or tag line cannot be found is skipped and the rest
			// still load.
			DataRow[] rowsAssociationSorted = tbAssociationItems.Select("", "AssociationId");
			for (int i = 0; i < rowsAssociationSorted.Length; i++)
			{
				try
				{
					DataRow oAssociationItemsRow = rowsAssociationSorted[i];
					FieldData.ItemAssociation oAssociation = new FieldData.ItemAssociation();
					oAssociation.PlayState = enPlayState.NotProcessed;

					oAssociation.ItemId = int.Parse(oAssociationItemsRow["AssociationId"].ToString());
					oAssociation.SourceItem = (FieldData.Item)this.oItems[this.oItems.IndexOf(int.Parse(oAssociationItemsRow["SourceItemId"].ToString()))];
					oAssociation.TargetItem = (FieldData.Item)this.oItems[this.oItems.IndexOf(int.Parse(oAssociationItemsRow["TargetItemId"].ToString()))];
					oAssociation.NotRendered = bool.Parse(oAssociationItemsRow["NotRendered"].ToString());

					// Files without a Mode column are older files that used a Delay flag. False
					// becomes Normal and true becomes Delay. Tag mode only exists in files that
					// have the Mode column.
					if (oAssociationItemsRow["Mode"] != DBNull.Value)
					{
						oAssociation.AssociationMode = (enAssoicationMode)int.Parse(oAssociationItemsRow["Mode"].ToString());

						if (oAssociation.AssociationMode == enAssoicationMode.Tag)
						{
							if (oAssociationItemsRow["TagLineTypeId"] != DBNull.Value)
							{
								oAssociation.TagLineType = (LineTypeInfo)((LineTypeInfo)oLineTypeList[oLineTypeList.IndexOf(int.Parse(oAssociationItemsRow["TagLineTypeId"].ToString()))]).Copy();
							}
							else
							{
								// A tag association without a stored tag line falls back to the
								// first Straight line type of the sport, and that type must exist.
								// This instance is shared with the list, while a stored id gives a
								// copy.
								oAssociation.TagLineType = (LineTypeInfo)oLineTypeList.GetByBaseType(enBaseLineType.Move)[0];
							}
						}
					}
					else
					{
						if (!bool.Parse(oAssociationItemsRow["Delay"].ToString()))
						{
							oAssociation.AssociationMode = enAssoicationMode.Normal;
						}
						else
						{
							oAssociation.AssociationMode = enAssoicationMode.Delay;
						}
					}


					// A ball id of 0 means the association carries no ball. WriteData writes 0 for
					// this case as well.
					if (int.Parse(oAssociationItemsRow["BallId"].ToString()) != 0)
					{
						oAssociation.Ball = (FieldData.ItemBall)this.oItems[this.oItems.IndexOf(int.Parse(oAssociationItemsRow["BallId"].ToString()))];
					}
					else
					{
						oAssociation.Ball = null;
					}
					
					// due to the way others and player pases changes the items
					// need to be corrected in release 2.3.4 exepently on pases
					if (oAssociation.HasSharedPoint() && 
						!oAssociation.NotRendered  &&
						oAssociation.TargetItem.IsBaseLineType(enBaseLineType.Receive))
					{
						// correct the display
						oAssociation.TargetItem.Hidden = true;
					}

					this.oAssociations.Add(oAssociation, false);
				}
				catch
				{}
			}

			// get the video library
			DataTable tbVideoLib = dsField.Tables["VideoLib"];
			DataRow[] rowVideoLibSorted = tbVideoLib.Select("", "SortOrder");
			foreach (DataRow oVideoLibRow in rowVideoLibSorted)
			{
				FieldData.VideoItem oVideo = new FieldData.VideoItem();
				oVideo.VideoId = int.Parse(oVideoLibRow["VideoId"].ToString());
				oVideo.Filename = oVideoLibRow["Filename"].ToString();
				oVideo.Comments = oVideoLibRow["Comments"].ToString();
				this.oVideoLibrary.Add(oVideo, false);
			}

            // get the layer info
			DataTable tbLayerInfo = dsField.Tables["LayerInfo"];
			DataRow[] rowLayerInfoSorted = tbLayerInfo.Select("", "SortOrder");
			foreach (DataRow oLayerInfoRow in rowLayerInfoSorted)
			{
				FieldData.LayerItem oLayer = new FieldData.LayerItem();
				oLayer.LayerId = int.Parse(oLayerInfoRow["LayerId"].ToString());
				oLayer.Name = oLayerInfoRow["Name"].ToString();
				oLayer.IsVisible = bool.Parse(oLayerInfoRow["IsVisible"].ToString());
				this.oLayers.Add(oLayer, false);
			}
			// A file with no layer rows gets a single visible layer with id 0. This is the id that
			// points default to, so every item still belongs to a layer.
			if (oLayers.Count == 0)
			{
				// no layers in this file ... create default
				FieldData.LayerItem oLayer = new FieldData.LayerItem();
				oLayer.LayerId = 0;
				oLayer.Name = "Base Layer";
				oLayer.IsVisible = true;
				this.oLayers.Add(oLayer, false);
			}

			return bRetVal;
		}
		
		/// <summary>
		/// Method will get the headers from the field data set, this
		/// is used on opening field
		/// </summary>
		/// <param name="dsField">Refrence to field data set</param>
		private void GetHeader(DataSet dsField)
		{
			// setup new header
			DataRow rowHeader = dsField.Tables["Header"].Rows[0];
			// read the exisiting header
			FieldHeader.FieldId = int.Parse(rowHeader["SportId"].ToString());
			FieldHeader.Scale = float.Parse(rowHeader["FieldScale"].ToString());
			FieldHeader.Version = rowHeader["Version"].ToString();
			FieldHeader.Rotation = (enFieldRotation)int.Parse(rowHeader["Rotation"].ToString());
			// added after initial creation, allow for null
			if (rowHeader["PrintRotation"] != DBNull.Value)
			{
                FieldHeader.PrintRotation = (enFieldRotation)int.Parse(rowHeader["PrintRotation"].ToString());
				FieldHeader.PrintScale = int.Parse(rowHeader["PrintScale"].ToString());
				FieldHeader.VertPos = int.Parse(rowHeader["PrintVertPos"].ToString());
				FieldHeader.HorizPos = int.Parse(rowHeader["PrintHorizPos"].ToString());
				FieldHeader.ColouredField = bool.Parse(rowHeader["PrintColour"].ToString());
			}
			// get the comments string if it is there
			if (rowHeader["Comments"] != DBNull.Value)
			{
				FieldHeader.Comments = (System.String)rowHeader["Comments"].ToString();
			}
			// added in version 2.3.2 at time need section dims
			if (rowHeader["PrintSectionLeft"] != System.DBNull.Value)
			{
				this.FieldHeader.SectionLeft = float.Parse(rowHeader["PrintSectionLeft"].ToString());
				this.FieldHeader.SectionTop = float.Parse(rowHeader["PrintSectionTop"].ToString());
				this.FieldHeader.SectionWidth = float.Parse(rowHeader["PrintSectionWidth"].ToString());
				this.FieldHeader.SectionHeight = float.Parse(rowHeader["PrintSectionHeight"].ToString());
			}
			else
			{
				this.FieldHeader.SectionLeft = 0.0F;
				this.FieldHeader.SectionTop = 0.0F;
				this.FieldHeader.SectionWidth = 1.0F;
				this.FieldHeader.SectionHeight = 1.0F;
			}
			//	 Version2.3
			if (rowHeader["PrintColourLines"] != DBNull.Value)
			{
				FieldHeader.ColourLines = bool.Parse(rowHeader["PrintColourLines"].ToString());
			}
		}

		/// <summary>
		/// Method will update the headers the field data set, this
		/// is used on save
		/// </summary>
		/// <param name="dsField">Refrence to field data set</param>
		private void UpdateHeader(DataSet dsField)
		{
			// setup new header
			DataRow rowHeader;
			// The schema is loaded into an empty DataSet, so normally a new row is created. The
			// existing-row branch only keeps the write from adding a second header.
			if (dsField.Tables["Header"].Rows.Count == 0)
			{ 
				rowHeader = dsField.Tables["Header"].NewRow();
			}
			else
			{
				// use existing header
				rowHeader = dsField.Tables["Header"].Rows[0];
			}

			rowHeader["SportId"] = this.FieldHeader.FieldId;
			rowHeader["FieldScale"] = this.FieldHeader.Scale;
			rowHeader["Version"] = this.FieldHeader.Version;
			rowHeader["Rotation"] = (int)FieldHeader.Rotation;
			rowHeader["PrintRotation"] = (int)FieldHeader.PrintRotation;
			rowHeader["PrintScale"] = this.FieldHeader.PrintScale;
			rowHeader["PrintVertPos"] = this.FieldHeader.VertPos;
			rowHeader["PrintHorizPos"] = this.FieldHeader.HorizPos;
			rowHeader["PrintColour"] = this.FieldHeader.ColouredField;
			rowHeader["PrintColourLines"] = this.FieldHeader.ColourLines; 
			// Header starts Comments as an empty string, so a field that was never given comments
			// still writes a value here.
			rowHeader["Comments"] = this.FieldHeader.Comments;
			rowHeader["PrintSectionLeft"] = this.FieldHeader.SectionLeft;
			rowHeader["PrintSectionTop"] = this.FieldHeader.SectionTop;
			rowHeader["PrintSectionWidth"] = this.FieldHeader.SectionWidth;
			rowHeader["PrintSectionHeight"] = this.FieldHeader.SectionHeight;
			
			// The new row is only attached at the end, after every column is set. The row count is
			// still zero at this point, which marks the row as new.
			if (dsField.Tables["Header"].Rows.Count == 0)
			{
				dsField.Tables["Header"].Rows.Add(rowHeader);
			}
		}

		/// <summary>
		/// Method will write/save all of the field data to the data set
		/// </summary>
		/// <param name="dsField">Reference to field data set.</param>
		/// <returns>Returns true if writing data was successful, otherwise false.</returns>
		private bool WriteData(DataSet dsField)
		{
			bool bRetVal = true;
			int i;

			// set the next point id, so zone points can use this
			// int to get a new id number
			int iPointNextId = this.Points.NextId;


			#region Points

			// Append the field points
			DataTable tbPoints = dsField.Tables["Point"];
			
			// Points are written before items because item rows refer to points only by PointId.
			for (i=0; i<this.oPoints.Count; i++)
			{
				FieldData.Point oPoint = (FieldData.Point)this.oPoints[i];

				DataRow  rowPoint = tbPoints.NewRow();
				rowPoint["PointId"]=oPoint.PointId.ToString();
				rowPoint["PointX"]=oPoint.PointX.ToString();
				rowPoint["PointY"]=oPoint.PointY.ToString();
				rowPoint["LayerId"]=oPoint.LayerId.ToString();

				tbPoints.Rows.Add(rowPoint);
			}

			#endregion

			#region Items

			// Add the field Items
			DataTable tbItems = dsField.Tables["Item"];
			
			for (i=0; i<this.oItems.Count; i++)
			{
				FieldData.Item oItem = (FieldData.Item)this.oItems[i];

				DataRow  rowItem = tbItems.NewRow();
				
				// set the default values
				rowItem["LineTypeId"]= 0;
				rowItem["LineLevel"]= 0;
				rowItem["ImageId"]= 0;
				rowItem["Facing"]= 0;
				rowItem["ZoneTypeId"]=  0;

				switch (oItem.ItemType)
				{
					case enItemType.Player:
						rowItem["Facing"]= ((int)((FieldData.ItemPlayer)oItem).Facing).ToString();
						rowItem["ImageId"]= ((FieldData.ItemPlayer)oItem).ImageId.ToString();
						break;
					case enItemType.Line:
						rowItem["LineTypeId"]= ((ImageInfo)((FieldData.ItemLine)oItem).LineType).Id.ToString();
						rowItem["LineLevel"]= ((FieldData.ItemLine)oItem).LineLevel.ToString();
						// ToCurve is cleared so that the loader uses LineMode. The loader gives
						// ToCurve priority whenever it holds a value.
						rowItem["ToCurve"] = DBNull.Value;
						rowItem["LineMode"] = ((FieldData.ItemLine)oItem).LineMode;
						
						// Only lines that are not in Normal mode have a curve point. Writing its
						// id lets the loader find the point again.
						if (((FieldData.ItemLine)oItem).LineMode != enLineMode.Normal)
						{
							rowItem["ZoneEndPointId"] = ((FieldData.ItemLine)oItem).CurvePoint.PointId;
						}
                        rowItem["ReceiveMode"] = ((int)((FieldData.ItemLine)oItem).ReceiveMode).ToString();
						break;
					case enItemType.Ball:						
						rowItem["ImageId"]= ((FieldData.ItemBall)oItem).ImageId.ToString();
						break;
					case enItemType.Marker:
						rowItem["ImageId"]= ((FieldData.ItemMarker)oItem).ImageId.ToString();
						rowItem["Facing"]= ((int)((FieldData.ItemMarker)oItem).Facing).ToString();
						break;
				    case enItemType.Label:
						rowItem["Facing"]= ((int)((FieldData.ItemLabel)oItem).Facing).ToString();
						rowItem["FontFace"]= ((FieldData.ItemLabel)oItem).FontFace.ToString();
						rowItem["FontSize"]= ((FieldData.ItemLabel)oItem).FontSize.ToString();
						rowItem["FontColour"]= ((FieldData.ItemLabel)oItem).ForeColour.ToString();
						rowItem["BackColour"]= ((FieldData.ItemLabel)oItem).BackColour.ToString();
						rowItem["ShowBackColour"]= ((FieldData.ItemLabel)oItem).ShowBackColour.ToString();
						rowItem["FontAlpha"]= ((FieldData.ItemLabel)oItem).Alpha.ToString();
						rowItem["ImageId"]= ((ImageInfo)((FieldData.ItemLabel)oItem).ImageInfo).Id.ToString();
						break;
                    case enItemType.Zone:
						rowItem["ZoneColour"] =((FieldData.ItemZone)oItem).ZoneColour.ToString();
						#region Zone Image Tag
						// ImageId is not required anymore for zone 
						// but for only for backward compatibility
						// a value must be set
						rowItem["ImageId"] =((FieldData.ItemZone)oItem).ImageId.ToString();
						// if image = -1 save image to field data
						if (((FieldData.ItemZone)oItem).ImageId == -1)
						{

							MemoryStream memImage = new MemoryStream();
							ImageInfoImageFile oShapeImageInfo = (ImageInfoImageFile)((FieldData.ItemZone)oItem).ImgInfo;
							oShapeImageInfo.MainImage.Save(memImage, System.Drawing.Imaging.ImageFormat.Png);

							rowItem["ImageData"] = Convert.ToBase64String(memImage.ToArray());
						}
						else
						{
							rowItem["ImageData"] = "";
						}

						#endregion
						#region Zone Upgrade

					    // due to the upgrade issue i am performing,
					    // zone points need to be pre-processed:
					    //	create a new end point based on point size.

					    /***************************
					    * Point Correction
					    ***************************/	
						FieldData.Point oEndPoint = new FieldData.Point();

						// The zone's size is written as a second corner point, which is the form
						// the loader expects. Example: point (10, 20) with W 100 and H 50 gives an
						// end point at (110, 70).
						oEndPoint.PointX = oItem.ItemPoint.PointX + oItem.ItemPoint.PointW;
						oEndPoint.PointY = oItem.ItemPoint.PointY + oItem.ItemPoint.PointH;
						oEndPoint.PointId = iPointNextId;

						// Each zone takes the next free id, so two zones never share an end point
						// row.
						iPointNextId++;
						rowItem["ZoneEndPointId"] = oEndPoint.PointId;

						DataRow rowPointAppend = tbPoints.NewRow();
						rowPointAppend["PointId"] = oEndPoint.PointId.ToString();
						rowPointAppend["PointX"] = oEndPoint.PointX.ToString();
						rowPointAppend["PointY"] = oEndPoint.PointY.ToString();
						

						tbPoints.Rows.Add(rowPointAppend);

						#endregion
						rowItem["Facing"] = ((int)((FieldData.ItemZone)oItem).Facing).ToString();
						break;
				}

				rowItem["ItemId"] = oItem.ItemId.ToString();
				rowItem["ItemType"] = (int)oItem.ItemType;
				rowItem["ItemName"] = oItem.Name;
				rowItem["OwnerId"] = oItem.OwnerId.ToString();
				rowItem["ItemPoint"] = oItem.ItemPoint.PointId;

				tbItems.Rows.Add(rowItem);
			}

			#endregion

			#region Association

			// Add the field Associations
			DataTable tbAssociationItems = dsField.Tables["ItemAssociation"];
			
			for (i=0; i<this.oAssociations.Count; i++)
			{
				FieldData.ItemAssociation oAssociation = (FieldData.ItemAssociation)this.oAssociations[i];

				DataRow  rowAssociationItem = tbAssociationItems.NewRow();

				rowAssociationItem["AssociationId"] = oAssociation.ItemId.ToString();
				rowAssociationItem["SourceItemId"] = oAssociation.SourceItem.ItemId.ToString();
				rowAssociationItem["TargetItemId"] = oAssociation.TargetItem.ItemId.ToString();
				rowAssociationItem["NotRendered"] = oAssociation.NotRendered.ToString();
				// Delay is always written as false, because Mode now carries the delay state. The
				// field is kept for the older loader path, which reads Delay only when Mode is
				// missing.
				rowAssociationItem["Delay"]= "false";
				rowAssociationItem["Mode"] = oAssociation.AssociationMode;


				// Only tag associations carry a tag line. TagLineType must be set for them, or
				// this line throws.
				if (oAssociation.AssociationMode == enAssoicationMode.Tag)
				{
					rowAssociationItem["TagLineTypeId"] = ((ImageInfo)oAssociation.TagLineType).Id;
				}

			if (oAssociation.Ball != null)
				{
					rowAssociationItem["BallId"] = oAssociation.Ball.ItemId.ToString();
				}
				else
				{
					rowAssociationItem["BallId"] = 0;
				}

				tbAssociationItems.Rows.Add(rowAssociationItem);
			}

			#endregion

			#region Video Library

			// get the video library
			DataTable tbVideoLib = dsField.Tables["VideoLib"];
			int iVideoSort = 0;
			for (i = 0; i < this.oVideoLibrary.Count; i++)
			{
				FieldData.VideoItem oVideo = (FieldData.VideoItem)this.oVideoLibrary[i];
				DataRow rowVideo = tbVideoLib.NewRow();
				rowVideo["VideoId"] = oVideo.VideoId.ToString();
				rowVideo["Filename"] = oVideo.Filename.ToString();
				rowVideo["Comments"] = oVideo.Comments.ToString();
				// The sort order is the list position, and the loader sorts by it, so the video
				// order survives a save and reload.
				rowVideo["SortOrder"] = iVideoSort.ToString();
				iVideoSort++;
				tbVideoLib.Rows.Add(rowVideo);
			}

			#endregion

			#region Layer Info

			// get the layer info
			DataTable tbLayerInfo = dsField.Tables["LayerInfo"];
			int iLayerSort = 0;
			for (i = 0; i < this.oLayers.Count; i++)
			{
				FieldData.LayerItem oLayer = (FieldData.LayerItem)this.oLayers[i];
				DataRow rowLayer = tbLayerInfo.NewRow();
				rowLayer["LayerId"] = oLayer.LayerId.ToString();
				rowLayer["Name"] = oLayer.Name.ToString();
				rowLayer["IsVisible"] = oLayer.IsVisible.ToString();
				// Layers are saved in list order and reloaded by this sort order, so their
				// stacking order is kept.
				rowLayer["SortOrder"] = iLayerSort.ToString();
				iLayerSort++;
				tbLayerInfo.Rows.Add(rowLayer);
			}

			#endregion

			return bRetVal;
		}
		
		#endregion

		#region In line methods
		
		/// <summary>
		/// Method will add the specified item type to the field.
		/// </summary>
		/// <param name="iType">Type of item to add.</param>
		/// <param name="X">The horizontal position of the new item to add.</param>
		/// <param name="Y">The vertical position of the new item to add.</param>
		/// <param name="iLayerId">Stores a value of the layer id.</param>
		/// <returns>Returns item if added.</returns>
		public FieldData.Item AddItem(enItemType iType, ImageInfo oImgInfo, float X, float Y, int iLayerId)
		{
			// init the point with values
			FieldData.Point oPoint = new FieldData.Point();
            // The new point is sized to the image and takes the field's current scale, so a later
            // Scale call divides by the right value.
            Size sizeImage = oImgInfo.GetMainSize();
			oPoint.LayerId = iLayerId;
			oPoint.PointX = X;
			oPoint.PointY = Y;
			oPoint.PointW = sizeImage.Width;
			oPoint.PointH = sizeImage.Height;
			// due to issues with the scaling, it is now assumed it
			// is same as the field 
			oPoint.CurrentScale = this.oHeader.Scale;
			// Zone points are measured from the top-left and keep their size through scaling.
			// Other points are centred and get their size from their image.
			if (iType == enItemType.Zone)
			{
				oPoint.Mode = enPointMode.Zone;
			}
			// The point gets a new id here, before the item is built. The overload below expects a
			// point that is already in the list.
			this.oPoints.Add(oPoint, true);

			return AddItem(iType, oImgInfo, oPoint);
		}

		/// <summary>
		/// Method will add the specified item type to the field.
		/// </summary>
		/// <param name="iType">Type of item to add.</param>
		/// <param name="oPoint">Point class containing the items XYWH points.</param>
		/// <returns>Returns item if added.</returns>
		public FieldData.Item AddItem(enItemType iType, ImageInfo oImgInfo, FieldData.Point oPoint)
		{
			// create the new item
			FieldData.Item oItem = null;
            // The caller must pass an image of the kind the item type casts to: a LineTypeInfo for
            // lines and labels.
            Size sizeImage = oImgInfo.GetMainSize();
			switch (iType)
			{
				case enItemType.Player:
					oItem = new FieldData.ItemPlayer();
					oItem.ItemType = iType;
					oItem.ItemPoint = oPoint;
					((FieldData.ItemPlayer)oItem).Name = oImgInfo.Title;
					((FieldData.ItemPlayer)oItem).OwnerId = 0;
					((FieldData.ItemPlayer)oItem).ImageId = oImgInfo.Id;
					((FieldData.ItemPlayer)oItem).ImgInfo = oImgInfo;
					((FieldData.ItemPlayer)oItem).Facing = FieldData.Item.enFacing.Right;
					break;
				case enItemType.Line:
					oItem = new FieldData.ItemLine();
					oItem.ItemType = iType;
					oItem.ItemPoint = oPoint;
					((FieldData.ItemLine)oItem).Name = "Line";
					((FieldData.ItemLine)oItem).OwnerId = 0;
					((FieldData.ItemLine)oItem).LineType = (LineTypeInfo)oImgInfo;
					((FieldData.ItemLine)oItem).LineLevel = 1;
					break;
				case enItemType.Ball:
					oItem = new FieldData.ItemBall();
					oItem.ItemType = iType;
					oItem.ItemPoint = oPoint;
					((FieldData.ItemBall)oItem).Name = oImgInfo.Title;
					((FieldData.ItemBall)oItem).OwnerId = 0;
					((FieldData.ItemBall)oItem).ImageId = oImgInfo.Id;
					((FieldData.ItemBall)oItem).ImgInfo = oImgInfo;
					break;
				case enItemType.Marker:
					oItem = new FieldData.ItemMarker();
					oItem.ItemType = iType;
					oItem.ItemPoint = oPoint;
					((FieldData.ItemMarker)oItem).Name = oImgInfo.Title;
					((FieldData.ItemMarker)oItem).OwnerId = 0;
					((FieldData.ItemMarker)oItem).ImageId = oImgInfo.Id;
					((FieldData.ItemMarker)oItem).ImgInfo = oImgInfo;
					((FieldData.ItemMarker)oItem).Facing = FieldData.Item.enFacing.Up;
					break;
				case enItemType.Zone:
					oItem = new FieldData.ItemZone();
					oItem.ItemType = iType;
					oItem.ItemPoint = oPoint;
					((FieldData.ItemZone)oItem).Name = oImgInfo.Title;
					((FieldData.ItemZone)oItem).OwnerId = 0;
                    ((FieldData.ItemZone)oItem).ImageId = oImgInfo.Id;
					((FieldData.ItemZone)oItem).ImgInfo = oImgInfo;
					break;
				case enItemType.Label:
					oItem = new FieldData.ItemLabel();
					oItem.ItemType = iType;
					oItem.ItemPoint = oPoint;
					oItem.Name = oImgInfo.Title;
					oItem.OwnerId = 0;
					oItem.Facing = FieldData.Item.enFacing.Up;
					((FieldData.ItemLabel)oItem).FontFace = "arial";
					((FieldData.ItemLabel)oItem).FontSize = 8.0F;
					((FieldData.ItemLabel)oItem).ForeColour = Color.Black.ToArgb();
					((FieldData.ItemLabel)oItem).BackColour = Color.White.ToArgb();
					((FieldData.ItemLabel)oItem).ShowBackColour = true;
					((FieldData.ItemLabel)oItem).Alpha = 255;
					((FieldData.ItemLabel)oItem).ImageInfo = (LineTypeInfo)oImgInfo;
					break;
			}
			oItem.Hidden = false;
			// if the image is bigger than the point, set the point size to the image
			// size so the point 'contains' the image
			if (sizeImage.Width > oPoint.PointW)
			{
				oPoint.PointW = sizeImage.Width;
			}
			if (sizeImage.Height > oPoint.PointH)
			{
				oPoint.PointH = sizeImage.Height;
			}
			// if is zone set the zone event for updating the image when size changes
			if (oPoint.Mode == enPointMode.Zone)
			{
				((FieldData.ItemZone)oItem).SetPointEvent();
            }

            // Items always get a new id from the list. Any ItemId set before this call is
            // replaced.
            oItems.Add(oItem, true);

			return oItem;
		}
		
		/// <summary>
		/// Method will delete a specified item from the field.
		/// </summary>
		/// <param name="oItem">Item to remove from field.</param>
		public void DeleteItem(FieldData.Item oItem)
		{
			// Every non-line item has its own point, so the point is removed along with the item.
			// The undo entry keeps the item, and through it the point, so both can be restored.
			switch (oItem.ItemType)
			{
				case enItemType.Player:
                case enItemType.Marker:
				case enItemType.Zone:
				case enItemType.Label:
                    #region Single Items
					UndoItemOwner oUndoOwner = new UndoItemOwner();

					oUndoOwner.Action = enUndoAction.Remove;
					// the items will be recreated
					// when undo is performed
					oUndoOwner.Item = oItem;

					// remove the items from the main list
					this.Items.Remove(oItem);
					this.Points.Remove(oItem.ItemPoint);

					this.UndoList.Add(oUndoOwner);
                    #endregion
                    break;
                case enItemType.Ball:
                    #region Ball Item
					UndoItemOwner oUndoBall = new UndoItemOwner();

					oUndoBall.Action = enUndoAction.Remove;
					// the items will be recreated
					// when undo is performed
					oUndoBall.Item = oItem;

					// remove the items from the main list
					this.Items.Remove(oItem);
					this.Points.Remove(oItem.ItemPoint);

					this.UndoList.Add(oUndoBall);
                    #endregion
					break;
				case enItemType.Line:
					// ignore the base items because 
					// every item must have a base item
					if (!oItem.IsBaseLineType(enBaseLineType.LabelLine))
					{
						#region Primary Item
						UndoItem oUndo = new UndoItem();

						// we need to get the owners of
						// the items the zone and owner information

						oUndo.Action = enUndoAction.Remove;
						// Several lines can share one point. The point is removed only when this
						// line is its last user, and only then is it kept in the undo entry.
						if (this.Items.GetItemsByPoint(oItem.ItemPoint).Count == 1)
						{
							// this point is the last point for this items
							// remove the point
							this.Points.Remove(oItem.ItemPoint);
							oUndo.Point = oItem.ItemPoint;
						}

						// remove the items from the main list
						this.Items.Remove(oItem);

						oUndo.Item = oItem;

						// now get the lines that belonged to the item
						oUndo.Assoications.AddRange(this.Associations.GetTargetItems(oItem));

						ArrayList listSource = this.Associations.GetSourceItems(oItem);

						// A pass that leads into one receiving item also takes the associations
						// that lead into that receiver, so they come back together on undo. Other
						// lines take all of their own outgoing associations.
						if (oItem.IsBaseLineType(enBaseLineType.Hit))
						{
							if (listSource.Count == 1)
							{
								// pass, also take the associations that
								// lead into the receiving item
								FieldData.ItemAssociation oFirstAssoc = (FieldData.ItemAssociation)listSource[0];
								oUndo.Assoications.AddRange(this.Associations.GetTargetItems(oFirstAssoc.TargetItem));
							}
						}
						else
						{
							oUndo.Assoications.AddRange(listSource);
						}

						// remove the assoications from the list
						foreach (FieldData.ItemAssociation oAssoc in oUndo.Assoications)
						{
							this.Associations.Remove(oAssoc);
							// check for receive lines, they will be left over if not
							if (oAssoc.SourceItem.IsBaseLineType(enBaseLineType.Receive))
							{
                                if (oItem.IsBaseLineType(enBaseLineType.Hit)
                                    && this.Items.Contains(oAssoc.SourceItem))
								{
									oUndo.ReceiveItem = oAssoc.SourceItem;
									// remove item
									this.Items.Remove(oAssoc.SourceItem);
								}
							}
						}
					

						// add the undo to the list
						this.UndoList.Add(oUndo);
						#endregion
					}
					else
					{
						#region Base Item
						// get the assoications that the base items trigger with
						System.Collections.ArrayList oTargetList = this.Associations.GetTargetItems(oItem);

						// remove all of the assoiciations
						foreach (FieldData.ItemAssociation oAssoc in oTargetList)
						{
							// remove the point for the items
							this.Points.Remove(oAssoc.SourceItem.ItemPoint);
							this.Items.Remove(oAssoc.SourceItem);
							this.Associations.Remove(oAssoc);
						}

						// remove the point for the items
						this.Points.Remove(oItem.ItemPoint);
						this.Items.Remove(oItem);
						#endregion
					}
					break;
			}
		}

		/// <summary>
		/// Method will add a Item Association to the canvas and field.
		/// </summary>
		/// <param name="oSourceItem">Source Item</param>
		/// <param name="oTargetItem">Target Item</param>
		/// <param name="bNotRendered">Whether to render association</param>
		/// <param name="iMode">Association mode</param>
		/// <returns>Returns association if added.</returns>
		public FieldData.ItemAssociation AddAssociation(FieldData.Item oSourceItem, FieldData.Item oTargetItem, 
			FieldData.ItemBall oBall, bool bNotRendered, enAssoicationMode iMode)
		{
			// create the new item
			FieldData.ItemAssociation oAssoc = new FieldData.ItemAssociation();

			oAssoc.SourceItem = oSourceItem;
			oAssoc.TargetItem = oTargetItem;
			oAssoc.NotRendered = bNotRendered;
			oAssoc.AssociationMode = iMode;
			oAssoc.Ball = oBall;

			// The association always gets a new id from the list.
			this.oAssociations.Add(oAssoc, true);

			return oAssoc;
		}

		/// <summary>
		/// Method sets the current scale of the field and scales all items within the field to the new scale.
		/// </summary>
		/// <param name="fNewScale">Value of the field new scale.</param>
		public void Scale(float fNewScale)
		{
			// be careful with the pixel size for images, as this may cause the field into 'small mode' 
			// or 'large mode'

			// Scale all of the points
			oPoints.Scale(oHeader.Scale, fNewScale);
			// Scale all of the items
			oItems.Scale(fNewScale);
			// scale the undo list
			oUndoList.Scale(oHeader.Scale, fNewScale);
			// set the scale in the header
			oHeader.Scale = fNewScale;
		}

        /// <summary>
        /// Method will set the rotation of the field and all items within the field
        /// </summary>
        /// <param name="sizeField">Size of the field.</param>
        public void Rotate(Size sizeField)
		{
			float fSize = 0;

            // The field only ever toggles between Horizontal and Vertical. The width is passed when
            // turning to Vertical and the height when turning back, so the mirrored axis uses the
            // extent it came from.
            if (oHeader.Rotation == enFieldRotation.Horizontal)
			{
                oHeader.Rotation = enFieldRotation.Vertical;
				fSize = sizeField.Width;
			}
            else if (oHeader.Rotation == enFieldRotation.Vertical)
			{
                oHeader.Rotation = enFieldRotation.Horizontal;
				fSize = sizeField.Height;
			}

			oPoints.Rotate(oHeader.Rotation, fSize);
			oItems.Rotate(oHeader.Rotation, fSize);
		}

		/// <summary>
		/// Method will get all the overlay sets for a field
		/// </summary>
		/// <returns>Returns a list of render items</returns>
		public RenderHashList GetFieldRenderList()
		{
			RenderHashList oRenderHashList = new RenderHashList();

			ArrayList alTemp;

			// Owner items are those with OwnerId 0. Only owner balls and players start their own
			// render chain, keyed by ItemId.
			alTemp = this.Items.GetItemsByOwner();

			foreach(FieldData.Item oItem in alTemp)
			{
				if (oItem.ItemType.Equals(enItemType.Ball) || 
					oItem.ItemType.Equals(enItemType.Player)) // returns items
				{
					FieldData.RenderItem oRenderItem = new FieldData.RenderItem();
					
					oRenderItem.OwnerItem = oItem;
					
					oRenderItem.AssociationList = 
						this.Associations.GetItemsBySourceOwnerNoDelay(oItem.ItemId);

					// -1 means no association is playing yet. GetCurrentAssoication returns null
					// for it.
					oRenderItem.CurrentAssocId = -1;

					oRenderHashList.Add(oRenderItem.OwnerItem.ItemId, oRenderItem);
				}
			}

			// A ball with a non-zero owner has no chain of its own. It gets an empty entry so it
			// can still be drawn and moved. An id that already has an entry throws on Add.
			alTemp = this.Items.GetItemsByType(enItemType.Ball);

			foreach(FieldData.Item oItem in alTemp)
			{
				if (oItem.OwnerId != 0)
				{
					FieldData.RenderItem oRenderItem = new FieldData.RenderItem();
					oRenderItem.OwnerItem = oItem;
					oRenderItem.AssociationList = new ArrayList();
					oRenderItem.CurrentAssocId = -1;

					oRenderHashList.Add(oRenderItem.OwnerItem.ItemId, oRenderItem);
				}
			}

			return oRenderHashList;
		}

		#endregion

		#region Util Methods

		/// <summary>
		/// Method will initilize/clear the undo list.
		/// </summary>
		public void UndoReset()
		{
			// A new list replaces the old one, so undo history is lost. The 1.0 scale matches the
			// constructor, not the current header scale.
			oUndoList = new UndoList(this);
			oUndoList.Scale(1.0F,1.0F);
		}

		/// <summary>
		/// Method will return a copy of this class
		/// </summary>
		/// <returns>Return a copy of the field data.</returns>
		public FieldData Copy()
		{
			FieldData oData = new FieldData();

			// The copied items are pointed at the copied points by PointId, so the new field
			// shares no points with this one. An item that fails to copy is logged and left out.
			oData.Points = Points.Copy();

			foreach (FieldData.Item oItem in this.Items)
			{
				try
				{
					FieldData.Item oItemCopy = oItem.Copy();
					oItemCopy.ItemPoint = (FieldData.Point)oData.Points[oData.Points.IndexOf(oItem.ItemPoint.PointId)];
					
					if (oItemCopy.ItemType == enItemType.Line && 
						((FieldData.ItemLine)oItemCopy).LineMode != enLineMode.Normal)
					{
						((FieldData.ItemLine)oItemCopy).CurvePoint = (FieldData.Point)oData.Points[oData.Points.IndexOf(((FieldData.ItemLine)oItem).CurvePoint.PointId)];
					}
					oData.Items.Add(oItemCopy, false);
				}
				catch(Exception ex)
				{
					Logging.ProcessExpetion(ex);
				}
			}

			foreach (FieldData.ItemAssociation oAssociation in this.Associations)
			{
				try
				{
					FieldData.ItemAssociation oAssociationCopy = oAssociation.Copy();

					// Associations are relinked to the copied items by ItemId. If an endpoint item
					// was left out above, the index is -1, the lookup throws, and that association
					// is logged and dropped.
					oAssociationCopy.SourceItem = (FieldData.Item)oData.Items[oData.Items.IndexOf(oAssociation.SourceItem.ItemId)];
					oAssociationCopy.TargetItem = (FieldData.Item)oData.Items[oData.Items.IndexOf(oAssociation.TargetItem.ItemId)];

					if (oAssociation.Ball != null)
					{
						oAssociationCopy.Ball = (FieldData.ItemBall)oData.Items[oData.Items.IndexOf(oAssociation.Ball.ItemId)];
					}

					oData.Associations.Add(oAssociationCopy, false);
				}
			catch(Exception ex)
				{
					Logging.ProcessExpetion(ex);
				}
			}

			oData.FieldHeader = FieldHeader.Copy();
			oData.Layers = Layers.Copy();

			return oData;
		}

		
		/// <summary>
		/// Method will create a copy of the Field data but will use
		/// the visible state of the layers to exclude layers.
		/// </summary>
		/// <returns>Return a copy of the field data.</returns>
		public FieldData CopyPlay()
		{
			FieldData oData = new FieldData();

			oData.Points = Points.Copy();

			foreach (FieldData.Item oItem in this.Items)
			{
				// Items on hidden layers are left out. Each item also gets its own copy of the
				// point, so items that shared a point in this field no longer share it in the play
				// copy. The layer must exist in the list, or IsVisible throws.
				if (Layers.IsVisible(oItem.ItemPoint.LayerId))
				{
					try
					{
						FieldData.Item oItemCopy = oItem.Copy();

						oItemCopy.ItemPoint = ((FieldData.Point)oData.Points[oData.Points.IndexOf(oItem.ItemPoint.PointId)]).Copy();
					
						if (oItemCopy.ItemType == enItemType.Line && 
							((FieldData.ItemLine)oItemCopy).LineMode != enLineMode.Normal)
						{
							((FieldData.ItemLine)oItemCopy).CurvePoint = ((FieldData.Point)oData.Points[oData.Points.IndexOf(((FieldData.ItemLine)oItem).CurvePoint.PointId)]).Copy();
						}
					
						oData.Items.Add(oItemCopy, false);
					}
					catch(Exception ex)
					{
						Logging.ProcessExpetion(ex);
					}
				}
			}

			foreach (FieldData.ItemAssociation oAssociation in this.Associations)
			{
				// An association is filtered by its source item's layer. If the target sits on a
				// hidden layer, its lookup fails and the association is logged and dropped.
				if (Layers.IsVisible(oAssociation.SourceItem.ItemPoint.LayerId))
				{
					try
					{
						FieldData.ItemAssociation oAssociationCopy = oAssociation.Copy();

						oAssociationCopy.SourceItem = (FieldData.Item)oData.Items[oData.Items.IndexOf(oAssociation.SourceItem.ItemId)];
						oAssociationCopy.TargetItem = (FieldData.Item)oData.Items[oData.Items.IndexOf(oAssociation.TargetItem.ItemId)];

						if (oAssociation.Ball != null)
						{
							oAssociationCopy.Ball = (FieldData.ItemBall)oData.Items[oData.Items.IndexOf(oAssociation.Ball.ItemId)];
						}

						oData.Associations.Add(oAssociationCopy, false);
					}
					catch(Exception ex)
					{
						Logging.ProcessExpetion(ex);
					}
				}
			}

			oData.FieldHeader = FieldHeader.Copy();
			oData.Layers = Layers.Copy();

			return oData;
		}

		/// <summary>
		/// Method will create a string of the field processed as text.
		/// </summary>
		/// <returns>Return the field described as text.</returns>
		public override string ToString()
        {
			string sRetVal = "";

			// get all the player items
			ArrayList alPlayers = this.Items.GetItemsByOwnerType(enItemType.Player);

			foreach (FieldData.Item oItem in alPlayers)
			{
				string sChain = ToStringAssociations(oItem);

				if (sChain.Length > 0)
				{
					sRetVal += sChain;
					sRetVal += "\r\n"; // linefeed
				}
			}


			

			return sRetVal;
		}


		private string ToStringAssociations(FieldData.Item oItem)
		{
			string sRetVal = "";
			// get all associations for the specified item
			ArrayList alAsociations = this.Associations.GetSourceItems(oItem, 
				enAssoicationMode.All);

			int iOwnerId;

			// setup the owner id
			if (oItem.OwnerId != 0)
			{
				iOwnerId = oItem.OwnerId;
			}
			else
			{
				iOwnerId = oItem.ItemId;
			}

			int iCount = 1;
			foreach (FieldData.ItemAssociation oAssoc in alAsociations)
			{
				bool bWrite = true;

				if (oAssoc.AssociationMode == enAssoicationMode.Normal)
				{
					switch (oAssoc.SourceItem.ItemType)
					{
						case enItemType.Player:
							// player
							sRetVal += oAssoc.SourceItem.ToString();
							sRetVal += " ";
							break;

						case enItemType.Ball:
							// A ball only writes its owner's name when its target is a Straight or
							// Curved line.
							if (oAssoc.TargetItem.IsBaseLineType(enBaseLineType.Move) ||
								oAssoc.TargetItem.IsBaseLineType(enBaseLineType.Dribble))
							{
								// player, write player name
								FieldData.Item oOwner = (FieldData.Item)this.Items[this.Items.IndexOf(iOwnerId)];
								sRetVal += oOwner.ToString();
								sRetVal += " ";
							}
							break;

						case enItemType.Line:
							// source wont be a player becuase of the above check
							// check if source is return item
							if (oAssoc.SourceItem.IsBaseLineType(enBaseLineType.Receive))
							{
								// only target name if not owner
								if (oAssoc.SourceItem.OwnerId != iOwnerId)
								{
									FieldData.Item oOwner = (FieldData.Item)this.Items[this.Items.IndexOf(iOwnerId)];
									sRetVal += "to ";
									sRetVal += oOwner.ToString();
								}
							}
							else if (oAssoc.SourceItem.IsBaseLineType(enBaseLineType.Move) ||
								oAssoc.SourceItem.IsBaseLineType(enBaseLineType.Dribble))
							{
								// check to make sure the ball source is not owner of
								// line, because above processing ball with comment
								// processes all line associations with ball
								sRetVal += "\r\n"; // linefeed
								// player, write player name
								FieldData.Item oOwner = (FieldData.Item)this.Items[this.Items.IndexOf(iOwnerId)];
								sRetVal += oOwner.ToString();
								sRetVal += " ";
							}
							break;
					}

					// second part of if statement
					// check to make sure the target is correct
					// by analying the target item type
					switch (oAssoc.TargetItem.ItemType)
					{
						case enItemType.Player:
							sRetVal += " to ";
							sRetVal += oAssoc.TargetItem.ToString();
							break;

						case enItemType.Line:							
							// check if target is item
							if (!oAssoc.TargetItem.IsBaseLineType(enBaseLineType.Receive))
							{
								// target is owner, processes owners
								if (oAssoc.TargetItem.OwnerId == iOwnerId)
								{
									sRetVal += oAssoc.TargetItem.ToString().ToLower();
									sRetVal += " ";

									// check if target is pass
									if (oAssoc.TargetItem.IsBaseLineType(enBaseLineType.Hit))
									{
										sRetVal += oAssoc.Ball.ToString();
										sRetVal += " ";
									}
								}
							}
							else
							{
								// item, target is team
								if (oAssoc.TargetItem.OwnerId != iOwnerId)
								{
									FieldData.Item oTargetOwner = (FieldData.Item)this.Items[this.Items.IndexOf(oAssoc.TargetItem.OwnerId)];
									sRetVal += "to ";
									sRetVal += oTargetOwner.ToString();
								}
							}
							break;
					}
					// check if a new association chain should be processed
					if (oAssoc.TargetItem.ItemType == enItemType.Player)
					{
						// stop processing targets
						bWrite = false;
					}
					else if (oAssoc.TargetItem.IsBaseLineType(enBaseLineType.Receive))
					{
						// item recieve check ownership
						if (oAssoc.TargetItem.OwnerId != iOwnerId)
						{
							// stop processing targets
							bWrite = false;
						}
					}

                    // Check to see if zone based passing - do we need to write something
                    if (oAssoc.SourceItem.IsBaseLineType(enBaseLineType.Receive) && oAssoc.TargetItem.OwnerId != iOwnerId)
                    {
                        bWrite = false;
                    }

					// start new chain if required
					if (bWrite)
					{
						// Recursion follows the target's associations, so the chain is written
						// depth-first in the order the associations are stored.
						sRetVal += ToStringAssociations(oAssoc.TargetItem);
					}
				}
				else if (oAssoc.AssociationMode == enAssoicationMode.Tag)
				{
					// write the 'tagging' details
					sRetVal += oAssoc.SourceItem.ToString();
					sRetVal += " is marking ";
					sRetVal += oAssoc.TargetItem.ToString();
				}
				else if (oAssoc.AssociationMode == enAssoicationMode.Delay)
				{
					// currently nothing can happen in this mode
				}

				// append line break
				if (sRetVal.Length > 0 && 
					alAsociations.Count > 1 &&
					iCount < alAsociations.Count)
				{
					sRetVal += "\r\n"; // linefeed
				}

				iCount++;
			}

			return sRetVal;
		}
		#endregion

		#region SubClass Item

		/// <summary>
		/// Data class for a Item stored in the Sports Technique DataSet.  
		/// </summary>
		public class Item : IComparable
		{
			/// <summary>
			/// defines the enum for facing
			/// </summary>
			public enum enFacing
			{
				/// <summary>
				/// The stored file keeps these numbers, so the values must not change.
				/// </summary>
				None = 0,
				Right = 1,
				Left = 2,
				Down = 3,
				Up = 4
			}

			/// <summary>
			/// Default Constructor for a Item.
			/// </summary>
			public Item()
			{
				// by default, items are 'show-able'
				this.bHidden = false;
			}

			#region Field Variables

			/// <summary>
			/// Type of the facing of the item
			/// </summary>
			protected enFacing iFacing;

			/// <summary>
			/// Unique Id for a Item, Used as Primary Key in DataRow.
			/// </summary>
			protected int iItemId;

			/// <summary>
			/// Used to Id the Owner of a Target in DataBase, 0 denotes Owner.
			/// </summary>
			protected int iOwnerId;

			/// <summary>
			/// Used to Id the Type of a Item (LabelPoint, Target, LineType).
			/// </summary>
			protected enItemType iItemType;

			/// <summary>
			/// Contains a reference to the items point data
			/// </summary>
			protected FieldData.Point oPoint;

			/// <summary>
			/// Name of the Item
			/// </summary>
			protected string sName;

			/// <summary>
			/// Hidden hides an item for now without removing it. Load sets it for receive lines
			/// that share a point with their source.
			/// </summary>
			protected bool bHidden;
			#endregion

			#region Properties

			/// <summary>
			/// Unique Id for a Item, Used as Primary Key in DataRow.
			/// </summary>
			public int ItemId
			{
				get {return iItemId;}
				set {iItemId = value;}
			}

			/// <summary>
			/// Used to Id the Owner of a Target in DataBase, 0 denotes Owner.
			/// </summary>
			public int OwnerId
			{
				get {return iOwnerId;}
				set {iOwnerId = value;}
			}

			/// <summary>
			/// The direction the item is facing.
			/// </summary>
			public FieldData.Item.enFacing Facing
			{
				get {return iFacing;}
				set 
				{
					iFacing = value;
					// Changing the facing also lets subclasses rotate their image and resize their
					// point, before listeners are told of the change.
					ChangeFace();
					// fire events
					if (this.OnChanged != null)
					{
						this.OnChanged(this, new EventArgs());
					}
				}
			}

			/// <summary>
			/// Used to Id the Type of a Item (LabelPoint, Target, LineType).
			/// </summary>
			public enItemType ItemType
			{
				get {return iItemType;}
				set {iItemType = value;}
			}

			/// <summary>
			/// Reference to the Point for this Item
			/// </summary>
			public FieldData.Point ItemPoint
			{
				get {return oPoint;}
				set {oPoint = value;}
			}

			/// <summary>
			/// Name of the Item
			/// </summary>
			public string Name
			{
				get {return sName;}
				set 
				{
					sName = value;
					// fire events
					if (this.OnChanged != null)
					{
						this.OnChanged(this, new EventArgs());
					}
				}
			}

			/// <summary>
			/// Hidden by default, use to temporaly hide the item
			/// </summary>
			public bool Hidden
			{
				get {return bHidden;} 
				set {bHidden = value;}
			}
			#endregion

			#region Public Methods
			/// <summary>
			/// Method will copy the current data to a new item object.
			/// </summary>
			/// <returns>Returns a copy of this data.</returns>
			public virtual FieldData.Item Copy()
			{
				// return a copy of the current data
				FieldData.Item itmRet = new FieldData.Item();

				itmRet.ItemId = this.ItemId;
				itmRet.OwnerId = this.OwnerId;
				itmRet.ItemType = this.ItemType;
				// The copy gets its own point. Callers that want the copy linked to a point list
				// must set ItemPoint afterwards, as Copy and CopyPlay do.
				itmRet.ItemPoint = this.ItemPoint.Copy();
				itmRet.Name = this.Name;
				itmRet.Facing = this.Facing;
				itmRet.Hidden = this.Hidden;

				return itmRet;
			}

			/// <summary>
			/// Method will make a copy of the Item data and assign it
			/// to the item specified
			/// </summary>
			/// <param name="fi">Item to copy to.</param>
			public void Copy(FieldData.Item fi)
			{
				fi.ItemId = this.ItemId;
				fi.OwnerId = this.OwnerId;
				fi.ItemType = this.ItemType;
				fi.ItemPoint = this.ItemPoint.Copy();
				fi.Name = this.Name;
				fi.Facing = this.Facing;
				fi.Hidden = this.Hidden;
			}

			/// <summary>
			/// Method updates the current object with the values from the 
			/// specified object.
			/// </summary>
			/// <param name="oItem">Item to copy.</param>
			public virtual void Update(FieldData.Item oItem)
			{
				this.ItemId = oItem.ItemId;
				this.OwnerId = oItem.OwnerId;
				this.ItemType = oItem.ItemType;
				this.Name = oItem.Name;
				this.Facing = oItem.Facing;
			}
			#endregion

			#region Interface implementations
			/// <summary>
			/// Implements the IComparable interface so a list of players
			/// can be sorted.
			/// </summary>
			/// <param name="obj">Item to sort.</param>
			/// <returns>Returns the int value for sorting.</returns>
			public int CompareTo(object obj)
			{
				if (obj is FieldData.Item)
				{
					FieldData.Item TempItem = (FieldData.Item)obj;
					// Items sort by ItemId. Comparing with anything that is not an Item throws.
					return this.ItemId.CompareTo(TempItem.ItemId);
				}
				throw new ArgumentException("object is not a Item");
			}
			#endregion

			#region Abstract Methods Interface

			/// <summary>
			/// Method will scale the size of the items image
			/// </summary>
			public virtual void Scale(float fScale)
			{}

			/// <summary>
			/// returns the info image object for this item
			/// </summary>
			public virtual ImageInfo GetImageInfo()
			{
				return null;
			}

			/// <summary>
			/// Will return true if the items is of the specified type
			/// only valid for line items
			/// </summary>
			public virtual bool IsBaseLineType(enBaseLineType iType)
			{
				return false;
			}

			/// <summary>
			/// Will return true if the items is a line
			/// only valid for line items
			/// </summary>
			public virtual bool IsLine()
			{
				return false;
			}

			/// <summary>
			/// this method is only valid for player, marker, and ball
			/// items
			/// </summary>
			public virtual int GetZOrder()
			{
				return 0;
			}

			/// <summary>
			/// Method to check the players facing of the item
			/// </summary>
			/// <param name="iFace">face value</param>
			/// <returns>True if state matches, otherwise false</returns>
			public bool IsFacing(FieldData.Item.enFacing iFace)
			{
				return iFacing == iFace;
			}
			/// <summary>
			/// Method used to change the facing event
			/// implmented for the player items
			/// </summary>
			protected virtual void ChangeFace()
			{}

            /// <summary>
            /// Method will set the rotation of the item
            /// </summary>
            public virtual void Rotate(enFieldRotation iRotation, float fSize)
			{}

			#endregion

			#region Item Events

			/// <summary>
			/// Changed event for the items image and text info
			/// </summary>
			public virtual event EventHandler OnChanged;
			#endregion
		}

		/// <summary>
		/// Data class for a Player.
		/// </summary>
		public class ItemPlayer : FieldData.Item
		{
			/// <summary>
			/// Default Constructor for a Player.
			/// </summary>
			public ItemPlayer() : base()
			{
				this.OwnerId = 0;
				// The field is set directly, so building a player does not run ChangeFace before
				// an image exists.
				this.iFacing = FieldData.Item.enFacing.Right;
				this.ItemType = enItemType.Player;
			}

			/// <summary>
			/// Used to hold a player ball
			/// </summary>
			public FieldData.ItemBall Ball
			{
				get {return oBall;}
				set {oBall = value;}
			}

			/// <summary>
			/// Used to Id the Image of a ItemPlayer
			/// </summary>
			public int ImageId
			{
				get {return iImageId;}
				set 
				{
					iImageId = value;

					// fire events
					if (this.OnChanged != null)
					{
						this.OnChanged(this, new EventArgs());
					}
				}
			}

			public ImageInfo ImgInfo
			{
				get {return oImgInfo;}
				set {oImgInfo = value;}
			}

			/// <summary>
			/// Method will copy all player data to a new player object.
			/// </summary>
			/// <returns>Returns a copy of this data.</returns>
			public override FieldData.Item Copy()
			{
				FieldData.ItemPlayer itmRet = new FieldData.ItemPlayer();

				base.Copy((FieldData.Item)itmRet);

				// covert the player pane to a image object
				itmRet.ImageId = this.ImageId;
				// The image is copied so that rotating or scaling the copy leaves this item's
				// image unchanged.
				itmRet.ImgInfo = this.ImgInfo.Copy();
				itmRet.Facing = this.Facing;

				return itmRet;
			}

			/// <summary>
			/// overrides the update method with extended info
			/// </summary>
			public override void Update(FieldData.Item oItem)
			{
				base.Update (oItem);
				this.ImageId = ((FieldData.ItemPlayer)oItem).ImageId;
				this.ImgInfo = ((FieldData.ItemPlayer)oItem).ImgInfo.Copy();
			}
			
			/// <summary>
			/// Method will recalculate the image size, this should be
			/// called when the fields scale is changed.
			/// </summary>
			/// <param name="fScale">The new field display scale.</param>
			public override void Scale(float fScale)
			{
				// the image uses a pixel value, and if pixel size changes
				// the scale needs to reflect the new mode, small image
				// or large image.
				this.oImgInfo.Scale(fScale);
				this.oPoint.SetSize(this.oImgInfo.GetMainSize());
			}

			/// <summary>
			/// method the check the facing of the player
			/// </summary>
			protected override void ChangeFace()
			{
				if (this.ImgInfo != null)
				{
                    // The player image is drawn facing right. Left flips it sideways, and Up and
                    // Down turn it 270 and 90 degrees.
                    switch (this.iFacing)
                    {
                        case FieldData.Item.enFacing.Left:
                            this.ImgInfo.Rotate(RotateFlipType.RotateNoneFlipX);
                            break;
                        case FieldData.Item.enFacing.Right:
                            this.ImgInfo.Rotate(RotateFlipType.RotateNoneFlipNone);
                            break;
                        case FieldData.Item.enFacing.Up:
                            this.ImgInfo.Rotate(RotateFlipType.Rotate270FlipNone);
                            break;
                        case FieldData.Item.enFacing.Down:
                            this.ImgInfo.Rotate(RotateFlipType.Rotate90FlipNone);
                            break;
                    }

					// The point takes the size of the turned image, so a turn of a quarter swaps
					// its width and height.
					if (this.ItemPoint != null)
					{
						this.ItemPoint.PointW = this.ImgInfo.GetMainSize().Width;
						this.ItemPoint.PointH = this.ImgInfo.GetMainSize().Height;
					}
				}
			}
		
			/// <summary>
			/// Used to 'dynamically' generate the players comment string
			/// used in marking each player
			/// </summary>
			/// <returns>a string value</returns>
			public override string ToString()
			{
				string sRetVal = "";

				sRetVal = this.Name;

				return sRetVal;
			}

			/// <summary>
			/// returns the info image object for this item
			/// </summary>
			public override ImageInfo GetImageInfo()
			{
				return this.oImgInfo;
			}

			/// <summary>
			/// overridden rotate method
			/// </summary>
            public override void Rotate(enFieldRotation iRotation, float fSize)
			{
                // Turning back to Landscape turns each facing a quarter turn the other way (Right
                // to Up, Up to Left). Turning to Portrait does the reverse (Right to Down). Doing
                // both returns the original facing. None is left unchanged.
                if (iRotation == enFieldRotation.Horizontal)
				{
					switch (this.Facing)
					{
						case FieldData.Item.enFacing.Right:
							this.Facing = FieldData.Item.enFacing.Up;
							break;
						case FieldData.Item.enFacing.Down:
							this.Facing = FieldData.Item.enFacing.Right;
							break;
						case FieldData.Item.enFacing.Left:
							this.Facing = FieldData.Item.enFacing.Down;
							break;
						case FieldData.Item.enFacing.Up:
							this.Facing = FieldData.Item.enFacing.Left;
							break;
					}
				}
                else if (iRotation == enFieldRotation.Vertical)
				{
					switch (this.Facing)
					{
						case FieldData.Item.enFacing.Right:
							this.Facing = FieldData.Item.enFacing.Down;
							break;
						case FieldData.Item.enFacing.Down:
							this.Facing = FieldData.Item.enFacing.Left;
							break;
						case FieldData.Item.enFacing.Left:
							this.Facing = FieldData.Item.enFacing.Up;
							break;
						case FieldData.Item.enFacing.Up:
							this.Facing = FieldData.Item.enFacing.Right;
							break;
					}
				}
			}

			/// <summary>
			/// Method will retrun the ZOrder of the items image
			/// </summary>
			public override int GetZOrder()
			{
				return oImgInfo.ZOrder;
			}

			/// <summary>
			/// event for the changed methods
			/// </summary>
			public override event EventHandler OnChanged;

			#region Private Variables

			/// <summary>
			/// private image id
			/// </summary>
			private int iImageId;

			/// <summary>
			/// private ball
			/// </summary>
			private FieldData.ItemBall oBall;


			private ImageInfo oImgInfo;

			#endregion
		}

		/// <summary>
		/// Data class for a Line item.
		/// </summary>
		public class ItemLine : FieldData.Item
		{
			/// <summary>
			/// Default Constructor for a Line.
			/// </summary>
			public ItemLine() : base()
			{
				this.ItemType = enItemType.Line;
				this.LineMode = enLineMode.Normal;
				this.PlayFirstSegment = true;
                this.ReceiveMode = enReceiveMode.Wait;
			}

			/// <summary>
			/// Used to 'join' a LineType to a Item.
			/// </summary>
			public LineTypeInfo LineType
			{
				get {return oLineType;}
				set 
				{
					oLineType = value;

					// fire events
					if (this.OnChanged != null)
					{
						this.OnChanged(this, new EventArgs());
					}
				}
			}

			/// <summary>
			/// Level of the line.
			/// </summary>
			public int LineLevel
			{
				get {return iLineLevel;}
				set {iLineLevel = value;}
			}

			/// <summary>
			/// Mode of the line (normal or curved).
			/// </summary>
			public enLineMode LineMode
			{
				get {return iLineMode;}
				set {iLineMode = value;}
			}

			/// <summary>
			/// Id of the EndPoint of the Curve.
			/// </summary>
			public FieldData.Point CurvePoint
			{
				get {return oCurvePoint;}
				set {oCurvePoint = value;}
			}

			public bool PlayFirstSegment
			{
				get {return bPlayFirstSegment;}
				set {bPlayFirstSegment = value;}
			}

            /// <summary>
            /// Used for the extra play modes for lines
            /// </summary>
            public enReceiveMode ReceiveMode
            {
                get { return iReceiveMode; }
                set { iReceiveMode = value; }
            }


			#region Private Variables
			
			/// <summary>
			/// Pointer to a line type object that contains the information for this target
			/// </summary>
			private LineTypeInfo oLineType;
			
			/// <summary>
			/// Line Level (not used)
			/// </summary>
			private int iLineLevel;
			
			/// <summary>
			/// Defines the type so the item is valid.
			/// </summary>
			private enLineMode iLineMode;
			
			/// <summary>
			/// Used to Id the End Point if it is curved.
			/// </summary>
			private FieldData.Point oCurvePoint;

			/// <summary>
			/// Used to hand information to associations on loop segment play
			/// </summary>
			private bool bPlayFirstSegment;

            /// <summary>
            /// Used to handle the receive modes
            /// </summary>
            private enReceiveMode iReceiveMode;

			#endregion

			/// <summary>
			/// Method to create a copy of the current object
			/// </summary>
			/// <returns>copy object</returns>
			public override FieldData.Item Copy()
			{
				FieldData.ItemLine itmRet = new FieldData.ItemLine();

				base.Copy((FieldData.Item)itmRet);

				itmRet.LineType = LineType;
				itmRet.LineLevel = LineLevel;
				itmRet.LineMode = this.LineMode;
                itmRet.ReceiveMode = this.ReceiveMode;

				return itmRet;
			}

			/// <summary>
			/// overidded method
			/// </summary>
			public override void Update(FieldData.Item oItem)
			{
				base.Update (oItem);
				this.LineMode = ((FieldData.ItemLine)oItem).LineMode;
				this.CurvePoint =((FieldData.ItemLine)oItem).CurvePoint;
				this.LineType = ((FieldData.ItemLine)oItem).LineType;
				this.LineLevel = ((FieldData.ItemLine)oItem).LineLevel;
			}


			/// <summary>
			/// Method will set the points size for the line item
			/// </summary>
			public override void Scale(float fScale)
			{
				// always a 12 default
				Size sized = new Size(12,12);
				this.ItemPoint.SetSize(sized);

				if (this.LineMode != enLineMode.Normal)
				{
					this.CurvePoint.SetSize(sized);
				}
			}

			/// <summary>
			/// Method will create a string value this item, used for creating
			/// a field sequence
			/// </summary>
			public override string ToString()
			{
				string sRetVal = "";
				sRetVal = this.oLineType.Name;
				return sRetVal;
			}

			/// <summary>
			/// returns the info image object for this item
			/// </summary>
			public override ImageInfo GetImageInfo()
			{
				return this.oLineType;
			}

			/// <summary>
			/// Will return true if the items is of the specified type
			/// only valid for line items
			/// </summary>
			public override bool IsBaseLineType(enBaseLineType iType)
			{
				// The line type must be set, or this throws.
				return this.oLineType.BaseType == iType;
			}

			/// <summary>
			/// Will return true as this is a line item
			/// </summary>
			public override bool IsLine()
			{
				return true;
			}

			/// <summary>
			/// event for the changed methods
			/// </summary>
			public override event EventHandler OnChanged;
		}

		/// <summary>
		/// Data class for a Ball.
		/// </summary>
		public class ItemBall : FieldData.Item
		{
			#region Variables
			
			/// <summary>
			/// Used to Id the Image.
			/// </summary>
			private int iImageId;

			
			/// <summary>
			/// info object for image
			/// </summary>
			private ImageInfo oImgInfo;
			#endregion

			/// <summary>
			/// Used to Id the Image.
			/// </summary>
			public int ImageId
			{
				get {return iImageId;}
				set 
				{
					iImageId = value;

					// fire events
					if (this.OnChanged != null)
					{
						this.OnChanged(this, new EventArgs());
					}
				}
			}

			public ImageInfo ImgInfo
			{
				get {return oImgInfo;}
				set {oImgInfo = value;}
			}

			/// <summary>
			/// Constructor for a Ball, default type is Ball(3).
			/// </summary>
			public ItemBall() : base()
			{
				this.ItemType = enItemType.Ball;
			}
			/// <summary>
			/// Method will copy the current data to a new ball object.
			/// </summary>
			/// <returns>Returns a copy of this data.</returns>
			public override FieldData.Item Copy()
			{
				// return a copy of the current data
				FieldData.ItemBall itmRet = new FieldData.ItemBall();

				base.Copy((FieldData.Item)itmRet);

				// covert the player pane to a image object
				itmRet.ImageId = this.ImageId;
				itmRet.ImgInfo = this.ImgInfo.Copy();

				return itmRet;
			}

			/// <summary>
			/// Method will recalculate the image size, this should be
			/// called when the fields scale is changed.
			/// </summary>
			/// <param name="fScale">The new field display scale.</param>
			public override void Scale(float fScale)
			{
				// the image uses a pixel value, and if pixel size changes
				// the scale needs to reflect the new mode, small image
				// or large image.
				this.oImgInfo.Scale(fScale);

				this.oPoint.SetSize(this.oImgInfo.GetMainSize());
			}

			/// <summary>
			/// Method will create a string value this item, used for creating
			/// a field sequence
			/// </summary>
			public override string ToString()
			{
				string sRetVal = "";
				sRetVal = this.Name;
				return sRetVal;
			}

			/// <summary>
			/// returns the info image object for this item
			/// </summary>
			public override ImageInfo GetImageInfo()
			{
				return this.oImgInfo;
			}

			/// <summary>
			/// Method will retrun the ZOrder of the items image
			/// </summary>
			public override int GetZOrder()
			{
				return oImgInfo.ZOrder;
			}

			/// <summary>
			/// event for the changed methods
			/// </summary>
			public override event EventHandler OnChanged;
		}

		/// <summary>
		/// Data class for a Marker.
		/// </summary>
		public class ItemMarker : FieldData.Item
		{
			#region Variables
			
			/// <summary>
			/// Type of the marker
			/// </summary>
			private int iImageId;
			
			/// <summary>
			/// holds image info
			/// </summary>
			private ImageInfo oImgInfo;

			#endregion

			/// <summary>
			/// Used to Id the Type of a FieldMarker.
			/// </summary>
			public int ImageId
			{
				get {return iImageId;}
				set 
				{
					iImageId = value;

					// fire events
					if (this.OnChanged != null)
					{
						this.OnChanged(this, new EventArgs());
					}
				}
			}

			public ImageInfo ImgInfo
			{
				get {return oImgInfo;}
				set {oImgInfo = value;}
			}

			/// <summary>
			/// Constructor for a Marker, default type is Marker(4).
			/// </summary>
			public ItemMarker()
			{
				this.ItemType = enItemType.Marker;

				// set the dfeault facing id to up
				this.Facing = FieldData.Item.enFacing.Up;
			}

			#region Public Methods
			/// <summary>
			/// Method updates the current object with the values from the 
			/// specified object.
			/// </summary>
			/// <param name="oItem">Item to copy.</param>
			public override void Update(FieldData.Item oItem)
			{
				base.Update (oItem);

				// now process the extra's
				this.ImageId = ((FieldData.ItemMarker)oItem).ImageId;
				this.ImgInfo = ((FieldData.ItemMarker)oItem).ImgInfo.Copy();
			}
			/// <summary>
			/// Method will copy the current data to a new marker object.
			/// </summary>
			/// <returns>Returns a copy of this data.</returns>
			public override FieldData.Item Copy()
			{
				// return a copy of the current data
				FieldData.ItemMarker itmRet = new FieldData.ItemMarker();

				base.Copy((FieldData.Item)itmRet);

				// covert the player pane to a image object
				itmRet.ImageId = this.ImageId;
				itmRet.ImgInfo = this.ImgInfo.Copy();
				itmRet.Facing = this.Facing;

				return itmRet;
			}


			/// <summary>
			/// Method will recalculate the image size, this should be
			/// called when the fields scale is changed.
			/// </summary>
			/// <param name="fScale">The new field display scale.</param>
			public override void Scale(float fScale)
			{
				// the image uses a pixel value, and if pixel size changes
				// the scale needs to reflect the new mode, small image
				// or large image.

				oImgInfo.Scale(fScale);
				this.oPoint.SetSize(this.oImgInfo.GetMainSize());
			}

			/// <summary>
			/// returns the info image object for this item
			/// </summary>
			public override ImageInfo GetImageInfo()
			{
				return this.oImgInfo;
			}

			/// <summary>
			/// change the face event
			/// </summary>
			protected override void ChangeFace()
			{
				if (this.ImgInfo != null)
				{
                    switch (this.iFacing)
                    {
                        case FieldData.Item.enFacing.Left:
                            this.ImgInfo.Rotate(RotateFlipType.Rotate270FlipNone);
                            break;
                        case FieldData.Item.enFacing.Right:
                            this.ImgInfo.Rotate(RotateFlipType.Rotate90FlipNone);
                            break;
                        case FieldData.Item.enFacing.Up:
                            // The marker image is drawn facing up. Left and Right turn it 270 and
                            // 90 degrees, and Down turns it 180 degrees with a flip.
                            this.ImgInfo.Rotate(RotateFlipType.RotateNoneFlipNone);
                            break;
                        case FieldData.Item.enFacing.Down:
                            this.ImgInfo.Rotate(RotateFlipType.Rotate180FlipX);
                            break;
                    }

					if (this.ItemPoint != null)
					{
						this.ItemPoint.PointW = this.ImgInfo.GetMainSize().Width;
						this.ItemPoint.PointH = this.ImgInfo.GetMainSize().Height;
					}
				}
			}
			#endregion

			/// <summary>
			/// overridden rotate method
			/// </summary>
            public override void Rotate(enFieldRotation iRotation, float fSize)
			{
                if (iRotation == enFieldRotation.Horizontal)
				{
					switch (this.Facing)
					{
						case FieldData.Item.enFacing.Right:
							this.Facing = FieldData.Item.enFacing.Up;
							break;
						case FieldData.Item.enFacing.Down:
							this.Facing = FieldData.Item.enFacing.Right;
							break;
						case FieldData.Item.enFacing.Left:
							this.Facing = FieldData.Item.enFacing.Down;
							break;
						case FieldData.Item.enFacing.Up:
							this.Facing = FieldData.Item.enFacing.Left;
							break;
					}
				}
                else if (iRotation == enFieldRotation.Vertical)
				{
					switch (this.Facing)
					{
						case FieldData.Item.enFacing.Right:
							this.Facing = FieldData.Item.enFacing.Down;
							break;
						case FieldData.Item.enFacing.Down:
							this.Facing = FieldData.Item.enFacing.Left;
							break;
						case FieldData.Item.enFacing.Left:
							this.Facing = FieldData.Item.enFacing.Up;
							break;
						case FieldData.Item.enFacing.Up:
							this.Facing = FieldData.Item.enFacing.Right;
							break;
					}
				}
			}

			/// <summary>
			/// Method will retrun the ZOrder of the items image
			/// </summary>
			public override int GetZOrder()
			{
				return oImgInfo.ZOrder;
			}

			/// <summary>
			/// using the override changed event
			/// </summary>
			public override event EventHandler OnChanged;
		}

		/// <summary>
		/// Data class for a Zone.
		/// </summary>
		public class ItemZone : FieldData.Item
		{
			/// <summary>
			/// Colour of the colour of the zone.
			/// </summary>
			private int colorZone;
			
			/// <summary>
			/// Used to Id the image of the zone, if the shape zone is used
			/// </summary>
			private int iImageId;
			
			/// <summary>
			/// shape object holding the zone image
			/// </summary>
			private ImageInfo oImgInfo;

			/// <summary>
			/// Used to Id the Image.
			/// </summary>
			public int ImageId
			{
				get {return iImageId;}
				set 
				{
					iImageId = value;

					// fire events
					if (this.OnChanged != null)
					{
						this.OnChanged(this, new EventArgs());
					}
				}
			}

			/// <summary>
			/// Color of the colour of the zone.
			/// </summary>
			public int ZoneColour
			{
				get {return colorZone;}
				set {colorZone = value;}
			}

			public ImageInfo ImgInfo
			{
				get {return oImgInfo;}
				set {oImgInfo = value;}
			}

			/// <summary>
			/// Constructor for a Zone.
			/// </summary>
			public ItemZone()
			{
				this.ItemType = enItemType.Zone;

				// set the dfeault facing id to up
				this.Facing = FieldData.Item.enFacing.Up;
			}

			#region Public Methods

			/// <summary>
			/// Method updates the current object with the values from the 
			/// specified object.
			/// </summary>
			/// <param name="oItem">Item to copy.</param>
			public override void Update(FieldData.Item oItem)
			{
				base.Update (oItem);

				this.ImageId = ((FieldData.ItemZone)oItem).ImageId;
				this.ImgInfo = ((FieldData.ItemZone)oItem).ImgInfo.Copy();
				this.ZoneColour = ((FieldData.ItemZone)oItem).ZoneColour;
			}

			/// <summary>
			/// Method will copy the current data to a new zone object.
			/// </summary>
			/// <returns>Returns a copy of this data.</returns>
			public override FieldData.Item Copy()
			{
				// return a copy of the current data
				FieldData.ItemZone itmRet = new FieldData.ItemZone();

				base.Copy((FieldData.Item)itmRet);

				// covert the player pane to a image object
				itmRet.ZoneColour = this.ZoneColour;
				itmRet.ImageId = this.ImageId;
				itmRet.ImgInfo = this.ImgInfo.Copy();

				return itmRet;
			}

			/// <summary>
			/// Method will recalculate the image size, this should be
			/// called when the fields scale is changed.
			/// </summary>
			/// <param name="fScale">The new field display scale.</param>
			public override void Scale(float fScale)
			{
				// the image uses a pixel value, and if pixel size changes
				// the scale needs to reflect the new mode, small image
				// or large image.
				this.oImgInfo.Scale(fScale);
			}

			/// <summary>
			/// overridden rotate method
			/// </summary>
            public override void Rotate(enFieldRotation iRotation, float fSize)
			{
                if (iRotation == enFieldRotation.Horizontal)
				{
					switch (this.Facing)
					{
						case FieldData.Item.enFacing.Right:
							this.Facing = FieldData.Item.enFacing.Up;
							break;
						case FieldData.Item.enFacing.Down:
							this.Facing = FieldData.Item.enFacing.Right;
							break;
						case FieldData.Item.enFacing.Left:
							this.Facing = FieldData.Item.enFacing.Down;
							break;
						case FieldData.Item.enFacing.Up:
							this.Facing = FieldData.Item.enFacing.Left;
							break;
					}
				}
                else if (iRotation == enFieldRotation.Vertical)
				{
					switch (this.Facing)
					{
						case FieldData.Item.enFacing.Right:
							this.Facing = FieldData.Item.enFacing.Down;
							break;
						case FieldData.Item.enFacing.Down:
							this.Facing = FieldData.Item.enFacing.Left;
							break;
						case FieldData.Item.enFacing.Left:
							this.Facing = FieldData.Item.enFacing.Up;
							break;
						case FieldData.Item.enFacing.Up:
							this.Facing = FieldData.Item.enFacing.Right;
							break;
					}
				}
			}

			/// <summary>
			/// returns the info image object for this item
			/// </summary>
			public override ImageInfo GetImageInfo()
			{
				return this.oImgInfo;
			}
			
			/// <summary>
			/// Method will set the size of the zone, used for rotatation,
			/// the point width and height is lost during rotate landscape,
			/// this method is used to set a new size on the image, used 
			/// as this zone image does not have a landscape image to rotate
			/// </summary>
			/// <param name="iRotation">Rotation value of the field</param>
			public void SetZoneSize(enFieldRotation iRotation)
			{
				// get the size of the item
                SizeF sizeZone = new SizeF(this.ItemPoint.PointW, this.ItemPoint.PointH);

                // In Portrait, the stored width and height are read the other way round before
                // fitting.
                if (iRotation == enFieldRotation.Vertical)
				{
					sizeZone = new SizeF(sizeZone.Height, sizeZone.Width);
				}

				if (this.ImgInfo.ImageType == enImageType.Vector)
				{
					// get the main image size
					Size sizeMainShape = ((ImageInfoShape)this.ImgInfo).GetMainSizeCopy();

					// work the difference between the main shape image and the size
					float fXScale = sizeZone.Width / sizeMainShape.Width;
					float fYScale = sizeZone.Height / sizeMainShape.Height;

					this.ImgInfo.Scale(fXScale, fYScale);
				}
				else if (this.ImgInfo.ImageType == enImageType.ImageFile)
				{
					Size sizeMainImage = ((ImageInfoImageFile)this.ImgInfo).GetMainSizeCopy();

					// work the difference between the main shape image and the size
					float fXScale = sizeZone.Width / sizeMainImage.Width;
					float fYScale = sizeZone.Height / sizeMainImage.Height;

					this.ImgInfo.Scale(fXScale, fYScale);
				}
			}

			/// <summary>
			/// override for the change face method
			/// </summary>
			protected override void ChangeFace()
			{
				// check that the object contains an image
				if (this.ImgInfo != null)
				{
					float fWidth = 0F;   // the width will change according to the rotation
					float fHeight = 0F; // the height is not likely to change

					// get the current image size
					Size sizeCurrent = this.ImgInfo.GetMainSize();

					// make the correct settings
                    switch (this.iFacing)
                    {
                        // Left and Right lie across the field, so the point's width and height
                        // swap relative to the image. Up and Down keep them as they are.
                        case FieldData.Item.enFacing.Left:
                            fWidth = sizeCurrent.Height;
                            fHeight = sizeCurrent.Width;
                            break;
                        case FieldData.Item.enFacing.Right:
                            fWidth = sizeCurrent.Height;
                            fHeight = sizeCurrent.Width;
                            break;
                        case FieldData.Item.enFacing.Up:
                            fWidth = sizeCurrent.Width;
                            fHeight = sizeCurrent.Height;
                            break;
                        case FieldData.Item.enFacing.Down:
                            fWidth = sizeCurrent.Width;
                            fHeight = sizeCurrent.Height;
                            break;
                    }

					// set the point width and height
					if (this.ItemPoint != null)
					{
						this.ItemPoint.PointW = fWidth;
						this.ItemPoint.PointH = fHeight;
					}
				}
			}
			#endregion

			#region Event Section

			/// <summary>
			/// uses the override changed event
			/// </summary>
			public override event EventHandler OnChanged;


			/// <summary>
			/// Method will set the events for the zones point, 
			/// will loose reference so method must be call after
			/// unserialisation and refrences are correct
			/// </summary>
			public void SetPointEvent()
			{
				// The handler must be attached again whenever the point object is replaced,
				// because the handler belongs to the old point. Load calls this before raising the
				// first point change.
				if (this.ItemPoint != null)
				{
					this.ItemPoint.OnChanged += new EventHandler(this.ItemPoint_OnChanged);
				}
			}

			/// <summary>
			/// event acts on items point changed
			/// </summary>
			private void ItemPoint_OnChanged(object sender, EventArgs e)
			{
			}
			
			#endregion
		}

		/// <summary>
		/// Data class for a Item Label.
		/// </summary>
		public class ItemLabel : FieldData.Item
		{
			#region Variables
			/// <summary>
			/// LabelPointType object containing the image for the label.
			/// </summary>
			private LineTypeInfo oImageInfo;
			
			/// <summary>
			/// font name
			/// </summary>
			private string sFontFace;
			
			/// <summary>
			/// size of the font
			/// </summary>
			private float fFontSize;
			
			/// <summary>
			/// colour of the text
			/// </summary>
			private int iForeColour;
			
			/// <summary>
			/// colur of the back ground
			/// </summary>
			private int iBackColour;
			
			/// <summary>
			/// image alpha
			/// </summary>
			private int iAlpha;
			
			/// <summary>
			/// bool value for whether to use back colour
			/// </summary>
			private bool bShowBackColour;
			#endregion

			/// <summary>
			/// Font name
			/// </summary>
			public string FontFace
			{
				get {return sFontFace;}
				set {sFontFace = value;}
			}

			/// <summary>
			/// font size
			/// </summary>
			public float FontSize
			{
				get {return fFontSize;}
				set {fFontSize = value;}
			}

			/// <summary>
			/// text colour
			/// </summary>
			public int ForeColour
			{
				get {return iForeColour;}
				set {iForeColour = value;}
			}

			/// <summary>
			/// back ground colur
			/// </summary>
			public int BackColour
			{
				get {return iBackColour;}
				set {iBackColour = value;}
			}

			/// <summary>
			/// image alpha
			/// </summary>
			public int Alpha
			{
				get {return iAlpha;}
				set {iAlpha = value;}
			}

			/// <summary>
			/// bool value whether to show back colour
			/// </summary>
			public bool ShowBackColour
			{
				get {return bShowBackColour;}
				set {bShowBackColour = value;}
			}

			/// <summary>
			/// Used to Id the Type of a Image
			/// </summary>
			public LineTypeInfo ImageInfo
			{
				get {return oImageInfo;}
				set {oImageInfo = value;}
			}

			/// <summary>
			/// Constructor for a Label.
			/// </summary>
			public ItemLabel() : base()
			{
				// Labels start facing Up, which matches the default AddItem gives them.
				this.Facing = FieldData.Item.enFacing.Up;
			}

			/// <summary>
			/// Method updates the current object with the values from the 
			/// specified object.
			/// </summary>
			/// <param name="oItem">Item to copy.</param>
			public override void Update(FieldData.Item oItem)
			{
				base.Update (oItem);
				this.FontFace = ((FieldData.ItemLabel)oItem).FontFace;
				this.FontSize = ((FieldData.ItemLabel)oItem).FontSize;
				this.ForeColour = ((FieldData.ItemLabel)oItem).ForeColour;
				this.BackColour = ((FieldData.ItemLabel)oItem).BackColour;
				this.Alpha = ((FieldData.ItemLabel)oItem).Alpha;
				this.ShowBackColour = ((FieldData.ItemLabel)oItem).ShowBackColour;
				this.ImageInfo = (LineTypeInfo)((LineTypeInfo)((FieldData.ItemLabel)oItem).ImageInfo).Copy();
			}

			/// <summary>
			/// Method to create a copy of the current object
			/// </summary>
			/// <returns>copy object</returns>
			public override FieldData.Item Copy()
			{
				FieldData.ItemLabel itmRet = new FieldData.ItemLabel();

				base.Copy((FieldData.Item)itmRet);

				itmRet.FontFace = this.FontFace;
				itmRet.FontSize = this.FontSize;
				itmRet.ForeColour = this.ForeColour;
				itmRet.BackColour = this.BackColour;
				itmRet.Alpha = this.Alpha;
				itmRet.ShowBackColour = this.ShowBackColour;
				itmRet.ImageInfo = (LineTypeInfo)((LineTypeInfo)this.ImageInfo).Copy();
				return itmRet;
			}

			/// <summary>
			/// method to rotate a label object
			/// </summary>
            public override void Rotate(enFieldRotation iRotation, float fSize)
			{
                if (iRotation == enFieldRotation.Horizontal)
				{
					switch (this.Facing)
					{
						case FieldData.Item.enFacing.Right:
							this.Facing = FieldData.Item.enFacing.Up;
							break;
						case FieldData.Item.enFacing.Down:
							this.Facing = FieldData.Item.enFacing.Right;
							break;
						case FieldData.Item.enFacing.Left:
							this.Facing = FieldData.Item.enFacing.Down;
							break;
						case FieldData.Item.enFacing.Up:
							this.Facing = FieldData.Item.enFacing.Left;
							break;
					}
				}
                else if (iRotation == enFieldRotation.Vertical)
				{
					switch (this.Facing)
					{
						case FieldData.Item.enFacing.Right:
							this.Facing = FieldData.Item.enFacing.Down;
							break;
						case FieldData.Item.enFacing.Down:
							this.Facing = FieldData.Item.enFacing.Left;
							break;
						case FieldData.Item.enFacing.Left:
							this.Facing = FieldData.Item.enFacing.Up;
							break;
						case FieldData.Item.enFacing.Up:
							this.Facing = FieldData.Item.enFacing.Right;
							break;
					}
				}
			}

			/// <summary>
			/// returns 0
			/// </summary>
			public override int GetZOrder()
			{
				return 0;
			}

			/// <summary>
			/// Sets the points width and height to label to text box size
			/// </summary>
			public override void Scale(float fScale)
			{
				// A label point is a fixed 12 x 12 handle. As with lines, this relies on the point
				// having been zeroed first.
				Size sized = new Size(12,12);
				this.ItemPoint.SetSize(sized);
			}

			/// <summary>
			/// returns the info image object for this item
			/// </summary>
			public override ImageInfo GetImageInfo()
			{
				return this.oImageInfo;
			}
		}
		
		/// <summary>
		/// Helper List class for the Sports Technique DataSet.  Holds Target DataRows with the add 
		/// method because the table class does not derive from a collection class.
		/// </summary>
		public class ItemList : ArrayList
		{
			/// <summary>
			/// Default Constructor for a ItemList.
			/// </summary>
			public ItemList() : base()
			{
				this.iCurrentId = 0;
			}

			/// <summary>
			/// The next Id that Would be selected
			/// </summary>
			public int NextId
			{
				get {return this.iCurrentId + 1;}
			}

			/// <summary>
			/// The last item Id used
			/// </summary>
			public int LastId
			{
				get {return this.iCurrentId;}
			}

			/// <summary>
			/// Overide Add will add a item and increment the ItemId.
			/// </summary>
			/// <param name="obj">item</param>
			/// <param name="bIncId">bool, true if incremental</param>
			/// <returns>Returns the index number of the item.</returns>
			public int Add(FieldData.Item obj, bool bIncId)
			{
				// set the items id
				if (bIncId)
				{
					// A new item takes the id after the highest one seen so far. Ids are never
					// reused, even after items are removed.
					this.iCurrentId += 1;
					obj.ItemId = this.iCurrentId;
				}
				else
				{
					// When an id is kept, the counter only moves up, so loading items in any order
					// still leaves NextId above every id.
					this.iCurrentId = Math.Max(obj.ItemId, this.iCurrentId);
				}
                
				// attach the event to the item for updates
				obj.OnChanged += new EventHandler(this.Item_OnChanged);

				return base.Add(obj);
			}

			/// <summary>
			/// Method will take a Item ItemId and will return the index number
			/// within the list of Item that contains that ItemId.
			/// </summary>
			/// <param name="iItemId">Int value that can be a Item ItemId.</param>
			/// <returns>The index number of the Item DataRow that uses the specified Item ItemId.</returns>
			public int IndexOf(int iItemId)
			{
				int index = 0;
				bool bFound = false;
				// Search is linear. The result is the first match, or -1 when the id is absent.
				while (!bFound && index < this.Count)
				{
					FieldData.Item oItem = (FieldData.Item)this[index];
					if (oItem.ItemId == iItemId)
					{
						bFound = true;
					}
					else
					{
						index++;
					}						
				}
				if (!bFound)
				{
					index = -1;
				}
				return index;
			}

			/// <summary>
			/// Method will return all the items that use the specified point.
			/// </summary>
			/// <param name="oPoint">Point to match.</param>
			/// <returns>List of the items at the point.</returns>
			public FieldData.ItemList GetItemsByPoint(FieldData.Point oPoint)
			{
				FieldData.ItemList oItemList = new FieldData.ItemList();

				foreach (FieldData.Item oItem in this)
				{
					if (oItem.ItemPoint.PointId == oPoint.PointId)
					{
						// The result list is built with the same Add, so the subscription also
						// applies to these items.
						oItemList.Add(oItem, false);
					}
				}

				return oItemList;
			}

			/// <summary>
			/// Method will get a list of items by the layer id
			/// </summary>
			/// <param name="iLayerId">layer id</param>
			/// <returns>item list </returns>
			public ArrayList GetItemsByLayer(int iLayerId)
			{
				ArrayList listRet = new ArrayList();

				foreach (FieldData.Item oItem in this)
				{
					if (oItem.ItemPoint.LayerId == iLayerId)
					{
						listRet.Add(oItem);
					}
				}
				return listRet;
			}

			/// <summary>
			/// Method will return all the curved line items at the specified point.
			/// </summary>
			/// <param name="oPoint">Point to match.</param>
			/// <returns>List of the line items that are not in normal mode.</returns>
			public ArrayList GetItemsToCurvesByPoint(FieldData.Point oPoint)
			{
				FieldData.ItemList oItemList = this.GetItemsByPoint(oPoint);
				
				ArrayList oReturnList = new ArrayList();

				foreach (FieldData.Item oTempItem in oItemList.GetItemsByType(enItemType.Line))
				{
					if (((FieldData.ItemLine)oTempItem).LineMode != enLineMode.Normal)
					{
						oReturnList.Add(oTempItem);
					}
				}
				
				return oReturnList;
			}
			

			/// <summary>
			/// Method will get all the items by the specified point 
			/// and line mode state.
			/// </summary>
			/// <param name="oPoint">Point to check.</param>
			/// <param name="iMode">Line mode to check against.</param>
			/// <returns>Returns list of items that match.</returns>
			public ArrayList GetItemsByPointLineMode(enLineMode iMode, FieldData.Point oPoint)
			{
				FieldData.ItemList oItemList = this.GetItemsByPoint(oPoint);
				
				ArrayList oReturnList = new ArrayList();

				foreach (FieldData.Item oTempItem in oItemList.GetItemsByType(enItemType.Line))
				{
					if (((FieldData.ItemLine)oTempItem).LineMode == iMode)
					{
						oReturnList.Add(oTempItem);
					}
				}
				
				return oReturnList;
			}

			/// <summary>
			/// Method will take an Item Type and will return all items within the field
			/// that match this type
			/// </summary>
			/// <param name="iType">enItemType value that is an Item Type.</param>
			/// <returns>An array of the item type</returns>
			public ArrayList GetItemsByType(enItemType iType)
			{
				ArrayList listRet = new ArrayList();

				foreach (FieldData.Item oItem in this)
				{
					if (oItem.ItemType == iType)
					{
						listRet.Add(oItem);
					}
				}
				return listRet;
			}

			/// <summary>
			/// Method will return all the owner items
			/// </summary>
			public ArrayList GetItemsByOwner()
			{
				ArrayList listRet = new ArrayList();

				foreach (FieldData.Item oItem in this)
				{
					if (oItem.OwnerId == 0)
					{
						listRet.Add(oItem);
					}
				}

				return listRet;
			}

			/// <summary>
			/// method will return an item owner by the type and ownerid at the point
			/// </summary>
			public FieldData.Item GetItemByOwnerType(enItemType iType, int iOwnerId, int iPointId)
			{
				int iIndex = 0;
				bool bFound = false;

                FieldData.Item oItem = null;

                while (!bFound && iIndex < this.Count)
                {
					oItem = (FieldData.Item)this[iIndex];

					if (oItem.OwnerId == iOwnerId && 
						oItem.ItemType == iType &&
						oItem.ItemPoint.PointId == iPointId)
					{
						bFound = true;
					}
					else
					{
						iIndex++;
					}
				}

				if (!bFound)
				{
					oItem = null;
				}

				return oItem;
			}

			/// <summary>
			/// Method will return all the owner items,
			/// this method ignores zones.
			/// </summary>
			public ArrayList GetItemsByOwnerNoZones()
			{
				ArrayList listRet = new ArrayList();

				foreach (FieldData.Item oItem in this)
				{
					if (oItem.OwnerId == 0 && oItem.ItemType != enItemType.Zone)
					{
						listRet.Add(oItem);
					}
				}
				
				return listRet;
			}

			/// <summary>
			///  Method will return all the owner items of the specified type
			/// </summary>
			/// <param name="iType">Item type to match.</param>
			public ArrayList GetItemsByOwnerType(enItemType iType)
			{
				ArrayList listRet = new ArrayList();

				foreach (FieldData.Item oItem in this)
				{
					if (oItem.OwnerId == 0 && 
						oItem.ItemType == iType)
					{
						listRet.Add(oItem);
					}
				}

				return listRet;
			}


			/// <summary>
			/// Method will return a filtered list of items
			/// </summary>
			public ArrayList GetItemsByNoLines()
			{
				ArrayList listRet = new ArrayList();

				foreach (FieldData.Item oItem in this)
				{
					if (oItem.ItemType != enItemType.Line)
					{
						listRet.Add(oItem);
					}
				}

				return listRet;
			}

			/// <summary>
			/// Method will get all items with no lines and no zones
			/// </summary>
			public ArrayList GetItemsByNoLinesZones()
			{
				ArrayList listRet = new ArrayList();

				foreach (FieldData.Item oItem in this)
				{
					if (oItem.ItemType != enItemType.Line && 
						oItem.ItemType != enItemType.Zone)
					{
						listRet.Add(oItem);
					}
				}

				return listRet;
			}

			/// <summary>
			/// this method will get only the selected items
			/// that arnt lines
			/// </summary>
			public ArrayList GetItemsByNoLinesSelected()
			{
				ArrayList listRet = new ArrayList();

				foreach (FieldData.Item oItem in this)
				{
					if (oItem.ItemType != enItemType.Line && oItem.ItemPoint.IsSelected)
					{
						listRet.Add(oItem);
					}
				}

				return listRet;
			}

			/// <summary>
			/// Method will check the list and find items 
			/// that only match the type 
			/// </summary>
			/// <param name="iType">type to check</param>
			/// <returns>List of items that match</returns>
			public ArrayList GetItemsBySelectedType(enItemType iType)
			{
				ArrayList listRet = new ArrayList();

				foreach (FieldData.Item oItem in this)
				{
					if (oItem.ItemType == iType && oItem.ItemPoint.IsSelected)
					{
						listRet.Add(oItem);
					}
				}

				return listRet;
			}

			/// <summary>
			/// Method will get the first item in the list of a type.
			/// </summary>
			/// <param name="iType">Item type to search for.</param>
			/// <returns>Item object.</returns>
			public FieldData.Item GetItemByType(enItemType iType)
			{
				FieldData.Item oItemRet = null;

				int iIndex = 0;
				bool bFound = false;

				while (iIndex < this.Count && !bFound)
				{
					if (((FieldData.Item)this[iIndex]).ItemType == iType)
					{
						bFound = true;
						oItemRet = (FieldData.Item)this[iIndex];
					}
						
					iIndex++;
				}

				return oItemRet;
			}

			/// <summary>
			/// Method will get the first item in the list of a type.
			/// </summary>
			/// <param name="iType">Item type to search for.</param>
			/// <param name="p">point where item is assigned at.</param>
			/// <returns>Item object.</returns>
			public FieldData.Item GetItemByTypePoint(enItemType iType, FieldData.Point p)
			{
				FieldData.Item oItemRet = null;

				int iIndex = 0;
				bool bFound = false;

				while (iIndex < this.Count && !bFound)
				{
					if (((FieldData.Item)this[iIndex]).ItemType == iType &&
						((FieldData.Item)this[iIndex]).ItemPoint == p)
					{
						bFound = true;
						oItemRet = (FieldData.Item)this[iIndex];
					}
						
					iIndex++;
				}

				return oItemRet;
			}

			/// <summary>
			/// Method will get the first item in the list of a base type.
			/// </summary>
			/// <param name="iBase">Line Item type to search for.</param>
			/// <returns>Item object.</returns>
			public FieldData.Item GetItemByTypeLine(enBaseLineType iBase)
			{
				FieldData.Item oItemRet = null;

				int iIndex = 0;
				bool bFound = false;

				while (iIndex < this.Count && !bFound)
				{
					if (((FieldData.Item)this[iIndex]).ItemType == enItemType.Line &&
						((FieldData.ItemLine)this[iIndex]).LineType.BaseType == iBase)
					{
						bFound = true;
						oItemRet = (FieldData.Item)this[iIndex];
					}
						
					iIndex++;
				}

				return oItemRet;
			}

			/// <summary>
			/// Method will get the count of the base types used
			/// withing all the items
			/// </summary>
			/// <param name="iBase">Base line type to check.</param>
			public int GetBaseLineTypeCount(enBaseLineType iBase)
			{
				int iCount = 0;

				foreach (FieldData.Item oItem in this)
				{
					if (oItem.IsBaseLineType(iBase))
					{
						iCount++;
					}
				}

				return iCount;
			}

			/// <summary>
			/// Scales all the items, since pixel sizes images we need to deal with that
			/// </summary>
			/// <param name="fScale">fScale value, point size is 12.</param>
			public void Scale(float fScale)
			{
				foreach (FieldData.Item oItem in this)
				{
					oItem.Scale(fScale);
				}
			}

			/// <summary>
			/// Method will change the image size precetage values
			/// </summary>
			public void SetImageSizePercent(float fFieldScale, float fSize)
			{
				foreach (FieldData.Item oItem in this)
				{
					// Every item must return an image here. A line whose type is null throws.
					oItem.GetImageInfo().PixelScale = fSize;
					oItem.Scale(fFieldScale);
					oItem.ItemPoint.Scale(fFieldScale);
				}
			}

			/// <summary>
			/// Method will rotate all of the items
			/// </summary>
			/// <param name="iRotation">direction to rotate</param>
            public void Rotate(enFieldRotation iRotation, float fSize)
			{
				foreach (FieldData.Item oItem in this)
				{
					oItem.Rotate(iRotation, fSize);
				}
			}

			/// <summary>
			/// Event will trigger when the item changes
			/// </summary>
			public event EventHandler OnChanged;

			
			#region Variables

			/// <summary>
			/// Used to Increment the ItemId.
			/// </summary>
			private int iCurrentId;

			#endregion

			/// <summary>
			/// Private method used as a relay on the items changed event
			/// </summary>
			/// <param name="sender">relay</param>
			/// <param name="e">event args</param>
			private void Item_OnChanged(object sender, EventArgs e)
			{
				if (this.OnChanged != null)
				{
					this.OnChanged(sender, new EventArgs());
				}
			}
		}

		/// <summary>
		/// comparer implementation for sorting items,
		/// used for zorder based drawing
		/// </summary>
		public class ItemRenderComparer : IComparer
		{
			int IComparer.Compare(object x, object y) 
			{
				FieldData.Item oItemX = null;
				FieldData.Item oItemY = null;
				
				int iRetVal = 0;
				if (x is FieldData.Item)
				{
					oItemX = (FieldData.Item)x;
				}
				if (y is FieldData.Item)
				{
					oItemY = (FieldData.Item)y;
				}
				if (oItemX != null && oItemY != null)
				{
					// Items with equal z-order are drawn by the vertical centre of their point,
					// lower on screen drawn later, so nearer items overlap those behind. Example:
					// Y 100 and H 20 give a centre of 110. Equal centres compare as 0.
					if (oItemX.GetZOrder() == oItemY.GetZOrder())
					{
						// use the y, x values, this will give the render
						// in a correct overlay manner
					  
						if (oItemX.ItemPoint.Yi + (oItemX.ItemPoint.Hi / 2) <  oItemY.ItemPoint.Yi + (oItemY.ItemPoint.Hi / 2))
						{
							iRetVal = -1;
						}
						else if (oItemX.ItemPoint.Yi + (oItemX.ItemPoint.Hi / 2) >  oItemY.ItemPoint.Yi + (oItemY.ItemPoint.Hi / 2))
						{
							iRetVal = 1;
						}
					}
					else if (oItemX.GetZOrder() < oItemY.GetZOrder())
					{
						iRetVal = -1;
					}
					else if (oItemX.GetZOrder() > oItemY.GetZOrder())
					{
						iRetVal = 1;
					}
				}

				return iRetVal;
			}
		}

		#endregion

		#region SubClass Point

		/// <summary>
		/// Data class for a Point. Uses the "Sports Technique Data"
		/// </summary>
		public class Point : IComparable
		{
			/// <summary>
			/// Default Constructor for a Point
			/// </summary>
			public Point()
			{
				this.iPointId = 0;
				this.iPointX = 0.0F;
				this.iPointY = 0.0F;
				// 12 x 12 is the default handle size for a point that has no image yet.
				this.iPointW = 12.0F;
				this.iPointH = 12.0F;
				this.iLayerId = 0;
				this.bIsSelected = false;
				this.Mode = enPointMode.Normal;
			}

			/// <summary>
			/// Constructor for a Point specifing a location.
			/// </summary>
			/// <param name="iX">Float representing the X location.</param>
			/// <param name="iY">Float representing the Y location.</param>
			public Point(float iX, float iY, int iLayer)
			{
				this.iPointX = iX;
				this.iPointY = iY;
				this.iPointW = 12.0F; // default size
				this.iPointH = 12.0F; // default size
				this.bIsSelected = false;
				this.Mode = enPointMode.Normal;
				this.iLayerId = iLayer;
			}

			/// <summary>
			/// Constructor for a Point specifing a location.
			/// </summary>
			/// <param name="iX">Float representing the X location.</param>
			/// <param name="iY">Float representing the Y location.</param>
			/// <param name="iW">Width, the default size is used.</param>
			/// <param name="iH">Height, the default size is used.</param>
			public Point(float iX, float iY, float iW, float iH, int iLayer)
			{
				this.iPointX = iX;
				this.iPointY = iY;
				this.iPointW = 12.0F; // default size
				this.iPointH = 12.0F; // default size
				this.bIsSelected = false;
				this.Mode = enPointMode.Normal;
				this.iLayerId = iLayer;
			}


			#region Field Variables
			 
			/// <summary>
			/// Unique Id for a Point, Used as Primary Key in DataRow.
			/// </summary>
			private int iPointId;

			/// <summary>
			/// Value of the Points X position.
			/// </summary>
			private float iPointX;

			/// <summary>
			/// Value of the Points Y position.
			/// </summary>
			private float iPointY;
			
			/// <summary>
			/// Value of the width of the point
			/// </summary>
			private float iPointW;

			/// <summary>
			/// Value of the height of the point
			/// </summary>
			private float iPointH;

			/// <summary>
			/// stores all the layer number for all points
			/// </summary>
			private int iLayerId;
			/// <summary>
			/// private member to store whether the item is selected
			/// </summary>
			private bool bIsSelected;

			/// <summary>
			/// hold the modes for the point
			/// </summary>
			private enPointMode iMode;

			/// <summary>
			/// helper value for rotation
			/// </summary>
			private float fCurrentScale;

			#endregion

			#region Interface
			/// <summary>
			/// Method will allow setting/getting the points id.
			/// </summary>
			public int PointId
			{
				get {return this.iPointId;}
				set {this.iPointId = value;}
			}

			/// <summary>
			/// Value of the X position of the point.
			/// </summary>
			public float PointX
			{
				get {return this.iPointX;}
				set {this.iPointX = value;}
			}

			/// <summary>
			/// Value of the Y position of the point.
			/// </summary>
			public float PointY
			{
				get {return this.iPointY;}
				set {this.iPointY = value;}
			}

			/// <summary>
			/// Rounded value of the X position of the point.
			/// </summary>
			public int Xi
			{
				get {return (int)Math.Round(this.iPointX);}
			}

			/// <summary>
			/// Rounded value of the Y position of the point.
			/// </summary>
			public int Yi
			{
				get {return (int)Math.Round(this.iPointY);}
			}

			/// <summary>
			/// Value of the width of the point
			/// </summary>
			public float PointW
			{
				get {return this.iPointW;}
				set {this.iPointW = value;}
			}

			/// <summary>
			/// Value of the height of the point
			/// </summary>
			public float PointH
			{
				get {return this.iPointH;}
				set {this.iPointH = value;}
			}

			/// <summary>
			/// Value of the Width position of the point.
			/// </summary>
			public int Wi
			{
				get {return (int)Math.Round(this.iPointW);}
			}

			/// <summary>
			/// Value of the height position of the point.
			/// </summary>
			public int Hi
			{
				get {return (int)Math.Round(this.iPointH);}
			}

			/// <summary>
			/// stores the value of the layer the point is assigned to
			/// </summary>
			public int LayerId
			{
				get {return this.iLayerId;}
				set {this.iLayerId = value;}
			}

			/// <summary>
			/// Indicates whether the item is currently selected.
			/// </summary>
			public bool IsSelected
			{
				get { return bIsSelected; }
				set 
				{ 
					this.bIsSelected = value;

					if (this.OnIsSelectedChanged != null)
					{
						this.OnIsSelectedChanged(this, new EventArgs());
					}
				}
			}

			/// <summary>
			/// Method to set/get the Zone Data
			/// </summary>
			public enPointMode Mode
			{
				get {return iMode;}
				set {iMode = value;}
			}


			/// <summary>
			/// Property to get and set the current scale
			/// used for rotation and scaling purposes
			/// </summary>
			public float CurrentScale
			{
				get {return fCurrentScale;}
				set {fCurrentScale = value;}
			}
			#endregion

			#region Public Methods
			/// <summary>
			/// Method to set the X and Y properties of the point.
			/// </summary>
			/// <param name="fX">Point X value.</param>
			/// <param name="fY">Point Y value.</param>
			public void SetXY(float fX, float fY)
			{
				this.PointX = fX;
				this.PointY = fY;

				// trigger off the change events
				if (this.OnChanged != null)
				{
					this.OnChanged(this, new EventArgs());
				}
			}

			/// <summary>
			/// Method to set the X and Y properties of the point.
			/// </summary>
			/// <param name="fX">Point X value.</param>
			/// <param name="fY">Point Y value.</param>
			/// <param name="fW">Point Width value.</param>
			/// <param name="fH">Point height value.</param>
			public void SetXYWH(float fX, float fY, float fW, float fH)
			{
				this.PointX = fX;
				this.PointY = fY;
				this.PointW = fW;
				this.PointH = fH;

				// trigger off the change events
				if (this.OnChanged != null)
				{
					this.OnChanged(this, new EventArgs());
				}
			}

			/// <summary>
			/// Method to create a copy of the current object
			/// </summary>
			/// <returns>Copy of current object.</returns>
			public FieldData.Point Copy()
			{
				FieldData.Point oRetValue = new FieldData.Point();
				oRetValue.PointId = this.PointId;
				oRetValue.PointX = this.PointX;
				oRetValue.PointY = this.PointY;
				oRetValue.PointW = this.PointW;
				oRetValue.PointH = this.PointH;
				oRetValue.Mode = this.Mode;
				oRetValue.CurrentScale = this.CurrentScale;
				oRetValue.LayerId = this.LayerId;

				return oRetValue;
			}

			/// <summary>
			/// method will take the current point x,y and width and height
			/// and adjust the size according ot the point size
			/// </summary>
			public void Scale(float fNewScale)
			{
				// Coordinates are brought back to scale 1 and then to the new scale. Example: X 50
				// at scale 2.0 becomes 25 at scale 1.0. CurrentScale must not be zero. A call at
				// the same scale does nothing.
				if (this.fCurrentScale != fNewScale)
				{
					// get the scale x and scale y
					float fDxX = this.PointX / this.fCurrentScale;
					float fDxY = this.PointY / this.fCurrentScale;
					float fDsW = 0; 
					float fDsH = 0;

					this.PointX = fDxX * fNewScale;
					this.PointY = fDxY * fNewScale;

					// Only zone sizes are scaled here. Other points are set to 0 x 0 so that their
					// items can regrow them from the rescaled image.
					if (this.Mode == enPointMode.Zone)
					{
						// only scale the size of the zone points
						fDsW = this.PointW / this.fCurrentScale;
						fDsH = this.PointH / this.fCurrentScale;

						this.PointW = fDsW * fNewScale;
						this.PointH = fDsH * fNewScale;
					}
					else
					{
						// scaling is done on the images
						this.PointW = 0;
						this.PointH = 0;
					}

					// save the current scale
					fCurrentScale = fNewScale;
				}
			}

			/// <summary>
			/// Method will roatate the point and the current field
			/// </summary>
            public void Rotate(enFieldRotation iRotation, float fSize)
			{
				// deal with the points x, y data
				float fTempX = 0;
				float fTempY = 0;
                // Turning to Landscape mirrors the old X over the field size. Example: size 400
                // and point (100, 50) give (50, 300). A zone also subtracts its width so that its
                // top-left corner stays top-left.
                if (iRotation == enFieldRotation.Horizontal)
				{
					// just switch x and y
					fTempX = this.PointY;

					// linear line start and end points
					if (this.Mode != enPointMode.Zone)
					{
						fTempY = fSize - this.PointX;
					}
					else
					{
						fTempY = fSize - this.PointX - this.PointW;
					}
				}
                else if (iRotation == enFieldRotation.Vertical)
				{
					// Turning to Portrait mirrors Y instead. With size 400, (50, 300) becomes
					// (100, 50), which undoes the Landscape step. A zone subtracts its height.
					if (this.Mode != enPointMode.Zone)
					{
						fTempX = fSize - this.PointY;
					}
					else
					{
						// just switch back
						fTempX = fSize - this.PointY - this.PointH;
					}
					fTempY = this.PointX;
				}
				
				float fSwap = this.PointH; //swap the w and h
				float fH = this.PointW;

				// Non-zone points raise OnChanged through SetXYWH. Zone points are set directly
				// without raising it, and the zone's image resize sets their final size.
				if (this.Mode != enPointMode.Zone)
				{
					this.SetXYWH(fTempX, fTempY, fSwap, fH);
				}
				else
				{
					this.PointX = fTempX;
					this.PointY = fTempY;
					// point width and height will be recalcuated when image is changed
					this.PointW = fSwap;
					this.PointH = fH;
				}
			}

			/// <summary>
			/// Implements the IComparable interface so a list of points
			/// can be sorted.
			/// </summary>
			/// <param name="obj">Point to sort.</param>
			/// <returns>Returns the int value for sorting.</returns>
			public int CompareTo(object obj)
			{
				if (obj is FieldData.Point)
				{
					FieldData.Point TempPoint = (FieldData.Point)obj;
					return this.PointId.CompareTo(TempPoint.PointId);
				}
				throw new ArgumentException("object is not a Point");
			}
			
			/// <summary>
			/// will adjust the points width or height if the image is bigger 
			/// </summary>
			public void SetSize(Size oSize)
			{
				// The size only grows to fit the image and is never reduced here.
				if (oSize.Width > this.PointW)
				{
					this.PointW = oSize.Width;
				}
				if (oSize.Height > this.PointH)
				{
					this.PointH = oSize.Height;
				}
			}

			/// <summary>
			/// Method to return if a specified Point is within the bounds of the Point.
			/// </summary>
			/// <param name="X">Int value to be contained within the Point.</param>
			/// <param name="Y">Int value to be contained within the Point.</param>
			/// <returns>Returns a bool = True if int values are within bounds of Point, otherwise Returns False.</returns>
			public bool InRect(int X, int Y)
			{
				bool bRetVal = false;

				RectangleF rectTemp;
				// offset rect as pen is centered on point of a zone
				if (this.Mode != enPointMode.Zone)
				{
					rectTemp = new RectangleF(this.PointX - this.PointW / 2, this.PointY - this.PointH / 2, this.PointW, this.PointH);
				}
				else
				{
					rectTemp = new RectangleF(this.PointX, this.PointY, this.PointW, this.PointH);
				}
				if (rectTemp.Contains(X, Y))
				{
					bRetVal = true;
				}

				return bRetVal;
			}
			#endregion

			#region Point Events
			
			/// <summary>
			/// This event is fired when a point has been changed, for
			/// example the points X and Y co-ordinates have been changed either
			/// by drawing or code.
			/// </summary>
			public event EventHandler OnChanged;

			/// <summary>
			/// This event is fired when the Is Selected method has changed
			/// state; either to selected or not selected
			/// </summary>
			public event EventHandler OnIsSelectedChanged;
			#endregion
		}
		
		/// <summary>
		/// Collection class for the the Sports Technique DataSet.  Holds Point DataRows with the add
		/// method because the table class does not derive from a collection class.
		/// </summary>
		public class PointList : ArrayList
		{
			/// <summary>
			/// Default Constructor for a PointList.
			/// </summary>
			public PointList() : base()
			{
				this.iCurrentId = 0;
			}

			#region Public Methods

			/// <summary>
			/// Method returns the next id to be added to the list
			/// </summary>
			public int NextId
			{
				get {return this.iCurrentId + 1;}
			}

			/// <summary>
			/// Method returns the last id to be added to the list
			/// </summary>
			public int LastId
			{
				get {return this.iCurrentId;}
			}

			/// <summary>
			/// Overide Add will add a point and increment the PointId.
			/// </summary>
			/// <param name="obj">Point DataRow.</param>
			/// <param name="bIncId">bool, true if incremental</param>
			/// <returns>Returns the index number of the point.</returns>
			public int Add(FieldData.Point obj, bool bIncId)
			{
				int iIndex = -1;

				// With bIncId false, a point whose id is already in the list is not added and -1
				// is returned. Event handlers are attached only to points that were actually
				// added, so duplicates are not subscribed twice.
				if (bIncId)
				{
					this.iCurrentId += 1;
					obj.PointId = this.iCurrentId;
					iIndex = base.Add(obj);
				}
				else if (this.IndexOf(obj.PointId) == -1)
				{
					// only add this point to the list if it does
					// alread not exsit
					iIndex = base.Add(obj);

					if (obj.PointId > this.iCurrentId)
					{
						this.iCurrentId = obj.PointId;
					}
				}

				// attach the event for handling point changes
				if (iIndex != -1)
				{
					obj.OnChanged += new EventHandler(this.Point_OnChanged);

					obj.OnIsSelectedChanged += new EventHandler(this.Point_OnIsSelectedChanged);
				}

				return iIndex;
			}

			public override void RemoveAt(Int32 index)
			{
				base.RemoveAt(index);
			}

			/// <summary>
			/// Method will take a Point PointId and will return the index number
			/// within the list of Point that contains that PointId.
			/// </summary>
			/// <param name="iItemId">Int value that can be a PointId.</param>
			/// <returns>The index number of the Point DataRow that uses the specified PointId.</returns>
			public int IndexOf(int iItemId)
			{
				int index = 0;
				bool bFound = false;
				while (!bFound && index < this.Count)
				{
					FieldData.Point oPoint = (FieldData.Point)this[index];
					if (oPoint.PointId == iItemId)
					{
						bFound = true;
					}
					else
					{
						index++;
					}						
				}
				if (!bFound)
				{
					index = -1;
				}
				return index;
            }
            /// <summary>
            /// no xy crop so no frills
            /// </summary>
            public Point GetPointByXY(int X, int Y, int iLayerId)
            {
                return GetPointByXY(X, Y, enPointMode.Normal, iLayerId);
            }
            /// <summary>
			/// Method to retrieve the first Point that contains the specified X and Y locations.
			/// </summary>
			/// <param name="X">Int value of X position of point.</param>
			/// <param name="Y">Int value of Y position of point.</param>
			/// <returns>Returns the first point that matches the specified X and Y values, else returns a Null object.</returns>
			public FieldData.Point GetPointByXYIsSelected(int X, int Y, enPointMode iMode, bool bIsSelected, int iLayerId)
			{
				bool bFound = false;
				int index = 0;
				FieldData.Point oPoint = null;

				while (!bFound && index < this.Count)
				{
					oPoint = (FieldData.Point)this[index];

					// check point mode
					if (oPoint.Mode == iMode && 
						oPoint.IsSelected == bIsSelected &&
						oPoint.LayerId == iLayerId)
					{
                        
                        int Wi, Hi;

						if (oPoint.Mode != enPointMode.Zone)
						{
							Wi = (int)Math.Round(oPoint.PointW / 2);
							Hi = (int)Math.Round(oPoint.PointH / 2);

							// The test includes the edges. A non-zone point at (100, 100) of 12 x
							// 12 matches X from 94 to 106.
							if (X >= (oPoint.PointX - Wi) && X <= (oPoint.PointX + Wi))
							{
								if (Y >= (oPoint.PointY - Hi) && Y <= (oPoint.PointY + Hi))
								{
									bFound = true;
								}
							}
						}
						else
						{
							Wi = (int)Math.Round(oPoint.PointW);
							Hi = (int)Math.Round(oPoint.PointH);

							if (X >= (oPoint.PointX) && X <= (oPoint.PointX + Wi))
							{
								if (Y >= (oPoint.PointY) && Y <= (oPoint.PointY + Hi))
								{
									bFound = true;
								}
							}
						}
						
					}

					index++;
				}

				if (!bFound)
				{
					oPoint = null;
				}

				return oPoint;
			}

            /// <summary>
            /// Method to retrieve the first Point that contains the specified X and Y locations.
            /// </summary>
            /// <param name="X">Int value of X position of point.</param>
            /// <param name="Y">Int value of Y position of point.</param>
            /// <returns>Returns the first point that matches the specified X and Y values, else returns a Null object.</returns>
            public FieldData.Point GetPointByXY(int X, int Y, enPointMode iMode, int iLayerId)
            {
                bool bFound = false;
                int index = 0;
                FieldData.Point oPoint = null;

                while (!bFound && index < this.Count)
                {
                    oPoint = (FieldData.Point)this[index];

                    // check point mode
                    if (oPoint.Mode == iMode &&
                        oPoint.LayerId == iLayerId)
                    {

                        int Wi, Hi;

                        if (oPoint.Mode != enPointMode.Zone)
                        {
                            Wi = (int)Math.Round(oPoint.PointW / 2);
                            Hi = (int)Math.Round(oPoint.PointH / 2);

                            if (X >= (oPoint.PointX - Wi) && X <= (oPoint.PointX + Wi))
                            {
                                if (Y >= (oPoint.PointY - Hi) && Y <= (oPoint.PointY + Hi))
                                {
                                    bFound = true;
                                }
                            }
                        }
                        else
                        {
                            Wi = (int)Math.Round(oPoint.PointW);
                            Hi = (int)Math.Round(oPoint.PointH);

                            if (X >= (oPoint.PointX) && X <= (oPoint.PointX + Wi))
                            {
                                if (Y >= (oPoint.PointY) && Y <= (oPoint.PointY + Hi))
                                {
                                    bFound = true;
                                }
                            }
                        }

                    }

                    index++;
                }

                if (!bFound)
                {
                    oPoint = null;
                }

                return oPoint;
            }


			/// <summary>
			/// method will return all points by their layer id
			/// </summary>
			public ArrayList GetPointsByLayer(int iLayerId)
			{
				ArrayList oPoints = new ArrayList();

				bool bFound = false;
				int index = 0;
				FieldData.Point oPoint = null;

				// bFound is never set, so the loop visits every point.
				while (!bFound && index < this.Count)
				{
					oPoint = (FieldData.Point)this[index];

					if (oPoint.LayerId == iLayerId)
					{
						oPoints.Add(oPoint);
					}

					index++;
				}

				return oPoints;
			}


			/// <summary>
			/// Method to retrieve the first Point that contains the
			/// specified X and Y locations based on the points Mode type.
			/// </summary>
			/// <param name="X">Int value of X position of point.</param>
			/// <param name="Y">Int value of Y position of point.</param>
			/// <returns>ArrayList of points that matches the specified X and Y values, else returns
			/// an empty ArrayList.</returns>
			public ArrayList GetPointsByXY(int X, int Y, enPointMode iMode, int iLayerId)
			{
				ArrayList oPoints = new ArrayList();

				bool bFound = false;
				int index = 0;
				FieldData.Point oPoint = null;

				while (!bFound && index < this.Count)
				{
					oPoint = (FieldData.Point)this[index];

					// check point mode
					if (oPoint.Mode == iMode && oPoint.LayerId == iLayerId)
					{
						int Wi, Hi;

						if (oPoint.Mode != enPointMode.Zone)
						{
							Wi = (int)Math.Round(oPoint.PointW / 2);
							Hi = (int)Math.Round(oPoint.PointH / 2);

							if (X >= (oPoint.PointX - Wi) && X <= (oPoint.PointX + Wi))
							{
								if (Y >= (oPoint.PointY - Hi) && Y <= (oPoint.PointY + Hi))
								{
									oPoints.Add(oPoint);
								}
							}
						}
						else
						{
							Wi = (int)Math.Round(oPoint.PointW);
							Hi = (int)Math.Round(oPoint.PointH);

							if (X >= (oPoint.PointX) && X <= (oPoint.PointX + Wi))
							{
								if (Y >= (oPoint.PointY) && Y <= (oPoint.PointY + Hi))
								{
									oPoints.Add(oPoint);
								}
							}
						}
					}

					index++;
				}

				return oPoints;
			}

			/// <summary>
			/// Method will return all the points that are currently selected
			/// </summary>
			/// <returns>List of point objects</returns>
			public ArrayList GetPointsByIsSelected(enPointMode iMode, int iLayerId)
			{
				ArrayList oPoints = new ArrayList();

				foreach (FieldData.Point oPoint in this)
				{
					if (oPoint.IsSelected && 
						oPoint.Mode == iMode && 
						oPoint.LayerId == iLayerId)
					{
						oPoints.Add(oPoint);
					}
				}

				return oPoints;
			}

			/// <summary>
			/// Method will return the count of points that are selected
			/// </summary>
			/// <returns>Int Value of Points Selected</returns>
			public int PointsSelectedCount(enPointMode iMode, int iLayerId)
			{
				int iRetVal = 0;
				foreach (FieldData.Point oPoint in this)
				{
					if (oPoint.IsSelected && 
						oPoint.Mode == iMode  && 
						oPoint.LayerId == iLayerId)
					{
						iRetVal++;
					}
				}

				return iRetVal;
			}

			/// <summary>
			/// Method has point is currently selected
			/// </summary>
			/// <returns>True if Point selected, else false.</returns>
			public bool HasPointsSelected()
			{
				bool bRetVal = false;

				// The flag is read for index i before i moves on. The loop stops at the first
				// selected point, and an empty list gives false.
				for (int i = 0; !bRetVal && i < this.Count; bRetVal = ((FieldData.Point)this[i]).IsSelected, i++);
					
				return bRetVal;
			}

			/// <summary>
			/// Method will clear any currently selected point
			/// </summary>
			public void ClearSelected()
			{
				foreach (FieldData.Point oPoint in this)
				{
					oPoint.IsSelected = false;
				}
			}
			/// <summary>
			/// Method will only mark points as selected if the point
			/// is withing the rectangle offseted by the pointsize
			/// </summary>
			public void SetPointSelected(Rectangle rect, int iLayerId)
			{
				foreach (FieldData.Point oPoint in this)
				{
					// get the size so we can calulate the 'top left'
					int Wi = (int)Math.Round(oPoint.PointW / 2);
					int Hi = (int)Math.Round(oPoint.PointH / 2);

					// calculate the pen position
					Rectangle oRectPoint = new Rectangle((int)Math.Round(oPoint.PointX - Wi), (int)Math.Round(oPoint.PointY - Hi),(int)Math.Round(oPoint.PointW), (int)Math.Round(oPoint.PointH));

					if (rect.Contains(oRectPoint) && oPoint.LayerId == iLayerId)
					{
						oPoint.IsSelected = true;
					}
					else
					{
						oPoint.IsSelected = false;
					}
				}

			}

			/// <summary>
			/// Method will get the size/dims that the field is using on the x and y axis and width
			/// and height of this selected zone
			/// </summary>
			public RectangleF GetUsedFieldRect()
			{
				// calculate the rect
				float fXmin = -1;
				float fYmin = -1;
				float fXmax = 0;
				float fYmax = 0;

				// An empty list returns (-1, -1, 1, 1). Otherwise the rectangle spans from the
				// smallest X,Y to the largest X+W and Y+H. Example: points (10, 10, 12, 12) and
				// (50, 20, 12, 12) give (10, 10, 52, 22).
				if (this.Count > 0)
				{
					fXmin = ((FieldData.Point)this[0]).PointX;
					fYmin = ((FieldData.Point)this[0]).PointY;
				}
               
				foreach (FieldData.Point oPoint in this)
				{
					// get the biggist points in order to set the size of the field
					fXmin = Math.Min(fXmin, oPoint.PointX);
					fYmin = Math.Min(fYmin, oPoint.PointY);
					fXmax = Math.Max(fXmax, oPoint.PointX + oPoint.PointW);
					fYmax = Math.Max(fYmax, oPoint.PointY + oPoint.PointH);
				}

				return new RectangleF(fXmin, fYmin, (fXmax - fXmin), (fYmax - fYmin));
			}

			/// <summary>
			/// Method creates a copy of all the points within the list
			/// </summary>
			public FieldData.PointList Copy()
			{
				FieldData.PointList oPoints = new PointList();

				foreach (FieldData.Point oPoint in this)
				{
					// The copies keep their ids, so the new list's NextId matches this list.
					oPoints.Add(oPoint.Copy(), false);
				}

				return oPoints;
			}

			/// <summary>
			/// Scales all the points
			/// </summary>
			/// <param name="fCurrentScale">current scale</param>
			/// <param name="fNewScale">new scale</param>
			public void Scale(float fCurrentScale, float fNewScale)
			{
				// The first argument is unused. Each point scales from its own CurrentScale.
				foreach (FieldData.Point oPoint in this)
				{
					oPoint.Scale(fNewScale);
				}
			}

			/// <summary>
			/// rotates all point in the list
			/// </summary>
			/// <param name="iRotation">direction to rotate</param>
            public void Rotate(enFieldRotation iRotation, float fSize)
			{
				// iterate through all the points
				foreach (FieldData.Point oPoint in this)
				{
					oPoint.Rotate(iRotation, fSize);
				}
			}

			/// <summary>
			/// Event will trigger when datum has changed in a point
			/// </summary>
			public event EventHandler OnChanged;

			/// <summary>
			/// event will fire when selected has changed
			/// </summary>
			public event EventHandler OnIsSelectedChanged;
			#endregion

			#region Variables

			/// <summary>
			/// Used to Increment the PointId.
			/// </summary>
			private int iCurrentId;

			#endregion

			#region private methods

			/// <summary>
			/// private method acts as a relay on OnChanged events
			/// </summary>
			private void Point_OnChanged(object sender, EventArgs e)
			{
				if (this.OnChanged != null)
				{
					this.OnChanged(sender, new EventArgs());
				}
			}

			/// <summary>
			/// private method acts as a relay on OnIsSelectedChanged events
			/// </summary>
			private void Point_OnIsSelectedChanged(object sender, EventArgs e)
			{
				if (this.OnIsSelectedChanged != null)
				{
					this.OnIsSelectedChanged(sender, new EventArgs());
				}
			}

			#endregion
		}

		#endregion

		#region SubClass ItemAssociation

		/// <summary>
		/// Data class for a Item Assocation.
		/// </summary>
		public class ItemAssociation : IComparable
		{
			#region Variables
			
			/// <summary>
			/// Source Item for this Item.
			/// </summary>
			private FieldData.Item oSourceItem;
			
			/// <summary>
			/// Target Item for this Item.
			/// </summary>
			private FieldData.Item oTargetItem;
			
			/// <summary>
			/// Unique Id for a Item, Used as Primary Key.
			/// </summary>
			private int iItemId;
			
			/// <summary>
			///  state indicating if they should render
			/// </summary>
			private bool bNotRendered;

			/// <summary>
			/// Holds a ball ot associate with
			/// </summary>
			private FieldData.ItemBall oBall;
			
			/// <summary>
			/// Flag will denote that the reciver has moved, required to be
			/// accessed outside for player status refrence
			/// </summary>
			private bool bReceiverMoved;
			
			/// <summary>
			/// association mode
			/// </summary>
			private enAssoicationMode iAssMode;
			
			/// <summary>
			/// line object for the tag lines
			/// </summary>
			private LineTypeInfo oTagLineType;

			private float fDistPlayed;

			private enPlayState iPlayState;
			#endregion

			#region Properties

			/// <summary>
			/// Unique Id for a Item, Used as Primary Key.
			/// </summary>
			public int ItemId
			{
				get {return iItemId;}
				set {iItemId = value;}
			}

			/// <summary>
			/// Pointer to the source Item
			/// </summary>
			public FieldData.Item SourceItem
			{
				get {return oSourceItem;}
				set {oSourceItem = value;}
			}

			/// <summary>
			/// Pointer to the target Item
			/// </summary>
			public FieldData.Item TargetItem
			{
				get {return oTargetItem;}
				set {oTargetItem = value;}
			}

			/// <summary>
			/// Flag to determine flag should be rendered
			/// </summary>
			public bool NotRendered				
			{
				get {return bNotRendered;}
				set {bNotRendered = value;}
			}

			/// <summary>
			/// get\set the ball for this association
			/// </summary>
			public FieldData.ItemBall Ball
			{
				get {return oBall;}
				set {oBall = value;}
			}

			/// <summary>
			/// keeps a state for the sequencing on the item
			/// </summary>
			public enPlayState PlayState
			{
				get {return iPlayState;}
				set {iPlayState = value;}
			}

			/// <summary>
			/// display distance for calucation adjustments
			/// </summary>
			public float DistPlayed
			{
				get {return fDistPlayed;}
				set {fDistPlayed = value;}
			}

			public int DistPlayedi
			{
				get {return (int)Math.Round(fDistPlayed);}
			}

			/// <summary>
			/// Flag to denote how the association should behave
			/// </summary>
			public enAssoicationMode AssociationMode
			{
				get {return iAssMode;}
				set {iAssMode = value;}
			}

			/// <summary>
			/// property to get or set the value on how the tag should behave
			/// </summary>
			public LineTypeInfo TagLineType
			{
				get {return oTagLineType;}
				set {oTagLineType = value;}
			}

			/// <summary>
			/// Flag will denote that the reciver has moved, required to be
			/// accessed outside for player status refrence
			/// </summary>
			public bool ReceiverMoved
			{
				get {return bReceiverMoved;}
				set {bReceiverMoved = value;}
			}
			#endregion

			#region Public Methods

			public bool HasSharedPoint()
			{
				// Both items must have points. Equal ids mean the source and target share a point.
				return oSourceItem.ItemPoint.PointId == oTargetItem.ItemPoint.PointId;
			}

			/// <summary>
			/// Default Constructor for a Association.
			/// </summary>
			public ItemAssociation()
			{
				this.fDistPlayed = 0.0F;
			}

			/// <summary>
			/// Method will create a copy of the current data without the source, target and ball items
			/// </summary>
			/// <returns>Returns a copy of this data.</returns>
			public FieldData.ItemAssociation Copy()
			{
				// return a copy of the current data
				FieldData.ItemAssociation itmRet = new FieldData.ItemAssociation();

				itmRet.ItemId = this.ItemId;
				itmRet.NotRendered = this.NotRendered;
				itmRet.AssociationMode = this.AssociationMode;
				if (this.TagLineType != null)
				{
					itmRet.TagLineType = this.TagLineType;
				}

				return itmRet;
			}

			/// <summary>
			/// Method will create a copy of the current data including the source, target and ball items
			/// </summary>
			/// <returns>Returns a copy of this data.</returns>
			public FieldData.ItemAssociation CopyAll()
			{
				// return a copy of the current data
				FieldData.ItemAssociation itmRet = new FieldData.ItemAssociation();

				itmRet.ItemId = this.ItemId;
				itmRet.NotRendered = this.NotRendered;
				// set the item items
				itmRet.Ball = this.Ball;
				itmRet.SourceItem = this.SourceItem;
				itmRet.TargetItem = this.TargetItem;
				itmRet.AssociationMode = this.AssociationMode;
				if (this.TagLineType != null)
				{
					itmRet.TagLineType = this.TagLineType;
				}

				return itmRet;
			}

			/// <summary>
			/// Method will create a copy of this item but will create copies 
			/// of the source/target/me items. Unlike the method Copy, which just copies 
			/// the associations
			/// </summary>
			public FieldData.ItemAssociation CopySnippet()
			{
				// return a copy of the current data
				FieldData.ItemAssociation itmRet = new FieldData.ItemAssociation();

				itmRet.ItemId = this.ItemId;
				itmRet.NotRendered = this.NotRendered;
				if (this.Ball != null)
				{
					itmRet.Ball = (FieldData.ItemBall)this.Ball.Copy();
				}
				else
				{
					itmRet.Ball = null;
				}

				// the main player items
				itmRet.SourceItem = this.SourceItem.Copy();
				itmRet.TargetItem = this.TargetItem.Copy();

				itmRet.AssociationMode = this.AssociationMode;
				if (this.TagLineType != null)
				{
					itmRet.TagLineType = this.TagLineType;
				}

				if (itmRet.TargetItem.ItemType == enItemType.Line && 
					((FieldData.ItemLine)itmRet.TargetItem).LineMode != enLineMode.Normal)
				{
					((FieldData.ItemLine)itmRet.TargetItem).CurvePoint = ((FieldData.ItemLine)TargetItem).CurvePoint.Copy();
				}

				return itmRet;
			}
			#endregion

			#region Interface Implementation
			/// <summary>
			/// Implements the IComparable interface so a list of associations
			/// can be sorted.
			/// </summary>
			/// <param name="obj">Item to sort.</param>
			/// <returns>Returns the int value for sorting.</returns>
			public int CompareTo(object obj)
			{
				if (obj is FieldData.ItemAssociation)
				{
					FieldData.ItemAssociation TempAssoc = (FieldData.ItemAssociation)obj;
					return this.ItemId.CompareTo(TempAssoc.ItemId);
				}
				throw new ArgumentException("object is not a ItemAssociation");
			}

			/// <summary>
			/// Method to write a more friendly help output 
			/// </summary>
			public override string ToString()
			{
				string sRet = "";
				sRet = this.iItemId + ": " + this.SourceItem.ToString() + " - " + this.TargetItem.ToString() + " - " + this.PlayState;

				if (this.NotRendered)
				{
					sRet += "*";
				}

				return sRet;
			}
			#endregion
		}
		
		/// <summary>
		/// Helper List class for the Sports Technique DataSet.  Holds Association DataRows with the add 
		/// method because the table class does not derive from a collection class.
		/// </summary>
		public class ItemAssociationList : ArrayList
		{
			/// <summary>
			/// Default Constructor for a ItemAssociationList.
			/// </summary>
			public ItemAssociationList() : base()
			{
				this.iCurrentId = 0;
			}

			#region Interface

			/// <summary>
			/// Method will return the next id in order to be
			/// </summary>
			public int NextId
			{
				get {return this.iCurrentId + 1;}
			}

			/// <summary>
			/// Method will return the last id to be added to the list
			/// </summary>
			public int LastId
			{
				get {return this.iCurrentId;}
			}
			/// <summary>
			/// Overide Add will add an association and increment the ItemId.
			/// </summary>
			/// <param name="obj">Item Association to add.</param>
			/// <param name="bIncId">bool, true if increaes inc</param>
			/// <returns>Returns the index number of the Item Association.</returns>
			public int Add(FieldData.ItemAssociation obj, bool bIncId)
			{
				// set the association id
				if (bIncId)
				{
					this.iCurrentId +=1;
					obj.ItemId = this.iCurrentId;
				}
				else if (obj.ItemId > this.iCurrentId)
				{
					// update the last value
					this.iCurrentId = obj.ItemId;
				}

				return base.Add(obj);
			}

			/// <summary>
			/// Method will take a Item ItemId and will return the index number
			/// within the list of Item that contains that ItemId.
			/// </summary>
			/// <param name="iItemId">Int value that can be a Item ItemId.</param>
			/// <returns>The index number of the Item DataRow that uses the specified Item AssociationId.</returns>
			public int IndexOf(int iItemId)
			{
				int index = 0;
				bool bFound = false;
				while (!bFound && index < this.Count)
				{
					FieldData.ItemAssociation oAssoc = (FieldData.ItemAssociation)this[index];
					if (oAssoc.ItemId == iItemId)
					{
						bFound = true;
					}
					else
					{
						index++;
					}						
				}
				if (!bFound)
				{
					index = -1;
				}
				return index;
			}

			/// <summary>
			/// method to get all the associations from the current layer id
			/// </summary>
			/// <param name="iLayerId">layer id</param>
			/// <returns>returns an AsscociateionList</returns>
			public ArrayList GetByLayer(int iLayerId)
			{
				ArrayList oRetVal = new ArrayList();

				foreach (FieldData.ItemAssociation oAssoc in this)
				{
					if (oAssoc.SourceItem.ItemPoint.LayerId == iLayerId)
					{
						oRetVal.Add(oAssoc);
					}
				}
				return oRetVal;
			}

			/// <summary>
			/// Method will return an AssociationList based on the specified 
			/// Item Object
			/// </summary>
			/// <param name="oItem">Item Item to use as source.</param>
			/// <returns>Returns an AssociationList.</returns>
			public ArrayList GetSourceItems(FieldData.Item oItem)
			{
				ArrayList alRetVal = new ArrayList();
                
				foreach (FieldData.ItemAssociation oAssoc in this)
				{
					if (oAssoc.SourceItem.ItemId == oItem.ItemId && 
						oAssoc.AssociationMode == enAssoicationMode.Normal)
					{
						alRetVal.Add(oAssoc);
					}
				}
				return alRetVal;
			}

			/// <summary>
			/// Method will return an AssociationList based on the specified 
			/// Item Object regardless of its state
			/// </summary>
			/// <param name="oItem">Item Item to use as source.</param>
			/// <returns>Returns an AssociationList.</returns>
			public ArrayList GetSourceItems(FieldData.Item oItem, enAssoicationMode iMode)
			{
				ArrayList alRetVal = new ArrayList();

				foreach (FieldData.ItemAssociation oAssoc in this)
				{
					if (oAssoc.SourceItem.ItemId == oItem.ItemId)
					{
						if (iMode == enAssoicationMode.All || oAssoc.AssociationMode == iMode)
						{
							alRetVal.Add(oAssoc);
						}
					}
				}
				return alRetVal;
			}

			/// <summary>
			/// Method will return an AssociationList based on the specified 
			/// Item Object. Method will not return if the item is 
			/// currently not selected
			/// </summary>
			/// <param name="oItem">Item Item to use as source.</param>
			/// <returns>Returns an AssociationList.</returns>
			public ArrayList GetSourceItemsSelected(FieldData.Item oItem)
			{
				ArrayList alRetVal = new ArrayList();

				bool bEndLoop = false;

				// The scan stops at the first Normal association from this source whose target is
				// not selected. Later selected targets are not returned.
				for (int i = 0; !bEndLoop && i < this.Count; i++)
				{
					FieldData.ItemAssociation oAssoc = (FieldData.ItemAssociation)this[i];

					if (oAssoc.SourceItem.ItemId == oItem.ItemId && 
						oAssoc.AssociationMode == enAssoicationMode.Normal)
					{
						if (oAssoc.TargetItem.ItemPoint.IsSelected)
						{
							alRetVal.Add(oAssoc);
						}
						else
						{
							bEndLoop = true;
						}
					}
				}
				return alRetVal;
			}

			
			/// <summary>
			/// method will return outstanding associations to play.
			/// </summary>
			/// <param name="oItem">Item where the source will match</param>
			/// <param name="iMode">Mode of the association (normal, delay, tag)</param>
			/// <returns>an association list collection object</returns>
			public ArrayList GetSourceItemsByMode(FieldData.Item oItem, enAssoicationMode iMode)
			{
				ArrayList alRetVal = new ArrayList();
 
				foreach (FieldData.ItemAssociation oAssoc in this)
				{
					if (oAssoc.SourceItem.ItemId == oItem.ItemId && 
						oAssoc.AssociationMode == iMode &&
						oAssoc.PlayState != enPlayState.Processed)
					{
						alRetVal.Add(oAssoc);
					}
				}

				return alRetVal;
			}

			/// <summary>
			/// Method will return an AssociationList based on the specified 
			/// Item Object.
			/// </summary>
			/// <param name="oItem">Item Item to use as source.</param>
			/// <returns>Returns an AssociationList.</returns>
			public ArrayList GetSourceItemsAll(FieldData.Item oItem)
			{
				ArrayList oRetVal = new ArrayList();

				foreach (FieldData.ItemAssociation oAssoc in this)
				{
					if (oAssoc.SourceItem.ItemId == oItem.ItemId)
					{
						oRetVal.Add(oAssoc);

						// if we hit a return, lets process it to get those
						// items to process
						if (oAssoc.TargetItem.OwnerId == oAssoc.SourceItem.OwnerId ||
							(oAssoc.SourceItem.OwnerId == 0 && 
							oAssoc.TargetItem.OwnerId ==  oAssoc.SourceItem.ItemId))
						{
							if (oAssoc.AssociationMode == enAssoicationMode.Normal)
							{
								System.Collections.ArrayList oSubAssoc = this.GetSourceItemsAll(oAssoc.TargetItem);
								oRetVal.AddRange(oSubAssoc);
							}
						}
					}
				}
				return oRetVal;
			}

			/// <summary>
			/// method will return all sources for the specified point
			/// </summary>
			/// <param name="oPoint">point</param>
			/// <returns>returns an AsscociateionList</returns>
			public FieldData.ItemAssociationList GetSourceItemsByPoint(FieldData.Point oPoint)
			{
				FieldData.ItemAssociationList oRetVal = new ItemAssociationList();

				foreach (FieldData.ItemAssociation oAssoc in this)
				{
					if (oAssoc.SourceItem.ItemPoint.PointId == oPoint.PointId && 
						oAssoc.AssociationMode == enAssoicationMode.Normal && 
						oAssoc.NotRendered == false)
					{
						oRetVal.Add(oAssoc);
					}
				}
				return oRetVal;
			}

			/// <summary>
			/// Method will return an hash of all the items from the specified point
			/// so if the point has multiple curved and straight lines attached, this
			/// method will return unique collection items
			/// </summary>
			public Hashtable GetSourceItemsHashByPoint(FieldData.Point oPoint)
			{
				Hashtable oRetHash = new Hashtable();
				foreach (FieldData.ItemAssociation oAssoc in this)
				{
					if (oAssoc.SourceItem.ItemPoint.PointId == oPoint.PointId)
					{
						if (oRetHash.ContainsKey(oAssoc.TargetItem.ItemPoint.PointId))
						{
							ArrayList temp = ((ArrayList)oRetHash[oAssoc.TargetItem.ItemPoint.PointId]);
							temp.Add(oAssoc);
						}
						else
						{
							ArrayList temp = new ArrayList();
							temp.Add(oAssoc);
							oRetHash.Add(oAssoc.TargetItem.ItemPoint.PointId, temp);
						}
					}

				}

				return oRetHash;
			}

			/// <summary>
			/// Method will return an AssociationList based on the specified
			/// items paramenters.
			/// </summary>
			/// <param name="iOwnerId">Owner id to match.</param>
			/// <returns>Returns an AssociationList.</returns>
			public ArrayList GetItemsByTargetOwner(int iOwnerId)
			{
				ArrayList alRetVal = new ArrayList();

				foreach (FieldData.ItemAssociation oAssoc in this)
				{
					if (oAssoc.TargetItem.OwnerId == iOwnerId || oAssoc.TargetItem.ItemId == iOwnerId)
					{
						alRetVal.Add(oAssoc);
					}
				}
				return alRetVal;
			}

			/// <summary>
			/// Method will return whether the items is the last line of 
			/// the available lines, used for marking the return positons.
			/// </summary>
			/// <returns>True if the item is the last line.</returns>
			public bool IsItemLastLine(int iOwnerId, int iItemId)
			{
				int i = 0;
				bool bIsTrue = false;
				bool bRetVal = false;

				// Every matching Normal association is checked, and the last one in list order
				// decides the result. It is true only when that last one targets iItemId.
				while (!bIsTrue && i < this.Count)
				{
					FieldData.ItemAssociation oAssoc = (FieldData.ItemAssociation)this[i];
                    
					// check to see if it is normal
					if (oAssoc.AssociationMode == enAssoicationMode.Normal)
					{
						// check to see if the target matches
						if (oAssoc.TargetItem.OwnerId == iOwnerId || oAssoc.TargetItem.ItemId == iOwnerId)
						{
							// check the item id's
							if (oAssoc.TargetItem.ItemId == iItemId)
							{
								bRetVal = true;
							}
							else
							{
								bRetVal = false;
							}
						}
					}

					i++;
				}

				return bRetVal;
			}

			/// <summary>
			/// Method will return a filtered list of not delayed target items
			/// </summary>
			public ArrayList GetItemsByTargetOwnerNoDelay(int iOwnerId)
			{
				ArrayList oRetVal = new ArrayList();

				foreach (FieldData.ItemAssociation oAssoc in this)
				{
					if (oAssoc.AssociationMode == enAssoicationMode.Normal)
					{
						if (oAssoc.TargetItem.OwnerId == iOwnerId || oAssoc.TargetItem.ItemId == iOwnerId)
						{
							oRetVal.Add(oAssoc);
						}
					}
				}
				return oRetVal;
			}

			/// <summary>
			/// Method will return a filtered list of not delayed source items
			/// </summary>
			public ArrayList GetItemsBySourceOwnerNoDelay(int iOwnerId)
			{
				ArrayList oRetVal = new ArrayList();

				foreach (FieldData.ItemAssociation oAssoc in this)
				{
					if (oAssoc.AssociationMode == enAssoicationMode.Normal)
					{
						if (oAssoc.SourceItem.OwnerId == iOwnerId || oAssoc.SourceItem.ItemId == iOwnerId)
						{
							oRetVal.Add(oAssoc);
						}
					}
				}
				return oRetVal;
			}

			/// <summary>
			/// Method will return an AssociationList based on the specified 
			/// Item Object.
			/// </summary>
			/// <param name="oItem">Item Item to use as source.</param>
			/// <returns>Returns an AssociationList.</returns>
			public ArrayList GetSourceItemsAllCopy(FieldData.Item oItem)
			{
				ArrayList oRetVal = new ArrayList();

				foreach (FieldData.ItemAssociation oAssoc in this)
				{
					if (oAssoc.SourceItem == oItem)
					{
						oRetVal.Add(oAssoc.Copy());

						// if we hit a return, lets process it to get those
						// items to process
						if (oAssoc.TargetItem.OwnerId == oAssoc.SourceItem.OwnerId ||
							(oAssoc.SourceItem.OwnerId == 0 && 
							oAssoc.TargetItem.OwnerId == oAssoc.SourceItem.ItemId))
						{
							if (oAssoc.AssociationMode == enAssoicationMode.Normal)
							{
								System.Collections.ArrayList oSubAssoc = this.GetSourceItemsAll(oAssoc.TargetItem);
								oRetVal.AddRange(oSubAssoc);
							}
						}
					}
				}
				return oRetVal;
			}

			/// <summary>
			/// Method will return an AssociationList based on the specified 
			/// Item Object.
			/// </summary>
			/// <param name="oItem">Item Item to use as target.</param>
			/// <returns>Returns an AssociationList.</returns>
			public ArrayList GetTargetItems(FieldData.Item oItem)
			{
				ArrayList oRetVal = new ArrayList();
   
				foreach (FieldData.ItemAssociation oAssoc in this)
				{
					if (oAssoc.TargetItem.ItemId == oItem.ItemId && 
						oAssoc.AssociationMode == enAssoicationMode.Normal)
					{
						oRetVal.Add(oAssoc);
					}
				}
				return oRetVal;
			}

			/// <summary>
			/// Method is used to trace the last return on a ball lines
			/// </summary>
			public ArrayList TraceBall(FieldData.ItemAssociation oStartAss, FieldData.Item oItemStart)
			{
				ArrayList oRetVal = new ArrayList();

				// get all of associations that use the specified target
				ArrayList oTargetAssocs = this.GetTargetItems(oItemStart);

				// iterate through the list gathering the players as we go in a peice of recursion
				bool bEndLoop = false;
				for (int i = 0; !bEndLoop && i < oTargetAssocs.Count; i++)
				{
					FieldData.ItemAssociation oSubAssoc = (FieldData.ItemAssociation)oTargetAssocs[i];

					// exsit current association and push back on itself
					if (oSubAssoc.ItemId != oStartAss.ItemId && 
						oSubAssoc.SourceItem.ItemId != oStartAss.TargetItem.ItemId)
					{
						if (!oSubAssoc.TargetItem.IsBaseLineType(enBaseLineType.Receive) && 
							!oSubAssoc.NotRendered)
						{
							oRetVal.Add(oSubAssoc);
						}
						if (!oSubAssoc.TargetItem.IsBaseLineType(enBaseLineType.Receive) ||
							(oSubAssoc.TargetItem.IsBaseLineType(enBaseLineType.Receive) && 
							oSubAssoc.NotRendered))
						{
							oRetVal.AddRange(this.TraceBall(oStartAss, oSubAssoc.SourceItem));
							bEndLoop = true;
						}
					}
				}
				return oRetVal;
			}
			/// <summary>
			/// method will return all targets for the specified point
			/// </summary>
			/// <param name="oPoint">point</param>
			/// <returns>returns an AsscociateionList</returns>
			public FieldData.ItemAssociationList GetTargetItemsByPoint(FieldData.Point oPoint)
			{
				FieldData.ItemAssociationList oRetVal = new ItemAssociationList();

				foreach (FieldData.ItemAssociation oAssoc in this)
				{
					if (oAssoc.TargetItem.ItemPoint.PointId == oPoint.PointId && 
						oAssoc.AssociationMode == enAssoicationMode.Normal && 
						oAssoc.NotRendered == false)
					{
						oRetVal.Add(oAssoc);
					}
				}
				return oRetVal;
			}

			/// <summary>
			/// Method checks to see if the item is a target
			/// </summary>
			public bool ItemIsTarget(FieldData.Item oItem)
			{
				bool bRetVal = false;

				for (int i = 0; !bRetVal && i < this.Count; i++)
				{
					FieldData.ItemAssociation oAssoc = (FieldData.ItemAssociation)this[i];

					if (oAssoc.TargetItem == oItem && 
						oAssoc.AssociationMode == enAssoicationMode.Normal)
					{
						bRetVal = true;
					}
				}
				return bRetVal;
			}

			/// <summary>
			/// Method checks to see if the item is a source
			/// </summary>
			public bool ItemIsSource(FieldData.Item oItem)
			{
				bool bRetVal = false;

				for (int i = 0; !bRetVal && i < this.Count; i++)
				{
					FieldData.ItemAssociation oAssoc = (FieldData.ItemAssociation)this[i];

					if (oAssoc.SourceItem == oItem && 
						oAssoc.AssociationMode == enAssoicationMode.Normal)
					{
						bRetVal = true;
					}
				}
				return bRetVal;
			}
			#endregion

			#region Variables

			private int iCurrentId;
			#endregion
		}

		#endregion

		#region SubClass VideoLibrary
		/// <summary>
		/// Data class for a Video Library.
		/// </summary>
		public class VideoItem : IComparable
		{
			#region Properties

			/// <summary>
			/// Unique Id for a VideoItem, Used as Primary Key in dataset.
			/// </summary>
			public int VideoId
			{
				get { return iVideoId; }
				set { iVideoId = value; }
			}

			/// <summary>
			/// File name of the video.
			/// </summary>
			public string Filename
			{
				get { return sFilename; }
				set { sFilename = value; }
			}

			/// <summary>
			/// comments for this item
			/// </summary>
			public string Comments
			{
				get { return sComments; }
				set { sComments = value; }
			}

			/// <summary>
			/// returns a filter file name
			/// </summary>
			public string Name
			{
				get
				{
					// return a formated value
					FileInfo oFileInfo = new FileInfo(sFilename);

					return oFileInfo.Name;
				}
			}

			#endregion

			#region Variables
			
			/// <summary>
			/// Unique Id for a VideoItem, Used as Primary Key in DataRow.
			/// </summary>
			private int iVideoId;
			
			/// <summary>
			/// private member for the filename property
			/// </summary>
			private string sFilename;
			
			/// <summary>
			/// comment string for the current item
			/// </summary>
			private string sComments;
			#endregion

			/// <summary>
			/// Default Constructor for a Video Library.
			/// </summary>
			public VideoItem()
			{
				this.sComments = "";
			}

			/// <summary>
			/// Implements the IComparable interface so a list of VideoItems
			/// can be sorted.
			/// </summary>
			/// <param name="obj">VideoItem to sort.</param>
			/// <returns>Returns the int value for sorting.</returns>
			public int CompareTo(object obj)
			{
				if (obj is FieldData.VideoItem)
				{
					FieldData.VideoItem TempVideo = (FieldData.VideoItem)obj;
					return this.iVideoId.CompareTo(TempVideo.VideoId);
				}
				throw new ArgumentException("object is not a VideoItem");
			}
		}

		/// <summary>
		/// Helper List class for the sport sequence dataset.  
		/// </summary>
		public class VideoList : ArrayList
		{
			private int iCurrentId;

			/// <summary>
			/// Default Constructor for a VideoList.
			/// </summary>
			public VideoList() : base()
			{
				this.iCurrentId = 0;
			}
			
			#region Public Methods
			
			/// <summary>
			/// next id
			/// </summary>
			public int NextId
			{
				get {return this.iCurrentId + 1;}
			}

			/// <summary>
			/// last id
			/// </summary>
			public int LastId
			{
				get {return this.iCurrentId;}
			}

			/// <summary>
			/// Overide Add will add a VideoItem and increment the VideoId.
			/// </summary>
			/// <param name="obj">VideoItem DataRow.</param>
			/// <param name="bIncId">bool, true if incremental</param>
			/// <returns>Returns the index number of the VideoItem.</returns>
			public int Add(FieldData.VideoItem obj, bool bIncId)
			{
				int iIndex = -1;

				if (bIncId)
				{
					this.iCurrentId += 1;
					obj.VideoId = this.iCurrentId;
					iIndex = base.Add(obj);
				}
				else if (this.IndexOf(obj.VideoId) == -1)
				{
					// only add this VideoItem to the list if it does
					// alread not exsit
					iIndex = base.Add(obj);

					this.iCurrentId = Math.Max(obj.VideoId, this.iCurrentId);
				}

				return iIndex;
			}

			public override void RemoveAt(Int32 index)
			{
				base.RemoveAt(index);
			}
			/// <summary>
			/// Method will take a VideoItem VideoId and will return the index number
			/// within the list of VideoItem that contains that VideoId.
			/// </summary>
			/// <param name="iItemId">Int value that can be a VideoId.</param>
			/// <returns>The index number of the VideoItem DataRow that uses the specified VideoId.</returns>
			public int IndexOf(int iItemId)
			{
				int index = 0;
				bool bFound = false;
				while (!bFound && index < this.Count)
				{
					FieldData.VideoItem oTarget = (FieldData.VideoItem)this[index];
					if (oTarget.VideoId == iItemId)
					{
						bFound = true;
					}
					else
					{
						index++;
					}						
				}
				if (!bFound)
				{
					index = -1;
				}
				return index;
			}
			#endregion
		}
		#endregion

		#region SubClass LayerItem

		/// <summary>
		/// Data class for a Layer Data.
		/// </summary>
		public class LayerItem : IComparable
		{
			#region Properties

			/// <summary>
			/// property to get/int the layer id
			/// </summary>
			public int LayerId
			{
				get { return iLayerId; }
				set { iLayerId = value; }
			}

			/// <summary>
			/// property to get/int the layer name
			/// </summary>
			public string Name
			{
				get { return sName; }
				set { sName = value; }
			}

			/// <summary>
			/// Property to get/int the layer visiable state
			/// </summary>
			public bool IsVisible
			{
				get { return bIsVisible; }
				set { bIsVisible = value; }
			}

			#endregion

			#region Variables

			/// <summary>
			/// id for the layer
			/// </summary>
			private int iLayerId;
			/// <summary>
			/// name of layer
			/// </summary>
			private string sName;
			/// <summary>
			/// value denoting if to hide the objects
			/// </summary>
			private bool bIsVisible;

			#endregion

			/// <summary>
			/// Default Constructor for a Layer.
			/// </summary>
			public LayerItem()
			{
			}

			/// <summary>
			/// Implements the IComparable interface so a list of LayerItems
			/// can be sorted.
			/// </summary>
			/// <param name="obj">LayerItem to sort.</param>
			/// <returns>Returns the int value for sorting.</returns>
			public int CompareTo(object obj)
			{
				if (obj is FieldData.LayerItem)
				{
					FieldData.LayerItem TempLayer = (FieldData.LayerItem)obj;
					return this.iLayerId.CompareTo(TempLayer.LayerId);
				}
				throw new ArgumentException("object is not a VideoItem");
			}

			/// <summary>
			/// method will create a copy of this object
			/// </summary>
			public FieldData.LayerItem Copy()
			{
				FieldData.LayerItem oNew = new FieldData.LayerItem();
				oNew.LayerId = this.LayerId;
				oNew.Name = this.Name;
				oNew.IsVisible = this.IsVisible;

				return oNew;
			}
		}

		/// <summary>
		/// Helper List class for the sport sequence dataset.  
		/// </summary>
		public class LayerList : ArrayList
		{
			private int iCurrentId;

			/// <summary>
			/// Default Constructor for a LayerList.
			/// </summary>
			public LayerList() : base()
			{
				this.iCurrentId = 0;
			}
			
			#region Public Methods
			
			/// <summary>
			/// next id
			/// </summary>
			public int NextId
			{
				get {return this.iCurrentId + 1;}
			}

			/// <summary>
			/// last id
			/// </summary>
			public int LastId
			{
				get {return this.iCurrentId;}
			}

			/// <summary>
			/// Overide Add will add a record and increment the iRecordId.
			/// </summary>
			/// <param name="obj">LayerItem DataRow.</param>
			/// <param name="bIncId">bool, true if incremental</param>
			/// <returns>Returns the index number of the LayerItem.</returns>
			public int Add(FieldData.LayerItem obj, bool bIncId)
			{
				int iIndex = -1;

				if (bIncId)
				{
					this.iCurrentId += 1;
					obj.LayerId = this.iCurrentId;
					iIndex = base.Add(obj);
				}
				else if (this.IndexOf(obj.LayerId) == -1)
				{
					// only add this LayerItem to the list if it does
					// alread not exsit
					iIndex = base.Add(obj);
					this.iCurrentId = Math.Max(obj.LayerId, this.iCurrentId);
				}

				return iIndex;
			}

			/// <summary>
			/// Inserts a layer to the specifcied index
			/// </summary>
			/// <param name="index">index to place layer</param>
			/// <param name="obj">layer object to insert</param>
			/// <param name="bIncId">set if to increment</param>
			public void Insert(int index, FieldData.LayerItem obj, bool bIncId)
			{
				if (bIncId)
				{
					this.iCurrentId += 1;
					obj.LayerId = this.iCurrentId;
					base.Insert(index, obj);
				}
				else if (this.IndexOf(obj.LayerId) == -1)
				{
					base.Insert(index, obj);
					this.iCurrentId = Math.Max(obj.LayerId, this.iCurrentId);
				}
			}

			/// <summary>
			/// will return the visible state of the specified layer
			/// </summary>
			/// <param name="iLayerId">layer to check value on</param>
			public bool IsVisible(int iLayerId)
			{
				// The layer must exist. An unknown id gives index -1 and the indexer throws.
				FieldData.LayerItem oNew = (FieldData.LayerItem)this[this.IndexOf(iLayerId)];
				return oNew.IsVisible;
			}

			public override void RemoveAt(Int32 index)
			{
				base.RemoveAt(index);
			}
			/// <summary>
			/// Method will take a LayerItem LayerId and will return the index number
			/// within the list of LayerItem that contains that LayerId.
			/// </summary>
			/// <param name="iItemId">Int value that can be a LayerId.</param>
			/// <returns>The index number of the LayerItem DataRow that uses the specified LayerId.</returns>
			public int IndexOf(int iItemId)
			{
				int index = 0;
				bool bFound = false;
				while (!bFound && index < this.Count)
				{
					FieldData.LayerItem oTarget = (FieldData.LayerItem)this[index];
					if (oTarget.LayerId == iItemId)
					{
						bFound = true;
					}
					else
					{
						index++;
					}						
				}
				if (!bFound)
				{
					index = -1;
				}
				return index;
			}

			/// <summary>
			/// Method will return a copy of the layer list, used when
			/// playing
			/// </summary>
			public FieldData.LayerList Copy()
			{
				FieldData.LayerList oNewList = new LayerList();

				foreach (FieldData.LayerItem oLayer in this)
				{
					// Plain ArrayList Add is used, so the ids are copied unchanged but the new
					// list's counter stays 0.
					oNewList.Add(oLayer.Copy());
				}
				return oNewList;
			}
			#endregion
		}

		#endregion

		#region SubClass RenderItem

		/// <summary>
		/// defines a helper class
		/// </summary>
		public class RenderHashList : Hashtable
		{
			/// <summary>
			/// counts the total number of
			/// items to render
			/// </summary>
			public int CountTotal()
			{
				int iCounter = 0;
				foreach (int iOwner in this.Keys)
				{
					// get the owner of the association list
					FieldData.RenderItem oItem = (FieldData.RenderItem)this[iOwner];

					foreach (FieldData.ItemAssociation oAssociation in oItem.AssociationList)
					{
						// do not count unrendered associations 
						// they would cause a starvation of the
						// accum due to the way the engine works !!
						if (!oAssociation.NotRendered)
						{
							iCounter += 1;
						}
					}
				}
				return iCounter;
			}

			/// <summary>
			/// counts the completed refrence items
			/// </summary>
			public int CountCompleted()
			{
				int iCounter = 0;
				foreach (int iOwner in this.Keys)
				{
					// get the owner of the association list
					FieldData.RenderItem oItem = (FieldData.RenderItem)this[iOwner];

					foreach (FieldData.ItemAssociation oAssociation in oItem.AssociationList)
					{
						if (!oAssociation.NotRendered && oAssociation.PlayState == enPlayState.Processed)
						{
							iCounter += 1;
						}
					}
				}
				return iCounter;
			}
		}

		/// <summary>
		/// defines a class to assist in drawing
		/// and handling movement drawing
		/// </summary>
		public class RenderItem
		{
			/// <summary>
			/// holds a refrence to the owner item of this realtionship
			/// </summary>
			private FieldData.Item oOwnerItem;

			/// <summary>
			/// holds a refrence to all associations that are outstanding
			/// </summary>
			private ArrayList alAssociationList;

			/// <summary>
			/// counter for the current association item in the list
			/// </summary>
			private int iCurrentAssocId;

			/// <summary>
			/// property to get and set the owner item refrence
			/// </summary>
			public FieldData.Item OwnerItem
			{
				get {return oOwnerItem;}
				set {oOwnerItem = value;}
			}

			/// <summary>
			/// property to get and set the association list refrence
			/// </summary>
			public ArrayList AssociationList
			{
				get {return alAssociationList;}
				set {alAssociationList=value;}
			}

			public int CurrentAssocId
			{
				get {return iCurrentAssocId;}
				set {iCurrentAssocId = value;}
			}

			/// <summary>
			/// Method will return the current assoication item, based on the counter
			/// </summary>
			public FieldData.ItemAssociation GetCurrentAssoication()
			{
				// if the counter is valid return item 
				if (this.CurrentAssocId >= 0)
				{
					// the id will match the correct items number stored
					// within the game sequence
					return ((FieldData.ItemAssociation)alAssociationList[CurrentAssocId]);
				}
				else
				{
					// not valid so return nothing
					return null;
				}
			}

			/// <summary>
			/// Method will return the current assoication item id, based on the counter
			/// </summary>
			public int GetCurrentAssoicationId()
			{
				// if the counter is valid return item 
				if (this.CurrentAssocId >= 0)
				{
					// the id will match the correct items number stored
					// within the game sequence
					return ((FieldData.ItemAssociation)alAssociationList[CurrentAssocId]).ItemId;
				}
				else
				{
					// not valid so return nothing
					return -1;
				}
			}
		}
		#endregion

		#region SubClass Header

		/// <summary>
		/// Data class for a Header.
		/// </summary>
		public class Header
		{
			#region Variables

			/// <summary>
			/// the id of the field 
			/// </summary>
			private int iFieldId;
			
			/// <summary>
			/// the scale value
			/// </summary>
			private float fScale;
			
			/// <summary>
			/// version info
			/// </summary>
			private string sVersion;
			
			/// <summary>
			/// rotation value
			/// </summary>
			private enFieldRotation iRotation;
			
			/// <summary>
			/// print rotation
			/// </summary>
			private enFieldRotation iPrintRotation;
			
			private int iPageVertPos;
			
			private int iPageHorizPos;
			
			private int iPrintScale;
			
			private bool bColourField;
			
			private bool bColourLines;
			
			private string sTitle;
			
			private string sObjective;
			
			private string sComments;


			private float fSectionLeft;
			
			private float fSectionTop;
			
			private float fSectionWidth;
			
			private float fSectionHeight;
			#endregion

			#region Properties
			public int FieldId
			{
				get {return iFieldId;}
				set {iFieldId = value;}
			}

			public float Scale
			{
				get {return fScale;} 
				set {fScale = value;}
			}

			public string Version
			{
				get {return sVersion;}
				set {sVersion = value;}
			}

			/// <summary>
			/// property sets the field rotation
			/// </summary>
			public enFieldRotation Rotation
			{
				get {return iRotation;}
				set {iRotation = value;}
			}

			/// <summary>
			/// Method sets the print rotation
			/// </summary>
			public enFieldRotation PrintRotation
			{
				get {return iPrintRotation;}
				set {iPrintRotation = value;}
			}

			public int VertPos
			{
				get {return iPageVertPos;}
				set {iPageVertPos = value;}
			}

			public int HorizPos
			{
				get {return iPageHorizPos;}
				set {iPageHorizPos = value;}
			}

			public int PrintScale
			{
				get {return iPrintScale;}
				set {iPrintScale = value;}
			}

			public bool ColouredField
			{
				get {return bColourField;}
				set {bColourField = value;}
			}

			public bool ColourLines
			{
				get {return bColourLines;}
				set {bColourLines = value;}
			}

			public string Title
			{
				get {return sTitle;}
				set {sTitle = value;}
			}

			public string Objective
			{
				get {return sObjective;}
				set {sObjective = value;}
			}

			public string Comments
			{
				get {return sComments;}
				set {sComments = value;}
			}

			public float SectionLeft
			{
				get {return fSectionLeft;}
				set {fSectionLeft = value;}
			}

			public float SectionTop
			{
				get {return fSectionTop;}
				set {fSectionTop = value;}
			}

			public float SectionWidth
			{
				get {return fSectionWidth;}
				set {fSectionWidth = value;}
			}

			public float SectionHeight
			{
				get {return fSectionHeight;}
				set {fSectionHeight = value;}
			}


			#endregion			

			/// <summary>
			/// Default Constructor for a header
			/// </summary>
			public Header()
			{
				// Comments starts empty so that a save never writes a null comment. Title and
				// Objective are not saved or copied.
				this.sComments = "";
			}
			/// <summary>
			/// Method returns a copy of the 
			/// header information
			/// </summary>
			public FieldData.Header Copy()
			{
				FieldData.Header oRetVal = new Header();
				
				oRetVal.FieldId = this.FieldId;
				oRetVal.Scale = this.Scale;
				oRetVal.Version = this.Version;
				oRetVal.Rotation = this.Rotation;
				oRetVal.PrintRotation = this.PrintRotation;
				oRetVal.PrintScale = this.PrintScale;
				oRetVal.VertPos = this.VertPos;
				oRetVal.HorizPos = this.HorizPos;
				oRetVal.ColouredField = this.ColouredField;
				oRetVal.ColourLines = this.ColourLines;
				oRetVal.Comments = this.Comments;
				oRetVal.SectionLeft = this.SectionLeft;
				oRetVal.SectionTop = this.SectionTop;
				oRetVal.SectionWidth = this.SectionWidth;
				oRetVal.SectionHeight = this.SectionHeight;

				return oRetVal;
			}
		}
		#endregion
	}
} // end namespace
