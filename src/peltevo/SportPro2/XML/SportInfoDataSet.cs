/*
 * Typed in-memory model of a sport definition, built the same way as Planner. Eight tables are
 * declared as pairs of column name and type, added to the DataSet, and only then linked parent to
 * child. Each table has an Add method that takes the parent row first, and each row class reads
 * its columns by name and fetches its child rows by relation name. SPORT is the one table with no
 * parent, so its rows are added with a null parent.
 */
using System;
using System.Data;

namespace peltevo.SportPro2.XML
{
	/// <summary>
	/// Typed DataSet of a sport definition (.spdb): SPORT holds its FIELDs and ImageList, a FIELD
	/// its OBJECTs and LineTypes, an OBJECT its BOX, FILL and LINE. The XML is nested.
	/// </summary>
	public class SportInfoDataSet : DataSet
	{
		#region Tables
		/// <summary>
		/// Each table is assigned once in the constructor and has a private setter, so callers see
		/// the instances registered in Tables.
		/// </summary>
		public SPORTDataTable SPORT { get; private set; }
		public FIELDDataTable FIELD { get; private set; }
		public OBJECTDataTable OBJECT { get; private set; }
		public BOXDataTable BOX { get; private set; }
		public FILLDataTable FILL { get; private set; }
		public LINEDataTable LINE { get; private set; }
		public LineTypeDataTable LineType { get; private set; }
		public ImageListDataTable ImageList { get; private set; }
		#endregion

		public SportInfoDataSet()
		{
			DataSetName = "SportInfoDataSet";
			SPORT = new SPORTDataTable();
			FIELD = new FIELDDataTable();
			OBJECT = new OBJECTDataTable();
			BOX = new BOXDataTable();
			FILL = new FILLDataTable();
			LINE = new LINEDataTable();
			LineType = new LineTypeDataTable();
			ImageList = new ImageListDataTable();
			// All eight tables join the DataSet here before any NestUnder call, with each parent
			// listed ahead of its children.
			Tables.AddRange(new DataTable[] { SPORT, FIELD, OBJECT, BOX, FILL, LINE, LineType, ImageList });
			// Each call names the child table, this DataSet and the parent table; the seven calls
			// give every table except SPORT exactly one parent.
			FIELD.NestUnder(this, SPORT);
			OBJECT.NestUnder(this, FIELD);
			BOX.NestUnder(this, OBJECT);
			FILL.NestUnder(this, OBJECT);
			LINE.NestUnder(this, OBJECT);
			LineType.NestUnder(this, FIELD);
			ImageList.NestUnder(this, SPORT);
		}

		#region Table classes
		public class SPORTDataTable : TypedTable<SPORTRow>
		{
			/// <summary>
			/// After the row factory, the arguments come in pairs of column name and column type;
			/// SPORT has nine columns, four strings and five ints.
			/// </summary>
			public SPORTDataTable() : base("SPORT", b => new SPORTRow(b),
				"NAME", typeof(string), "FIELD_EXTENSION", typeof(string), "PLAN_EXTENSION", typeof(string),
				"RECEIVE_MODE", typeof(int), "SHORT_NAME", typeof(string), "BG_COLOUR1", typeof(int),
				"BG_COLOUR2", typeof(int), "TEXT_COLOUR", typeof(int), "SELECT_COLOUR", typeof(int))
			{
			}

			public SPORTRow AddSPORTRow(string NAME, string FIELD_EXTENSION, string PLAN_EXTENSION, int RECEIVE_MODE, string SHORT_NAME, int BG_COLOUR1, int BG_COLOUR2, int TEXT_COLOUR, int SELECT_COLOUR)
			{
				// The parent is null because SPORT is nested under no table; the values follow the
				// declared order, so SHORT_NAME comes fifth, after RECEIVE_MODE.
				return AddRow(null, NAME, FIELD_EXTENSION, PLAN_EXTENSION, RECEIVE_MODE, SHORT_NAME, BG_COLOUR1, BG_COLOUR2, TEXT_COLOUR, SELECT_COLOUR);
			}
		}

