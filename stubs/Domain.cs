// Stand-in for Volo.Abp.Ddd.Domain, .EventBus (in process) and .EntityFrameworkCore, not served here.
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Collections;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Events.Distributed;
using Volo.Abp.EventBus.Distributed;

namespace Volo.Abp.Domain.Entities
{
    public abstract class Entity<TKey>
    {
        public virtual TKey Id { get; protected set; }
    }

    public class EntityNotFoundException(Type entityType, object id) : AbpException($"No {entityType.Name} {id}");
}

namespace Volo.Abp.Domain.Repositories
{
    public interface IRepository<TEntity, TKey>
    {
        Task<TEntity> GetAsync(TKey id);
        Task<List<TEntity>> GetListAsync();
        Task<IQueryable<TEntity>> GetQueryableAsync();
        Task<TEntity> InsertAsync(TEntity entity);
        Task<TEntity> UpdateAsync(TEntity entity);
        Task DeleteAsync(TKey id);
    }
}

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore
{
    public class EfCoreRepository<TDbContext, TEntity, TKey>(TDbContext dbContext) : IRepository<TEntity, TKey>, ITransientDependency
        where TDbContext : DbContext
        where TEntity : class
    {
        public async Task<TEntity> GetAsync(TKey id) =>
            await dbContext.Set<TEntity>().FindAsync(id) ?? throw new EntityNotFoundException(typeof(TEntity), id);

        public Task<List<TEntity>> GetListAsync() => dbContext.Set<TEntity>().ToListAsync();

        public Task<IQueryable<TEntity>> GetQueryableAsync() => Task.FromResult<IQueryable<TEntity>>(dbContext.Set<TEntity>());

        public Task<TEntity> InsertAsync(TEntity entity) => SaveAsync(dbContext.Add(entity).Entity);

        public Task<TEntity> UpdateAsync(TEntity entity) => SaveAsync(dbContext.Update(entity).Entity);

        /// <summary>
        /// A missing id throws EntityNotFoundException here, whereas ABP's EF Core repository
        /// DeleteAsync by id returns without error when no entity is found.
        /// </summary>
        public async Task DeleteAsync(TKey id) => await SaveAsync(dbContext.Remove(await GetAsync(id)).Entity);

        /// <summary>
        /// In this stub each insert, update and delete saves at once, whereas ABP repositories save
        /// only when autoSave is set or when the unit of work completes.
        /// </summary>
        private async Task<TEntity> SaveAsync(TEntity entity)
        {
            await dbContext.SaveChangesAsync();
            return entity;
        }
    }
}

namespace Volo.Abp.Domain.Entities.Events.Distributed
{
    public class AbpDistributedEntityEventOptions
    {
        public TypeList AutoEventSelectors { get; } = new();
        public EtoMappingDictionary EtoMappings { get; } = new();
    }

    public class EtoMappingDictionary : Dictionary<Type, Type>
    {
        public void Add<TEntity, TEntityEto>() => this[typeof(TEntity)] = typeof(TEntityEto);
    }

    public record EntityCreatedEto<TEntityEto>(TEntityEto Entity);

    public record EntityUpdatedEto<TEntityEto>(TEntityEto Entity);

    public record EntityDeletedEto<TEntityEto>(TEntityEto Entity);
}

namespace Volo.Abp.EventBus.Distributed
{
    public interface IDistributedEventHandler<in TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }
}

namespace Volo.Abp.EntityFrameworkCore
{
    public abstract class AbpDbContext<TDbContext>(DbContextOptions<TDbContext> options) : DbContext(options)
        where TDbContext : DbContext
    {
        public override async Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
        {
            var eventOptions = this.GetService<IOptions<AbpDistributedEntityEventOptions>>().Value;
            var changes = ChangeTracker.Entries()
                .Where(entry => eventOptions.AutoEventSelectors.Contains(entry.Entity.GetType()) && entry.State > EntityState.Unchanged)
                .Select(entry => (entry.Entity, entry.State))
                .ToList();
            var result = await base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
            foreach (var (entity, state) in changes)
            {
                var eventType = state == EntityState.Added ? typeof(EntityCreatedEto<>)
                    : state == EntityState.Modified ? typeof(EntityUpdatedEto<>) : typeof(EntityDeletedEto<>);
                // An entity type with no ETO mapping throws KeyNotFoundException here, whereas ABP
                // publishes a generic EntityEto carrying the type name and keys.
                var etoType = eventOptions.EtoMappings[entity.GetType()];
                var eventData = Activator.CreateInstance(eventType.MakeGenericType(etoType), this.GetService<IMapper>().Map(entity, entity.GetType(), etoType));
                var handlerType = typeof(IDistributedEventHandler<>).MakeGenericType(eventData.GetType());
                foreach (var handler in this.GetService<IAbpLazyServiceProvider>().LazyGetRequiredService<IServiceProvider>().GetServices(handlerType))
                {
                    await (Task)handlerType.GetMethod("HandleEventAsync").Invoke(handler, [eventData]);
                }
            }
            return result;
        }
    }
}
