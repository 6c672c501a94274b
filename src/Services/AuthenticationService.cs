using LANNOTRO.BMS.Api.Database;
using LANNOTRO.BMS.Api.Database.Entities;
using LANNOTRO.BMS.Api.Infrastructure.DTO.QueryParams;
using Microsoft.EntityFrameworkCore;

namespace LANNOTRO.BMS.Api.Services;

public class AuthenticationService
{
    private readonly BmsDbContext _dbContext;
    public AuthenticationService(BmsDbContext dbContext)
    {
        _dbContext = dbContext;
    }

    public User? Authenticate(LoginRequest loginData)
    {
        return _dbContext.Set<User>().Include(u => u.UserType)
            .FirstOrDefault(u => u.UserName == loginData.UserName && u.Password == loginData.Password);
    }
}
