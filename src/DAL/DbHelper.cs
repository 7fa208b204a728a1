using System.Configuration;
using System.Data;
using Npgsql;

namespace NsCAPDAL
{
    /// <summary>
    /// Shared plumbing of the data-access classes: one connection per call, values always passed
    /// as parameters, given as name/value pairs ("courseId", 3, ...).
    /// </summary>
    internal static class DbHelper
    {
        static readonly string ConnectionString = ConfigurationManager.ConnectionStrings["CAPConnection"].ConnectionString;

        static NpgsqlCommand Command(NpgsqlConnection connection, string sql, object[] args)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, connection);
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                command.Parameters.AddWithValue((string)args[i], args[i + 1] ?? System.DBNull.Value);
            }
            return command;
        }

        static NpgsqlConnection Open()
        {
            NpgsqlConnection connection = new NpgsqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>Runs the statements and returns each result set as a table, in order.</summary>
        public static DataSet Set(string sql, params object[] args)
        {
            using (NpgsqlConnection connection = Open())
            {
                DataSet ds = new DataSet();
                new NpgsqlDataAdapter(Command(connection, sql, args)).Fill(ds);
                return ds;
            }
        }

        public static DataTable Table(string sql, params object[] args)
        {
            return Set(sql, args).Tables[0];
        }

        /// <summary>Runs the statements (one batch, so one transaction) and returns the rows affected.</summary>
        public static int Execute(string sql, params object[] args)
        {
            using (NpgsqlConnection connection = Open())
            {
                return Command(connection, sql, args).ExecuteNonQuery();
            }
        }

        public static object Scalar(string sql, params object[] args)
        {
            using (NpgsqlConnection connection = Open())
            {
                return Command(connection, sql, args).ExecuteScalar();
            }
        }
    }
}
