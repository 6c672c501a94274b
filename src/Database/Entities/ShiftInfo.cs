using System.Text.Json.Serialization;

namespace LANNOTRO.BMS.Api.Database.Entities;

/// <summary>
/// Shift row returned by the shift, clock-in history and look-for-shift endpoints. It holds
/// account, house and worker ids with their names, planned times both as display strings and as
/// DateTime values, and actual clock-in and clock-out times. ShiftInfoWithDistance extends it with
/// travel text for search results.
/// </summary>
public class ShiftInfo
{
    public long Id { get; set; }

    public string? SchedulePeriod { get; set; }

    public int AccountId { get; set; }

    public string? AccountName { get; set; }

    public int HouseId { get; set; }

    public string? HouseName { get; set; }

    public string? HouseAddress { get; set; }

    public int DcId { get; set; }

    public string? DirectCare { get; set; }

    /// <summary>
    /// ScheduleDate, StartTime and EndTime are strings for display, while StartDateTime and
    /// EndDateTime hold the typed values.
    /// </summary>
    public string? ScheduleDate { get; set; }

    public string? StartTime { get; set; }

    public DateTime? StartDateTime { get; set; }

    public string? EndTime { get; set; }

    public DateTime? EndDateTime { get; set; }

    /// <summary>
    /// Actual times stay null until a punch is recorded for that side of the shift.
    /// </summary>
    public DateTime? ActualStartDateTime { get; set; }

    public DateTime? ActualEndDateTime { get; set; }

    public string? LunchTime { get; set; }

    public string? TotalTime { get; set; }

    public string? NoBreakReason { get; set; }

    public string? InvoiceNumber { get; set; }

    public int TimeDiff { get; set; }
}

public class ShiftInfoWithDistance : ShiftInfo
{
    /// <summary>
    /// Distance and duration values are strings, so sorting or comparing them numerically needs
    /// parsing first.
    /// </summary>
    public string? Distance { get; set; }
    public string? TransitDistance { get; set; }
    public string? Duration { get; set; }
    public string? TransitDuration { get; set; }
}
