/*
 * Checks the generic SQLite Repository against a temporary database file. It covers insert and
 * then update by Id, filtering, ascending and descending sorts, counts, removal by entity and by
 * predicate, and the single-row instance. The nested provider hands the repository one open
 * connection, which the test closes and whose file it deletes afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORVENEX.DAL.Entities;
using DORVENEX.DAL.Interfaces;
using DORVENEX.DAL.Services;
using SQLite;
using Xunit;

namespace DORVENEX.Tests
{
    public class RepositoryTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty database
        /// file.
        /// </summary>
        private readonly ConnectionProvider _provider = new ConnectionProvider(Path.GetTempFileName());

        public void Dispose()
        {
            // Closing first releases the file so it can be deleted.
            _provider.Connection.Dispose();
            File.Delete(_provider.Connection.DatabasePath);
        }

        [Fact]
        public void SaveInsertsThenUpdatesTheSameRow()
        {
            var repository = new Repository<SearchPhase>(_provider);
            var phase = new SearchPhase { Phase = "salt", HitCount = 1 };

            repository.Save(phase);
            // Inserting assigns the generated Id, so the second Save updates that row instead of
            // adding one.
            Assert.True(phase.Id > 0);
            phase.HitCount = 2;
            repository.Save(phase);

            var stored = Assert.Single(repository.GetAll());
            Assert.Equal((phase.Id, "salt", 2), (stored.Id, stored.Phase, stored.HitCount));
        }

        [Fact]
        public void QueriesFilterSortCountAndRemove()
        {
            var repository = new Repository<SearchPhase>(_provider);
            foreach (var (word, hits) in new[] { ("salt", 3), ("pepper", 1), ("sugar", 2), ("sage", 4) })
            {
                repository.Save(new SearchPhase { Phase = word, HitCount = hits });
            }
            string[] Words(IEnumerable<SearchPhase> phases) => phases.Select(p => p.Phase).ToArray();

            Assert.Equal(new[] { "salt", "sage" }, Words(repository.GetAll(p => p.Phase.StartsWith("sa"))));
            // Ascending by hits: pepper 1, sugar 2, salt 3, sage 4.
            Assert.Equal(new[] { "pepper", "sugar", "salt", "sage" }, Words(repository.GetAll(p => p.HitCount)));
            Assert.Equal(new[] { "sage", "salt", "sugar", "pepper" }, Words(repository.GetAllDesc(p => p.HitCount)));
            // Only salt (3) and sage (4) have more than 2 hits.
            Assert.Equal((4, 2), (repository.Count(), repository.Count(p => p.HitCount > 2)));

            repository.Remove(repository.GetAll(p => p.Phase == "pepper").Single());
            repository.RemoveAll(p => p.HitCount > 2);
            // pepper goes by entity, and salt and sage by predicate, leaving sugar.
            Assert.Equal(new[] { "sugar" }, Words(repository.GetAll()));
        }

        [Fact]
        public void GetSingleInstanceCreatesOneRowOnce()
        {
            var repository = new Repository<UserEntity>(_provider);

            var first = repository.GetSingleInstance();
            Assert.Equal(1, repository.Count());
            first.Name = "Anna";
            repository.Save(first);

            // The second call returns the saved row rather than creating another one.
            Assert.Equal(("Anna", 1), (repository.GetSingleInstance().Name, repository.Count()));
        }

        internal sealed class ConnectionProvider : ISqLiteConnectionProvider
        {
            public readonly SQLiteConnection Connection;

            public ConnectionProvider(string path)
            {
                Connection = new SQLiteConnection(path);
            }

            public SQLiteConnection GetConnection() => Connection;
        }
    }
}
