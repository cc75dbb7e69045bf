/*
 * Tests ImageService against a fake HTTP handler that records each request's URL and body and
 * answers with a fixed status and JSON body. xUnit builds a new class instance per test, so the
 * request list starts empty in each test, and each test makes a single call and inspects
 * requests[0].
 */
using System.Net;
using System.Text;

namespace SharedPages.Tests;

public class ImageServiceTests
{
    /// <summary>
    /// Filled by the fake handler in call order.
    /// </summary>
    private readonly List<(string Url, string Body)> requests = new();

    /// <summary>
    /// Builds a service whose HttpClient never reaches the network: every request gets the given
    /// status and json, and json defaults to an empty body.
    /// </summary>
    private ImageService Service(HttpStatusCode status, string json = "") =>
        new(new HttpClient(new Answer(async r =>
        {
            // The body is null for requests without content, such as a plain GET.
            requests.Add((r.RequestUri.ToString(), r.Content == null ? null : await r.Content.ReadAsStringAsync()));
            return new HttpResponseMessage(status) { Content = new StringContent(json, Encoding.UTF8, "application/json") };
        })));

    [Fact]
    public async Task ImagesAreReadFromTheServiceAnswer()
    {
        var service = Service(HttpStatusCode.OK, """
            {"success":true,"message":"OK","data":[{"id":3,"entityType":"BannerAd","isMobile":false,
             "image":"/images/banner-web.png","url":"https://example.org/banner-web"}],"errors":null,"statusCode":200}
            """);

        var image = Assert.Single(await service.GetHomeWebImageAsync());

        // The web banner call asks for BannerAd with isMobile=false in the query string.
        Assert.Contains("/Public/random-image?entityType=BannerAd&isMobile=false", requests[0].Url);
        Assert.Equal((3, "BannerAd", "/images/banner-web.png", "https://example.org/banner-web"), (image.Id, image.EntityType, image.Image, image.Url));
    }

    [Fact]
    public async Task AFailingCallGivesAnEmptyList()
    {
        // A 500 answer with an empty body yields an empty list rather than an exception.
        Assert.Empty(await Service(HttpStatusCode.InternalServerError).GetSplashMobileImageAsync());
    }

    [Theory]
    [InlineData(HttpStatusCode.Created, true)]
    [InlineData(HttpStatusCode.OK, false)]
    public async Task AClickLogCountsOnlyWhenCreated(HttpStatusCode status, bool logged)
    {
        // Created (201) counts as logged, while OK (200) does not, although both are success
        // codes.
        Assert.Equal(logged, await Service(status).PostClickLogAsync("BannerAd", "Web", 3));
        Assert.EndsWith("/clicklogs", requests[0].Url);
        // The body is camel-case JSON of entity, device and id, in that order.
        Assert.Equal("""{"entity":"BannerAd","device":"Web","id":3}""", requests[0].Body);
    }

    /// <summary>
    /// Stands in for the network: SendAsync hands every request to the supplied delegate.
    /// </summary>
    private class Answer(Func<HttpRequestMessage, Task<HttpResponseMessage>> answer) : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token) => answer(request);
    }
}
