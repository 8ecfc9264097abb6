// Stands in for Akavache.Sqlite3's SQLitePersistentBlobCache: objects kept as JSON in a SQLite file through Microsoft.Data.Sqlite, with expiry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Splat;

namespace Akavache.Sqlite3
{
    public class SQLitePersistentBlobCache : IDisposable
    {
        private readonly object locker = new object();
        private readonly SqliteConnection connection;

        public SQLitePersistentBlobCache(string databaseFile)
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(databaseFile));
            Directory.CreateDirectory(directory);
            this.connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = databaseFile }.ToString());
            this.connection.Open();
            this.Execute("CREATE TABLE IF NOT EXISTS CacheElement (Key TEXT PRIMARY KEY, TypeName TEXT, Value TEXT, Expiration INTEGER, CreatedAt INTEGER)");
        }

        public IObservable<T> GetObject<T>(string key)
        {
            return this.Run(() =>
            {
                var rows = this.Select("SELECT Value FROM CacheElement WHERE Key = $key AND Expiration > $now", ("$key", key));
                if (rows.Count == 0)
                {
                    throw new KeyNotFoundException($"The given key '{key}' was not present in the cache.");
                }

                return Deserialize<T>(rows[0]);
            });
        }

        public IObservable<IDictionary<string, T>> GetObjects<T>(IEnumerable<string> keys)
        {
            return this.Run(() =>
            {
                IDictionary<string, T> result = new Dictionary<string, T>();
                foreach (var key in keys.Distinct())
                {
                    var rows = this.Select("SELECT Value FROM CacheElement WHERE Key = $key AND Expiration > $now", ("$key", key));
                    if (rows.Count > 0)
                    {
                        result[key] = Deserialize<T>(rows[0]);
                    }
                }

                return result;
            });
        }

        public IObservable<IEnumerable<T>> GetAllObjects<T>()
        {
            return this.Run(() => this.Select("SELECT Value FROM CacheElement WHERE TypeName = $type AND Expiration > $now", ("$type", typeof(T).FullName))
                                      .Select(Deserialize<T>)
                                      .ToList()
                                      .AsEnumerable());
        }

        public IObservable<Unit> InsertObject<T>(string key, T value, DateTimeOffset? absoluteExpiration = null)
        {
            return this.InsertAllObjects(new Dictionary<string, T> { [key] = value }, absoluteExpiration);
        }

        public IObservable<Unit> InsertAllObjects<T>(IDictionary<string, T> keyValuePairs, DateTimeOffset? absoluteExpiration = null)
        {
            return this.Run(() =>
            {
                var expiration = (absoluteExpiration ?? DateTimeOffset.MaxValue).UtcTicks;
                foreach (var pair in keyValuePairs)
                {
                    this.Execute(
                        "INSERT OR REPLACE INTO CacheElement (Key, TypeName, Value, Expiration, CreatedAt) VALUES ($key, $type, $value, $expiration, $now)",
                        ("$key", pair.Key), ("$type", typeof(T).FullName), ("$value", JsonConvert.SerializeObject(pair.Value, Settings)), ("$expiration", expiration));
                }

                return Unit.Default;
            });
        }

        public IObservable<Unit> InvalidateObject<T>(string key)
        {
            return this.Run(() => this.Execute("DELETE FROM CacheElement WHERE Key = $key", ("$key", key)));
        }

        public IObservable<Unit> InvalidateObjects<T>(IEnumerable<string> keys)
        {
            return this.Run(() =>
            {
                foreach (var key in keys)
                {
                    this.Execute("DELETE FROM CacheElement WHERE Key = $key", ("$key", key));
                }

                return Unit.Default;
            });
        }

        public IObservable<Unit> InvalidateAllObjects<T>()
        {
            return this.Run(() => this.Execute("DELETE FROM CacheElement WHERE TypeName = $type", ("$type", typeof(T).FullName)));
        }

        public IObservable<Unit> InvalidateAll()
        {
            return this.Run(() => this.Execute("DELETE FROM CacheElement"));
        }

        public IObservable<Unit> Vacuum()
        {
            return this.Run(() =>
            {
                this.Execute("DELETE FROM CacheElement WHERE Expiration <= $now");
                return this.Execute("VACUUM");
            });
        }

        public IObservable<Unit> Flush()
        {
            return Observable.Return(Unit.Default);
        }

        public void Dispose()
        {
            lock (this.locker)
            {
                this.connection.Dispose();
            }
        }

        private static JsonSerializerSettings Settings => Locator.Current.GetService<JsonSerializerSettings>() ?? new JsonSerializerSettings();

        private static T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json, Settings);

        private IObservable<T> Run<T>(Func<T> action)
        {
            try
            {
                lock (this.locker)
                {
                    return Observable.Return(action());
                }
            }
            catch (Exception ex)
            {
                return Observable.Throw<T>(ex);
            }
        }

        private SqliteCommand Command(string sql, (string Name, object Value)[] parameters)
        {
            var command = this.connection.CreateCommand();
            command.CommandText = sql;
            command.Parameters.AddWithValue("$now", DateTimeOffset.UtcNow.UtcTicks);
            foreach (var parameter in parameters.Where(p => p.Name != "$now"))
            {
                command.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
            }

            return command;
        }

        private Unit Execute(string sql, params (string Name, object Value)[] parameters)
        {
            using (var command = this.Command(sql, parameters))
            {
                command.ExecuteNonQuery();
            }

            return Unit.Default;
        }

        private List<string> Select(string sql, params (string Name, object Value)[] parameters)
        {
            var result = new List<string>();
            using (var command = this.Command(sql, parameters))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    result.Add(reader.GetString(0));
                }
            }

            return result;
        }
    }
}
