// Stand-in for MonkeyCache (+ MonkeyCache.LiteDB): a barrel of values kept as JSON text with their expiry,
// in a LiteDB file under LocalApplicationData/<ApplicationId>/.
using System;
using System.IO;
using LiteDB;
using JsonSerializer = System.Text.Json.JsonSerializer;

namespace MonkeyCache
{
    public interface IBarrel
    {
        bool Exists(string key);

        T Get<T>(string key);

        void Add<T>(string key, T data, TimeSpan expireIn);

        bool IsExpired(string key);

        void Empty(params string[] key);
    }
}

namespace MonkeyCache.LiteDB
{
    public class Barrel : IBarrel
    {
        static readonly object gate = new object();
        static Barrel current;
        readonly ILiteCollection<Entry> entries;

        Barrel(string folder)
        {
            Directory.CreateDirectory(folder);
            entries = new LiteDatabase(Path.Combine(folder, "Barrel.db")).GetCollection<Entry>("barrel");
        }

        public static string ApplicationId { get; set; }

        public static IBarrel Current
        {
            get
            {
                lock (gate)
                {
                    if (string.IsNullOrEmpty(ApplicationId))
                        throw new InvalidOperationException("Barrel.ApplicationId must be set before the barrel is used.");
                    return current ??= new Barrel(Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), ApplicationId));
                }
            }
        }

        public bool Exists(string key) => entries.FindById(key) != null;

        /// <summary>The stored value (even if expired), or default when there is none.</summary>
        public T Get<T>(string key)
        {
            var entry = entries.FindById(key);
            return entry == null ? default : JsonSerializer.Deserialize<T>(entry.Contents);
        }

        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentException("A key is required.", nameof(key));
            entries.Upsert(new Entry
            {
                Id = key,
                Contents = JsonSerializer.Serialize(data),
                ExpirationTicks = DateTime.UtcNow.Add(expireIn).Ticks
            });
        }

        public bool IsExpired(string key)
        {
            var entry = entries.FindById(key);
            return entry == null || DateTime.UtcNow.Ticks > entry.ExpirationTicks;
        }

        public void Empty(params string[] key)
        {
            foreach (var k in key)
                entries.Delete(k);
        }

        /// <summary>One stored value: its JSON text and its expiry (UTC ticks).</summary>
        sealed class Entry
        {
            public string Id { get; set; }

            public string Contents { get; set; }

            public long ExpirationTicks { get; set; }
        }
    }
}
