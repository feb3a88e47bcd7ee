/*
 * Opens the app's SQLite database lazily and hands the same connection to every caller.
 */
using System;
using System.IO;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.DAL.Interfaces;
using SQLite;

namespace DORVENEX.Common.Services
{
    /// <summary>
    /// One connection to the app's database, a file in the app's data folder.
    /// </summary>
    public class SqLiteConnectionProvider : ISqLiteConnectionProvider
    {
        /// <summary>
        /// Lazy in its default mode is thread-safe, so concurrent first calls still create one
        /// connection; DbName is read only at that first call.
        /// </summary>
        private readonly Lazy<SQLiteConnection> _connection;

        public SqLiteConnectionProvider(ISettingsProvider settingsProvider)
        {
            _connection = new Lazy<SQLiteConnection>(() => new SQLiteConnection(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), settingsProvider.DbName)));
        }

        public SQLiteConnection GetConnection()
        {
            return _connection.Value;
        }
    }
}
