using System;
using System.Data;
using System.Linq;

namespace peltevo.SportPro2.XML
{
	/// <summary>
	/// Base of the typed tables of SportInfoDataSet and Planner: a hidden auto-increment key,
	/// a hidden key of the parent row (so the XML nests), the visible columns in file order and
	/// typed rows.
	/// </summary>
	public class TypedTable<TRow> : DataTable where TRow : TypedRow
	{
		private Func<DataRowBuilder, TRow> fnNewRow;
		private string[] asColumns;

		public TRow this[int iIndex] { get { return (TRow)Rows[iIndex]; } }
		public string KeyColumn { get { return TableName + "_Id"; } }

		/// <summary>
		/// aoColumns holds the visible columns as name, type pairs.
		/// </summary>
		public TypedTable(string sName, Func<DataRowBuilder, TRow> fnNewRow, params object[] aoColumns) : base(sName)
		{
			this.fnNewRow = fnNewRow;
			DataColumn oKey = Columns.Add(KeyColumn, typeof(int));
			oKey.AutoIncrement = true;
			oKey.ColumnMapping = MappingType.Hidden;
			asColumns = new string[aoColumns.Length / 2];
			for (int i = 0; i < asColumns.Length; i++)
			{
				asColumns[i] = (string)aoColumns[i * 2];
				Columns.Add(asColumns[i], (Type)aoColumns[i * 2 + 1]);
			}
		}

		/// <summary>
		/// Adds the nested relation from the parent table's key to a hidden column of this table.
		/// </summary>
		public void NestUnder<TParent>(DataSet oSet, TypedTable<TParent> oParent) where TParent : TypedRow
		{
			DataColumn oChildKey = Columns.Add(oParent.KeyColumn, typeof(int));
			oChildKey.ColumnMapping = MappingType.Hidden;
			DataRelation oRel = new DataRelation(oParent.TableName + "_" + TableName, oParent.Columns[oParent.KeyColumn], oChildKey);
			oRel.Nested = true;
			oSet.Relations.Add(oRel);
		}

		/// <summary>
		/// Adds a row with the visible values in column order under the given parent row.
		/// </summary>
		public TRow AddRow(DataRow oParent, params object[] aoValues)
		{
			TRow oRow = (TRow)NewRow();
			for (int i = 0; i < aoValues.Length; i++)
			{
				oRow[asColumns[i]] = aoValues[i] ?? DBNull.Value;
			}
			if (oParent != null)
			{
				oRow.SetParentRow(oParent);
			}
			Rows.Add(oRow);
			return oRow;
		}

		protected override Type GetRowType()
		{
			return typeof(TRow);
		}

		protected override DataRow NewRowFromBuilder(DataRowBuilder oBuilder)
		{
			return fnNewRow(oBuilder);
		}
	}

	/// <summary>
	/// Base of the typed rows: an empty value reads as "", 0 or false.
	/// </summary>
	public class TypedRow : DataRow
	{
		protected TypedRow(DataRowBuilder oBuilder) : base(oBuilder)
		{
		}

		protected T Get<T>(string sColumn)
		{
			object o = this[sColumn];
			if (o == DBNull.Value)
			{
				return typeof(T) == typeof(string) ? (T)(object)"" : default(T);
			}
			return (T)o;
		}

		protected T[] GetChildren<T>(string sRelation) where T : DataRow
		{
			return GetChildRows(sRelation).Cast<T>().ToArray();
		}
	}
}
