/*
 * Declares the asynchronous data-access contract for favorites (Formulas), user details, sponsors,
 * images and events. Most members return a Task, and callers await get, save, update or delete
 * calls per entity type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SharedPages.Data.model;

namespace SharedPages.Data.Interface;

public interface IService
{
    Task<List<Formulas>> GetFavoriteAsync();
    Task<int> SaveFavoriteAsync(Formulas newFavorite);
    Task<int> DeleteFavoriteAsync(Formulas deleteformula);
    Task<UserDetails> GetUserDetailsAsync();
    Task<int> UpdateUserDetailsAsync(UserDetails userDetails);

    Task<List<SponsorsModel>> GetSponsorsAsync();

    Task<SponsorsModel> GetSponsorAsync();

    Task<int> SaveSponsorsAsync(List<SponsorsModel> sponsors);

    void DeleteSponsorsAsync();

    /// <summary>
    /// Images can be saved as a batch or one at a time. The int result's meaning is left to
    /// implementations.
    /// </summary>
    Task<int> SaveImagesAsync(List<ImageDataModel> image);
    Task<int> SaveImageAsync(ImageDataModel image);

    Task<List<ImageDataModel>> GetImagesAsync();

    Task<ImageDataModel> GetImageByIdAsync(int id);

    Task<int> DeleteAllImagesAsync();

    Task<int> SaveRalreVansAsync(List<Events> events);

    Task<int> DeleteAllEventsAsync();

    Task<List<Events>> GetRalreVansAsync();

    /// <summary>
    /// The table is chosen by a runtime string, so the compiler cannot check the name.
    /// </summary>
    Task<int> ClearTableAsync(string tableName);
}
