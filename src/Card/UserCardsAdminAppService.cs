/*
 * Lets authenticated administrators view, list, issue and change the status of cards held by
 * users. The read paths join the card repository, limited to enabled cards, with the user-card
 * records. They take user details either from the users admin service or from the identity user
 * table. The write paths check that the site and channel exist and then hand the change to
 * UserCardsManager. Every method builds a ResponseData, reports NotExist when a lookup finds
 * nothing, and logs and then rethrows any exception.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Logging;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.AutoMapper;
using Volo.Abp.Auditing;
using Volo.Abp.Data;
using Volo.Abp.ObjectMapping;
using QuaviNia.XTime.CreditCard.Card.Manager;
using QuaviNia.XTime.CreditCard.Card.Public.Dtos;
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Site.Site;
using QuaviNia.XTime.Site.User;
using QuaviNia.XTime.Helper;
using AutoMapper;
using CreateUserCardRequestDto = QuaviNia.XTime.CreditCard.Card.Admin.Dtos.CreateUserCardRequestDto;

namespace QuaviNia.XTime.CreditCard.Card;

[Authorize]
public class UserCardsAdminAppService : ApplicationService, IUserCardsAdminAppService
{
    /// <summary>
    /// These three dependencies are resolved from LazyServiceProvider on first use rather than
    /// through the constructor. Only CreateAsync and UpdateStatusAsync reach them.
    /// </summary>
    private UserCardsManager _userCardsManager =>
        LazyServiceProvider.LazyGetRequiredService<UserCardsManager>();
    private ISitesRepository _sitesRepository => LazyServiceProvider.LazyGetRequiredService<ISitesRepository>();
    private IChannelsRepository _channelsRepository => LazyServiceProvider.LazyGetRequiredService<IChannelsRepository>();
    private readonly ICardsRepository _cardsRepository;
    private readonly IUserCardsRepository _userCardsRepository;
    private readonly IIdentityUserRepository _identityUserRepository;
    private readonly IUsersAdminAppService _usersAdminAppService;

    public UserCardsAdminAppService(
        ICardsRepository cardsRepository,
        IUserCardsRepository userCardsRepository,
        IIdentityUserRepository identityUserRepository,
        IUsersAdminAppService usersAdminAppService
    )
    {
        _cardsRepository = cardsRepository;
        _userCardsRepository = userCardsRepository;
        _identityUserRepository = identityUserRepository;
        _usersAdminAppService = usersAdminAppService;
    }

    /// <summary>
    /// Looks up one user card by its own id and returns the details of its card together with the
    /// holding user's contact data.
    /// </summary>
    public async Task<ResponseData<Admin.Dtos.UserCardsDto>> SelectAsync(Guid id)
    {
        var response = new ResponseData<Admin.Dtos.UserCardsDto>();
        try
        {
            var queryable = await _cardsRepository.GetQueryableAsync().ConfigureAwait(false);
            var userCardsQueryable = await _userCardsRepository.GetQueryableAsync().ConfigureAwait(false);
            var identityUserQueryable = await _identityUserRepository.GetQueryableAsync().ConfigureAwait(false);

            // Because only enabled cards are kept before the join, a user card whose card is
            // disabled is reported as NotExist, the same as an unknown id. The user card's own
            // status is not checked here.
            queryable = queryable.Where(card => card.Status == EStatus.Enable);

            // The inner join pairs each card with its user-card rows on CardId, and then the row
            // for the requested user-card id is picked. FirstOrDefault runs the query and gives
            // null when nothing matches.
            var userCardQuery = queryable
                .Join(
                    userCardsQueryable,
                    card => card.Id,
                    userCards => userCards.CardId,
                    (card, userCards) => new
                    {
                        card,
                        userCards
                    }
                ).Where(x => x.userCards.Id == id)
                .FirstOrDefault();
            if (userCardQuery == null)
            {
                response.Status = ResponseStatus.NotExist;
                response.Message = "信用卡不存在";
                return response;
            }

            // User details come from the users admin service, filtered by the user card's UserId,
            // and only the first item of its result is used.
            var userResponse = await _usersAdminAppService.GetListAsync(x => x.Id == userCardQuery.userCards.UserId)
                .ConfigureAwait(false);

            var user = userResponse.Data.Items.FirstOrDefault();
            // A user card whose user cannot be found returns NotExist instead of a
            // partial result.
            if (user  == null)
            {
                response.Status = ResponseStatus.NotExist;
                response.Message = "信用卡用户未找到";
                return response;
            }

            response.Status = ResponseStatus.Success;   
            response.Data = new Admin.Dtos.UserCardsDto
            {
                Name = userCardQuery.card.Name,
                Description = userCardQuery.card.Description,
                CardImageUrl = userCardQuery.card.CardImageUrl,
                Type = userCardQuery.card.Type,
                UserName = user.Name,
                Email = user.Email,
                PhoneNumber = user.PhoneNumber,
                ExtraProperties = new ExtraPropertyDictionary()
            };
            // Each extra property is copied from the card with a unit suffix appended, and a
            // missing key falls back to "0". A stored 50 becomes "50L", and an absent 加油 becomes
            // "0L".
            response.Data.ExtraProperties.Add(
                "加油",
                userCardQuery.card.ExtraProperties.GetValueOrDefault("加油", "0") + "L"
            );
            // 景区门票 follows the same pattern with the suffix 张, so a stored 3 becomes "3张" and an
            // absent key becomes "0张".
            response.Data.ExtraProperties.Add(
                "景区门票",
                userCardQuery.card.ExtraProperties.GetValueOrDefault("景区门票", "0") + "张"
            );
            return response;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "获取用户信用卡详情失败");
            throw;
        }
    }

    // 分页查询
    public async Task<ResponseData<PagedResultDto<Admin.Dtos.UserCardsPageDto>>> GetPageAsync(
        Admin.Dtos.UserCardsPageRequestDto input)
    {
        var response = new ResponseData<PagedResultDto<Admin.Dtos.UserCardsPageDto>>();
        try
        {
            // The paging DTO is built the same way as in the public card list, from PageSize and
            // GetSkipCount.
            var dto = new PagedAndSortedResultRequestDto();
            dto.MaxResultCount = input.PageSize;
            dto.SkipCount = input.GetSkipCount();

            var queryable = await _cardsRepository.GetQueryableAsync().ConfigureAwait(false);
            var userCardsQueryable = await _userCardsRepository.GetQueryableAsync().ConfigureAwait(false);
            var identityUserQueryable = await _identityUserRepository.GetQueryableAsync().ConfigureAwait(false);

            // Both joins below are inner joins. A user card is listed only when its card is
            // enabled and its user row exists, and this rule shapes the total as well as the page.
            queryable = queryable.Where(card => card.Status == EStatus.Enable);

            // 先进行连接，这是数据库可以处理的表达式（同一 DbContext 内的连接）
            var joinedQuery = queryable
                .Join(
                    userCardsQueryable,
                    card => card.Id,
                    userCards => userCards.CardId,
                    (card, userCards) => new
                    {
                        card,
                        userCards
                    }
                )
                .Join(
                    identityUserQueryable,
                    x => x.userCards.UserId,
                    user => user.Id,
                    (x, user) => new
                    {
                        x.card,
                        user,
                        x.userCards
                    }
                );

            // 然后在连接后的结果上应用过滤
            var filteredQuery = joinedQuery
                .WhereIf(!string.IsNullOrEmpty(input.Keyword?.Trim()),
                    x => x.card.Name.Contains(input.Keyword.Trim()));

            // The count is taken after the keyword filter and before ordering and paging, so the
            // total covers all matching user cards across every page.
            var total = filteredQuery.Count();

            // 对于分页，我们需要将数据加载到内存中先，然后再在内存中执行映射
            var fetchedItems = filteredQuery
                .OrderByDescending(x => x.userCards.CreationTime)
                .PageBy(dto)
                .ToList();

            // fetchedItems is ordered newest user card first by CreationTime and already cut to
            // one page. With a page size of 10, the second page holds the 11th to 20th newest.
            // This projection runs in memory: the row Id comes from the user card and Name from
            // the identity user's UserName.
            var data = fetchedItems.Select(x => new Admin.Dtos.UserCardsPageDto
            {
                Id = x.userCards.Id,
                CardTitle = x.card.Name,
                Name = x.user.UserName,
                PhoneNumber = x.user.PhoneNumber,
                Email = x.user.Email,
                CreatedAt = x.userCards.CreationTime,
                Status = x.userCards.Status
            });

            // The total from before paging is sent together with the projected page, which ToList
            // materialises.
            response.Data = new PagedResultDto<Admin.Dtos.UserCardsPageDto>(
                total,
                data.ToList()
            );
            response.Status = ResponseStatus.Success;
            return response;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "分页获取用户信用卡列表异常");
            throw;
        }
    }

    /// <summary>
    /// Site and channel must exist before the card is issued. A missing site or channel still
    /// returns NotExist, with the message telling which one failed.
    /// </summary>
    public async Task<ResponseData<Admin.Dtos.CreateUserCardResponseDto>> CreateAsync(
        Admin.Dtos.CreateUserCardRequestDto input)
    {
        var response = new ResponseData<Admin.Dtos.CreateUserCardResponseDto>();
        try
        {
            // The site is checked before the channel, so when both are missing the message names
            // the site.
            var site = await _sitesRepository.FindAsync(x => x.Id == input.SiteId)
                .ConfigureAwait(false);
            if (site == null)
            {
                response.Status = ResponseStatus.NotExist;
                response.Message = "站点不存在";
                return response;
            }

            var channel = await _channelsRepository.FindAsync(x => x.Id == input.ChannelId)
                .ConfigureAwait(false);
            if (channel == null)
            {
                response.Status = ResponseStatus.NotExist;
                response.Message = "频道不存在";
                return response;
            }

            // SiteId and ChannelId are only checked for existence here. The manager receives just
            // UserId, CardId and Status and returns the created user card, whose Id is sent back.
            var userCard = await _userCardsManager.CreateAsync(
                input.UserId,
                input.CardId,
                input.Status
            ).ConfigureAwait(false);

            response.Status = ResponseStatus.Success;
            response.Data = new Admin.Dtos.CreateUserCardResponseDto()
            {
                UserCardId = userCard.Id
            };
            return response;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "新增用户信用卡失败");
            throw;
        }
    }

    /// <summary>
    /// Changes the status of the user card with the given id through UserCardsManager. The id is
    /// not looked up here before the call.
    /// </summary>
    public async Task<ResponseData<Admin.Dtos.UpdateUserCardResponseDto>> UpdateStatusAsync(
        Guid id,
        Admin.Dtos.UpdateUserCardStatusRequestDto input
    )
    {
        var response = new ResponseData<Admin.Dtos.UpdateUserCardResponseDto>();
        try
        {
            await _userCardsManager.UpdateStatusAsync(
                id,
                input.Status
            ).ConfigureAwait(false);

            // Result is set to true whenever the manager call returns. A failure inside that call
            // reaches the caller as a rethrown exception, not as Result false.
            response.Status = ResponseStatus.Success;
            response.Data = new Admin.Dtos.UpdateUserCardResponseDto()
            {
                Result = true
            };
            return response;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "更新用户信用卡状态失败");
            throw;
        }
    }
}
