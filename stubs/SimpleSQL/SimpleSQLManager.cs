// Stand-in for SimpleSQL (Echo17): the scene component that copies a database asset to a working file and queries it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SimpleSQL
{
	public class SimpleSQLManager : MonoBehaviour, IDisposable
	{
		/// <summary>The database file's bytes.</summary>
		public TextAsset databaseFile;
		/// <summary>Name of the working copy under persistentDataPath when changeWorkingName is set.</summary>
		public string workingName;
		public bool changeWorkingName;
		/// <summary>Copy the asset over an existing working file.</summary>
		public bool overwriteIfExists;
		public bool debugTrace;

		SQLiteConnection _db;

		void Awake()
		{
			Open();
		}

		public string WorkingPath
		{
			get
			{
				string name = changeWorkingName && !string.IsNullOrEmpty(workingName) ? workingName : databaseFile.name;
				return Path.Combine(Application.persistentDataPath, name);
			}
		}

		/// <summary>Copies the asset to the working file (unless it is there and may stay) and opens it.
		/// Does nothing while no database asset is set, so it runs again at the first query.</summary>
		void Open()
		{
			if (_db != null || databaseFile == null)
				return;
			string path = WorkingPath;
			if (overwriteIfExists || !File.Exists(path))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllBytes(path, databaseFile.bytes);
			}
			_db = new SQLiteConnection(path);
		}

		SQLiteConnection Connection
		{
			get
			{
				Open();
				if (_db == null)
					throw SQLiteException.New(SQLite3.Result.CannotOpen, "SimpleSQLManager has no database file");
				_db.Trace = debugTrace;
				return _db;
			}
		}

		public List<T> Query<T>(string sql, params object[] args) where T : new()
		{
			return Connection.Query<T>(sql, args);
		}

		/// <summary>The first row as a T; recordExists says whether there was one (default(T) if not).</summary>
		public T QueryFirstRecord<T>(out bool recordExists, string sql, params object[] args) where T : new()
		{
			List<T> list = Connection.Query<T>(sql, args);
			recordExists = list.Count > 0;
			return recordExists ? list[0] : default(T);
		}

		public SimpleDataTable QueryGeneric(string sql, params object[] args)
		{
			SQLiteConnection conn = Connection;
			if (conn.Trace)
				Debug.Log("Executing Query: " + sql);
			var table = new SimpleDataTable();
			IntPtr stmt = SQLite3.Prepare2(conn.Handle, sql);
			try
			{
				int index = 1;
				foreach (var a in args)
					SQLiteCommand.BindParameter(stmt, index++, a);
				int cols = SQLite3.ColumnCount(stmt);
				bool typed = false;
				for (int i = 0; i < cols; i++)
					table.columns.Add(new SimpleDataColumn(System.Runtime.InteropServices.Marshal.PtrToStringUni(SQLite3.ColumnName16(stmt, i)), SQLite3.ColType.Null));
				SQLite3.Result r;
				while ((r = SQLite3.Step(stmt)) == SQLite3.Result.Row)
				{
					var row = new SimpleDataRow();
					for (int i = 0; i < cols; i++)
					{
						if (!typed)
							table.columns[i].type = SQLite3.ColumnType(stmt, i);
						row.fields.Add(SQLiteCommand.ReadColumn(stmt, i, typeof(object)));
					}
					typed = true;
					table.rows.Add(row);
				}
				if (r != SQLite3.Result.Done)
					throw SQLiteException.New(r, SQLite3.GetErrmsg(conn.Handle));
			}
			finally
			{
				SQLite3.Finalize(stmt);
			}
			return table;
		}

		public int Execute(string sql, params object[] args)
		{
			return Connection.Execute(sql, args);
		}

		public void Close()
		{
			if (_db != null)
				_db.Close();
			_db = null;
		}

		public void Dispose()
		{
			Close();
		}

		void OnDestroy()
		{
			Close();
		}
	}
}
