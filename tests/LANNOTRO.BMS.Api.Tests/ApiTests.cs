using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using LANNOTRO.BMS.Api.Database;
using LANNOTRO.BMS.Api.Database.Entities;
using LANNOTRO.BMS.Api.Helpers;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace LANNOTRO.BMS.Api.Tests;

// The program as it starts, run under stubs/run with data.sql; the shifts that depend on today are added here.
public class ApiFixture : WebApplicationFactory<Program>
{
    public ApiFixture()
    {
        var today = DateTime.Today;
        (long Id, int DcId, DateTime Start, DateTime? ClockedIn, DateTime? ClockedOut)[] shifts =
        [
            (11, 101, today.AddHours(23.5), null, null),
            (12, 101, today.AddHours(1), today.AddHours(1), today.AddHours(9)),
            (13, 102, today.AddHours(23), null, null),
            (14, 101, today.AddDays(-3), today.AddDays(-3), null),
            (15, 101, today.AddDays(-60), today.AddDays(-60), today.AddDays(-60).AddHours(8)),
        ];
        using var scope = Services.CreateScope();
        var dbContext = scope.ServiceProvider.GetRequiredService<BmsDbContext>();
        foreach (var shift in shifts)
        {
            DatabaseHelper<ShiftInfo>.ExecuteNonQuery(dbContext,
                "INSERT INTO [Shift] ([Id], [SchedulePeriod], [HouseId], [DcId], [StartDateTime], [ActualStartDateTime], [ActualEndDateTime]) "
                + "VALUES (@Id, 'current', 1, @DcId, @Start, @ClockedIn, @ClockedOut)",
                new() { ["Id"] = shift.Id, ["DcId"] = shift.DcId, ["Start"] = shift.Start,
                    ["ClockedIn"] = shift.ClockedIn ?? (object)DBNull.Value, ["ClockedOut"] = shift.ClockedOut ?? (object)DBNull.Value });
        }
    }
}

public class ApiTests : IClassFixture<ApiFixture>
{
    private readonly ApiFixture _factory;
    public ApiTests(ApiFixture factory)
    {
        _factory = factory;
    }

    private async Task<JsonElement> Login(string userName, string password)
    {
        var response = await _factory.CreateClient().PostAsJsonAsync("api/Authentication/Login", new { userName, password });
        return await response.Content.ReadFromJsonAsync<JsonElement>();
    }

    private HttpClient Client(JsonElement login)
    {
        var client = _factory.CreateClient();
        client.DefaultRequestHeaders.Authorization = new("Bearer", login.GetProperty("accessToken").GetString());
        return client;
    }

    private async Task<HttpClient> LoggedIn() => Client(await Login("ann.lee", "ann-secret"));

