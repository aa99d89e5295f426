/*
 * Drives the credit card API end to end through an in-process host, and every test in the class
 * shares that one Host. The Host points the Default connection string at a new database file and
 * seeds a site, a channel and a user through Db, which saves each change in its own service scope.
 * Send adds the api/app/ prefix and names the caller in an X-User-Id header. Call sends as the
 * seeded user by default and asserts the reply's status field. Rows pile up across tests, so tests
 * that count rows work in a fresh channel or under a GUID keyword.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Data;
using Volo.Abp.Identity;
using QuaviNia.XTime.Site.Site;
using Xunit;

namespace QuaviNia.XTime.CreditCard.Tests;

/// <summary>
/// Calls the real host over HTTP. Sites, channels and users are the only rows seeded here, since
/// they belong to the Site module; everything else goes through the jobs.
/// </summary>
public class CreditCardTests : IClassFixture<CreditCardTests.Host>
{
    /// <summary>
    /// These are the expected values of the reply's status field, which Call compares against. A
    /// NotExist reply still arrives with an HTTP success code.
    /// </summary>
    private const int Success = 10000000;
    private const int NotExist = 20000007;

    public class Host : WebApplicationFactory<Program>
    {
        public Guid SiteId { get; }

        public Guid ChannelId { get; }

        public Guid UserId { get; }

        /// <summary>
        /// Reading Services inside Db builds the server first, so ConfigureWebHost has already set
        /// the connection string before these seed rows are written.
        /// </summary>
        public Host()
        {
            SiteId = Db(db => db.Add(new Sites { Name = "站点" }).Entity).Id;
            ChannelId = NewChannel();
            UserId = NewUser("张三");
        }

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // A GUID file name in the temp folder gives each host its own empty database.
            builder.UseSetting("ConnectionStrings:Default", $"Data Source={Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db")}");
        }

        /// <summary>
        /// Each call adds a channel under the seeded site, so a test can count cards without seeing
        /// the ones other tests made.
        /// </summary>
        public Guid NewChannel() => Db(db => db.Add(new Channels { SiteId = SiteId, Name = "频道" }).Entity).Id;

        /// <summary>
        /// Each user gets a distinct email. The City extra property is what reading the user's card
        /// later returns as city.
        /// </summary>
        public Guid NewUser(string name) => Db(db => db.Add(new IdentityUser
        {
            UserName = name, Name = name, Email = Guid.NewGuid() + "@example.com", PhoneNumber = "13800000000",
            ExtraProperties = new ExtraPropertyDictionary { ["City"] = "上海" }
        }).Entity).Id;

        /// <summary>
        /// Opens a new scope per call, so each context is disposed after its single SaveChanges.
        /// The work may add or remove rows, and its result is returned only after those changes are
        /// saved.
        /// </summary>
        public T Db<T>(Func<CreditCardDbContext, T> work)
        {
            using var scope = Services.CreateScope();
            var db = scope.ServiceProvider.GetRequiredService<CreditCardDbContext>();
            var result = work(db);
            db.SaveChanges();
            return result;
        }
    }

    private readonly Host _host;
    private readonly HttpClient _client;

    /// <summary>
    /// xUnit builds this class anew for each test but passes the same Host, so rows made by one
    /// test stay visible to the others.
    /// </summary>
    public CreditCardTests(Host host)
    {
        _host = host;
        _client = host.CreateClient();
    }

    private async Task<HttpResponseMessage> Send(HttpMethod method, string url, object body = null, Guid? userId = null)
    {
        var request = new HttpRequestMessage(method, "api/app/" + url) { Content = body == null ? null : JsonContent.Create(body) };
        // A null userId leaves the header out, which the 401 tests use to call as nobody.
        if (userId != null)
        {
            request.Headers.Add("X-User-Id", userId.ToString());
        }

        return await _client.SendAsync(request);
    }

    /// <summary>
    /// Sends as the seeded user and returns the reply, asserting its ResponseStatus.
    /// </summary>
    private async Task<JsonElement> Call(HttpMethod method, string url, object body = null, int status = Success, Guid? userId = null)
    {
        // A null userId falls back to the seeded user, so Call always sends the header. Anonymous
        // requests must go through Send instead.
        var response = await Send(method, url, body, userId ?? _host.UserId);
        // Refusals such as NotExist still come back with HTTP success and the code in the body.
        // This line therefore fails only on non-2xx replies, and the cases answered with 500 are
        // tested through Send.
        response.EnsureSuccessStatusCode();
        var json = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        Assert.Equal(status, json.GetProperty("status").GetInt32());
        return json;
    }

    private async Task<string> CreateCard(Guid channelId, string name, object config = null, int status = 0)
    {
        // Every card uses code C1, so the tests rely on repeated codes being accepted. Status 0
        // makes an enabled card and 1 a disabled one, as the public and paging tests show.
        var json = await Call(HttpMethod.Post, "cards-admin", new { siteId = _host.SiteId, channelId, code = "C1", name, status, config });
        return json.GetProperty("data").GetProperty("id").GetString();
    }

    private async Task<string> IssueCard(string cardId, Guid userId, int status = 0)
    {
        // The user card always goes into the seeded channel, whatever channel the card was created
        // in.
        var json = await Call(HttpMethod.Post, "user-cards-admin", new { siteId = _host.SiteId, channelId = _host.ChannelId, userId, cardId, status });
        return json.GetProperty("data").GetProperty("userCardId").GetString();
    }

    /// <summary>
    /// JsonElement.ToString gives a string's contents without quotes and a number's raw text. So a
    /// sort of 3 compares as "3", and names compare as themselves.
    /// </summary>
    private static string Str(JsonElement json, string name) => json.GetProperty("data").GetProperty(name).ToString();

    private static long Total(JsonElement json) => json.GetProperty("data").GetProperty("totalCount").GetInt64();

    private static JsonElement.ArrayEnumerator Items(JsonElement json) => json.GetProperty("data").GetProperty("items").EnumerateArray();

    [Fact]
    public async Task Creates_and_reads_a_card()
    {
        var id = await CreateCard(_host.ChannelId, "金卡", new Dictionary<string, string> { ["加油"] = "50" });

        var json = await Call(HttpMethod.Get, "cards-admin/" + id);
        Assert.Equal("金卡", Str(json, "name"));
        // The config was sent as an object but comes back as JSON text, so it is compared with the
        // serialized string.
        Assert.Equal("{\"加油\":\"50\"}", Str(json, "config"));
    }

    [Fact]
    public async Task Updates_a_card()
    {
        var id = await CreateCard(_host.ChannelId, "金卡");

        // The update body leaves out site, channel and code; only name and sort are checked
        // afterwards.
        await Call(HttpMethod.Put, "cards-admin/" + id, new { name = "白金卡", sort = 3 });
        var json = await Call(HttpMethod.Get, "cards-admin/" + id);
        Assert.Equal("白金卡", Str(json, "name"));
        Assert.Equal("3", Str(json, "sort"));
    }

    [Fact]
    public async Task Deletes_a_card_which_then_does_not_exist()
    {
        var id = await CreateCard(_host.ChannelId, "金卡");

        // Send is used so that only the HTTP code is asserted here, not the body's status.
        Assert.Equal(HttpStatusCode.OK, (await Send(HttpMethod.Delete, "cards-admin/" + id, userId: _host.UserId)).StatusCode);
        var json = await Call(HttpMethod.Get, "cards-admin/" + id, status: NotExist);
        Assert.Equal("信用卡不存在", json.GetProperty("message").GetString());
    }

    [Fact]
    public async Task Disabling_a_card_hides_it_from_the_public()
    {
        var id = await CreateCard(_host.ChannelId, "金卡");
        // Call would replace null with the seeded user, so Guid.Empty is passed to send a header
        // that names no seeded user.
        Assert.Equal("金卡", Str(await Call(HttpMethod.Get, "cards-public/" + id, userId: Guid.Empty), "name"));

        // The status route replies with the card, whose status now reads 1.
        Assert.Equal("1", Str(await Call(HttpMethod.Put, $"cards-admin/{id}/status", new { status = 1 }), "status"));
        await Call(HttpMethod.Get, "cards-public/" + id, status: NotExist);
    }

    [Fact]
    public async Task Pages_count_every_match_before_paging()
    {
        // In a fresh channel, three of the four names contain 金卡 and one of those three is
        // disabled. The admin keyword search counts all 3, and page 2 of size 2 holds 3 − 2 = 1
        // item. The public search counts only the 2 enabled cards.
        var channelId = _host.NewChannel();
        await CreateCard(channelId, "金卡一");
        await CreateCard(channelId, "金卡二");
        await CreateCard(channelId, "金卡三", status: 1);
        await CreateCard(channelId, "银卡");

        var admin = await Call(HttpMethod.Get, $"cards-admin/page?ChannelId={channelId}&Keyword=金卡&PageIndex=2&PageSize=2");
        Assert.Equal(3, Total(admin));
        Assert.Single(Items(admin));
        Assert.Equal(1, Total(await Call(HttpMethod.Get, $"cards-admin/page?ChannelId={channelId}&Status=1")));

        var visitor = await Call(HttpMethod.Get, $"cards-public/page?ChannelId={channelId}&Keyword=金卡&PageSize=1");
        Assert.Equal(2, Total(visitor));
        Assert.All(Items(visitor), card => Assert.Equal(0, card.GetProperty("status").GetInt32()));
    }

    [Fact]
    public async Task Refuses_a_card_or_user_card_in_a_missing_site_or_channel()
    {
        // Each request leaves out exactly one of site and channel, so the message names the one
        // that is missing.
        var json = await Call(HttpMethod.Post, "cards-admin", new { siteId = Guid.NewGuid(), channelId = _host.ChannelId }, NotExist);
        Assert.Equal("站点不存在", json.GetProperty("message").GetString());
        json = await Call(HttpMethod.Post, "cards-admin", new { siteId = _host.SiteId, channelId = Guid.NewGuid() }, NotExist);
        Assert.Equal("频道不存在", json.GetProperty("message").GetString());

        json = await Call(HttpMethod.Post, "user-cards-admin", new { siteId = Guid.NewGuid(), channelId = _host.ChannelId }, NotExist);
        Assert.Equal("站点不存在", json.GetProperty("message").GetString());
        json = await Call(HttpMethod.Post, "user-cards-admin", new { siteId = _host.SiteId, channelId = Guid.NewGuid() }, NotExist);
        Assert.Equal("频道不存在", json.GetProperty("message").GetString());
    }

    [Fact]
    public async Task A_user_card_shows_its_perks_and_holder_and_can_be_audited()
    {
        // The card's config sets 加油 to 50, which the user card shows as 50L. 景区门票 is absent from
        // the config, yet it still shows as 0张.
        var cardId = await CreateCard(_host.ChannelId, "金卡", new Dictionary<string, string> { ["加油"] = "50" });
        var userCardId = await IssueCard(cardId, _host.UserId);

        var json = await Call(HttpMethod.Get, "user-cards-admin/" + userCardId);
        Assert.Equal("张三", Str(json, "userName"));
        Assert.Equal("50L", json.GetProperty("data").GetProperty("extraProperties").GetProperty("加油").GetString());
        Assert.Equal("0张", json.GetProperty("data").GetProperty("extraProperties").GetProperty("景区门票").GetString());

        // Auditing to status 1 answers result true, and the holder's own read then shows status 1.
        Assert.True((await Call(HttpMethod.Put, $"user-cards-admin/{userCardId}/status", new { status = 1 })).GetProperty("data").GetProperty("result").GetBoolean());
        Assert.Equal("1", Str(await Call(HttpMethod.Get, "user-cards/" + userCardId), "status"));
    }

    [Fact]
    public async Task The_user_card_page_lists_enabled_cards_newest_first()
    {
        // A GUID card name keeps other tests' cards out of the keyword match. Two enabled cards
        // and one disabled card are issued, so the total is 2 and the list runs second, first,
        // newest first.
        var name = Guid.NewGuid().ToString();
        var first = await IssueCard(await CreateCard(_host.ChannelId, name), _host.UserId);
        var second = await IssueCard(await CreateCard(_host.ChannelId, name), _host.UserId);
        var disabled = await CreateCard(_host.ChannelId, name, status: 1);
        await IssueCard(disabled, _host.UserId);

        var json = await Call(HttpMethod.Get, "user-cards-admin/page?Keyword=" + name);
        Assert.Equal(2, Total(json));
        Assert.Equal(new[] { second, first }, Items(json).Select(x => x.GetProperty("id").GetString()));
    }

    [Fact]
    public async Task A_user_card_of_a_disabled_card_or_a_missing_user_does_not_show()
    {
        // The user card exists but its card is disabled, so the admin read reports NotExist.
        var disabledCard = await IssueCard(await CreateCard(_host.ChannelId, "金卡", status: 1), _host.UserId);
        await Call(HttpMethod.Get, "user-cards-admin/" + disabledCard, status: NotExist);

        var userId = _host.NewUser("李四");
        var userCardId = await IssueCard(await CreateCard(_host.ChannelId, "金卡"), userId);
        // Deletes the holder straight from the database, leaving the user card with no user, which
        // gives a message of its own.
        _host.Db(db => db.Remove(db.AbpUsers.Find(userId)));
        var json = await Call(HttpMethod.Get, "user-cards-admin/" + userCardId, status: NotExist);
        Assert.Equal("信用卡用户未找到", json.GetProperty("message").GetString());
    }

    [Fact]
    public async Task Issuing_refuses_an_unknown_user_an_unknown_card_and_a_card_already_held()
    {
        var cardId = await CreateCard(_host.ChannelId, "金卡");
        await IssueCard(cardId, _host.UserId);

        // The three cases are an unknown user, an unknown card id, and the card the seeded user
        // already holds. Each is answered with HTTP 500, so Send is used rather than Call.
        foreach (var (userId, card) in new[] { (Guid.NewGuid(), cardId), (_host.UserId, Guid.NewGuid().ToString()), (_host.UserId, cardId) })
        {
            var body = new { siteId = _host.SiteId, channelId = _host.ChannelId, userId, cardId = card };
            Assert.Equal(HttpStatusCode.InternalServerError, (await Send(HttpMethod.Post, "user-cards-admin", body, _host.UserId)).StatusCode);
        }
    }

    [Fact]
    public async Task A_signed_in_user_applies_for_a_card_and_reads_the_application()
    {
        var userId = _host.NewUser("王五");
        var cardId = await CreateCard(_host.ChannelId, "金卡");
        // The body carries only the channel and the card; the applicant comes from the header.
        var json = await Call(HttpMethod.Post, "user-cards", new { channelId = _host.ChannelId, cardId }, userId: userId);
        var userCardId = Str(json, "userCardId");

        json = await Call(HttpMethod.Get, "user-cards/" + userCardId, userId: userId);
        Assert.Equal("王五", Str(json, "userName"));
        // City comes from the City extra property that NewUser set.
        Assert.Equal("上海", Str(json, "city"));
        Assert.Equal("0", Str(json, "status"));
        // Without a userId this reads as the seeded user, who does not hold this card, so it is
        // not found. A random id is not found even for the holder.
        await Call(HttpMethod.Get, "user-cards/" + userCardId, status: NotExist);
        await Call(HttpMethod.Get, "user-cards/" + Guid.NewGuid(), status: NotExist, userId: userId);

        // The arguments go by position: body, status NotExist, then the caller.
        json = await Call(HttpMethod.Post, "user-cards", new { channelId = Guid.NewGuid(), cardId }, NotExist, userId);
        Assert.Equal("频道不存在", json.GetProperty("message").GetString());
    }

    [Fact]
    public async Task Applications_are_found_by_status_and_user_keyword()
    {
        var name = Guid.NewGuid().ToString();
        var userId = _host.NewUser(name);
        // The user's GUID name is the keyword. One card is issued with status 1 and one with
        // status 0, so the keyword alone counts 2, and adding Status=1 leaves only the first.
        // Items on this page carry userCardId rather than id.
        var audited = await IssueCard(await CreateCard(_host.ChannelId, "金卡"), userId, 1);
        await IssueCard(await CreateCard(_host.ChannelId, "金卡"), userId);

        Assert.Equal(2, Total(await Call(HttpMethod.Get, "user-cards/page?Keyword=" + name)));
        var json = await Call(HttpMethod.Get, $"user-cards/page?Status=1&Keyword={name}");
        Assert.Equal(audited, Assert.Single(Items(json)).GetProperty("userCardId").GetString());
    }

    [Fact]
    public async Task Sample_answers_anyone_and_its_authorized_form_only_a_signed_in_caller()
    {
        // GetFromJsonAsync sends no X-User-Id, so the plain sample answers an anonymous caller.
        Assert.Equal(42, (await _client.GetFromJsonAsync<JsonElement>("api/app/sample")).GetProperty("value").GetInt32());
        Assert.Equal(HttpStatusCode.Unauthorized, (await Send(HttpMethod.Get, "sample/authorized")).StatusCode);
        var response = await Send(HttpMethod.Get, "sample/authorized", userId: _host.UserId);
        Assert.Equal(42, (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("value").GetInt32());
    }

    [Fact]
    public async Task Services_for_signed_in_callers_answer_401_without_sign_in()
    {
        // Send without a userId leaves the header out, so each of these pages must refuse with
        // 401.
        foreach (var url in new[] { "cards-admin/page", "user-cards-admin/page", "user-cards/page" })
        {
            Assert.Equal(HttpStatusCode.Unauthorized, (await Send(HttpMethod.Get, url)).StatusCode);
        }
    }
}
