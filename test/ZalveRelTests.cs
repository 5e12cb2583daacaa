/*
 * Exercises the ZalveRel application services by resolving them from the test host and calling
 * them directly, not over HTTP. A singleton list gathers distributed entity events through an
 * open-generic recorder, and SignIn swaps the HttpContext whose user roles the permission checker
 * reads. The facts cover code filtering, client name lookup, optional order filters, permission
 * checks per action and pile events.
 */
using System.Security.Principal;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Authorization;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Events.Distributed;
using Volo.Abp.EventBus.Distributed;
using Zalvotia.Ics.ZalveRel.Datas;
using Zalvotia.Ics.ZalveRel.EntityFrameworkCore;
using Zalvotia.Ics.ZalveRel.Records;
using Xunit;

namespace Zalvotia.Ics.ZalveRel.Tests;

// Each test runs the program as Program.cs joins it, on a new SQLite file, signed in as admin.
public class ZalveRelTests
{
    /// <summary>
    /// The list is registered as a singleton, so recorders resolved from any scope append to this
    /// one list in save order.
    /// </summary>
    private readonly List<object> _events = [];
    private readonly WebApplicationFactory<Program> _factory;

    public ZalveRelTests()
    {
        // A new Guid names each instance's database file, and PermissionGrants:reader:0 binds to
        // the one-element grant list of the reader role.
        _factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder => builder
            .UseSetting("ConnectionStrings:Default", $"Data Source={Guid.NewGuid()}.db")
            .UseSetting("PermissionGrants:reader:0", "ZalveRel.PHCOrder")
            .ConfigureServices(services => services.AddSingleton(_events)
                .AddTransient(typeof(IDistributedEventHandler<>), typeof(Recorder<>))));
        SignIn("admin");
    }

    [Fact]
    public async Task Steaming_data_list_filters_by_codes()
    {
        var service = GetService<PHCSteamingDataAppService>();
        await service.CreateAsync(new() { TubeCode = "A120", PoolCode = "P1" });
        await service.CreateAsync(new() { TubeCode = "B130", PoolCode = "P2" });

        // TubeCode 12 matches inside A120 only, and 1 with PoolCode P2 leaves only B130; blank or
        // empty filters are expected to be ignored, so the last query gives both rows.
        Assert.Single((await service.GetListAsync(new() { TubeCode = "12" })).Items);
        Assert.Single((await service.GetListAsync(new() { TubeCode = "1", PoolCode = "P2" })).Items);
        Assert.Equal(2, (await service.GetListAsync(new() { TubeCode = " ", PoolCode = "" })).TotalCount);
    }

    [Fact]
    public async Task Stretch_clients_are_kept_and_filtered()
    {
        var service = GetService<PHCStretchClientAppService>();
        var client = await service.CreateAsync(new() { Name = "North", Code = "A07B" });
        await service.CreateAsync(new() { Name = "South", Code = "B07" });

        // A blank Name is ignored and Code 07 matches inside both A07B and B07; adding the Name or
        // then keeps only North.
        Assert.Equal(2, (await service.GetListAsync(new() { Name = " ", Code = "07" })).TotalCount);
        Assert.Single((await service.GetListAsync(new() { Name = "or", Code = "07" })).Items);
        await service.UpdateAsync(client.Id, new() { Name = "East" });
        Assert.Equal("East", (await service.GetAsync(client.Id)).Name);
        await service.DeleteAsync(client.Id);
        await Assert.ThrowsAsync<EntityNotFoundException>(() => service.GetAsync(client.Id));
    }

    [Fact]
    public async Task Stretch_data_is_tied_to_an_existing_client()
    {
        var clients = GetService<PHCStretchClientAppService>();
        var service = GetService<PHCStretchDataAppService>();
        // This client has only a name, and that name is expected to appear on the stretch data
        // row.
        var client = await clients.CreateAsync(new() { Name = "Gone" });
        await service.CreateAsync(new() { TubeCode = "T1", ClientId = client.Id });
        Assert.Equal("Gone", (await service.GetListAsync(new())).Items[0].ClientName);
        // Creating with an unknown ClientId is expected to fail, so the client must exist at
        // creation.
        await Assert.ThrowsAsync<EntityNotFoundException>(() => service.CreateAsync(new() { ClientId = Guid.NewGuid() }));
        await clients.DeleteAsync(client.Id);

        // Deleting the client leaves the row in place, and the row then shows a null ClientName.
        Assert.Null(Assert.Single((await service.GetListAsync(new() { TubeCode = "1" })).Items).ClientName);
    }

    [Fact]
    public async Task Orders_are_filtered_only_by_what_is_given()
    {
        var service = GetService<PHCOrderAppService>();
        await service.CreateAsync(new() { Code = "PO-1", ProjectId = 1 });
        // The first order leaves its unit and part ids at 0, so only this order matches both set
        // to 2; Code O- occurs only in PO-1.
        await service.CreateAsync(new() { Code = "PX-2", ProjectId = 1, UnitProjectId = 2, PartProjectId = 2 });

        Assert.Equal(2, (await service.GetListAsync(new() { ProjectId = 1 })).TotalCount);
        Assert.Single((await service.GetListAsync(new() { UnitProjectId = 2, PartProjectId = 2 })).Items);
        Assert.Single((await service.GetListAsync(new() { Code = "O-" })).Items);
    }

    [Fact]
    public async Task Order_lines_are_always_filtered_by_order()
    {
        var service = GetService<PHCOrderDetailAppService>();
        await service.CreateAsync(new() { OrderId = 1 });

        Assert.Single((await service.GetListAsync(new() { OrderId = 1 })).Items);
        Assert.Empty((await service.GetListAsync(new() { OrderId = 2 })).Items);
    }

    [Fact]
    public async Task Order_permissions_are_checked_before_each_action()
    {
        var orders = GetService<PHCOrderAppService>();
        var order = await orders.CreateAsync(new());

        // The reader role is granted ZalveRel.PHCOrder here, so listing is expected to pass while
        // updating orders and creating details are expected to be refused.
        SignIn("reader");
        await orders.GetListAsync(new());
        await Assert.ThrowsAsync<AbpAuthorizationException>(() => orders.UpdateAsync(order.Id, new()));
        await Assert.ThrowsAsync<AbpAuthorizationException>(() => GetService<PHCOrderDetailAppService>().CreateAsync(new()));
        // With no roles, no grant applies, so even a single Get is refused.
        SignIn();
        await Assert.ThrowsAsync<AbpAuthorizationException>(() => orders.GetAsync(order.Id));
    }

    [Fact]
    public async Task Pile_changes_publish_distributed_entity_events()
    {
        var dbContext = GetService<ZalveRelDbContext>();
        var pile = dbContext.Add(new PHCPile()).Entity;
        await dbContext.SaveChangesAsync();
        dbContext.Update(pile);
        await dbContext.SaveChangesAsync();
        dbContext.Remove(pile);
        // A PHCOrder added in the same save raises no event, so only piles are expected to be
        // selected for events.
        dbContext.Add(new PHCOrder());
        await dbContext.SaveChangesAsync();

        // Records compare by value, and the pile keeps its Id after removal, so one ETO stands for
        // all three events.
        var eto = new PHCPileEto(pile.Id);
        Assert.Equal([new EntityCreatedEto<PHCPileEto>(eto), new EntityUpdatedEto<PHCPileEto>(eto), new EntityDeletedEto<PHCPileEto>(eto)], _events);
    }

    /// <summary>
    /// Each call opens a new scope, so scoped services such as the DbContext differ between calls,
    /// while singletons are shared.
    /// </summary>
    private T GetService<T>() => _factory.Services.CreateScope().ServiceProvider.GetRequiredService<T>();

    private void SignIn(params string[] roles) => GetService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext
    {
        User = new GenericPrincipal(new GenericIdentity("test"), roles)
    };

    private class Recorder<TEvent>(List<object> events) : IDistributedEventHandler<TEvent>
    {
        public Task HandleEventAsync(TEvent eventData) => Task.Run(() => events.Add(eventData));
    }
}
