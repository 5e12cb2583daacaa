/*
 * Offers standard create, read, update, delete and paged list operations for stretch client
 * records through ABP's CrudAppService, which sends every request through the injected repository.
 * It checks a permission name for each operation and narrows list queries by optional name and
 * code text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.ZalveRel.Datas.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.ZalveRel.Datas;

public class PHCStretchClientAppService : CrudAppService<
        PHCStretchClient,
        PHCStretchClientDto,
        Guid,
        PHCStretchClientGetListInput,
        CreatePHCStretchClientDto,
        UpdatePHCStretchClientDto>,
    IPHCStretchClientAppService
{
    private readonly IPHCStretchClientRepository _repository;

    /// <summary>
    /// Reading one record and reading the list share one permission, while create, update and
    /// delete each need their own suffixed permission.
    /// </summary>
    protected override string GetPolicyName { get; set; } = "ZalveRel.PHCStretchClient";
    protected override string GetListPolicyName { get; set; } = "ZalveRel.PHCStretchClient";
    protected override string CreatePolicyName { get; set; } = "ZalveRel.PHCStretchClient.Create";
    protected override string UpdatePolicyName { get; set; } = "ZalveRel.PHCStretchClient.Update";
    protected override string DeletePolicyName { get; set; } = "ZalveRel.PHCStretchClient.Delete";

    public PHCStretchClientAppService(IPHCStretchClientRepository repository)
        : base(repository)
    {
        _repository = repository;
    }

    protected override async Task<IQueryable<PHCStretchClient>> CreateFilteredQueryAsync(PHCStretchClientGetListInput input)
    {
        var query = await base.CreateFilteredQueryAsync(input);
        
        // Each filter is added only when its input has non-whitespace text, so with Name "ab" and
        // Code blank only the Name substring match applies.
        return query
            .WhereIf(!input.Name.IsNullOrWhiteSpace(), x => x.Name.Contains(input.Name))
            .WhereIf(!input.Code.IsNullOrWhiteSpace(), x => x.Code.Contains(input.Code));
    }
}
