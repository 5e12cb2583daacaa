// Stand-in for Volo.Abp.Ddd.Application, .Authorization and .AutoMapper, not served here.
using System.Linq.Dynamic.Core;
using System.Reflection;
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.AutoMapper;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Modularity;

namespace Volo.Abp.Application
{
    public class AbpDddApplicationModule : AbpModule
    {
        public override void PostConfigureServices(ServiceConfigurationContext context)
        {
            var services = context.Services;
            for (var i = 0; i < services.Count; i++)
            {
                if (services[i].ImplementationType is { } type && type.IsSubclassOf(typeof(ApplicationService)))
                {
                    services[i] = ServiceDescriptor.Describe(services[i].ServiceType, provider =>
                    {
                        var service = (ApplicationService)ActivatorUtilities.CreateInstance(provider, type);
                        service.LazyServiceProvider = new AbpLazyServiceProvider(provider);
                        return service;
                    }, services[i].Lifetime);
                }
            }
        }
    }
}

namespace Volo.Abp.Application.Dtos
{
    public class EntityDto<TKey>
    {
        public TKey Id { get; set; }
    }

    public class PagedAndSortedResultRequestDto
    {
        public int SkipCount { get; set; }
        /// <summary>
        /// This stub sets no upper bound; ABP's LimitedResultRequestDto fails validation when
        /// MaxResultCount exceeds MaxMaxResultCount, which is 1000 by default.
        /// </summary>
        public int MaxResultCount { get; set; } = 10;
        public string Sorting { get; set; }
    }

    public record PagedResultDto<T>(long TotalCount, IReadOnlyList<T> Items);
}

namespace Volo.Abp.Application.Services
{
    public abstract class ApplicationService : ITransientDependency
    {
        public IAbpLazyServiceProvider LazyServiceProvider { get; set; }
        protected Type LocalizationResource { get; set; }
        /// <summary>
        /// This stub ignores LocalizationResource and ObjectMapperContext, and ObjectMapper is one
        /// shared AutoMapper IMapper; in ABP, ObjectMapperContext selects the object mapper
        /// registered for that context.
        /// </summary>
        protected Type ObjectMapperContext { get; set; }
        protected IMapper ObjectMapper => LazyServiceProvider.LazyGetRequiredService<IMapper>();

        /// <summary>
        /// Any name, null included, goes to the checker, which throws for a null or undefined name;
        /// ABP's CheckPolicyAsync returns without checking when the policy name is null or empty.
        /// </summary>
        protected Task CheckPolicyAsync(string name) => LazyServiceProvider.LazyGetRequiredService<PermissionChecker>().CheckAsync(name);
    }

    public abstract class CrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>(
        IRepository<TEntity, TKey> repository) : ApplicationService
        where TGetListInput : PagedAndSortedResultRequestDto
    {
        protected virtual string GetPolicyName { get; set; }
        protected virtual string GetListPolicyName { get; set; }
        protected virtual string CreatePolicyName { get; set; }
        protected virtual string UpdatePolicyName { get; set; }
        protected virtual string DeletePolicyName { get; set; }

        public virtual async Task<TEntityDto> GetAsync(TKey id)
        {
            await CheckPolicyAsync(GetPolicyName);
            return ObjectMapper.Map<TEntity, TEntityDto>(await repository.GetAsync(id));
        }

        public virtual async Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input)
        {
            await CheckPolicyAsync(GetListPolicyName);
            var query = await CreateFilteredQueryAsync(input);
            var entities = query.OrderBy(input.Sorting.IsNullOrWhiteSpace() ? "Id" : input.Sorting)
                .Skip(input.SkipCount).Take(input.MaxResultCount).ToList();
            return new(query.Count(), await MapToGetListOutputDtosAsync(entities));
        }

