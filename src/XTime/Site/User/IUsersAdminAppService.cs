/*
 * Reads users either by id or as all those matching a predicate, with each result wrapped in
 * ResponseData. The predicate is an expression tree, not a delegate, so it can be handed on to the
 * repository query.
 */
using System.Linq.Expressions;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Identity;
using QuaviNia.XTime.Site.User.App.Dtos;

namespace QuaviNia.XTime.Site.User;

public interface IUsersAdminAppService
{
    Task<ResponseData<IdentityUserDto>> SelectAsync(Guid id);

    Task<ResponseData<PagedResultDto<IdentityUserDto>>> GetListAsync(Expression<Func<IdentityUser, bool>> predicate);
}
