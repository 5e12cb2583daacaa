/*
 * Declares the long-keyed order, order detail and pile entities, repository interfaces for orders
 * and details, and PHCPileEto. PHCPileEto carries only a pile's Id, which is the shape the tests
 * expect pile events to carry.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.ZalveRel.Records;

public class PHCOrder : Entity<long>
{
    public string Code { get; set; }
    public long ProjectId { get; set; }
    public long UnitProjectId { get; set; }
    public long PartProjectId { get; set; }
}

public class PHCOrderDetail : Entity<long>
{
    public long OrderId { get; set; }
}

public class PHCPile : Entity<long>;

public record PHCPileEto(long Id);

public interface IPHCOrderRepository : IRepository<PHCOrder, long>;

public interface IPHCOrderDetailRepository : IRepository<PHCOrderDetail, long>;