    private static async Task<JsonElement[]> Data(HttpResponseMessage response)
    {
        return (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("data").EnumerateArray().ToArray();
    }

    private static async Task<int[]> Ids(HttpResponseMessage response)
    {
        return (await Data(response)).Select(s => s.GetProperty("id").GetInt32()).ToArray();
    }

    [Fact]
    public async Task Login_GoodPair_AnswersUserWithTypeAndATokenThatProtectedCallsAccept()
    {
        var login = await Login("bob.ray", "bob-secret");

        Assert.Equal("Login Successful", login.GetProperty("message").GetString());
        Assert.Equal("bob.ray", login.GetProperty("data").GetProperty("userName").GetString());
        Assert.Equal("/dashboard", login.GetProperty("data").GetProperty("userType").GetProperty("homePage").GetString());
        Assert.DoesNotContain("bob-secret", login.GetRawText());
        Assert.Equal(HttpStatusCode.OK, (await Client(login).GetAsync("api/ShiftInfo/ClockinHistory/102")).StatusCode);
    }

    [Fact]
    public async Task Login_WrongPassword_AnswersFailureMessage()
    {
        var login = await Login("ann.lee", "bob-secret");

        Assert.Equal("Login Failed. Invalid Username or Password", login.GetProperty("message").GetString());
    }

    [Fact]
    public async Task Login_EmptyUserName_Answers400()
    {
        var response = await _factory.CreateClient().PostAsJsonAsync("api/Authentication/Login", new { userName = "", password = "x" });

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
    }

    [Fact]
    public async Task ProtectedCall_WithoutToken_Answers401()
    {
        var response = await _factory.CreateClient().GetAsync("api/ShiftInfo/ListAvailableShiftsForDC/101");

        Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
    }

    [Fact]
    public async Task MasterLookup_AnswersTheRowsOfThatCode()
    {
        Assert.Equal(new[] { 1, 2 }, await Ids(await _factory.CreateClient().GetAsync("api/ShiftInfo/MasterLookup/Gender")));
    }

    [Fact]
    public async Task SchedulePeriods_AnswersEveryPeriod()
    {
        Assert.Equal(new[] { 1, 2 }, await Ids(await _factory.CreateClient().GetAsync("api/ShiftInfo/SchedulePeriods")));
    }

    [Fact]
    public async Task SchedulePeriodsLookingForShift_AnswersOnlyPeriodsNotEnded()
    {
        Assert.Equal(new[] { 2 }, await Ids(await _factory.CreateClient().GetAsync("api/ShiftInfo/SchedulePeriodsLookingForShift")));
    }

    [Fact]
    public async Task ListPunchCardShifts_AnswersTheDcsShiftsOfThePeriodWithNamesAndAddress()
    {
        var client = await LoggedIn();
        var response = await client.PostAsJsonAsync("api/ShiftInfo/ListPunchCardShifts", new { dcId = 101, schedulePeriod = "2999-01" });

        var shift = Assert.Single(await Data(response));
        Assert.Equal(1, shift.GetProperty("id").GetInt32());
        Assert.Equal("Ann Lee", shift.GetProperty("directCare").GetString());
        Assert.Equal("North Account", shift.GetProperty("accountName").GetString());
        Assert.Equal("10 Elm St, Albany, NY 12207", shift.GetProperty("houseAddress").GetString());
        Assert.Equal(new DateTime(2999, 1, 2, 16, 0, 0), shift.GetProperty("endDateTime").GetDateTime());
    }

    [Fact]
    public async Task ListAvailableShiftsForDC_AnswersTodaysShiftsNotClockedOutWithMinutesToStart()
    {
        var client = await LoggedIn();
        var response = await client.GetAsync("api/ShiftInfo/ListAvailableShiftsForDC/101");

        var shift = Assert.Single(await Data(response));
        Assert.Equal(11, shift.GetProperty("id").GetInt32());
        Assert.InRange(shift.GetProperty("timeDiff").GetInt32() - (DateTime.Today.AddHours(23.5) - DateTime.Now).TotalMinutes, -2, 1);
    }

    [Fact]
    public async Task ClockinHistory_AnswersClockedInShiftsOfTheLastWeeksNewestFirst()
    {
        var client = await LoggedIn();

        Assert.Equal(new[] { 12, 14 }, await Ids(await client.GetAsync("api/ShiftInfo/ClockinHistory/101")));
    }

    [Fact]
    public async Task LookForShift_AnswersOpenShiftsWithTravelFromTheDc()
    {
        var client = await LoggedIn();
        var response = await client.PostAsJsonAsync("api/ShiftInfo/LookForShift", new { dcId = 101, schedulePeriod = "2999-01" });
        var shifts = await Data(response);

        Assert.Equal(new[] { 4, 5, 6 }, shifts.Select(s => s.GetProperty("id").GetInt32()));
        var miles = shifts[..2].Select(s => double.Parse(s.GetProperty("distance").GetString()!.Replace(" mi", ""))).ToArray();
        Assert.True(miles[0] > 200 && miles[1] < 20, $"Buffalo and Troy from Albany: {miles[0]}, {miles[1]}");
        Assert.All(shifts[..2], s => Assert.EndsWith("mins", s.GetProperty("transitDuration").GetString()));
        Assert.Equal(JsonValueKind.Null, shifts[2].GetProperty("distance").ValueKind);
    }

    [Fact]
    public void NextDayOfWeek_IsOneToSevenDaysLater()
    {
        var wednesday = new DateTime(2026, 12, 9);

        Assert.Equal(new DateTime(2026, 12, 14), DateHelper.NextDayOfWeek(wednesday, DayOfWeek.Monday));
        Assert.Equal(new DateTime(2026, 12, 16), DateHelper.NextDayOfWeek(wednesday, DayOfWeek.Wednesday));
    }
}
