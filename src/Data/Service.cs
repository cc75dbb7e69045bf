/*
 * Implements IService as a thin layer over the sqlite-net async connection held by AppDatabase.
 * Each method runs one query, insert or delete against the table mapped from a model type.
 * Favorites are rows of the Formulas table, and user details are read as the first row of their
 * table. Sponsors, images and Events records are saved in bulk and cleared as whole tables.
 */
using SharedPages.Data;
using SharedPages.Data.Interface;
using SharedPages.Data.model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SharedPages.Data
{
    public class Service : IService
    {
        private readonly AppDatabase db;

        public Service(AppDatabase database)
        {
            db = database;
        }
        /// <summary>
        /// Leaves db null, and every method dereferences db, so an instance built this way throws
        /// NullReferenceException on any call.
        /// </summary>
        public Service()
        {

        }
        public Task<List<Formulas>> GetFavoriteAsync()
        {
            return db._database.Table<Formulas>().ToListAsync();
        }

        public Task<int> SaveFavoriteAsync(Formulas newFavorite)
        {
            return db._database.InsertAsync(newFavorite);
        }
        public Task<int> DeleteFavoriteAsync(Formulas deleteformula)
        {
            return db._database.DeleteAsync(deleteformula);
        }

        public Task<UserDetails> GetUserDetailsAsync()
        {
            return db._database.Table<UserDetails>().FirstOrDefaultAsync();
        }

        public Task<int> UpdateUserDetailsAsync(UserDetails userDetails)
        {
            // Replaces the row with the same primary key or inserts a new one, so repeated saves
            // with an unchanged key keep a single user row.
            return db._database.InsertOrReplaceAsync(userDetails);
        }

        public Task<List<SponsorsModel>> GetSponsorsAsync()
        {
            return db._database.Table<SponsorsModel>().ToListAsync();
        }
        public Task<SponsorsModel> GetSponsorAsync()
        {
            return db._database.Table<SponsorsModel>().FirstOrDefaultAsync();
        }

        public Task<int> SaveSponsorsAsync(List<SponsorsModel> sponsors)
        {
            // The true argument runs all inserts in one transaction, so a failing row leaves none
            // of the list saved.
            return db._database.InsertAllAsync(sponsors, true);
        }

        public void DeleteSponsorsAsync()
        {
            // Blocks the caller until the delete finishes despite the Async name; errors surface
            // wrapped in AggregateException.
            db._database.DeleteAllAsync<SponsorsModel>().Wait();
        }

        public Task<int> SaveImagesAsync(List<ImageDataModel> image)
        {
            return db._database.InsertAllAsync(image, true);
        }
        public Task<int> SaveImageAsync(ImageDataModel image)
        {
            return db._database.InsertAsync(image);
        }
        public Task<List<ImageDataModel>> GetImagesAsync()
        {
            return db._database.Table<ImageDataModel>().ToListAsync();
        }
        public Task<ImageDataModel> GetImageByIdAsync(int id)
        {
            return db._database.Table<ImageDataModel>()
                .Where(i => i.Id == id)
                .FirstOrDefaultAsync();
        }
        public Task<int> DeleteAllImagesAsync()
        {
            return db._database.DeleteAllAsync<ImageDataModel>();
        }

        public Task<int> ClearTableAsync(string tableName)
        {
            // The name is double-quoted with inner quotes doubled so it is read as one identifier:
            // a"b becomes DELETE FROM "a""b", and null gives an empty quoted name.
            return db._database.ExecuteAsync($"DELETE FROM \"{tableName?.Replace("\"", "\"\"")}\"");
        }
        public Task<int> SaveRalreVansAsync(List<Events> events)
        {
            return db._database.InsertAllAsync(events, true);
        }
        public Task<int> DeleteAllEventsAsync()
        {
            return db._database.DeleteAllAsync<Events>();
        }
        public Task<List<Events>> GetRalreVansAsync()
        {
            return db._database.Table<Events>()
                .ToListAsync();
        }
    }
}
