// Stand-in for SimpleSQL (Echo17): a query result without a row class, as columns and rows.
using System.Collections.Generic;

namespace SimpleSQL
{
	public class SimpleDataColumn
	{
		public string name;
		public SQLite3.ColType type;

		public SimpleDataColumn(string name, SQLite3.ColType type)
		{
			this.name = name;
			this.type = type;
		}
	}

	public class SimpleDataRow
	{
		/// <summary>One value a column, in column order; a NULL cell is null.</summary>
		public List<object> fields = new List<object>();

		public object this[int index]
		{
			get { return fields[index]; }
		}
	}

	public class SimpleDataTable
	{
		public List<SimpleDataColumn> columns = new List<SimpleDataColumn>();
		public List<SimpleDataRow> rows = new List<SimpleDataRow>();
	}
}
