// Stand-in for Volo.Abp.EntityFrameworkCore's repository: every write is saved at once, since no
// unit of work surrounds the call.
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Auditing;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;

namespace Volo.Abp.EntityFrameworkCore;

public abstract class EfCoreRepository<TDbContext, TEntity, TKey> : IRepository<TEntity, TKey>, ITransientDependency
    where TDbContext : DbContext
    where TEntity : class
{
    protected TDbContext DbContext { get; }

    protected EfCoreRepository(TDbContext dbContext)
    {
        DbContext = dbContext;
    }

    /// <summary>
    /// ABP's version expects a single match and throws on several; this stub returns the first
    /// match.
    /// </summary>
    public Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate)
    {
        return DbContext.Set<TEntity>().FirstOrDefaultAsync(predicate);
    }

    public Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate)
    {
        return DbContext.Set<TEntity>().Where(predicate).ToListAsync();
    }

    public Task<IQueryable<TEntity>> GetQueryableAsync()
    {
        return Task.FromResult<IQueryable<TEntity>>(DbContext.Set<TEntity>());
    }

    public async Task<TEntity> InsertAsync(TEntity entity)
    {
        if (entity is IHasCreationTime audited)
        {
            // ABP sets the creation time only when it is still unset, but this stub always
            // overwrites it.
            audited.CreationTime = DateTime.Now;
        }

        DbContext.Add(entity);
        await DbContext.SaveChangesAsync();
        return entity;
    }

    public async Task<TEntity> UpdateAsync(TEntity entity)
    {
        DbContext.Update(entity);
        await DbContext.SaveChangesAsync();
        return entity;
    }

    public async Task DeleteAsync(TKey id)
    {
        var entity = await DbContext.Set<TEntity>().FindAsync(id);
        if (entity != null)
        {
            DbContext.Remove(entity);
            await DbContext.SaveChangesAsync();
        }
    }
}
