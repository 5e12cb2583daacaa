/*
 * Declares the three Guid-keyed Datas entities, plus one repository interface per entity that adds
 * nothing to the generic IRepository. ClientId is a bare Guid with no navigation property.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.ZalveRel.Datas;

public class PHCSteamingData : Entity<Guid>
{
    public string TubeCode { get; set; }
    public string PoolCode { get; set; }
}

public class PHCStretchClient : Entity<Guid>
{
    public string Name { get; set; }
    public string Code { get; set; }
}

public class PHCStretchData : Entity<Guid>
{
    public string TubeCode { get; set; }
    public Guid ClientId { get; set; }
}

public interface IPHCSteamingDataRepository : IRepository<PHCSteamingData, Guid>;

public interface IPHCStretchClientRepository : IRepository<PHCStretchClient, Guid>;

public interface IPHCStretchDataRepository : IRepository<PHCStretchData, Guid>;
