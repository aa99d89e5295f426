/*
 * Starts the web host with ABP's module tree rooted at CreditCardHostModule, sign-in from the
 * X-User-Id header, and controllers generated from the application module's ApplicationService
 * classes.
 */
using QuaviNia.XTime.CreditCard;
using Microsoft.AspNetCore.Authentication;
using Stubs.SignIn;
using Volo.Abp.AspNetCore.Mvc;

var builder = WebApplication.CreateBuilder(args);
var abpApplication = await builder.Services.AddApplicationAsync<CreditCardHostModule>();
builder.Services.AddHttpContextAccessor();
builder.Services.AddAuthentication(UserIdHeaderAuthenticationHandler.SchemeName)
    .AddScheme<AuthenticationSchemeOptions, UserIdHeaderAuthenticationHandler>(UserIdHeaderAuthenticationHandler.SchemeName, null);
builder.Services.AddAuthorization();
builder.Services.AddControllers().AddConventionalControllers(typeof(CreditCardApplicationModule).Assembly);

var app = builder.Build();
// Module initialization creates the SQLite schema before the request pipeline is built;
// UseAuthentication has to come before UseAuthorization so that [Authorize] sees the signed-in
// user.
await abpApplication.InitializeAsync(app.Services);
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();
app.Run();
