using System.Globalization;
using System.Text.Json;
using LANNOTRO.BMS.Api.Database;
using LANNOTRO.BMS.Api.Database.Entities;
using LANNOTRO.BMS.Api.Helpers;
using LANNOTRO.BMS.Api.Infrastructure.DTO.QueryParams;

namespace LANNOTRO.BMS.Api.Services;

public class PunchCardService
{
    private readonly BmsDbContext _dbContext;
    private readonly HttpClient _httpClient;
    private readonly IConfiguration _configuration;
    public PunchCardService(BmsDbContext dbContext, HttpClient httpClient, IConfiguration configuration)
    {
        _dbContext = dbContext;
        _httpClient = httpClient;
        _configuration = configuration;
    }

    public IEnumerable<ShiftInfo> GetPunchCardShifts(ShiftQueryRequest query)
    {
        return DatabaseHelper<ShiftInfo>.ExecuteStoredProcedure(_dbContext, "ListPunchCardShifts",
            new() { ["DcId"] = query.DcId, ["SchedulePeriod"] = query.SchedulePeriod ?? (object)DBNull.Value });
    }

    public IEnumerable<ShiftInfo> GetAvailableShifts(ShiftQueryRequest query)
    {
        return DatabaseHelper<ShiftInfo>.ExecuteStoredProcedure(_dbContext, "ListAvailableShiftsForDC",
            new() { ["DcId"] = query.DcId, ["Now"] = DateTime.Now, ["Today"] = DateTime.Today, ["Tomorrow"] = DateTime.Today.AddDays(1) });
    }

    public IEnumerable<ShiftInfo> GetClockInHistory(ShiftQueryRequest query)
    {
        return DatabaseHelper<ShiftInfo>.ExecuteStoredProcedure(_dbContext, "ClockinHistory",
            new() { ["DcId"] = query.DcId, ["FromDate"] = DateTime.ParseExact(query.FromDate!, "M/d/yyyy", CultureInfo.InvariantCulture) });
    }

    public IEnumerable<ShiftInfoWithDistance> LookForShift(ShiftQueryRequest query)
    {
        var shifts = DatabaseHelper<ShiftInfoWithDistance>.ExecuteStoredProcedure(_dbContext, "LookForShift",
            new() { ["SchedulePeriod"] = query.SchedulePeriod ?? (object)DBNull.Value, ["Now"] = DateTime.Now }).ToList();
        var origin = _dbContext.Set<Employee>().Where(e => e.EmpId == query.DcId).Select(e => e.LatLng).FirstOrDefault();
        if (shifts.Count == 0 || origin is null) return shifts;

        var driving = DistanceMatrix(origin, shifts, "driving");
        var transit = DistanceMatrix(origin, shifts, "transit");
        for (var i = 0; i < shifts.Count; i++)
        {
            (shifts[i].Distance, shifts[i].Duration) = driving[i];
            (shifts[i].TransitDistance, shifts[i].TransitDuration) = transit[i];
        }
        return shifts;
    }

    // One Distance Matrix request from the origin to every shift's house; the elements come back in the shifts' order,
    // and one whose status isn't OK gives no distance or duration.
    private (string? Distance, string? Duration)[] DistanceMatrix(string origin, List<ShiftInfoWithDistance> shifts, string mode)
    {
        var destinations = string.Join('|', shifts.Select(s => s.HouseAddress));
        var url = $"{_configuration["GoogleMaps:DistanceMatrixUrl"]}?origins={Uri.EscapeDataString(origin)}"
            + $"&destinations={Uri.EscapeDataString(destinations)}&mode={mode}&key={_configuration["GoogleMaps:ApiKey"]}";
        using var json = JsonDocument.Parse(_httpClient.GetStringAsync(url).GetAwaiter().GetResult());
        return json.RootElement.GetProperty("rows")[0].GetProperty("elements").EnumerateArray()
            .Select(e => e.GetProperty("status").GetString() == "OK"
                ? (e.GetProperty("distance").GetProperty("text").GetString(), e.GetProperty("duration").GetProperty("text").GetString())
                : ((string?)null, (string?)null))
            .ToArray();
    }
}
