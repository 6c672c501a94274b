namespace LANNOTRO.BMS.Api.Database.Entities;

/// <summary>
/// User category with its home page. The Users collection starts empty, not null.
/// </summary>
public class UserType
{
    public int Id { get; set; }

    public string? Type { get; set; }

    public string? HomePage { get; set; }

    public virtual ICollection<User> Users { get; set; } = new List<User>();
}
