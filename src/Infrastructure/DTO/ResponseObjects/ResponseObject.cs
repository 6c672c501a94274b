namespace LANNOTRO.BMS.Api.Infrastructure.DTO.ResponseObjects;

public class ResponseObject<T>
{
    public T? Data { get; set; }

    public bool Error { get; set; }

    public string? Message { get; set; }
}
