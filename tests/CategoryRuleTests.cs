/*
 * Checks the rules the jobs rest on. Complete name, code and path are built along the parent chain
 * and rewritten when a parent changes, and parentId with recursive picks children or descendants.
 * The tests also cover codes unique within a type, the status and ACL filters, sorting, paging
 * with its totals, and the error message for an unknown category.
 */
using System.Net;
using Xunit;

namespace GALREVAN.BaseService.Tests
{
    /// <summary>
    /// The rules the jobs rest on: the category tree, the code rule, filters, sort and paging, errors
    /// </summary>
    public class CategoryRuleTests(ApiFactory factory) : ApiTest(factory)
    {
        [Fact]
        public async Task CompleteFieldsFollowTheParentChain()
        {
            var fruit = await Create("fruit", "fruit");
            var apple = await Create("fruit", "apple", fruit.Id());
            var green = await Create("fruit", "green", apple.Id());
            // Names are the upper-cased codes, joined top first: FRUIT, then APPLE, then GREEN.
            Assert.Equal("FRUIT/APPLE/GREEN", green.Text("completeName"));
            Assert.Equal("fruit/apple/green", green.Text("completeCode"));
            Assert.Equal($"{fruit.Id()}/{apple.Id()}/{green.Id()}", green.Text("completePath"));

            // Changing the top category must rewrite the complete fields of its descendants.
            await Send(HttpMethod.Put, $"/fruit/{fruit.Id()}", new { code = "fruits", name = "Fruits" });

            var stored = await Get("fruit", green.Id());
            // Green, two levels down, takes on the new name Fruits and the new code fruits.
            Assert.Equal("Fruits/APPLE/GREEN", stored.Text("completeName"));
            Assert.Equal("fruits/apple/green", stored.Text("completeCode"));
        }

        [Fact]
        public async Task ListsChildrenOrDescendants()
        {
            var fruit = await Create("fruit", "fruit", order: 1);
            var apple = await Create("fruit", "apple", fruit.Id(), order: 2);
            await Create("fruit", "green", apple.Id(), order: 3);
            await Create("fruit", "nut", order: 4);

            // Without parentId only top categories come back, fruit and nut; recursive adds apple
            // and green, all in Order order.
            Assert.Equal(new[] { "fruit", "nut" }, await List("/fruit"));
            Assert.Equal(new[] { "fruit", "apple", "green", "nut" }, await List("/fruit?recursive=true"));
            // With parentId only its direct child apple comes back, unless recursive adds the
            // grandchild green.
            Assert.Equal(new[] { "apple" }, await List($"/fruit?parentId={fruit.Id()}"));
            Assert.Equal(new[] { "apple", "green" }, await List($"/fruit?parentId={fruit.Id()}&recursive=true"));
        }

        [Fact]
        public async Task RefusesATakenCode()
        {
            var apple = await Create("fruit", "apple");
            var pear = await Create("fruit", "pear");

            var created = await Send(HttpMethod.Post, "/fruit", new { code = "apple", name = "Another" }, HttpStatusCode.BadRequest);
            // The error text arrives as the message of a 400 answer.
            Assert.Equal("CategoryCodeExisted", created.Text("message"));
            await Send(HttpMethod.Put, $"/fruit/{pear.Id()}", new { code = "apple", name = "Pear" }, HttpStatusCode.BadRequest);
            // Apple may keep its own code, because the category itself doesn't count.
            await Send(HttpMethod.Put, $"/fruit/{apple.Id()}", new { code = "apple", name = "Apple" });
            // PATCH is held to the same code rule.
            await Send(HttpMethod.Patch, $"/fruit/{pear.Id()}", new { code = "apple" }, HttpStatusCode.BadRequest);
        }

        [Fact]
        public async Task FiltersByStatusAndAcl()
        {
            var apple = await Create("fruit", "apple", statusObj: 1);
            await Create("fruit", "pear", statusObj: 0);
            await Send(HttpMethod.Put, $"/fruit/{apple.Id()}/ACL", new { objectIds = new[] { "u1" }, objectCodes = new[] { "admins" } });

            // The status filter is given by the enum name.
            Assert.Equal(new[] { "pear" }, await List("/fruit?statusObj=Inactive"));
            Assert.Equal(new[] { "apple" }, await List("/fruit?aclObjectId=u1"));
            Assert.Equal(new[] { "apple" }, await List("/fruit?aclObjectCode=admins"));
        }

        [Fact]
        public async Task SortsAndPages()
        {
            await Create("fruit", "b", order: 1);
            await Create("fruit", "c", order: 2);
            await Create("fruit", "a", order: 3);

            Assert.Equal(new[] { "b", "c", "a" }, await List("/fruit"));
            // %2B is an encoded plus, which a raw query string would read as a space.
            Assert.Equal(new[] { "a", "b", "c" }, await List("/fruit?sort=%2Bcode"));
            // Descending names give C, B, A; page 2 of size 2 leaves only A.
            Assert.Equal(new[] { "a" }, await List("/fruit?sort=-name&size=2&page=2"));

            var page = (await Send(HttpMethod.Get, "/fruit?size=2")).GetProperty("data");
            Assert.Equal("3", page.Text("totalCount"));
            // Three categories at two per page make two pages.
            Assert.Equal("2", page.Text("totalPages"));
        }

        [Fact]
        public async Task RefusesToDeleteAnUnknownCategory()
        {
            var deleted = await Send(HttpMethod.Delete, $"/fruit/{Guid.NewGuid()}", expected: HttpStatusCode.BadRequest);

            // A random id matches nothing, so the delete fails with this message.
            Assert.Equal("CategoryNotFound", deleted.Text("message"));
        }
    }
}
