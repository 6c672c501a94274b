using System.Text.Json.Serialization;

namespace LANNOTRO.BMS.Api.Database.Entities;

/// <summary>
/// Login account returned as Data by the login endpoint, with its user type and optional employee
/// record.
/// </summary>
public class User
{
    public int UserId { get; set; }

    public string? UserName { get; set; }

    public string? Email { get; set; }

    /// <summary>
    /// JsonIgnore keeps Password out of serialized JSON, including the login response that returns
    /// this object.
    /// </summary>
    [JsonIgnore]
    public string? Password { get; set; }

    public DateTime? DateCreated { get; set; }

    public DateTime? DateUpdated { get; set; }

    public bool? IsActive { get; set; }

    public int UserTypeId { get; set; }

    public string? AllowedPages { get; set; }

    public int? AccountId { get; set; }

    public int? HouseId { get; set; }

    /// <summary>
    /// EmpId is nullable, so an account can exist without an Employee.
    /// </summary>
    public long? EmpId { get; set; }

    public string? ResetToken { get; set; }

    public bool? IsPasswordUpdateRequired { get; set; }

    /// <summary>
    /// null! only silences the nullable warning; the property is null until it is assigned or
    /// loaded.
    /// </summary>
    public virtual UserType UserType { get; set; } = null!;

    public virtual Employee? Employee { get; set; }
}
