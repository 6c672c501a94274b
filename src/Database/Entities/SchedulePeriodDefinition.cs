/*
 * Named schedule period with start and end, listed by the schedule-period lookup endpoints.
 */
namespace LANNOTRO.BMS.Api.Database.Entities;

public class SchedulePeriodDefinition
{
    public long Id { get; set; }

    public string? SchedulePeriod { get; set; }

    public DateTime Startdate { get; set; }

    public DateTime EndDate { get; set; }
}
