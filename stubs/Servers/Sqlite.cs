// Stand-in for the tool that built the game's SQLite database: runs SQL text into a new database file through libsqlite3.
using System;
using System.Runtime.InteropServices;

namespace Servers
{
    internal static class Sqlite
    {
        [DllImport("sqlite3", EntryPoint = "sqlite3_open")]
        private static extern int Open(byte[] filename, out IntPtr db);

        [DllImport("sqlite3", EntryPoint = "sqlite3_exec")]
        private static extern int Exec(IntPtr db, byte[] sql, IntPtr callback, IntPtr arg, out IntPtr errmsg);

        [DllImport("sqlite3", EntryPoint = "sqlite3_close")]
        private static extern int Close(IntPtr db);

        [DllImport("sqlite3", EntryPoint = "sqlite3_free")]
        private static extern void Free(IntPtr p);

        private static byte[] Utf8z(string s)
        {
            return System.Text.Encoding.UTF8.GetBytes(s + "\0");
        }

        /// <summary>Runs each script into the database file at path.</summary>
        public static void Build(string path, string[] scripts)
        {
            IntPtr db;
            if (Open(Utf8z(path), out db) != 0)
                throw new InvalidOperationException("sqlite3_open failed: " + path);
            try
            {
                foreach (string sql in scripts)
                {
                    IntPtr err;
                    if (Exec(db, Utf8z(sql), IntPtr.Zero, IntPtr.Zero, out err) != 0)
                    {
                        string msg = Marshal.PtrToStringUTF8(err);
                        Free(err);
                        throw new InvalidOperationException("sqlite3_exec: " + msg);
                    }
                }
            }
            finally
            {
                Close(db);
            }
        }
    }
}
