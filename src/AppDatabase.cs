/*
 * Opens an async SQLite connection at dbPath and, before the constructor returns, waits on
 * CreateTableAsync for Formulas, UserDetails, SponsorsModel, ImageDataModel and Events, so callers
 * get a database whose tables exist.
 */
namespace SharedPages
{
    public class AppDatabase
    {

        public readonly SQLite.SQLiteAsyncConnection _database;
        public AppDatabase(string dbPath)
        {
            {
                _database = new SQLite.SQLiteAsyncConnection(dbPath);
                _database.CreateTableAsync<Formulas>().Wait();
                _database.CreateTableAsync<UserDetails>().Wait();
                _database.CreateTableAsync<Data.SponsorsModel>().Wait();
                _database.CreateTableAsync<Data.model.ImageDataModel>().Wait();
                _database.CreateTableAsync<Data.model.Events>().Wait();
            }
        }


    }
}
