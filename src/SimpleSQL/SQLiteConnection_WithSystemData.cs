/*
 * Opens connections whose commands return DataTables: CreateCommand builds
 * SQLiteCommand_WithSystemData objects, and Query uses one to run SQL with bound arguments.
 */
using System.Data;
using SimpleSQL;

namespace SimpleSQL
{
    public class SQLiteConnection_WithSystemData : SQLiteConnection
    {
        public SQLiteConnection_WithSystemData(string databasePath) : base(databasePath)
        {
        }

        public override SQLiteCommand CreateCommand (string cmdText, params object[] ps)
        {
            // Commands can only be created on an open connection; otherwise an SQLite error is
            // thrown.
            if (!_open)
                throw SQLiteException.New (SQLite3.Result.Error, "Cannot create commands from unopened database");
            
            var cmd = new SQLiteCommand_WithSystemData (this);
            cmd.CommandText = cmdText;
            foreach (var o in ps) {
                cmd.Bind (o);
            }
            return cmd;
        }

        public DataTable Query(string query, params object[] args)
        {
            // The cast succeeds because the CreateCommand override above always creates this
            // command type.
            SQLiteCommand_WithSystemData cmd = (SQLiteCommand_WithSystemData)CreateCommand(query, args);
            return cmd.ExecuteQuery();
        }
    }
}
