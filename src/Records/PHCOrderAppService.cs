using System;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.ZalveRel.Records.Dtos;
using System.Threading.Tasks;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Zalvotia.Ics.ZalveRel.Permissions;
using Zalvotia.Ics.ZalveRel.Records;
using Volo.Abp.Content;

namespace Zalvotia.Ics.ZalveRel.Records;

/// <summary>
/// Order CRUD guarded by the ZalveRel.PHCOrder policy family, with list filters for project, unit,
/// part and code.
/// </summary>
public class PHCOrderAppService : CrudAppService<
            PHCOrder, //The PHCOrder entity
        PHCOrderDto, //Used to show PHCOrders
        long, //Primary key of the PHCOrder entity
        PHCOrderRequestDto, //Used for paging/sorting
            CreatePHCOrderDto, //Used for creating
            UpdatePHCOrderDto>, //Used for updating
        IPHCOrderAppService //implement the IPHCOrderAppService
{
    private readonly IPHCOrderRepository _repository;

    /// <summary>
    /// Reading an order and listing orders share one permission.
    /// </summary>
    protected override string GetPolicyName { get; set; } = "ZalveRel.PHCOrder";
    protected override string GetListPolicyName { get; set; } = "ZalveRel.PHCOrder";
    protected override string CreatePolicyName { get; set; } = "ZalveRel.PHCOrder.Create";
    protected override string UpdatePolicyName { get; set; } = "ZalveRel.PHCOrder.Update";
    protected override string DeletePolicyName { get; set; } = "ZalveRel.PHCOrder.Delete";

    public PHCOrderAppService(IPHCOrderRepository repository)
        : base(repository)
    {
        _repository = repository;
    }

    protected override async Task<IQueryable<PHCOrder>> CreateFilteredQueryAsync(PHCOrderRequestDto input)
    {
        var query = await base.CreateFilteredQueryAsync(input);
        // Each filter is applied only when given, so an empty request returns all orders; the code
        // is a substring match, not an exact match.
        return query.WhereIf(input.ProjectId.HasValue, x => x.ProjectId == input.ProjectId)
                    .WhereIf(input.UnitProjectId.HasValue, x => x.UnitProjectId == input.UnitProjectId)
                    .WhereIf(input.PartProjectId.HasValue, x => x.PartProjectId == input.PartProjectId)
                    .WhereIf(!string.IsNullOrEmpty(input.Code), x => x.Code.Contains(input.Code));
    }

}
