using LANNOTRO.BMS.Api.Database;
using LANNOTRO.BMS.Api.Database.Entities;

namespace LANNOTRO.BMS.Api.Services;

public class MasterLookupService
{
    private readonly BmsDbContext _dbContext;
    public MasterLookupService(BmsDbContext dbContext)
    {
        _dbContext = dbContext;
    }

    public IEnumerable<CommonMaster> MasterLookupListFor(string lookupCode)
    {
        return _dbContext.Set<CommonMaster>().Where(m => m.MasterFor == lookupCode);
    }

    public IEnumerable<SchedulePeriodDefinition> ListSchedulePeriod()
    {
        return _dbContext.Set<SchedulePeriodDefinition>();
    }

    public IEnumerable<SchedulePeriodDefinition> ListSchedulePeriodForFindingShift()
    {
        var today = DateTime.Today;
        return _dbContext.Set<SchedulePeriodDefinition>().Where(p => p.EndDate >= today);
    }
}
