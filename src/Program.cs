/*
 * Builds the web host with HTTP context access, a SQLite DbContext from the Default connection
 * string, JWT bearer authentication and the ABP application module. It then initializes ABP,
 * creates the schema if absent, maps conventional API routes and runs.
 */
using Volo.Abp;
using Volo.Abp.AspNetCore.Mvc;
using Zalvotia.Ics.ZalveRel;
using Zalvotia.Ics.ZalveRel.EntityFrameworkCore;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddHttpContextAccessor();
builder.Services.AddSqlite<ZalveRelDbContext>(builder.Configuration.GetConnectionString("Default"));
builder.Services.AddAuthentication().AddJwtBearer();
builder.Services.AddApplication<ZalveRelApplicationModule>();

var app = builder.Build();
app.Services.GetRequiredService<IAbpApplicationWithExternalServiceProvider>().Initialize(app.Services);
app.Services.CreateScope().ServiceProvider.GetRequiredService<ZalveRelDbContext>().Database.EnsureCreated();
app.MapConventionalControllers(typeof(ZalveRelApplicationModule).Assembly);
app.Run();