		public class FIELDDataTable : TypedTable<FIELDRow>
		{
			/// <summary>
			/// FIELD has three columns; its rows are tied to a SPORT row through the parent passed
			/// to AddFIELDRow.
			/// </summary>
			public FIELDDataTable() : base("FIELD", b => new FIELDRow(b),
				"NAME", typeof(string), "CanExtendHitLine", typeof(bool), "PixelScale", typeof(int))
			{
			}

			public FIELDRow AddFIELDRow(string NAME, bool CanExtendHitLine, int PixelScale, SPORTRow parentSPORTRow)
			{
				return AddRow(parentSPORTRow, NAME, CanExtendHitLine, PixelScale);
			}
		}

		public class OBJECTDataTable : TypedTable<OBJECTRow>
		{
			/// <summary>
			/// TYPE and Alpha are stored as ints, while FontName and Text are plain strings.
			/// </summary>
			public OBJECTDataTable() : base("OBJECT", b => new OBJECTRow(b),
				"NAME", typeof(string), "TYPE", typeof(int), "FontName", typeof(string), "Text", typeof(string), "Alpha", typeof(int))
			{
			}

			public OBJECTRow AddOBJECTRow(string NAME, int TYPE, string FontName, string Text, int Alpha, FIELDRow parentFIELDRow)
			{
				return AddRow(parentFIELDRow, NAME, TYPE, FontName, Text, Alpha);
			}
		}

		public class BOXDataTable : TypedTable<BOXRow>
		{
			/// <summary>
			/// The box edges are doubles and the two angles are ints, so AddBOXRow mixes both types
			/// and must keep the declared order.
			/// </summary>
			public BOXDataTable() : base("BOX", b => new BOXRow(b),
				"LEFT", typeof(double), "TOP", typeof(double), "RIGHT", typeof(double), "BOTTOM", typeof(double),
				"START_ANG", typeof(int), "END_ANG", typeof(int))
			{
			}

			public BOXRow AddBOXRow(double LEFT, double TOP, double RIGHT, double BOTTOM, int START_ANG, int END_ANG, OBJECTRow parentOBJECTRow)
			{
				return AddRow(parentOBJECTRow, LEFT, TOP, RIGHT, BOTTOM, START_ANG, END_ANG);
			}
		}

		public class FILLDataTable : TypedTable<FILLRow>
		{
			/// <summary>
			/// FILL holds a single column, and like every colour in this DataSet it is stored as an
			/// int.
			/// </summary>
			public FILLDataTable() : base("FILL", b => new FILLRow(b), "COLOUR", typeof(int))
			{
			}

			public FILLRow AddFILLRow(int COLOUR, OBJECTRow parentOBJECTRow)
			{
				return AddRow(parentOBJECTRow, COLOUR);
			}
		}

		public class LINEDataTable : TypedTable<LINERow>
		{
			/// <summary>
			/// LINE also has a column named COLOUR, as FILL does; they are separate tables, so the
			/// names do not clash.
			/// </summary>
			public LINEDataTable() : base("LINE", b => new LINERow(b),
				"COLOUR", typeof(int), "STYLE", typeof(int), "WIDTH", typeof(int))
			{
			}

			public LINERow AddLINERow(int COLOUR, int STYLE, int WIDTH, OBJECTRow parentOBJECTRow)
			{
				return AddRow(parentOBJECTRow, COLOUR, STYLE, WIDTH);
			}
		}

		public class LineTypeDataTable : TypedTable<LineTypeRow>
		{
			/// <summary>
			/// LineType has seven columns and is nested under FIELD, not OBJECT, so its rows belong
			/// to a field as a whole.
			/// </summary>
			public LineTypeDataTable() : base("LineType", b => new LineTypeRow(b),
				"LineTypeId", typeof(int), "TypeName", typeof(string), "Label", typeof(string), "BaseType", typeof(int),
				"Speed", typeof(int), "Color", typeof(int), "CanCurve", typeof(bool))
			{
			}

