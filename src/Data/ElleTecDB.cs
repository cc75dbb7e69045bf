/*
 * Browser IndexedDB database built on IndexedDB.Blazor. The constructor passes the JS runtime,
 * database name and version to the base class, and each IndexedSet property is one typed
 * collection.
 */
using IndexedDB.Blazor;
using Microsoft.JSInterop;
using SharedPages.Data.model;
using System.Security.Principal;

namespace SharedPages.Data
{
    public class ElleTecDB : IndexedDb
    {
        public ElleTecDB(IJSRuntime JSRuntime, string name, int version) : base(JSRuntime, name, version)
        {
        }
        public IndexedSet<Formulas> Formulas { get; set; }
        public IndexedSet<UserDetails> UserDetail { get; set; }
        public IndexedSet<ImageDataModel> Images { get; set; }
        public IndexedSet<Events> RalreVans { get; set; }

    }
}
