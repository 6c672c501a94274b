/*
 * Exposes shift and lookup endpoints. Each action builds or receives a ShiftQueryRequest or lookup
 * code, calls PunchCardService or MasterLookupService, copies the result into a list, and wraps it
 * in a ResponseObject with Error false and a count message. The class requires authorization, but
 * the three lookup actions opt out with AllowAnonymous. The work runs synchronously, and its
 * result is wrapped in an already completed task.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using LANNOTRO.BMS.Api.Infrastructure.DTO.ResponseObjects;
using LANNOTRO.BMS.Api.Infrastructure.DTO.QueryParams;
using LANNOTRO.BMS.Api.Services;
using LANNOTRO.BMS.Api.Database.Entities;
using LANNOTRO.BMS.Api.Helpers;

namespace LANNOTRO.BMS.Api.Controllers;

[Route("api/[controller]/[action]")]
[Authorize]
[ApiController]
public class ShiftInfoController : ControllerBase
{
    private readonly PunchCardService _punchcardService;
    private readonly MasterLookupService _lookupService;
    public ShiftInfoController(PunchCardService punchcardService, MasterLookupService lookupService)
    {
        _punchcardService = punchcardService;
        _lookupService = lookupService;
    }

    [HttpPost]
    public async Task<IActionResult> ListPunchCardShifts([FromBody] ShiftQueryRequest query)
    {
        // ToList materializes the sequence once, so Count in the message and Data describe the
        // same items.
        var items = _punchcardService.GetPunchCardShifts(query).ToList();
        var response = new ResponseObject<List<ShiftInfo>>() { Data = items, Error = false, Message = $"{items.Count} record(s) found." };
        return await Task.FromResult(Ok(response));
    }

    /// <summary>
    /// lookupCode comes from the route segment after the action name, for example
    /// api/ShiftInfo/MasterLookup/{code}.
    /// </summary>
    [HttpGet("{lookupCode}")]
    [AllowAnonymous]
    public async Task<IActionResult> MasterLookup(string lookupCode)
    {
        var items = _lookupService.MasterLookupListFor(lookupCode).ToList();
        var response = new ResponseObject<List<CommonMaster>>() { Data = items, Error = false, Message = $"{items.Count} record(s) found." };
        return await Task.FromResult(Ok(response));
    }

    [HttpGet]
    [AllowAnonymous]
    public async Task<IActionResult> SchedulePeriods()
    {
        var items = _lookupService.ListSchedulePeriod().ToList();
        var response = new ResponseObject<List<SchedulePeriodDefinition>>() { Data = items, Error = false, Message = $"{items.Count} record(s) found." };
        return await Task.FromResult(Ok(response));
    }

    [HttpGet]
    [AllowAnonymous]
    public async Task<IActionResult> SchedulePeriodsLookingForShift()
    {
        var items = _lookupService.ListSchedulePeriodForFindingShift().ToList();
        var response = new ResponseObject<List<SchedulePeriodDefinition>>() { Data = items, Error = false, Message = $"{items.Count} record(s) found." };
        return await Task.FromResult(Ok(response));
    }

    /// <summary>
    /// This action and ClockinHistory share the {DcId} template; the action segment in the class
    /// route keeps the two URLs distinct.
    /// </summary>
    [HttpGet("{DcId}")]
    public async Task<IActionResult> ListAvailableShiftsForDC(long DcId)
    {
        // Only DcId is set, so every other filter on the query keeps its default value.
        var query = new ShiftQueryRequest() { DcId = DcId };
        var shifts = _punchcardService.GetAvailableShifts(query).ToList();
        var response = new ResponseObject<List<ShiftInfo>>() { Data = shifts, Error = false, Message = $"{shifts.Count} record(s) found." };
        return await Task.FromResult(Ok(response));
    }

    [HttpGet("{DcId}")]
    public async Task<IActionResult> ClockinHistory(long DcId)
    {
        // DateTime.Now is the server's local clock, so the week boundary follows the server's time
        // zone.
        var fromDate = DateTime.Now;
        if(fromDate.DayOfWeek != DayOfWeek.Saturday)
        {
            // The step back of 7 days assumes NextDayOfWeek returns the coming Saturday. For a
            // Wednesday, that Saturday minus 7 days is the Saturday four days earlier, which is
            // the start of the current week. On a Saturday, today itself is kept.
            fromDate = DateHelper.NextDayOfWeek(fromDate, DayOfWeek.Saturday);
            fromDate = fromDate.AddDays(-7);
        }
        // Continuing the Wednesday example, the start becomes the Saturday 25 days before today.
        fromDate = fromDate.AddDays(-21); // History covers the previous 3 weeks, weeks start on Saturday
        // "M/d/yyyy" drops leading zeros and the time of day. The "/" is replaced by the current
        // culture's date separator, so the text depends on server culture.
        var query = new ShiftQueryRequest() { DcId = DcId, FromDate = fromDate.ToString("M/d/yyyy") };
        var shifts = _punchcardService.GetClockInHistory(query).ToList();
        var response = new ResponseObject<List<ShiftInfo>>() { Data = shifts, Error = false, Message = $"{shifts.Count} record(s) found." };
        return await Task.FromResult(Ok(response));
    }

    [HttpPost]
    public async Task<IActionResult> LookForShift([FromBody] ShiftQueryRequest query)
    {
        // Unlike the other actions, this one returns ShiftInfoWithDistance items, which carry
        // travel distance and duration.
        var apiResult = _punchcardService.LookForShift(query).ToList();
        var response = new ResponseObject<List<ShiftInfoWithDistance>>() { Data = apiResult, Error = false, Message = $"{apiResult.Count} record(s) found." };
        return await Task.FromResult(Ok(response));
    }
}
