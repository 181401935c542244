/*
 * Typed in-memory model of a training plan. Four tables are declared as pairs of column name and
 * type, then linked parent to child. Each table has an Add method that builds its rows, and each
 * row class reads its columns by name and walks to its child rows.
 */
using System;
using System.Data;

namespace peltevo.SportPro2.XML
{
	/// <summary>
	/// Typed DataSet of a training plan file (.spl): the Plan holds its Sections, a Section its
	/// Drills and Players. The XML is nested.
	/// </summary>
	public class Planner : DataSet
	{
		#region Tables
		/// <summary>
		/// Each table is assigned once in the constructor and has a private setter, so callers see
		/// the same instances that were added to Tables.
		/// </summary>
		public PlanDataTable Plan { get; private set; }
		public SectionDataTable Section { get; private set; }
		public DrillDataTable Drill { get; private set; }
		public PlayerDataTable Player { get; private set; }
		#endregion

		public Planner()
		{
			DataSetName = "Planner";
			Plan = new PlanDataTable();
			Section = new SectionDataTable();
			Drill = new DrillDataTable();
			Player = new PlayerDataTable();
			// Parents are listed ahead of their children, and all four tables join the DataSet
			// before any NestUnder call.
			Tables.AddRange(new DataTable[] { Plan, Section, Drill, Player });
			Section.NestUnder(this, Plan);
			// Drill and Player are both nested under Section, so one Section row can own rows of
			// both kinds.
			Drill.NestUnder(this, Section);
			Player.NestUnder(this, Section);
		}

		#region Table classes
		public class PlanDataTable : TypedTable<PlanRow>
		{
			/// <summary>
			/// After the row factory, the arguments alternate column name and column type; the
			/// lambda turns each DataRowBuilder into a PlanRow, so the rows of this table come out
			/// typed.
			/// </summary>
			public PlanDataTable() : base("Plan", b => new PlanRow(b),
				"Title", typeof(string), "Description", typeof(string), "DateCreated", typeof(DateTime))
			{
			}

			public PlanRow AddPlanRow(string Title, string Description, DateTime DateCreated)
			{
				// The parent is null because Plan is nested under no table here; the three values
				// follow the column order declared above.
				return AddRow(null, Title, Description, DateCreated);
			}
		}

		public class SectionDataTable : TypedTable<SectionRow>
		{
			public SectionDataTable() : base("Section", b => new SectionRow(b),
				"SectionTitle", typeof(string), "Description", typeof(string), "ShowDescription", typeof(bool),
				"ShowDrills", typeof(bool), "ShowPlayers", typeof(bool), "SortOrder", typeof(int))
			{
			}

			public SectionRow AddSectionRow(string SectionTitle, string Description, bool ShowDescription, bool ShowDrills, bool ShowPlayers, int SortOrder, PlanRow parentPlanRow)
			{
				// The parent PlanRow goes first, followed by the six values in declared order.
				return AddRow(parentPlanRow, SectionTitle, Description, ShowDescription, ShowDrills, ShowPlayers, SortOrder);
			}
		}

		public class DrillDataTable : TypedTable<DrillRow>
		{
			/// <summary>
			/// Layout sits between FieldScale and FieldW, and AddDrillRow passes its values in the
			/// same order, so any new column has to go into both at the same position.
			/// </summary>
			public DrillDataTable() : base("Drill", b => new DrillRow(b),
				"FilePath", typeof(string), "Comments", typeof(string), "Rotation", typeof(int), "SortOrder", typeof(int),
				"FieldX", typeof(float), "FieldY", typeof(float), "FieldScale", typeof(float), "Layout", typeof(int),
				"FieldW", typeof(float), "FieldH", typeof(float))
			{
			}

