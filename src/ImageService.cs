/*
 * Fetches image and event lists from an HTTP API and posts click logs, all through the injected
 * HttpClient. Each public getter builds a query string from ProdURL, an entityType, an isMobile
 * flag and, for the images endpoint, a count, then hands it to GetImagesFromApiAsync, which
 * deserializes the JSON and turns any failure into an empty list. Because ProdURL is static,
 * setting it redirects the later requests of every instance.
 */
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Net.Http.Json;
using SharedPages.Data.model;

public class ImageService
{
    private readonly HttpClient _httpClient;
    /// <summary>
    /// Static and settable, so one assignment changes the base address that every ImageService
    /// instance uses from then on.
    /// </summary>
    public static string ProdURL { get; set; } = "https://adminapi-prod.example/api";
    string UatURL = "https://adminapi-uat.example/api";

    public ImageService(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    // Generic function to fetch images from any API
    private async Task<List<ImageDataModel>> GetImagesFromApiAsync(string url)
    {
        try
        {
            // GetFromJsonAsync throws on a non-success status or on malformed JSON, and both cases
            // land in the catch below.
            var response = await _httpClient.GetFromJsonAsync<ApiResponse>(url);
            // A JSON null body or a missing Data property both fall back to an empty list, so
            // callers never receive null.
            return response?.Data ?? new List<ImageDataModel>(); // Return the list of images
        }
        catch (Exception ex)
        {
            // Only the part before '?' is logged, which keeps the query parameters, including the
            // key, out of the console.
            Console.WriteLine($"Error fetching images from URL {url.Split('?')[0]}: {ex.Message}");
            return new List<ImageDataModel>(); // Return an empty list in case of failure
        }
    }

    // Function to fetch one random splash web image (single)
    public Task<List<ImageDataModel>> GetSplashWebImageAsync()
    {
        // The random-image endpoint is read through the same list-shaped ApiResponse as the
        // multi-image calls.
        string url = $"{ProdURL}/Public/random-image?entityType=SplashPage&isMobile=false&encryptedKey=YOUR_ENCRYPTED_KEY";

        return GetImagesFromApiAsync(url);
    }

    public Task<List<ImageDataModel>> GetSplashMobileImageAsync()
    {
        string url = $"{ProdURL}/Public/random-image?entityType=SplashPage&isMobile=true&encryptedKey=YOUR_ENCRYPTED_KEY";

        return GetImagesFromApiAsync(url);
    }

    public Task<List<ImageDataModel>> GetHomeWebImageAsync()
    {
        string url = $"{ProdURL}/Public/random-image?entityType=BannerAd&isMobile=false&encryptedKey=YOUR_ENCRYPTED_KEY";
        return GetImagesFromApiAsync(url); 
    }

    public Task<List<ImageDataModel>> GetHomeMobileImageAsync()
    {
        string url = $"{ProdURL}/Public/random-image?entityType=BannerAd&isMobile=true&encryptedKey=YOUR_ENCRYPTED_KEY";
        return GetImagesFromApiAsync(url);
    }

    public Task<List<ImageDataModel>> GetSplashWebImagesAsync()
    {
        // The images endpoint takes a count: splash requests ask for 5 and banner requests ask for
        // 15.
        string url = $"{ProdURL}/Public/images?entityType=SplashPage&isMobile=false&count=5&encryptedKey=YOUR_ENCRYPTED_KEY";

        return GetImagesFromApiAsync(url);
    }

    public Task<List<ImageDataModel>> GetSplashMobileImagesAsync()
    {
        string url = $"{ProdURL}/Public/images?entityType=SplashPage&isMobile=true&count=5&encryptedKey=YOUR_ENCRYPTED_KEY";

        return GetImagesFromApiAsync(url);
    }

    // Function to fetch multiple home web images
    public Task<List<ImageDataModel>> GetHomeWebImagesAsync()
    {
        string url = $"{ProdURL}/Public/images?entityType=BannerAd&isMobile=false&count=15&encryptedKey=YOUR_ENCRYPTED_KEY";

        return GetImagesFromApiAsync(url);
    }

    // Function to fetch multiple home mobile images
    public Task<List<ImageDataModel>> GetHomeMobileImagesAsync()
    {
        string url = $"{ProdURL}/Public/images?entityType=BannerAd&isMobile=true&count=15&encryptedKey=YOUR_ENCRYPTED_KEY";

        return GetImagesFromApiAsync(url);
    }

    public async Task<List<Events>> GetEventsAsync()
    {
        try
        {
            // Events come from the same images endpoint with entityType=RalreVan and a different
            // response type, so its JSON shape must match RalreVanApiResponse.
            var response = await _httpClient.GetFromJsonAsync<RalreVanApiResponse>($"{ProdURL}/Public/images?entityType=RalreVan&isMobile=true&count=10&encryptedKey=YOUR_ENCRYPTED_KEY");
            return response?.Data ?? new List<Events>(); // Return the list of events
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error fetching events: {ex.Message}");
            return new List<Events>(); // Return an empty list in case of failure
        }
    }

    public async Task<bool> PostClickLogAsync(string entity, string device, int id)
    {
        try
        {
            // Serialized as a JSON object with the properties entity, device and id.
            var requestBody = new { entity, device, id };

            // PostAsJsonAsync does not throw on error statuses, so only transport or serialization
            // failures reach the catch.
            var response = await _httpClient.PostAsJsonAsync($"{ProdURL}/clicklogs", requestBody);

            // Only 201 Created counts as success; any other status, even 200, returns false
            // without throwing.
            if (response.StatusCode == System.Net.HttpStatusCode.Created)
            {
                return true;
            }

            return false;
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error posting click log: {ex.Message}");
            return false;
        }
    }

}