			public LineTypeRow AddLineTypeRow(int LineTypeId, string TypeName, string Label, int BaseType, int Speed, int Color, bool CanCurve, FIELDRow parentFIELDRow)
			{
				// The parent FIELDRow goes first, then the seven values in declared order, with
				// CanCurve last.
				return AddRow(parentFIELDRow, LineTypeId, TypeName, Label, BaseType, Speed, Color, CanCurve);
			}
		}

		public class ImageListDataTable : TypedTable<ImageListRow>
		{
			/// <summary>
			/// Of the nine columns, Id and ZOrder are the last two, after the four file-name
			/// strings.
			/// </summary>
			public ImageListDataTable() : base("ImageList", b => new ImageListRow(b),
				"Title", typeof(string), "ItemType", typeof(int), "ImageType", typeof(int), "MainFile", typeof(string),
				"SelectionFile", typeof(string), "BallFile", typeof(string), "ToolboxFile", typeof(string),
				"Id", typeof(int), "ZOrder", typeof(int))
			{
			}

			public ImageListRow AddImageListRow(string Title, int ItemType, int ImageType, string MainFile, string SelectionFile, string BallFile, string ToolboxFile, int Id, int ZOrder, SPORTRow parentSPORTRow)
			{
				// A new image row needs its SPORT row as parent; ImageList is not nested under
				// FIELD.
				return AddRow(parentSPORTRow, Title, ItemType, ImageType, MainFile, SelectionFile, BallFile, ToolboxFile, Id, ZOrder);
			}
		}
		#endregion

		#region Row classes
		public class SPORTRow : TypedRow
		{
			/// <summary>
			/// The constructor is internal; outside this assembly, SPORTRow objects come only from
			/// the row factory given to SPORTDataTable.
			/// </summary>
			internal SPORTRow(DataRowBuilder oBuilder) : base(oBuilder)
			{
			}

			/// <summary>
			/// Each getter names its column exactly as declared in SPORTDataTable and converts the
			/// value through Get to the property's type.
			/// </summary>
			public string NAME { get { return Get<string>("NAME"); } }
			public string FIELD_EXTENSION { get { return Get<string>("FIELD_EXTENSION"); } }
			public string PLAN_EXTENSION { get { return Get<string>("PLAN_EXTENSION"); } }
			public int RECEIVE_MODE { get { return Get<int>("RECEIVE_MODE"); } }
			public string SHORT_NAME { get { return Get<string>("SHORT_NAME"); } }
			public int BG_COLOUR1 { get { return Get<int>("BG_COLOUR1"); } }
			public int BG_COLOUR2 { get { return Get<int>("BG_COLOUR2"); } }
			public int TEXT_COLOUR { get { return Get<int>("TEXT_COLOUR"); } }
			public int SELECT_COLOUR { get { return Get<int>("SELECT_COLOUR"); } }

			public FIELDRow[] GetFIELDRows()
			{
				// The relation name is the parent table name, an underscore and the child table
				// name, the pattern every GetChildren call in this class follows.
				return GetChildren<FIELDRow>("SPORT_FIELD");
			}

			public ImageListRow[] GetImageListRows()
			{
				// ImageList rows are reached from SPORT directly, not through a FIELD row.
				return GetChildren<ImageListRow>("SPORT_ImageList");
			}
		}

		public class FIELDRow : TypedRow
		{
			internal FIELDRow(DataRowBuilder oBuilder) : base(oBuilder)
			{
			}

			public string NAME { get { return Get<string>("NAME"); } }
			/// <summary>
			/// CanExtendHitLine comes back as bool and PixelScale as int, the same types
			/// FIELDDataTable declares.
			/// </summary>
			public bool CanExtendHitLine { get { return Get<bool>("CanExtendHitLine"); } }
			public int PixelScale { get { return Get<int>("PixelScale"); } }

			public OBJECTRow[] GetOBJECTRows()
			{
				// A FIELD row has two child relations, to OBJECT and to LineType, and each is read
				// by its own method.
				return GetChildren<OBJECTRow>("FIELD_OBJECT");
			}

			public LineTypeRow[] GetLineTypeRows()
			{
				return GetChildren<LineTypeRow>("FIELD_LineType");
			}
		}

		public class OBJECTRow : TypedRow
		{
			internal OBJECTRow(DataRowBuilder oBuilder) : base(oBuilder)
			{
			}

