using LANNOTRO.BMS.Api.Database.Entities;

namespace LANNOTRO.BMS.Api.Infrastructure.DTO.ResponseObjects;

public class LoginResponse
{
    public string? Message { get; set; }

    public string? AccessToken { get; set; }

    public User? Data { get; set; }
}
