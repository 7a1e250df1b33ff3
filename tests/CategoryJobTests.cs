/*
 * Checks each job of the categories API end to end through the helpers of ApiTest: listing,
 * getting, finding by code, update, reorder, patch, ACL, delete, bulk delete, the code check and
 * SignalR broadcasts. Each test sets up the categories it needs in its own application and expects
 * only those back. Most answers are read from their data envelope, but delete answers come back
 * bare, because the base controller returns them unwrapped.
 */
using System.Text.Json;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;

namespace GALREVAN.BaseService.Tests
{
    /// <summary>
    /// One test for each job of the categories API
    /// </summary>
    public class CategoryJobTests(ApiFactory factory) : ApiTest(factory)
    {
        [Fact]
        public async Task ListsEveryTypeOrOneType()
        {
            // Orders 1 and 2 fix the listing order across the two types.
            await Create("fruit", "apple", order: 1);
            await Create("veg", "leek", order: 2);

            Assert.Equal(new[] { "apple", "leek" }, await List(""));
            Assert.Equal(new[] { "leek" }, await List("/veg"));
        }

        [Fact]
        public async Task GetsById()
        {
            var apple = await Create("fruit", "apple");

            Assert.Equal("APPLE", (await Get("fruit", apple.Id())).Text("name"));
        }

        [Fact]
        public async Task CreatesAndFindsByCode()
        {
            var apple = await Create("fruit", "apple", statusObj: 1);
            Assert.Equal("fruit", apple.Text("type"));

            var found = (await Send(HttpMethod.Get, "/fruit/by-code/apple")).GetProperty("data");
            Assert.Equal(apple.Id(), found.Id());
            // Status is the stored byte, so Active, sent as statusObj 1, reads back as "1".
            Assert.Equal("1", found.Text("status"));
        }

        [Fact]
        public async Task Updates()
        {
            var apple = await Create("fruit", "apple");

            // PUT sends the whole category; statusObj 0 is Inactive and reads back as status "0".
            var updated = await Send(HttpMethod.Put, $"/fruit/{apple.Id()}", new { code = "apple", name = "Red apple", statusObj = 0 });

            Assert.Equal("Red apple", updated.GetProperty("data").Text("name"));
            Assert.Equal("0", (await Get("fruit", apple.Id())).Text("status"));
        }

        [Fact]
        public async Task Reorders()
        {
            var apple = await Create("fruit", "apple", order: 1);
            var pear = await Create("fruit", "pear", order: 2);

            // The body is a list of id and order pairs; swapping 1 and 2 puts pear before apple.
            await Send(HttpMethod.Put, "/fruit/reorder", new[] { new { id = apple.Id(), order = 2 }, new { id = pear.Id(), order = 1 } });

            Assert.Equal(new[] { "pear", "apple" }, await List("/fruit"));
        }

        [Fact]
        public async Task PatchesOnlyTheFieldsSent()
        {
            var apple = await Create("fruit", "apple");

            var patched = await Send(HttpMethod.Patch, $"/fruit/{apple.Id()}", new { name = "Green apple" });
            Assert.Equal("Green apple", patched.GetProperty("data").Text("name"));

            var stored = await Get("fruit", apple.Id());
            Assert.Equal("Green apple", stored.Text("name"));
            // Code was not sent, so it keeps its stored value.
            Assert.Equal("apple", stored.Text("code"));
        }

        [Fact]
        public async Task SavesTheAcl()
        {
            var apple = await Create("fruit", "apple");

            await Send(HttpMethod.Put, $"/fruit/{apple.Id()}/ACL", new { objectIds = new[] { "u1" }, objectCodes = new[] { "admins" } });

            // The ACL comes back on the category as aclObject, camel-cased like all members.
            var acl = (await Get("fruit", apple.Id())).GetProperty("aclObject");
            Assert.Equal("u1", acl.GetProperty("objectIds")[0].GetString());
            Assert.Equal("admins", acl.GetProperty("objectCodes")[0].GetString());
        }

        [Fact]
        public async Task Deletes()
        {
            var apple = await Create("fruit", "apple");

            var deleted = await Send(HttpMethod.Delete, $"/fruit/{apple.Id()}");

            // The delete answer is not wrapped in data, so its id is read at the top level.
            Assert.Equal(apple.Id(), deleted.Id());
            // Getting a deleted id still answers 200, with null data.
            Assert.Equal(JsonValueKind.Null, (await Get("fruit", apple.Id())).ValueKind);
        }

        [Fact]
        public async Task DeletesMany()
        {
            var apple = await Create("fruit", "apple");
            var pear = await Create("fruit", "pear");
            await Create("fruit", "plum");

            var deleted = await Send(HttpMethod.Post, "/fruit/delete-many", new[] { apple.Id(), pear.Id() });

            // The many-delete answer lists one item per deleted category.
            Assert.Equal(2, deleted.GetProperty("items").GetArrayLength());
            Assert.Equal(new[] { "plum" }, await List("/fruit"));
        }

        [Fact]
        public async Task TellsWhetherACodeIsFree()
        {
            await Create("fruit", "apple");
            await Create("veg", "pear");

            Assert.False((await Send(HttpMethod.Get, "/fruit/apple/is-available")).GetProperty("data").GetBoolean());
            // Pear is taken only under veg, so the check is per type.
            Assert.True((await Send(HttpMethod.Get, "/fruit/pear/is-available")).GetProperty("data").GetBoolean());
        }

        [Fact]
        public async Task SendsChangesToConnectedClients()
        {
            var connection = new HubConnectionBuilder()
                .WithUrl(new Uri(Factory.Server.BaseAddress, "hubs/broadcast"), options =>
                {
                    // Long polling uses plain HTTP requests, which the in-memory server's handler
                    // can carry.
                    options.Transports = HttpTransportType.LongPolling;
                    options.HttpMessageHandlerFactory = _ => Factory.Server.CreateHandler();
                })
                .Build();
            var received = new TaskCompletionSource<JsonElement>();
            // Only the first message counts, because TrySetResult ignores any later ones.
            connection.On<JsonElement>("Broadcast", message => received.TrySetResult(message));
            // The connection must be open before the create, or its broadcast is missed.
            await connection.StartAsync();

            var apple = await Create("fruit", "apple");

            // The timeout turns a missing broadcast into a failure instead of a hang.
            var message = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            // Create is the first SignalActionEnum member, so its action arrives as 0.
            Assert.Equal("0", message.Text("action"));
            Assert.Equal(apple.Id(), message.GetProperty("data").Id());
            await connection.DisposeAsync();
        }
    }
}
