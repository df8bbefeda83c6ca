/*
 * Hosts three GET endpoints that differ only in authorization, and serves a Swagger document with
 * an operation filter registered to describe authentication requirements.
 */
using EndpointMapper.OpenApi;
using Microsoft.AspNetCore.Authorization;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddAuthentication("Cookies").AddCookie().AddCookie("Admin");
builder.Services.AddAuthorization();
builder.Services.AddEndpointsApiExplorer();
builder.Services.AddSwaggerGen(options => options.OperationFilter<AuthenticationRequirementOperationFilter>());

var app = builder.Build();
app.UseSwagger();
app.MapGet("/open", () => "open");
app.MapGet("/default", [Authorize] () => "default");
// The scheme list is one comma-separated string; the test expects both names, with Admin first.
app.MapGet("/admin", [Authorize(AuthenticationSchemes = "Admin, Cookies")] () => "admin");
app.Run();
