/*
 * Downloads an image over HTTP and returns its bytes as a Base64 string. It returns null when the
 * server answers with a non-success status or the request throws. The URL is the ImageHost prefix
 * followed directly by the image name.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace SharedPages.Data
{
    public class ConvertImageToBase64
    {
        private static readonly HttpClient httpClient = new HttpClient();
        /// <summary>
        /// Joined to the image name with no separator, so the host must end with a slash or each
        /// name must start with one.
        /// </summary>
        public static string ImageHost { get; set; } = "https://images.example";

        public async Task<string> GetImageAsBase64Async(string imageName)
        {
            string encodedImageName = Uri.EscapeDataString(imageName);
            string imageUrl = $"{ImageHost}{imageName}";

            using HttpClient httpClient = new HttpClient();
            try
            {
                HttpResponseMessage response = await httpClient.GetAsync(imageUrl);

                if (response.IsSuccessStatusCode)
                {
                    using var memoryStream = new MemoryStream();
                    await response.Content.CopyToAsync(memoryStream);
                    return Convert.ToBase64String(memoryStream.ToArray());
                }
                return null;
            }
            catch (Exception ex)
            {              
                Console.WriteLine("Error: " + ex.Message);
            }
            return null;            
        }
    }
}