			public DrillRow AddDrillRow(string FilePath, string Comments, int Rotation, int SortOrder, float FieldX, float FieldY, float FieldScale, int Layout, float FieldW, float FieldH, SectionRow parentSectionRow)
			{
				// Ten values follow the parent Section row: two strings, two ints, three floats,
				// an int, then two floats.
				return AddRow(parentSectionRow, FilePath, Comments, Rotation, SortOrder, FieldX, FieldY, FieldScale, Layout, FieldW, FieldH);
			}
		}

		public class PlayerDataTable : TypedTable<PlayerRow>
		{
			public PlayerDataTable() : base("Player", b => new PlayerRow(b),
				"Name", typeof(string), "Position", typeof(string), "Comments", typeof(string), "SortOrder", typeof(int))
			{
			}

			public PlayerRow AddPlayerRow(string Name, string Position, string Comments, int SortOrder, SectionRow parentSectionRow)
			{
				return AddRow(parentSectionRow, Name, Position, Comments, SortOrder);
			}
		}
		#endregion

		#region Row classes
		public class PlanRow : TypedRow
		{
			internal PlanRow(DataRowBuilder oBuilder) : base(oBuilder)
			{
			}

			/// <summary>
			/// Each getter names its column exactly as declared in PlanDataTable and converts the
			/// value through Get to the property's type.
			/// </summary>
			public string Title { get { return Get<string>("Title"); } }
			public string Description { get { return Get<string>("Description"); } }
			public DateTime DateCreated { get { return Get<DateTime>("DateCreated"); } }

			public SectionRow[] GetSectionRows()
			{
				// The relation name is the parent table name, an underscore and the child table
				// name, the pattern every GetChildren call here follows.
				return GetChildren<SectionRow>("Plan_Section");
			}
		}

		public class SectionRow : TypedRow
		{
			internal SectionRow(DataRowBuilder oBuilder) : base(oBuilder)
			{
			}

			public string SectionTitle { get { return Get<string>("SectionTitle"); } }
			public string Description { get { return Get<string>("Description"); } }
			public bool ShowDescription { get { return Get<bool>("ShowDescription"); } }
			public bool ShowPlayers { get { return Get<bool>("ShowPlayers"); } }
			public int SortOrder { get { return Get<int>("SortOrder"); } }

			public DrillRow[] GetDrillRows()
			{
				return GetChildren<DrillRow>("Section_Drill");
			}

			/// <summary>
			/// Players use a relation separate from drills, so the two lists of a section are read
			/// independently.
			/// </summary>
			public PlayerRow[] GetPlayerRows()
			{
				return GetChildren<PlayerRow>("Section_Player");
			}
		}

		public class DrillRow : TypedRow
		{
			internal DrillRow(DataRowBuilder oBuilder) : base(oBuilder)
			{
			}

			public string FilePath { get { return Get<string>("FilePath"); } }
			/// <summary>
			/// Comments reads this table's own Comments column; PlayerRow reads a column of the
			/// same name in a different table.
			/// </summary>
			public string Comments { get { return Get<string>("Comments"); } }
			public int Rotation { get { return Get<int>("Rotation"); } }
			public float FieldX { get { return Get<float>("FieldX"); } }
			public float FieldY { get { return Get<float>("FieldY"); } }
			public float FieldScale { get { return Get<float>("FieldScale"); } }
			public int Layout { get { return Get<int>("Layout"); } }
			public float FieldW { get { return Get<float>("FieldW"); } }
			public float FieldH { get { return Get<float>("FieldH"); } }
			public int SortOrder { get { return Get<int>("SortOrder"); } }
		}

		public class PlayerRow : TypedRow
		{
			internal PlayerRow(DataRowBuilder oBuilder) : base(oBuilder)
			{
			}

			public string Name { get { return Get<string>("Name"); } }
			public string Position { get { return Get<string>("Position"); } }
			public string Comments { get { return Get<string>("Comments"); } }
			/// <summary>
			/// Like the other tables here, Player keeps SortOrder as a plain int column.
			/// </summary>
			public int SortOrder { get { return Get<int>("SortOrder"); } }
		}
		#endregion
	}
}
