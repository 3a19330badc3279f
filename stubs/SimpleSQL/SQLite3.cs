// Stand-in for SimpleSQL (Echo17): the native SQLite calls, over the system's libsqlite3.
using System;
using System.Runtime.InteropServices;

namespace SimpleSQL
{
	public static class SQLite3
	{
		public enum Result : int
		{
			OK = 0, Error = 1, Internal = 2, Perm = 3, Abort = 4, Busy = 5, Locked = 6, NoMem = 7,
			ReadOnly = 8, Interrupt = 9, IOError = 10, Corrupt = 11, NotFound = 12, Full = 13,
			CannotOpen = 14, LockErr = 15, Empty = 16, SchemaChngd = 17, TooBig = 18,
			Constraint = 19, Mismatch = 20, Misuse = 21, NotImplementedLFS = 22, AccessDenied = 23,
			Format = 24, Range = 25, NonDBFile = 26, Notice = 27, Warning = 28,
			Row = 100, Done = 101
		}

		public enum ColType : int
		{
			Integer = 1, Float = 2, Text = 3, Blob = 4, Null = 5
		}

		[Flags]
		public enum OpenFlags : int
		{
			ReadOnly = 1, ReadWrite = 2, Create = 4, FullMutex = 0x10000
		}

		const string Lib = "sqlite3";
		static readonly IntPtr Transient = new IntPtr(-1);

		[DllImport(Lib, EntryPoint = "sqlite3_open_v2", CallingConvention = CallingConvention.Cdecl)]
		static extern Result sqlite3_open_v2(byte[] filename, out IntPtr db, int flags, IntPtr zvfs);

		/// <summary>
		/// This binds sqlite3_close_v2, which returns OK even while statements are still
		/// unfinalized and closes the connection only once the last one is finalized. SimpleSQL's
		/// Close binds sqlite3_close, which returns Busy in that case.
		/// </summary>
		[DllImport(Lib, EntryPoint = "sqlite3_close_v2", CallingConvention = CallingConvention.Cdecl)]
		public static extern Result Close(IntPtr db);

		[DllImport(Lib, EntryPoint = "sqlite3_busy_timeout", CallingConvention = CallingConvention.Cdecl)]
		public static extern Result BusyTimeout(IntPtr db, int milliseconds);

