/*
 * Serves create, read, update, delete and list operations for PHCSteamingData records through the
 * ABP CrudAppService base class, which runs each operation and checks the permission policy names
 * set below. The only custom logic narrows list queries with optional tube-code and pool-code
 * substring filters.
 */
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.ZalveRel.Datas.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.ZalveRel.Datas
{
    public class PHCSteamingDataAppService : CrudAppService<
        PHCSteamingData,
        PHCSteamingDataDto,
        System.Guid,
        PHCSteamingDataGetListInput,
        CreatePHCSteamingDataDto,
        UpdatePHCSteamingDataDto>,
        IPHCSteamingDataAppService
    {
        private readonly IPHCSteamingDataRepository _repository;

        /// <summary>
        /// Get and list share one read policy, while create, update and delete each require their
        /// own policy.
        /// </summary>
        protected override string GetPolicyName { get; set; } = "ZalveRel.PHCSteamingData";
        protected override string GetListPolicyName { get; set; } = "ZalveRel.PHCSteamingData";
        protected override string CreatePolicyName { get; set; } = "ZalveRel.PHCSteamingData.Create";
        protected override string UpdatePolicyName { get; set; } = "ZalveRel.PHCSteamingData.Update";
        protected override string DeletePolicyName { get; set; } = "ZalveRel.PHCSteamingData.Delete";

        public PHCSteamingDataAppService(
            IPHCSteamingDataRepository repository)
            : base(repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Each filter applies only when its input is non-blank, and the two combine with AND. For
        /// example, TubeCode "A1" with PoolCode "P" keeps only rows whose tube code contains "A1"
        /// and whose pool code contains "P".
        /// </summary>
        protected override async Task<IQueryable<PHCSteamingData>> CreateFilteredQueryAsync(PHCSteamingDataGetListInput input)
        {
            var query = await base.CreateFilteredQueryAsync(input);
            query = query
                .WhereIf(!input.TubeCode.IsNullOrWhiteSpace(), x => x.TubeCode.Contains(input.TubeCode));
            query = query
                .WhereIf(!input.PoolCode.IsNullOrWhiteSpace(), x => x.PoolCode.Contains(input.PoolCode));
            return query;
        }
    }
}
