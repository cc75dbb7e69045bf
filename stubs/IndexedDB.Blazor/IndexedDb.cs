// Stand-in for the NuGet package IndexedDB.Blazor (not served by the registry): only the members the
// pages call. Each set of a database is kept in the browser's localStorage, under "name.SetName",
// through the IJSRuntime it is handed, so what is saved survives a reload.
using System.Collections;
using System.Reflection;
using System.Text.Json;
using Microsoft.JSInterop;

namespace IndexedDB.Blazor
{
    public interface IIndexedDbFactory
    {
        Task<T> Create<T>() where T : IndexedDb;
        Task<T> Create<T>(string name, int version) where T : IndexedDb;
    }

    public class IndexedDbFactory : IIndexedDbFactory
    {
        private readonly IJSRuntime jsRuntime;

        public IndexedDbFactory(IJSRuntime jsRuntime)
        {
            this.jsRuntime = jsRuntime;
        }

        /// <summary>The database is named after its class.</summary>
        public Task<T> Create<T>() where T : IndexedDb => Create<T>(typeof(T).Name, 1);

        /// <summary>The version does not split the store: one name, one store.</summary>
        public async Task<T> Create<T>(string name, int version) where T : IndexedDb
        {
            var db = (T)Activator.CreateInstance(typeof(T), jsRuntime, name, version);
            await db.Load();
            return db;
        }
    }

    public abstract class IndexedDb : IDisposable
    {
        private readonly IJSRuntime jsRuntime;
        private readonly string name;

        protected IndexedDb(IJSRuntime jsRuntime, string name, int version)
        {
            this.jsRuntime = jsRuntime;
            this.name = name;
        }

        private IEnumerable<PropertyInfo> SetProperties => GetType().GetProperties()
            .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(IndexedSet<>));

        internal async Task Load()
        {
            foreach (var property in SetProperties)
            {
                var json = await jsRuntime.InvokeAsync<string>("localStorage.getItem", $"{name}.{property.Name}");
                var set = (IIndexedSet)Activator.CreateInstance(property.PropertyType);
                set.Read(json);
                property.SetValue(this, set);
            }
        }

        /// <summary>Writes every set back; returns how many records are stored.</summary>
        public async Task<int> SaveChanges()
        {
            var count = 0;
            foreach (var property in SetProperties)
            {
                var set = (IIndexedSet)property.GetValue(this);
                count += set.Count;
                await jsRuntime.InvokeVoidAsync("localStorage.setItem", $"{name}.{property.Name}", set.Write());
            }
            return count;
        }

        public void Dispose()
        {
        }
    }

    internal interface IIndexedSet
    {
        int Count { get; }
        void Read(string json);
        string Write();
    }

    public class IndexedSet<T> : IEnumerable<T>, IIndexedSet
    {
        private static readonly PropertyInfo Key = typeof(T).GetProperty("Id");
        private List<T> items = new();

        public int Count => items.Count;

        /// <summary>A record whose key is already stored replaces the stored one.</summary>
        public void Add(T item)
        {
            Remove(item);
            items.Add(item);
        }

        /// <summary>Matches by key, since callers hand in their own copy of the record.</summary>
        public bool Remove(T item) => items.RemoveAll(x => Equals(Key.GetValue(x), Key.GetValue(item))) > 0;

        public void Clear() => items.Clear();

        void IIndexedSet.Read(string json) => items = string.IsNullOrEmpty(json) ? new() : JsonSerializer.Deserialize<List<T>>(json);

        string IIndexedSet.Write() => JsonSerializer.Serialize(items);

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