		[DllImport(Lib, EntryPoint = "sqlite3_changes", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Changes(IntPtr db);

		[DllImport(Lib, EntryPoint = "sqlite3_prepare_v2", CallingConvention = CallingConvention.Cdecl)]
		static extern Result sqlite3_prepare_v2(IntPtr db, byte[] sql, int numBytes, out IntPtr stmt, IntPtr pzTail);

		[DllImport(Lib, EntryPoint = "sqlite3_step", CallingConvention = CallingConvention.Cdecl)]
		public static extern Result Step(IntPtr stmt);

		[DllImport(Lib, EntryPoint = "sqlite3_reset", CallingConvention = CallingConvention.Cdecl)]
		public static extern Result Reset(IntPtr stmt);

		[DllImport(Lib, EntryPoint = "sqlite3_finalize", CallingConvention = CallingConvention.Cdecl)]
		public static extern Result Finalize(IntPtr stmt);

		[DllImport(Lib, EntryPoint = "sqlite3_last_insert_rowid", CallingConvention = CallingConvention.Cdecl)]
		public static extern long LastInsertRowid(IntPtr db);

		[DllImport(Lib, EntryPoint = "sqlite3_errmsg16", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr sqlite3_errmsg16(IntPtr db);

		[DllImport(Lib, EntryPoint = "sqlite3_bind_parameter_index", CallingConvention = CallingConvention.Cdecl)]
		static extern int sqlite3_bind_parameter_index(IntPtr stmt, byte[] name);

		[DllImport(Lib, EntryPoint = "sqlite3_bind_null", CallingConvention = CallingConvention.Cdecl)]
		public static extern int BindNull(IntPtr stmt, int index);

		[DllImport(Lib, EntryPoint = "sqlite3_bind_int", CallingConvention = CallingConvention.Cdecl)]
		public static extern int BindInt(IntPtr stmt, int index, int val);

		[DllImport(Lib, EntryPoint = "sqlite3_bind_int64", CallingConvention = CallingConvention.Cdecl)]
		public static extern int BindInt64(IntPtr stmt, int index, long val);

		[DllImport(Lib, EntryPoint = "sqlite3_bind_double", CallingConvention = CallingConvention.Cdecl)]
		public static extern int BindDouble(IntPtr stmt, int index, double val);

		[DllImport(Lib, EntryPoint = "sqlite3_bind_text16", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		static extern int sqlite3_bind_text16(IntPtr stmt, int index, string val, int n, IntPtr free);

		[DllImport(Lib, EntryPoint = "sqlite3_bind_blob", CallingConvention = CallingConvention.Cdecl)]
		static extern int sqlite3_bind_blob(IntPtr stmt, int index, byte[] val, int n, IntPtr free);

		[DllImport(Lib, EntryPoint = "sqlite3_column_count", CallingConvention = CallingConvention.Cdecl)]
		public static extern int ColumnCount(IntPtr stmt);

		[DllImport(Lib, EntryPoint = "sqlite3_column_name16", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr ColumnName16(IntPtr stmt, int index);

		[DllImport(Lib, EntryPoint = "sqlite3_column_type", CallingConvention = CallingConvention.Cdecl)]
		public static extern ColType ColumnType(IntPtr stmt, int index);

		[DllImport(Lib, EntryPoint = "sqlite3_column_int", CallingConvention = CallingConvention.Cdecl)]
		public static extern int ColumnInt(IntPtr stmt, int index);

		[DllImport(Lib, EntryPoint = "sqlite3_column_int64", CallingConvention = CallingConvention.Cdecl)]
		public static extern long ColumnInt64(IntPtr stmt, int index);

		[DllImport(Lib, EntryPoint = "sqlite3_column_double", CallingConvention = CallingConvention.Cdecl)]
		public static extern double ColumnDouble(IntPtr stmt, int index);

		[DllImport(Lib, EntryPoint = "sqlite3_column_text16", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr sqlite3_column_text16(IntPtr stmt, int index);

		[DllImport(Lib, EntryPoint = "sqlite3_column_blob", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr sqlite3_column_blob(IntPtr stmt, int index);

		[DllImport(Lib, EntryPoint = "sqlite3_column_bytes", CallingConvention = CallingConvention.Cdecl)]
		public static extern int ColumnBytes(IntPtr stmt, int index);

		static byte[] Utf8z(string s)
		{
			return System.Text.Encoding.UTF8.GetBytes(s + "\0");
		}

		public static Result Open(string filename, out IntPtr db, OpenFlags flags)
		{
			return sqlite3_open_v2(Utf8z(filename), out db, (int)flags, IntPtr.Zero);
		}

		public static IntPtr Prepare2(IntPtr db, string query)
		{
			IntPtr stmt;
			var r = sqlite3_prepare_v2(db, Utf8z(query), -1, out stmt, IntPtr.Zero);
			if (r != Result.OK)
				throw SQLiteException.New(r, GetErrmsg(db));
			return stmt;
		}

		public static string GetErrmsg(IntPtr db)
		{
			return Marshal.PtrToStringUni(sqlite3_errmsg16(db));
		}

		public static int BindParameterIndex(IntPtr stmt, string name)
		{
			return sqlite3_bind_parameter_index(stmt, Utf8z(name));
		}

		public static int BindText(IntPtr stmt, int index, string val)
		{
			// The exact UTF-16 byte count is passed, so text with an embedded NUL character is
			// bound whole. SimpleSQL passes -1, which stops the text at the first NUL.
			return sqlite3_bind_text16(stmt, index, val, val.Length * 2, Transient);
		}

		public static int BindBlob(IntPtr stmt, int index, byte[] val)
		{
			return sqlite3_bind_blob(stmt, index, val, val.Length, Transient);
		}

		/// <summary>The cell as text; null for a NULL cell.</summary>
		public static string ColumnString(IntPtr stmt, int index)
		{
			IntPtr p = sqlite3_column_text16(stmt, index);
			return p == IntPtr.Zero ? null : Marshal.PtrToStringUni(p);
		}

		public static byte[] ColumnByteArray(IntPtr stmt, int index)
		{
			IntPtr p = sqlite3_column_blob(stmt, index);
			int length = ColumnBytes(stmt, index);
			var result = new byte[length];
			if (length > 0)
				Marshal.Copy(p, result, 0, length);
			return result;
		}
	}
}
