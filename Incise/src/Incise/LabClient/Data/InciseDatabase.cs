using System;
using System.IO;

using Mono.Data.Sqlite;
using Incise.LabClient.BribefenDataStructureWrapper;

namespace Incise.LabClient.Data
{
    /// <summary>
    /// The lab client's SQLite database, a file in the data directory. Its tables come from the
    /// schema file shipped beside the program, run when the database file is created.
    /// </summary>
    internal static class InciseDatabase
    {
        private const string DATABASE_FILE_NAME = "Incise.db";
        private const string SCHEMA_FILE_NAME = "InciseSchema.sql";

        /// <summary>
        /// Runs one statement; namesAndValues holds each parameter's name followed by its value.
        /// Returns the number of rows changed.
        /// </summary>
        public static int Execute(string sql, params object[] namesAndValues)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; i < namesAndValues.Length; i += 2)
                {
                    command.Parameters.AddWithValue((string)namesAndValues[i], namesAndValues[i + 1]);
                }
                return command.ExecuteNonQuery();
            }
        }

        private static SqliteConnection Open()
        {
            string dataDirectory = BribefenFolderStructureWrapper.DataDirectory;
            Directory.CreateDirectory(dataDirectory);

            string databaseFile = Path.Combine(dataDirectory, DATABASE_FILE_NAME);
            bool bNewDatabase = !File.Exists(databaseFile);
            SqliteConnection connection = new SqliteConnection("Data Source=" + databaseFile);
            connection.Open();
            if (bNewDatabase)
            {
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(InciseDatabase).Assembly.Location), SCHEMA_FILE_NAME));
                    command.ExecuteNonQuery();
                }
            }
            return connection;
        }
    }
}
