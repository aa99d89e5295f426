/*
 * Reads identity users through IIdentityUserRepository and returns them as IdentityUserDto inside
 * ResponseData. Both methods convert through ToDto, which copies same-named properties by
 * reflection. A missing user is reported as status NotExist with a message, not as an exception as
 * in the card managers.
 */
using System.Linq.Expressions;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Identity;
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Helper;
using QuaviNia.XTime.Site.User.App.Dtos;

namespace QuaviNia.XTime.Site.User;

/// <summary>
/// A plain service rather than an ApplicationService, so its expression-taking method is never
/// served over HTTP.
/// </summary>
public class UsersAdminAppService : IUsersAdminAppService, ITransientDependency
{
    private readonly IIdentityUserRepository _identityUserRepository;

    public UsersAdminAppService(IIdentityUserRepository identityUserRepository)
    {
        _identityUserRepository = identityUserRepository;
    }

    /// <summary>
    /// 获取用户详情
    /// </summary>
    public async Task<ResponseData<IdentityUserDto>> SelectAsync(Guid id)
    {
        var user = await _identityUserRepository.FindAsync(x => x.Id == id).ConfigureAwait(false);
        if (user == null)
        {
            // Data is left null, so callers check Status before reading it.
            return new ResponseData<IdentityUserDto> { Status = ResponseStatus.NotExist, Message = "用户不存在" };
        }

        return new ResponseData<IdentityUserDto> { Status = ResponseStatus.Success, Data = ToDto(user) };
    }

    /// <summary>
    /// 按条件获取用户列表
    /// </summary>
    public async Task<ResponseData<PagedResultDto<IdentityUserDto>>> GetListAsync(Expression<Func<IdentityUser, bool>> predicate)
    {
        // Every user matching the predicate is loaded in one query; nothing is skipped or limited.
        var users = await _identityUserRepository.GetListAsync(predicate).ConfigureAwait(false);
        return new ResponseData<PagedResultDto<IdentityUserDto>>
        {
            Status = ResponseStatus.Success,
            Data = new PagedResultDto<IdentityUserDto>(users.Count, users.Select(ToDto).ToList())
        };
    }

    private static IdentityUserDto ToDto(IdentityUser user)
    {
        var dto = new IdentityUserDto();
        // ExtraProperties is assigned by reference, so the DTO shares the user's dictionary.
        user.CopyProperties(dto);
        return dto;
    }
}
