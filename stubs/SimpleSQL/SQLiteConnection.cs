// Stand-in for SimpleSQL (Echo17): an open SQLite database file and the queries run on it.
using System;
using System.Collections.Generic;

namespace SimpleSQL
{
	public class SQLiteConnection : IDisposable
	{
		protected bool _open;

		public IntPtr Handle { get; private set; }
		public string DatabasePath { get; private set; }
		public bool Trace { get; set; }

		public SQLiteConnection(string databasePath)
		{
			DatabasePath = databasePath;
			IntPtr handle;
			var r = SQLite3.Open(databasePath, out handle, SQLite3.OpenFlags.ReadWrite | SQLite3.OpenFlags.Create | SQLite3.OpenFlags.FullMutex);
			Handle = handle;
			if (r != SQLite3.Result.OK)
			{
				string msg = handle != IntPtr.Zero ? SQLite3.GetErrmsg(handle) : r.ToString();
				if (handle != IntPtr.Zero)
					SQLite3.Close(handle);
				Handle = IntPtr.Zero;
				throw SQLiteException.New(r, "Could not open database file: " + databasePath + " (" + msg + ")");
			}
			_open = true;
			SQLite3.BusyTimeout(handle, 100);
		}

		public virtual SQLiteCommand CreateCommand(string cmdText, params object[] ps)
		{
			if (!_open)
				throw SQLiteException.New(SQLite3.Result.Error, "Cannot create commands from unopened database");
			var cmd = new SQLiteCommand(this);
			cmd.CommandText = cmdText;
			foreach (var o in ps)
				cmd.Bind(o);
			return cmd;
		}

		/// <summary>Runs a statement that returns no rows; the number of rows it changed.</summary>
		public int Execute(string query, params object[] args)
		{
			return CreateCommand(query, args).ExecuteNonQuery();
		}

		/// <summary>One T per row, its fields and properties set from the columns of the same name.</summary>
		public List<T> Query<T>(string query, params object[] args) where T : new()
		{
			return CreateCommand(query, args).ExecuteQuery<T>();
		}

		public T ExecuteScalar<T>(string query, params object[] args)
		{
			return CreateCommand(query, args).ExecuteScalar<T>();
		}

		public void Close()
		{
			if (_open && Handle != IntPtr.Zero)
			{
				var r = SQLite3.Close(Handle);
				if (r != SQLite3.Result.OK)
					throw SQLiteException.New(r, SQLite3.GetErrmsg(Handle));
			}
			_open = false;
			Handle = IntPtr.Zero;
		}

		public void Dispose()
		{
			Close();
		}
	}
}
