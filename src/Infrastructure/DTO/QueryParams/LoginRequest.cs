using System.ComponentModel.DataAnnotations;

namespace LANNOTRO.BMS.Api.Infrastructure.DTO.QueryParams;

public class LoginRequest
{
    [Required]
    public string? UserName { get; set; }

    [Required]
    public string? Password { get; set; }
}
