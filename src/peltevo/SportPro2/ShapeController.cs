using System;
using System.Collections;
using System.Reflection;
using System.Data;
using System.Drawing;

namespace peltevo.SportPro2
{
	/// <summary>
	/// This is the main class containing functions relating to the shape xml format.
	/// </summary>
	public class ShapeController
	{
		// vars
		private float fCurrentScale; // scale the shape was created at. needed to create points etc..
		/// <summary>
		/// Each ShapeInfo's Points list holds the same ShapePoint objects as alPoints, not copies,
		/// so moving a point here moves it in every shape that maps to it.
		/// </summary>
		private ArrayList alShapeInfo;
		private ArrayList alPoints;

		// properties
		public float CurrentScale { get { return fCurrentScale; } set { fCurrentScale = value; } }
		/// <summary>
		/// Objects added straight to Info or Points keep the Id they already have. Only AddShape
		/// and AddPoint assign a new one, and Copy relies on this to keep the original ids.
		/// </summary>
		public ArrayList Info {	get { return alShapeInfo; }	}
		public ArrayList Points { get { return alPoints; } }

		public ShapeController()
		{
			// create local array lists
			alShapeInfo = new ArrayList();
			alPoints = new ArrayList();

			fCurrentScale = 1.0f;
		}

		// open a file, filename passed
		public bool Open(string sFilename)
		{
			bool bResult = true;
			DataSet myDataSet = new DataSet();

			// try to read the xml
			try 
			{
				// load the schema from the assembly
				System.IO.Stream myStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro2.XML.Shape.xsd");
				// The schema is read before the data so that the Point, ShapeItems and ShapePoint
				// tables and their columns exist for LoadData to index by name.
				myDataSet.ReadXmlSchema(myStream);
				myDataSet.ReadXml(sFilename);
				
				// call the main load function
				bResult = LoadData(myDataSet);

				// close the dataset
				myDataSet.Dispose();
			}
			catch(Exception ex) 
			{
				bResult = false;

				// log the exception.
				Logging.ProcessExpetion(ex);
			}

			return bResult;
		}

		// save a shape file
		public bool Save(string sFilename)
		{
			bool bResult = true;
			DataSet myDataSet = new DataSet();

			// try to write the xml
			try 
			{
				// load the schema from the assembly
				System.IO.Stream myStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro2.XML.Shape.xsd");
				myDataSet.ReadXmlSchema(myStream);

				// points
				DataTable dt = myDataSet.Tables["Point"];
				foreach (ShapePoint oPoint in alPoints)
				{
					DataRow dr = dt.NewRow();
					dr["Id"] = oPoint.Id;
					dr["X"] = oPoint.X;
					dr["Y"] = oPoint.Y;
					dr["DX"] = oPoint.DX;
					dr["DY"] = oPoint.DY;
					dt.Rows.Add(dr);
				}

				// shapes
				dt = myDataSet.Tables["ShapeItems"];
				foreach (ShapeInfo oInfo in alShapeInfo)
				{
					DataRow dr = dt.NewRow();
					dr["Id"] = oInfo.Id;
					dr["Type"] = (int)oInfo.Type;
					dt.Rows.Add(dr);
				}

				// shape->point mapping
				dt = myDataSet.Tables["ShapePoint"];
				foreach (ShapeInfo oInfo in alShapeInfo)
				{
					foreach (ShapePoint oPoint in oInfo.Points)
					{
						DataRow dr = dt.NewRow();
						dr["ShapeId"] = oInfo.Id;
						dr["PointId"] = oPoint.Id;
						dt.Rows.Add(dr);
					}
				}

                myDataSet.WriteXml(sFilename);
				myDataSet.Dispose();
			}
			catch(Exception ex) 
			{
				bResult = false;

				// log the exception.
				Logging.ProcessExpetion(ex);
			}

			return bResult;
		}

