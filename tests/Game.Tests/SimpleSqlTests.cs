/*
 * Checks that SQLiteConnection_WithSystemData.Query returns a DataTable whose column names are the
 * select's aliases and whose cells each take the type of the stored value, not a type fixed per
 * column. Each test gets its own temp folder and a fresh database, and Dispose deletes that
 * folder.
 */
using System;
using System.Data;
using System.IO;
using SimpleSQL;
using Xunit;

public class SimpleSqlTests : IDisposable
{
	readonly string dir;
	readonly string dbPath;

	public SimpleSqlTests()
	{
		dir = Path.Combine(Path.GetTempPath(), "simplesql-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		dbPath = Path.Combine(dir, "test.db");
		using (var setup = new SQLiteConnection(dbPath))
		{
			// price and note have no declared type, so each row can store a different kind of
			// value in them.
			setup.Execute("CREATE TABLE item (id INTEGER PRIMARY KEY, name TEXT, price, icon BLOB, note)");
			setup.Execute("INSERT INTO item VALUES (?, ?, ?, ?, ?)", 1, "sword", 12.5, new byte[] { 1, 2, 3 }, null);
			setup.Execute("INSERT INTO item VALUES (?, ?, ?, ?, ?)", 2, "shield", 7, null, 42);
			// This id is above the 32-bit range, so it checks that such an integer reads back as
			// an Int64.
			setup.Execute("INSERT INTO item VALUES (?, ?, ?, ?, ?)", 5000000000L, "bow", 3, null, null);
		}
	}

	public void Dispose()
	{
		// The delete is recursive so the database file goes with its folder; the using blocks have
		// closed the connections by then.
		Directory.Delete(dir, true);
	}

	[Fact]
	public void Query_TypesEachCellByItsStoredValue_NullAsDBNull_AliasesAsColumnNames()
	{
		DataTable tbl;
		using (var conn = new SQLiteConnection_WithSystemData(dbPath))
		{
			tbl = conn.Query("SELECT id AS itemId, name, price, icon, note AS remark FROM item WHERE id >= ? ORDER BY id", 1);
		}

		Assert.Equal(new[] { "itemId", "name", "price", "icon", "remark" },
			new[] { tbl.Columns[0].ColumnName, tbl.Columns[1].ColumnName, tbl.Columns[2].ColumnName, tbl.Columns[3].ColumnName, tbl.Columns[4].ColumnName });
		Assert.Equal(3, tbl.Rows.Count);

		DataRow first = tbl.Rows[0];
		Assert.Equal(1, first["itemId"]);
		Assert.Equal("sword", first["name"]);
		Assert.Equal(12.5, first["price"]);
		Assert.Equal(new byte[] { 1, 2, 3 }, first["icon"]);
		Assert.Equal(DBNull.Value, first["remark"]);

		// The same columns hold other types in the next row: price was stored as an integer,
		// icon as NULL and remark as an integer.
		DataRow second = tbl.Rows[1];
		Assert.Equal(7, second["price"]);
		Assert.Equal(DBNull.Value, second["icon"]);
		Assert.Equal(42, second["remark"]);

		// An integer beyond the 32-bit range reads whole, as an Int64.
		Assert.Equal(5000000000L, tbl.Rows[2]["itemId"]);
	}
}
