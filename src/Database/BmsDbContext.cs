using LANNOTRO.BMS.Api.Database.Entities;
using Microsoft.EntityFrameworkCore;

namespace LANNOTRO.BMS.Api.Database;

public class BmsDbContext : DbContext
{
    public BmsDbContext(DbContextOptions<BmsDbContext> options) : base(options)
    {
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Employee>().HasKey(e => e.EmpId);
        modelBuilder.Entity<User>().HasOne(u => u.Employee).WithOne(e => e.User).HasForeignKey<User>(u => u.EmpId);
        modelBuilder.Entity<CommonMaster>();
        modelBuilder.Entity<SchedulePeriodDefinition>();
    }
}