		// populate the list from the dataset
		private bool LoadData(DataSet oDataSet)
		{
			bool bResult = true;

			// clear the lists
			alShapeInfo = new ArrayList();
			// These are new lists, so any list obtained earlier from Info or Points still holds
			// the previous contents.
			alPoints = new ArrayList();

			try
			{
				// get the points first

				// points
				DataTable dt = oDataSet.Tables["Point"];
				// Sorting by Id leaves alPoints in ascending id order, which GetNextPointId
				// depends on.
				foreach(DataRow dr in dt.Select("", "Id"))
				{
					ShapePoint oPoint = new ShapePoint();
					oPoint.Id = int.Parse(dr["Id"].ToString());
					oPoint.X = int.Parse(dr["X"].ToString());
					oPoint.Y = int.Parse(dr["Y"].ToString());
					oPoint.DX = int.Parse(dr["DX"].ToString());
					oPoint.DY = int.Parse(dr["DY"].ToString());
					
					// just add it, dont map it.
					alPoints.Add(oPoint);
				}

				// shapes 
				dt = oDataSet.Tables["ShapeItems"];
				foreach(DataRow dr in dt.Select("", "Id"))
				{
					ShapeInfo oInfo = new ShapeInfo();
					oInfo.Id = int.Parse(dr["Id"].ToString());
					// The cast does not check the value, so a number outside enShapeType is stored
					// as it is.
					oInfo.Type = (enShapeType)int.Parse(dr["Type"].ToString());

					// add it
					alShapeInfo.Add(oInfo);
				}


				// shape->point mapping
				dt = oDataSet.Tables["ShapePoint"];
				foreach(DataRow dr in dt.Select("", "ShapeId"))
				{
					int iShapeId = int.Parse(dr["ShapeId"].ToString());
					int iPointId = int.Parse(dr["PointId"].ToString());

					// If the mapping names a shape while the shape list is empty, oInfo is null,
					// and the exception makes the whole load return false.
					ShapeInfo oInfo = GetShapeInfoById(iShapeId);
					ShapePoint oPoint = GetShapePointById(iPointId);

					oInfo.Points.Add(oPoint);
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

		// get the shapeinfo by its id. returns null if the list is empty.
		public ShapeInfo GetShapeInfoById(int iId)
		{
			ShapeInfo oResult = null;

			// for each entry in the shape info list, check id against param
			bool bFound = false;
			// The loop stops at the first match. With no match it ends on the last entry, which is
			// returned, so only an empty list gives null.
			for (int i=0; i< alShapeInfo.Count && bFound == false; i++)
			{
				oResult = (ShapeInfo)alShapeInfo[i];

				// if id matches then return it
				if (oResult.Id == iId)
				{
					bFound = true;
				}
			}

			// when here, return what we have.
			return oResult;
		}

		// get the point info given its id. returns null if the list is empty.
		public ShapePoint GetShapePointById(int iId)
		{
			ShapePoint oResult = null;

			// for each entry in ShapePoint, check id against param
			bool bFound = false;
			for (int i=0; i< alPoints.Count && bFound == false; i++)
			{
				oResult = (ShapePoint)alPoints[i];

				// if id matches then return it
				if (oResult.Id == iId)
				{
					bFound = true;
				}
			}

			// when here, return what we have.
			return oResult;
		}

		// return next number to assign to an info Id
		public int GetNextInfoId()
		{
			// get the last item in the list
			ShapeInfo oInfo = null;
			// The next id is the last entry's id plus one, not the largest id. With ids 1, 2, 5 in
			// that order it gives 6, which holds only while the list stays in id order.
			if (alShapeInfo.Count > 0)
			{
				oInfo = (ShapeInfo)alShapeInfo[alShapeInfo.Count - 1];
			}
			else
			{
				oInfo = new ShapeInfo();
				oInfo.Id = 0;
			}
			return oInfo.Id + 1;
		}

		// return next number to assign to an point Id
		public int GetNextPointId()
		{
			// get the last item in the list
			ShapePoint oPoint = null;
			if (alPoints.Count > 0)
			{
				oPoint = (ShapePoint)alPoints[alPoints.Count - 1];
			}
			else
			{
				oPoint = new ShapePoint();
				oPoint.Id = 0;
			}
			return oPoint.Id + 1;
		}

		// add a shape to the shapeinfo list
		public void AddShape(ShapeInfo oInfo)
		{
			// get the id
			oInfo.Id = GetNextInfoId();
			alShapeInfo.Add(oInfo);
		}

		// create and add a shape the shape list
		public ShapeInfo AddShape(enShapeType iType)
		{
			ShapeInfo oInfo = new ShapeInfo();
			oInfo.Type = iType;
			AddShape(oInfo);

			return oInfo;
		}

		// add a point to the point list
		public void AddPoint(ShapePoint oPoint)
		{
			// get the id
			oPoint.Id = GetNextPointId();
			alPoints.Add(oPoint);
		}

		// add a point to the point list, values passed
		public ShapePoint AddPoint(int iX, int iY, int iDX, int iDY)
		{
			ShapePoint oPoint = new ShapePoint();
			oPoint.X = iX;
			oPoint.Y = iY;
			oPoint.DX = iDX;
			oPoint.DY = iDY;
			AddPoint(oPoint);

			return oPoint;
		}

		// scale the points in the list.
		// fScale is the new scale value - not the relative scale!!
		public void Scale(float fScale)
		{
			float fX;
			float fY;

			// for each point set its points
			foreach (ShapePoint oPoint in alPoints)
			{
                // first make the co-ord relevant to the original scale
				fX =  (float)((float)oPoint.X / (float)CurrentScale);
				fY =  (float)((float)oPoint.Y / (float)CurrentScale);

				// now scale the co-ords to the new scale
				oPoint.X = (int)Math.Round(fX * fScale);
				oPoint.Y = (int)Math.Round(fY * fScale);
			}

			// save the current scale
			CurrentScale = fScale;

		}

		// scale the points in the list with two scales : X and Y.
		// fScale is the new scale value - not the relative scale!!
		public void Scale(float fScaleX, float fScaleY)
		{
			// for each point set its points
			foreach (ShapePoint oPoint in alPoints)
			{
				// now scale the co-ords to the new scale
				oPoint.X = (int)(Math.Round((double)(oPoint.X * fScaleX)));
				// These are relative factors applied to the current coordinates, and CurrentScale
				// is not changed. X 10 with fScaleX 1.5 becomes 15.
				oPoint.Y = (int)(Math.Round((double)(oPoint.Y * fScaleY)));
			}
		}

		// create a duplicate of this shape controller
		public ShapeController Copy()
		{
			ShapeController oNewShape = new ShapeController();
			oNewShape.fCurrentScale = this.CurrentScale;

			// copy all the points
			foreach (ShapePoint onPoint in this.alPoints)
			{
				// Points are copied first so that the lookups below find the new copies by id. The
				// copied shapes then reference only the new points, never the originals.
				oNewShape.Points.Add(onPoint.Copy());
			}

			// copy all the info
			ShapePoint onNewPoint;
			foreach (ShapeInfo onInfo in this.alShapeInfo)
			{
				ShapeInfo onNewInfo = onInfo.Copy();

				// for all the points contained
				foreach (ShapePoint onPoint in onInfo.Points)
				{
					// This depends on point ids being unique; with duplicate ids every shape gets
					// the first point copied with that id.
					onNewPoint = oNewShape.GetShapePointById(onPoint.Id);
					onNewInfo.Points.Add(onNewPoint); 
				}

				// add the info now
				oNewShape.Info.Add(onNewInfo); 
			}

			// return this shape copy
			return oNewShape;
		}

		// return a Size object which contains the full size of the shape. (that is the difference between min and max points of all).
		public Size GetSize()
		{
			Size oResult;
			int iMinX = 0;
			int iMinY = 0;
			int iMaxX = 0;
			int iMaxY = 0;

			// set the initial points
			if (Points.Count > 0)
			{
				// Minimums start from the first point so that they can only move down to real
				// values.
				iMinX = ((ShapePoint)Points[0]).X;
				iMinY = ((ShapePoint)Points[0]).Y;

				// go through all the points and find the smallest and the biggest.
				foreach (ShapePoint oPoint in Points)
				{
					if (oPoint.X < iMinX) 
					{
						iMinX = oPoint.X;
					}

					if (oPoint.Y < iMinY) 
					{
						iMinY = oPoint.Y;
					}

					if (oPoint.X > iMaxX) 
					{
						iMaxX = oPoint.X;
					}

					if (oPoint.Y > iMaxY) 
					{
						iMaxY = oPoint.Y;
					}
				}

				// now make up the result
				oResult = new Size(iMaxX - iMinX, iMaxY - iMinY);
            }
			else
			{
				// set the size to 0,0
				oResult = new Size(0,0);
			}

			return oResult;
		}
	}

	// shapeinfo
	public class ShapeInfo
	{
		// vars 
		private int iId;
		private enShapeType iType;
		private ArrayList alPoints;

		// properties
		public enShapeType Type { get { return iType; } set { iType = value; } }
		public int Id { get { return iId; } set { iId = value; } }
		public ArrayList Points { get { return alPoints; } set { alPoints = value; } }

		public ShapeInfo()
		{
			// create the array lists
			alPoints = new ArrayList();
		}

		// create a duplicat of this object. does not copy the point list.
		public ShapeInfo Copy()
		{
			ShapeInfo oResult = new ShapeInfo();

			// do the basics
			oResult.Id = this.Id;
			oResult.Type = this.Type;

			return oResult;
		}		
	}

	// shape point, things that make up the shape 
	public class ShapePoint
	{
		// vars 
		private int iId;
		private int iX;
		private int iY;
		private int iDX;
		private int iDY;

		// properties
		public int Id { get { return iId; } set { iId = value; } }
		public int X { get { return iX; } set { iX = value; } }
		public int Y { get { return iY; } set { iY = value; } }
		public int DX { get { return iDX; } set { iDX = value; } }
		public int DY { get { return iDY; } set { iDY = value; } }

		public ShapePoint()
		{
		}


		// create a duplicat of this object.
		public ShapePoint Copy()
		{
			ShapePoint oResult = new ShapePoint();

			// do the basics
			oResult.Id = this.Id;
			oResult.X = this.X;
			oResult.Y = this.Y;
			oResult.DX = this.DX;
			oResult.DY = this.DY;

			return oResult;
		}
	}
}