			public string NAME { get { return Get<string>("NAME"); } }
			public int TYPE { get { return Get<int>("TYPE"); } }
			public string FontName { get { return Get<string>("FontName"); } }
			public string Text { get { return Get<string>("Text"); } }
			public int Alpha { get { return Get<int>("Alpha"); } }

			/// <summary>
			/// OBJECT is the only table with three child relations, so the BOX, FILL and LINE rows
			/// of one object are fetched separately.
			/// </summary>
			public BOXRow[] GetBOXRows()
			{
				return GetChildren<BOXRow>("OBJECT_BOX");
			}

			public FILLRow[] GetFILLRows()
			{
				return GetChildren<FILLRow>("OBJECT_FILL");
			}

			public LINERow[] GetLINERows()
			{
				return GetChildren<LINERow>("OBJECT_LINE");
			}
		}

		public class BOXRow : TypedRow
		{
			internal BOXRow(DataRowBuilder oBuilder) : base(oBuilder)
			{
			}

			/// <summary>
			/// The edges come back as double and the angles as int, the types the BOX columns
			/// declare.
			/// </summary>
			public double LEFT { get { return Get<double>("LEFT"); } }
			public double TOP { get { return Get<double>("TOP"); } }
			public double RIGHT { get { return Get<double>("RIGHT"); } }
			public double BOTTOM { get { return Get<double>("BOTTOM"); } }
			public int START_ANG { get { return Get<int>("START_ANG"); } }
			public int END_ANG { get { return Get<int>("END_ANG"); } }
		}

		public class FILLRow : TypedRow
		{
			internal FILLRow(DataRowBuilder oBuilder) : base(oBuilder)
			{
			}

			/// <summary>
			/// The colour comes back as a plain int, with no conversion to a Color value here.
			/// </summary>
			public int COLOUR { get { return Get<int>("COLOUR"); } }
		}

		public class LINERow : TypedRow
		{
			internal LINERow(DataRowBuilder oBuilder) : base(oBuilder)
			{
			}

			/// <summary>
			/// Same name as FILLRow.COLOUR, but it reads the LINE table's own column.
			/// </summary>
			public int COLOUR { get { return Get<int>("COLOUR"); } }
			public int STYLE { get { return Get<int>("STYLE"); } }
			public int WIDTH { get { return Get<int>("WIDTH"); } }
		}

		public class LineTypeRow : TypedRow
		{
			internal LineTypeRow(DataRowBuilder oBuilder) : base(oBuilder)
			{
			}

			/// <summary>
			/// LineTypeId is read as an ordinary int column, like Speed and BaseType below.
			/// </summary>
			public int LineTypeId { get { return Get<int>("LineTypeId"); } }
			public string TypeName { get { return Get<string>("TypeName"); } }
			public string Label { get { return Get<string>("Label"); } }
			public int BaseType { get { return Get<int>("BaseType"); } }
			public int Speed { get { return Get<int>("Speed"); } }
			public int Color { get { return Get<int>("Color"); } }
			public bool CanCurve { get { return Get<bool>("CanCurve"); } }
		}

		public class ImageListRow : TypedRow
		{
			internal ImageListRow(DataRowBuilder oBuilder) : base(oBuilder)
			{
			}

			public string Title { get { return Get<string>("Title"); } }
			/// <summary>
			/// ItemType and ImageType come back as plain ints, not as enums.
			/// </summary>
			public int ItemType { get { return Get<int>("ItemType"); } }
			public int ImageType { get { return Get<int>("ImageType"); } }
			public string MainFile { get { return Get<string>("MainFile"); } }
			public string SelectionFile { get { return Get<string>("SelectionFile"); } }
			public string BallFile { get { return Get<string>("BallFile"); } }
			public string ToolboxFile { get { return Get<string>("ToolboxFile"); } }
			/// <summary>
			/// Id and ZOrder are int columns, read the same way as the other getters.
			/// </summary>
			public int Id { get { return Get<int>("Id"); } }
			public int ZOrder { get { return Get<int>("ZOrder"); } }
		}
		#endregion
	}
}
