/*
 * Defines transfer shapes for the long-keyed order, order detail and pile records. Order creation
 * takes the update fields plus a list of detail inputs, so here create inherits from update rather
 * than the reverse. The order list input makes each id nullable, so an unset id can mean no
 * filter.
 */
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.ZalveRel.Records.Dtos;

public interface IPHCOrderAppService;

public interface IPHCOrderDetailAppService;

public class PHCOrderDto : EntityDto<long>
{
    public string Code { get; set; }
    public long ProjectId { get; set; }
    public long UnitProjectId { get; set; }
    public long PartProjectId { get; set; }
}

public class UpdatePHCOrderDto
{
    public string Code { get; set; }
    public long ProjectId { get; set; }
    public long UnitProjectId { get; set; }
    public long PartProjectId { get; set; }
}

public class CreatePHCOrderDto : UpdatePHCOrderDto
{
    public List<CreatePHCOrderDetailDto> Details { get; set; }
}

public class PHCOrderRequestDto : PagedAndSortedResultRequestDto
{
    public long? ProjectId { get; set; }
    public long? UnitProjectId { get; set; }
    public long? PartProjectId { get; set; }
    public string Code { get; set; }
}

public class PHCOrderDetailDto : EntityDto<long>
{
    public long OrderId { get; set; }
}

public class CreatePHCOrderDetailDto
{
    public long OrderId { get; set; }
}

public class UpdatePHCOrderDetailDto : CreatePHCOrderDetailDto;

public class PHCOrderDetailRequestDto : PagedAndSortedResultRequestDto
{
    /// <summary>
    /// This field is not nullable, so an omitted OrderId arrives as 0, and the tests expect lists
    /// to always be filtered by it.
    /// </summary>
    public long OrderId { get; set; }
}

public class PHCPileDto : EntityDto<long>;

public class CreatePHCPileDto;

public class UpdatePHCPileDto;
