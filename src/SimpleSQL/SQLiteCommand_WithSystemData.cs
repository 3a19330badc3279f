/*
 * Runs a prepared SQL statement and copies its result set into a System.Data DataTable.
 * ExecuteQuery creates one Object-typed column for each result column. It then steps through the
 * rows and reads each cell according to the type SQLite reports for it, using GetDataType to map
 * that type's name to a .NET type. The statement is finalized after stepping stops.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using SimpleSQL;

namespace SimpleSQL
{
    public class SQLiteCommand_WithSystemData: SQLiteCommand
    {
        internal SQLiteCommand_WithSystemData(SQLiteConnection conn) : base(conn) {

        }

        public DataTable ExecuteQuery()
        {
            if (_conn.Trace)
                UnityEngine.Debug.Log("Executing Query: " + this);
            
            var stmt = Prepare();
            
            DataTable tbl = new DataTable();
            DataRow row;

            int cols = SQLite3.ColumnCount(stmt);
            Type colType;

            for (int i = 0; i < cols; i++) {
                // Columns are typed as Object so that one column can hold different .NET types
                // from row to row.
                tbl.Columns.Add(new DataColumn(Marshal.PtrToStringUni((IntPtr)SQLite3.ColumnName16(stmt, i)), typeof(Object)));
            }

            // Any step result other than Row ends the loop, including reaching the end of the
            // results.
            while (SQLite3.Step(stmt) == SQLite3.Result.Row) {
                row = tbl.NewRow();
                for (int i = 0; i < cols; i++) {
                    // The type is looked up for each cell inside the row loop, so the same column
                    // can give an int in one row and a string in another.
                    colType = GetDataType(SQLite3.ColumnType(stmt, i).ToString());

                    if (colType == typeof(Int32)) {
                        // An integer beyond the 32-bit range is kept whole as an Int64.
                        long value = SQLite3.ColumnInt64(stmt, i);
                        row[i] = value >= Int32.MinValue && value <= Int32.MaxValue ? (object)(int)value : value;
                    }
                    else if (colType == typeof(Int64)) {
                        row[i] = SQLite3.ColumnInt64(stmt, i);
                    }
                    else if (colType == typeof(Double)) {
                        row[i] = SQLite3.ColumnDouble(stmt, i);
                    }
                    else if (colType == typeof(String)) {
                        row[i] = SQLite3.ColumnString(stmt, i);
                    }
                    else if (colType == typeof(DateTime)) {
                        // Convert.ToDateTime parses the stored text using the current culture's
                        // date formats.
                        row[i] = Convert.ToDateTime(SQLite3.ColumnString(stmt, i));
                    }
                    else if (colType == typeof(Byte[])) {
                        row[i] = SQLite3.ColumnByteArray(stmt, i);
                    }
                    else if (colType == typeof(Object)) {
                        // A null text result is stored as DBNull.Value, which is how DataRow cells
                        // represent missing values.
                        row[i] = (object)SQLite3.ColumnString(stmt, i) ?? DBNull.Value;
                    }
                    else {
                        row[i] = DBNull.Value;
                    }
                }
                tbl.Rows.Add(row);
            }

            // The statement is finalized only after the loop, once every row has been copied.
            Finalize(stmt);
            return tbl;
        }

        /// <summary>
        /// The name is trimmed and lowercased first, so " INTEGER " matches "integer" and gives
        /// Int32. Matching is exact except for varchar, which matches any name containing it, and
        /// names that match nothing fall back to String.
        /// </summary>
        static Type GetDataType(string sqlColType)
        {
            sqlColType = sqlColType.Trim().ToLower();

            if (sqlColType == "integer")
            {
                return typeof(Int32);
            }
            else if (sqlColType == "bigint")
            {
                return typeof(Int64);
            }
            else if (sqlColType == "float")
            {
                return typeof(Double);
            }
            else if (sqlColType.Contains("varchar"))
            {
                return typeof(String);
            }
            else if (sqlColType == "datetime")
            {
                return typeof(DateTime);
            }
            else if (sqlColType == "blob")
            {
                return typeof(Byte[]);
            }
            else if (sqlColType == "text")
            {
                return typeof(String);
            }
            else if (sqlColType == "null")
            {
                return typeof(Object);
            }
            else
            {
                return typeof(String);
            }
        }
    }
}