        public virtual async Task<TEntityDto> CreateAsync(TCreateInput input)
        {
            await CheckPolicyAsync(CreatePolicyName);
            return ObjectMapper.Map<TEntity, TEntityDto>(await repository.InsertAsync(await MapToEntityAsync(input)));
        }

        public virtual async Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input)
        {
            await CheckPolicyAsync(UpdatePolicyName);
            var entity = ObjectMapper.Map(input, await repository.GetAsync(id));
            return ObjectMapper.Map<TEntity, TEntityDto>(await repository.UpdateAsync(entity));
        }

        public virtual async Task DeleteAsync(TKey id)
        {
            await CheckPolicyAsync(DeletePolicyName);
            await repository.DeleteAsync(id);
        }

        protected virtual Task<IQueryable<TEntity>> CreateFilteredQueryAsync(TGetListInput input) => repository.GetQueryableAsync();

        protected virtual Task<TEntity> MapToEntityAsync(TCreateInput createInput) =>
            Task.FromResult(ObjectMapper.Map<TCreateInput, TEntity>(createInput));

        protected virtual Task<List<TEntityDto>> MapToGetListOutputDtosAsync(List<TEntity> entities) =>
            Task.FromResult(ObjectMapper.Map<List<TEntity>, List<TEntityDto>>(entities));
    }
}

namespace Volo.Abp.Authorization
{
    public class AbpAuthorizationException(string name) : AbpException($"Not granted: {name}");
}

namespace Volo.Abp.Authorization.Permissions
{
    [ExposeServices(typeof(PermissionDefinitionProvider))]
    public abstract class PermissionDefinitionProvider : ITransientDependency
    {
        public abstract void Define(IPermissionDefinitionContext context);
    }

    public interface IPermissionDefinitionContext
    {
        PermissionDefinition AddGroup(string name);
    }

    public class PermissionDefinition(ISet<string> names)
    {
        public PermissionDefinition AddPermission(string name)
        {
            names.Add(name);
            return this;
        }

        public PermissionDefinition AddChild(string name) => AddPermission(name);
    }

    // In place of ABP's permission store, PermissionGrants lists each role's grants.
    public class PermissionChecker(IEnumerable<PermissionDefinitionProvider> providers, IConfiguration configuration,
        IHttpContextAccessor httpContextAccessor) : IPermissionDefinitionContext, ITransientDependency
    {
        private readonly HashSet<string> _names = [];

        public PermissionDefinition AddGroup(string name) => new(_names);

        public Task CheckAsync(string name)
        {
            foreach (var provider in providers)
            {
                provider.Define(this);
            }
            if (!_names.Contains(name))
            {
                throw new AbpException($"Undefined permission: {name}");
            }
            if (!configuration.GetSection("PermissionGrants").GetChildren()
                    .Any(role => httpContextAccessor.HttpContext.User.IsInRole(role.Key) && role.Get<string[]>().Contains(name)))
            {
                throw new AbpAuthorizationException(name);
            }
            return Task.CompletedTask;
        }
    }
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperOptions
    {
        public List<Assembly> Assemblies { get; } = [];
        public bool Validate { get; set; }

        public void AddMaps<TModule>(bool validate = false)
        {
            Assemblies.Add(typeof(TModule).Assembly);
            // Here a single true flag validates the whole AutoMapper configuration, whereas ABP
            // validates only the profiles from assemblies added with validate set to true.
            Validate |= validate;
        }
    }

    public class AbpAutoMapperModule : AbpModule
    {
        public override void OnApplicationInitialization(ApplicationInitializationContext context)
        {
            if (context.ServiceProvider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value.Validate)
            {
                context.ServiceProvider.GetRequiredService<IMapper>().ConfigurationProvider.AssertConfigurationIsValid();
            }
        }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AbpAutoMapperServiceCollectionExtensions
    {
        public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services) =>
            services.AddSingleton(provider => new MapperConfiguration(configuration =>
                configuration.AddMaps(provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value.Assemblies)).CreateMapper());
    }
}
