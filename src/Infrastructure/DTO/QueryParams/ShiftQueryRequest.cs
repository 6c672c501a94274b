namespace LANNOTRO.BMS.Api.Infrastructure.DTO.QueryParams;

public class ShiftQueryRequest
{
    public long DcId { get; set; }

    public string? SchedulePeriod { get; set; }

    public string? FromDate { get; set; }
}
