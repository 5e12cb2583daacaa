using System.Security.Principal;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Zalvotia.Ics.ZalveRel.Datas;
using Xunit;

namespace Zalvotia.Ics.ZalveRel.Tests;

// Each test runs the program as Program.cs joins it, on a new SQLite file, signed in as admin.
public class ZalveRelTests
{
    private readonly WebApplicationFactory<Program> _factory;

    public ZalveRelTests()
    {
        _factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder => builder
            .UseSetting("ConnectionStrings:Default", $"Data Source={Guid.NewGuid()}.db"));
        SignIn("admin");
    }

    [Fact]
    public async Task Steaming_data_list_filters_by_codes()
    {
        var service = GetService<PHCSteamingDataAppService>();
        await service.CreateAsync(new() { TubeCode = "A120", PoolCode = "P1" });
        await service.CreateAsync(new() { TubeCode = "B130", PoolCode = "P2" });

        Assert.Single((await service.GetListAsync(new() { TubeCode = "12" })).Items);
        Assert.Single((await service.GetListAsync(new() { TubeCode = "1", PoolCode = "P2" })).Items);
        Assert.Equal(2, (await service.GetListAsync(new() { TubeCode = " ", PoolCode = "" })).TotalCount);
    }

    private T GetService<T>() => _factory.Services.CreateScope().ServiceProvider.GetRequiredService<T>();

    private void SignIn(params string[] roles) => GetService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext
    {
        User = new GenericPrincipal(new GenericIdentity("test"), roles)
    };

}
