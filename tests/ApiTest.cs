/*
 * Test base that runs the real service in memory and calls its categories API over HTTP. xUnit
 * shares one ApiFactory across a test class, and each factory points the service at a new SQLite
 * file in the temp folder. xUnit also makes a new class instance for each test, so every test
 * sends its own random user and application id headers and works in an application of its own.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace GALREVAN.BaseService.Tests
{
    /// <summary>
    /// The real service in memory, on its own SQLite file
    /// </summary>
    public class ApiFactory : WebApplicationFactory<Program>
    {
        /// <summary>
        /// The file doesn't exist yet, so Program's EnsureCreated builds its tables on first start.
        /// </summary>
        protected override void ConfigureWebHost(IWebHostBuilder builder) =>
            builder.UseSetting("ConnectionStrings:BaseService", $"Data Source={Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db")}");
    }

    /// <summary>
    /// Calls the categories API as a user of an application of its own, new for each test
    /// </summary>
    public abstract class ApiTest : IClassFixture<ApiFactory>
    {
        protected readonly ApiFactory Factory;
        protected readonly HttpClient Client;

        protected ApiTest(ApiFactory factory)
        {
            Factory = factory;
            Client = factory.CreateClient();
            Client.DefaultRequestHeaders.Add("X-User-Id", Guid.NewGuid().ToString());
            Client.DefaultRequestHeaders.Add("X-Application-Id", Guid.NewGuid().ToString());
        }

        protected async Task<JsonElement> Send(HttpMethod method, string path, object body = null, HttpStatusCode expected = HttpStatusCode.OK)
        {
            // With no body, no content is sent, as for GET and DELETE.
            var request = new HttpRequestMessage(method, "/v1/categories" + path) { Content = body == null ? null : JsonContent.Create(body) };
            var response = await Client.SendAsync(request);
            Assert.Equal(expected, response.StatusCode);
            // Error answers are parsed too, so a test can check the message of a 400.
            return await response.Content.ReadFromJsonAsync<JsonElement>();
        }

        protected async Task<JsonElement> Create(string type, string code, Guid? parentId = null, int order = 0, int statusObj = 1) =>
            (await Send(HttpMethod.Post, "/" + type, new { code, name = code.ToUpper(), parentId, order, statusObj })).GetProperty("data");

        protected async Task<JsonElement> Get(string type, Guid id) => (await Send(HttpMethod.Get, $"/{type}/{id}")).GetProperty("data");

        protected async Task<string[]> List(string path) =>
            (await Send(HttpMethod.Get, path)).GetProperty("data").GetProperty("content").EnumerateArray().Select(x => x.GetProperty("code").GetString()).ToArray();
    }

    public static class JsonExtensions
    {
        public static string Text(this JsonElement element, string name) => element.GetProperty(name).ToString();

        public static Guid Id(this JsonElement element) => element.GetProperty("id").GetGuid();
    }
}
