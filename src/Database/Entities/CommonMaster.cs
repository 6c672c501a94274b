/*
 * One lookup-list row returned as Data by the master lookup endpoint.
 */
namespace LANNOTRO.BMS.Api.Database.Entities;

public class CommonMaster
{
    public int Id { get; set; }

    public string? MasterFor { get; set; }

    public string? Name { get; set; }

    public string? Description { get; set; }
}
