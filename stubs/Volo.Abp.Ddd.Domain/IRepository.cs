// Stand-in for Volo.Abp.Ddd.Domain's IRepository: the members this module calls.
using System.Linq.Expressions;

namespace Volo.Abp.Domain.Repositories;

/// <summary>
/// Unlike ABP's interface, TEntity need not implement IEntity&lt;TKey&gt;, and no member takes a
/// cancellation token.
/// </summary>
public interface IRepository<TEntity, TKey> where TEntity : class
{
    Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate);

    Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate);

    Task<IQueryable<TEntity>> GetQueryableAsync();

    Task<TEntity> InsertAsync(TEntity entity);

    Task<TEntity> UpdateAsync(TEntity entity);

    Task DeleteAsync(TKey id);
}
