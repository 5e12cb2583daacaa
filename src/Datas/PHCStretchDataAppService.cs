/*
 * Offers create, read, update, delete and list operations for stretch data records, each linked to
 * a stretch client by ClientId. Creation first checks that the referenced client exists, and list
 * output fills each row's ClientName from the client records. List queries can be narrowed by tube
 * code substring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.ZalveRel.Datas.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.ZalveRel.Datas;

public class PHCStretchDataAppService : CrudAppService<
        PHCStretchData,
        PHCStretchDataDto,
        Guid,
        PHCStretchDataGetListInput,
        CreatePHCStretchDataDto,
        UpdatePHCStretchDataDto>,
    IPHCStretchDataAppService
{
    private readonly IPHCStretchDataRepository _repository;
    /// <summary>
    /// This is resolved through LazyServiceProvider instead of the constructor, so only the create
    /// and list mapping steps pull it in.
    /// </summary>
    private IPHCStretchClientRepository ClientRepository => LazyServiceProvider.LazyGetRequiredService<IPHCStretchClientRepository>();

    protected override string GetPolicyName { get; set; } = "ZalveRel.PHCStretchData";
    protected override string GetListPolicyName { get; set; } = "ZalveRel.PHCStretchData";
    protected override string CreatePolicyName { get; set; } = "ZalveRel.PHCStretchData.Create";
    protected override string UpdatePolicyName { get; set; } = "ZalveRel.PHCStretchData.Update";
    protected override string DeletePolicyName { get; set; } = "ZalveRel.PHCStretchData.Delete";

    public PHCStretchDataAppService(IPHCStretchDataRepository repository)
        : base(repository)
    {
        _repository = repository;
    }

    // 筛选逻辑：由应用服务接收参数
    protected override async Task<IQueryable<PHCStretchData>> CreateFilteredQueryAsync(PHCStretchDataGetListInput input)
    {
        var query = await base.CreateFilteredQueryAsync(input);
        
        return query
            .WhereIf(!input.TubeCode.IsNullOrWhiteSpace(), x => x.TubeCode.Contains(input.TubeCode));
    }

    // 数据映射：在输入到 DB 实体时赋值
    protected override async Task<PHCStretchData> MapToEntityAsync(CreatePHCStretchDataDto createInput)
    {
        // GetAsync throws when no client has this id, so a create with an unknown ClientId fails
        // before any entity is built.
        var client = await ClientRepository.GetAsync(createInput.ClientId);
        var entity = await base.MapToEntityAsync(createInput);
        entity.ClientId = client.Id;
     
        return entity;
    }

    // 输出结果赋值
    protected override async Task<List<PHCStretchDataDto>> MapToGetListOutputDtosAsync(List<PHCStretchData> entities)
    {
        // This loads every client, not only those on this page, and then matches each DTO by
        // ClientId; a DTO whose client is missing keeps its mapped ClientName.
        var clients = await ClientRepository.GetListAsync();
        var dtos = await base.MapToGetListOutputDtosAsync(entities);
        foreach (var dto in dtos)
        {
            var client = clients.FirstOrDefault(x => x.Id == dto.ClientId);
            if (client != null)
            {
                dto.ClientName = client.Name;
            }
        }
        
        return dtos;
    }
}
