/*
 * Handles login by validating the posted credentials, asking AuthenticationService for a matching
 * user, and, on success, adding a token from TokenService to the response. Any completed attempt
 * returns HTTP 200, so callers must read the message or check for a token to tell success from
 * failure.
 */
using Microsoft.AspNetCore.Mvc;
using LANNOTRO.BMS.Api.Infrastructure.DTO.ResponseObjects;
using LANNOTRO.BMS.Api.Infrastructure.DTO.QueryParams;
using LANNOTRO.BMS.Api.Services;
using System.Net;

namespace LANNOTRO.BMS.Api.Controllers;

[Route("api/[controller]/[action]")]
[ApiController]
public class AuthenticationController : ControllerBase
{
    private readonly AuthenticationService _authService;
    private readonly TokenService _tokenService;
    public AuthenticationController(AuthenticationService authService, TokenService tokenService)
    {
        _authService = authService;
        _tokenService = tokenService;
    }

    [HttpPost]
    public async Task<IActionResult> Login([FromBody] LoginRequest loginData)
    {
        // An invalid model returns a 200 response whose body is an HttpResponseMessage carrying
        // the BadRequest status, and Authenticate is not called.
        if (!ModelState.IsValid) return await Task.FromResult(Ok(new HttpResponseMessage(HttpStatusCode.BadRequest)));
        var user = _authService.Authenticate(loginData);
        // The failure response is the default. It is replaced only when Authenticate returns a
        // non-null user.
        var loginResponse = new LoginResponse() { Message = "Login Failed. Invalid Username or Password" };
        if (user is not null)
        {
            // The token is generated only for an authenticated user, and the user object itself
            // goes back as Data.
            loginResponse = new LoginResponse() { Message = "Login Successful", AccessToken = _tokenService.GenerateToken(user), Data = user };
        }

        return await Task.FromResult(Ok(loginResponse));
    }
}
