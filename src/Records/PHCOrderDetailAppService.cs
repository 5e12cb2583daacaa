/*
 * Serves create, read, update, delete and paged listing of order detail rows through the ABP
 * CrudAppService base, which maps entities to DTOs and checks each operation's policy; listing
 * narrows the base query to one order's rows.
 */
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

public class PHCOrderDetailAppService : CrudAppService<
            PHCOrderDetail, //The PHCOrderDetail entity
        PHCOrderDetailDto, //Used to show PHCOrderDetails
        long, //Primary key of the PHCOrderDetail entity
        PHCOrderDetailRequestDto, //Used for paging/sorting
            CreatePHCOrderDetailDto, //Used for creating
            UpdatePHCOrderDetailDto>, //Used for updating
        IPHCOrderDetailAppService //implement the IPHCOrderDetailAppService
{
    private readonly IPHCOrderDetailRepository _repository;

    /// <summary>
    /// Detail rows reuse the order's policy names, so anyone allowed to read, create, update or
    /// delete orders may do the same with their details.
    /// </summary>
    protected override string GetPolicyName { get; set; } = "ZalveRel.PHCOrder";
    protected override string GetListPolicyName { get; set; } = "ZalveRel.PHCOrder";
    protected override string CreatePolicyName { get; set; } = "ZalveRel.PHCOrder.Create";
    protected override string UpdatePolicyName { get; set; } = "ZalveRel.PHCOrder.Update";
    protected override string DeletePolicyName { get; set; } = "ZalveRel.PHCOrder.Delete";

    public PHCOrderDetailAppService(IPHCOrderDetailRepository repository)
        : base(repository)
    {
        _repository = repository;
    }

    protected override async Task<IQueryable<PHCOrderDetail>> CreateFilteredQueryAsync(PHCOrderDetailRequestDto input)
    {
        var query = await base.CreateFilteredQueryAsync(input);
        // Unlike optional filters, this condition applies on every list call, so results hold only
        // details whose OrderId equals the request's.
        return query.Where(x => x.OrderId == input.OrderId);
    }
}
