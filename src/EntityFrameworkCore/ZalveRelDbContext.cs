/*
 * Exposes six entity sets on an ABP DbContext and defines EF Core repositories for five of them.
 * Each repository is a bare subclass that binds the entity, its key type and its repository
 * interface, so all of its behavior comes from EfCoreRepository. Datas entities use Guid keys and
 * Records entities use long keys, matching the type arguments given here.
 */
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Zalvotia.Ics.ZalveRel.Datas;
using Zalvotia.Ics.ZalveRel.Records;

namespace Zalvotia.Ics.ZalveRel.EntityFrameworkCore;

public class ZalveRelDbContext(DbContextOptions<ZalveRelDbContext> options) : AbpDbContext<ZalveRelDbContext>(options)
{
    public DbSet<PHCSteamingData> PHCSteamingDatas { get; set; }
    public DbSet<PHCStretchClient> PHCStretchClients { get; set; }
    public DbSet<PHCStretchData> PHCStretchDatas { get; set; }
    public DbSet<PHCOrder> PHCOrders { get; set; }
    public DbSet<PHCOrderDetail> PHCOrderDetails { get; set; }
    /// <summary>
    /// Piles are reached through this set, and the tests add, update and remove them on the context
    /// directly.
    /// </summary>
    public DbSet<PHCPile> PHCPiles { get; set; }
}

public class EfCorePHCSteamingDataRepository(ZalveRelDbContext dbContext)
    : EfCoreRepository<ZalveRelDbContext, PHCSteamingData, Guid>(dbContext), IPHCSteamingDataRepository;

public class EfCorePHCStretchClientRepository(ZalveRelDbContext dbContext)
    : EfCoreRepository<ZalveRelDbContext, PHCStretchClient, Guid>(dbContext), IPHCStretchClientRepository;

public class EfCorePHCStretchDataRepository(ZalveRelDbContext dbContext)
    : EfCoreRepository<ZalveRelDbContext, PHCStretchData, Guid>(dbContext), IPHCStretchDataRepository;

public class EfCorePHCOrderRepository(ZalveRelDbContext dbContext)
    : EfCoreRepository<ZalveRelDbContext, PHCOrder, long>(dbContext), IPHCOrderRepository;

public class EfCorePHCOrderDetailRepository(ZalveRelDbContext dbContext)
    : EfCoreRepository<ZalveRelDbContext, PHCOrderDetail, long>(dbContext), IPHCOrderDetailRepository;
