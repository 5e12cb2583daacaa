/*
 * Defines transfer shapes for three Guid-keyed record kinds: steaming data, stretch clients, and
 * stretch data that points to a client by id. Each kind has a read DTO with Id, a create input, an
 * update input that inherits the create fields unchanged, and a paged, sorted list input whose
 * extra fields act as filters.
 */
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.ZalveRel.Datas.Dtos;

public interface IPHCSteamingDataAppService;

public interface IPHCStretchClientAppService;

public interface IPHCStretchDataAppService;

public class PHCSteamingDataDto : EntityDto<Guid>
{
    public string TubeCode { get; set; }
    public string PoolCode { get; set; }
}

public class CreatePHCSteamingDataDto
{
    public string TubeCode { get; set; }
    public string PoolCode { get; set; }
}

public class UpdatePHCSteamingDataDto : CreatePHCSteamingDataDto;

public class PHCSteamingDataGetListInput : PagedAndSortedResultRequestDto
{
    public string TubeCode { get; set; }
    public string PoolCode { get; set; }
}

public class PHCStretchClientDto : EntityDto<Guid>
{
    public string Name { get; set; }
    public string Code { get; set; }
}

public class CreatePHCStretchClientDto
{
    public string Name { get; set; }
    public string Code { get; set; }
}

public class UpdatePHCStretchClientDto : CreatePHCStretchClientDto;

public class PHCStretchClientGetListInput : PagedAndSortedResultRequestDto
{
    public string Name { get; set; }
    public string Code { get; set; }
}

public class PHCStretchDataDto : EntityDto<Guid>
{
    public string TubeCode { get; set; }
    public Guid ClientId { get; set; }
    /// <summary>
    /// Only the read shape carries ClientName, and the tests expect it to be null once the client
    /// is deleted.
    /// </summary>
    public string ClientName { get; set; }
}

public class CreatePHCStretchDataDto
{
    public string TubeCode { get; set; }
    public Guid ClientId { get; set; }
}

public class UpdatePHCStretchDataDto : CreatePHCStretchDataDto;

public class PHCStretchDataGetListInput : PagedAndSortedResultRequestDto
{
    public string TubeCode { get; set; }
}
