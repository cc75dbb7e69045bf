/*
 * Loads and saves a UserDetails record asynchronously; loading may yield null.
 */
using SharedPages.Models;

namespace SharedPages.Data.Interface;

public interface IService
{
    Task<UserDetails?> GetUserDetailsAsync();
    Task UpdateUserDetailsAsync(UserDetails userDetails);
}
