// Stand-in for SimpleSQL (Echo17): one SQL statement with its bound arguments.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace SimpleSQL
{
	public class SQLiteCommand
	{
		protected SQLiteConnection _conn;
		readonly List<Binding> _bindings = new List<Binding>();

		public string CommandText { get; set; }

		protected internal SQLiteCommand(SQLiteConnection conn)
		{
			_conn = conn;
			CommandText = "";
		}

		class Binding
		{
			public string Name;
			public object Value;
		}

		public void Bind(string name, object val)
		{
			_bindings.Add(new Binding { Name = name, Value = val });
		}

		public void Bind(object val)
		{
			Bind(null, val);
		}

		public int ExecuteNonQuery()
		{
			if (_conn.Trace)
				UnityEngine.Debug.Log("Executing: " + this);
			var stmt = Prepare();
			try
			{
				var r = SQLite3.Step(stmt);
				// A statement that yields a row also counts as success here, and its change count
				// is returned. SimpleSQL's ExecuteNonQuery throws unless the step ends with Done.
				if (r == SQLite3.Result.Done || r == SQLite3.Result.Row)
					return SQLite3.Changes(_conn.Handle);
				throw SQLiteException.New(r, SQLite3.GetErrmsg(_conn.Handle));
			}
			finally
			{
				Finalize(stmt);
			}
		}

		public List<T> ExecuteQuery<T>() where T : new()
		{
			if (_conn.Trace)
				UnityEngine.Debug.Log("Executing Query: " + this);
			var result = new List<T>();
			var stmt = Prepare();
			try
			{
				int cols = SQLite3.ColumnCount(stmt);
				var setters = new Action<object, IntPtr, int>[cols];
				for (int i = 0; i < cols; i++)
				{
					string name = System.Runtime.InteropServices.Marshal.PtrToStringUni(SQLite3.ColumnName16(stmt, i));
					setters[i] = Setter(typeof(T), name);
				}
				SQLite3.Result r;
				while ((r = SQLite3.Step(stmt)) == SQLite3.Result.Row)
				{
					object obj = new T();
					for (int i = 0; i < cols; i++)
					{
						if (setters[i] != null)
							setters[i](obj, stmt, i);
					}
					result.Add((T)obj);
				}
				if (r != SQLite3.Result.Done)
					throw SQLiteException.New(r, SQLite3.GetErrmsg(_conn.Handle));
			}
			finally
			{
				Finalize(stmt);
			}
			return result;
		}

		public T ExecuteScalar<T>()
		{
			if (_conn.Trace)
				UnityEngine.Debug.Log("Executing Query: " + this);
			T val = default(T);
			var stmt = Prepare();
			try
			{
				var r = SQLite3.Step(stmt);
				if (r == SQLite3.Result.Row)
				{
					object v = ReadColumn(stmt, 0, typeof(T));
					if (v != null)
						val = (T)v;
				}
				else if (r != SQLite3.Result.Done)
					throw SQLiteException.New(r, SQLite3.GetErrmsg(_conn.Handle));
			}
			finally
			{
				Finalize(stmt);
			}
			return val;
		}

		static Action<object, IntPtr, int> Setter(Type type, string column)
		{
			// the member of exactly that name first (a row may hold both "ai" and "AI"), else any case
			const BindingFlags exact = BindingFlags.Public | BindingFlags.Instance;
			BindingFlags flags = type.GetProperty(column, exact) != null || type.GetField(column, exact) != null ? exact : exact | BindingFlags.IgnoreCase;
			var prop = type.GetProperty(column, flags);
			if (prop != null && prop.CanWrite)
			{
				var t = prop.PropertyType;
				return (obj, stmt, i) => {
					object v = ReadColumn(stmt, i, t);
					if (v != null)
						prop.SetValue(obj, v, null);
				};
			}
			var field = type.GetField(column, flags);
			if (field != null && !field.IsInitOnly)
			{
				var t = field.FieldType;
				return (obj, stmt, i) => {
					object v = ReadColumn(stmt, i, t);
					if (v != null)
						field.SetValue(obj, v);
				};
			}
			return null;
		}

		/// <summary>The cell converted to the given type; null for a NULL cell.</summary>
		internal static object ReadColumn(IntPtr stmt, int index, Type type)
		{
			if (SQLite3.ColumnType(stmt, index) == SQLite3.ColType.Null)
				return null;
			var under = Nullable.GetUnderlyingType(type);
			if (under != null)
				type = under;
			if (type == typeof(string))
				return SQLite3.ColumnString(stmt, index);
			if (type == typeof(int))
				return SQLite3.ColumnInt(stmt, index);
			if (type == typeof(bool))
				return SQLite3.ColumnInt(stmt, index) != 0;
			if (type == typeof(long))
				return SQLite3.ColumnInt64(stmt, index);
			if (type == typeof(double))
				return SQLite3.ColumnDouble(stmt, index);
			if (type == typeof(float))
				return (float)SQLite3.ColumnDouble(stmt, index);
			if (type == typeof(short))
				return (short)SQLite3.ColumnInt(stmt, index);
			if (type == typeof(byte))
				return (byte)SQLite3.ColumnInt(stmt, index);
			if (type == typeof(uint))
				return (uint)SQLite3.ColumnInt64(stmt, index);
			if (type == typeof(ulong))
				return (ulong)SQLite3.ColumnInt64(stmt, index);
			if (type == typeof(decimal))
				return (decimal)SQLite3.ColumnDouble(stmt, index);
			if (type == typeof(DateTime))
				return DateTime.Parse(SQLite3.ColumnString(stmt, index), System.Globalization.CultureInfo.InvariantCulture);
			if (type == typeof(byte[]))
				return SQLite3.ColumnByteArray(stmt, index);
			if (type == typeof(Guid))
				return new Guid(SQLite3.ColumnString(stmt, index));
			if (type.IsEnum)
				return Enum.ToObject(type, SQLite3.ColumnInt(stmt, index));
			if (type == typeof(object))
			{
				switch (SQLite3.ColumnType(stmt, index))
				{
					case SQLite3.ColType.Integer: return SQLite3.ColumnInt64(stmt, index);
					case SQLite3.ColType.Float: return SQLite3.ColumnDouble(stmt, index);
					case SQLite3.ColType.Blob: return SQLite3.ColumnByteArray(stmt, index);
					default: return SQLite3.ColumnString(stmt, index);
				}
			}
			throw new NotSupportedException("Don't know how to read " + type);
		}

		protected IntPtr Prepare()
		{
			var stmt = SQLite3.Prepare2(_conn.Handle, CommandText);
			BindAll(stmt);
			return stmt;
		}

		protected void Finalize(IntPtr stmt)
		{
			SQLite3.Finalize(stmt);
		}

		void BindAll(IntPtr stmt)
		{
			int nextIdx = 1;
			foreach (var b in _bindings)
			{
				int index = b.Name != null ? SQLite3.BindParameterIndex(stmt, b.Name) : nextIdx++;
				BindParameter(stmt, index, b.Value);
			}
		}

		internal static void BindParameter(IntPtr stmt, int index, object value)
		{
			// A value of a type not listed in this chain is bound as its invariant-culture text.
			// SimpleSQL throws NotSupportedException for a type it cannot store.
			if (value == null || value is DBNull)
				SQLite3.BindNull(stmt, index);
			else if (value is int || value is short || value is byte || value is sbyte || value is ushort)
				SQLite3.BindInt(stmt, index, Convert.ToInt32(value));
			else if (value is bool)
				SQLite3.BindInt(stmt, index, (bool)value ? 1 : 0);
			else if (value is long || value is uint || value is ulong)
				SQLite3.BindInt64(stmt, index, Convert.ToInt64(value));
			else if (value is float || value is double || value is decimal)
				SQLite3.BindDouble(stmt, index, Convert.ToDouble(value));
			else if (value is string)
				SQLite3.BindText(stmt, index, (string)value);
			else if (value is DateTime)
				SQLite3.BindText(stmt, index, ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
			else if (value is byte[])
				SQLite3.BindBlob(stmt, index, (byte[])value);
			else if (value is Enum)
				SQLite3.BindInt(stmt, index, Convert.ToInt32(value));
			else
				SQLite3.BindText(stmt, index, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
		}

		public override string ToString()
		{
			var sb = new StringBuilder(CommandText);
			int i = 0;
			foreach (var b in _bindings)
				sb.Append("\n ").Append(b.Name ?? (i++).ToString()).Append(": ").Append(b.Value);
			return sb.ToString();
		}
	}
}
