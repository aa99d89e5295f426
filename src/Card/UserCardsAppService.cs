/*
 * Serves a signed-in user's credit card applications. SelectAsync joins cards, user-card links and
 * identity users to return one application owned by the caller. It then fills in profile fields
 * read from the user record that IUsersAdminAppService returns. CreateAsync checks that the
 * channel exists and then has UserCardsManager create the application with an unaudited status.
 * GetPageAsync builds the same three-way join, applies optional status and keyword filters, and
 * returns a counted page ordered by creation time. Each method logs any exception and rethrows it,
 * while a lookup that finds nothing returns NotExist instead of throwing.
 */
using System.Linq;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Logging;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Data;
using Volo.Abp.Identity;
using QuaviNia.XTime.CreditCard.Card.App.Dtos;
using QuaviNia.XTime.CreditCard.Card.Manager;
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Site.Site;
using QuaviNia.XTime.Site.User.App.Dtos;
using QuaviNia.XTime.Site.User;
using QuaviNia.XTime.Site.Domain.Shared.Constants;
using IIdentityUserRepository = QuaviNia.XTime.Site.User.IIdentityUserRepository;

namespace QuaviNia.XTime.CreditCard.Card
{
    /// <summary>
    /// With the attribute on the class, every method here needs an authenticated caller, and
    /// CurrentUser.Id below depends on that.
    /// </summary>
    [Authorize]
    public class UserCardsAppService : ApplicationService, IUserCardsAppService
    {
        #region Construction Area

        /// <summary>
        /// The constructor does not assign this field or the channels field, so CreateAsync
        /// resolves both through LazyServiceProvider when they are null.
        /// </summary>
        private readonly UserCardsManager _userCardsManager;

        private readonly ISitesRepository _sitesRepository;

        private readonly IChannelsRepository _channelsRepository;

        private readonly ICardsRepository _cardsRepository;

        private readonly IUserCardsRepository _userCardsRepository;

        private readonly IIdentityUserRepository _identityUserRepository;

        private readonly IUsersAdminAppService _usersAdminAppService;


        /// <summary>
        /// Only four dependencies are injected here; the channel repository and the card manager
        /// are resolved on demand in CreateAsync.
        /// </summary>
        public UserCardsAppService(ICardsRepository cardsRepository, IUserCardsRepository userCardsRepository, IIdentityUserRepository identityUserRepository, IUsersAdminAppService usersAdminAppService)
        {
            _cardsRepository = cardsRepository;
            _userCardsRepository = userCardsRepository;
            _identityUserRepository = identityUserRepository;
            _usersAdminAppService = usersAdminAppService;
        }

        #endregion

        #region View

        /// <summary>
        /// 查看用户信用卡详情
        /// </summary>
        /// <param name="id">用户信用卡id</param>
        /// <returns></returns>
        public async Task<ResponseData<UserCardsDto>> SelectAsync(Guid id)
        {
            try
            {
                // Inner joins keep a row only when the card, the user-card link and the identity
                // user all exist. The where clause also requires the link to belong to the caller,
                // so another user's id ends in NotExist.
                var query = from cards in await _cardsRepository.GetQueryableAsync()
                    join userCards in await _userCardsRepository.GetQueryableAsync() on cards.Id equals userCards.CardId
                    join identityUser in await _identityUserRepository.GetQueryableAsync() on userCards.UserId equals
                        identityUser.Id
                    where userCards.Id == id && userCards.UserId == CurrentUser.Id
                    select new UserCardsDto()
                    {
                        UserId = userCards.UserId,
                        Image = cards.CardImageUrl,
                        CardName = cards.Name,
                        UserName = identityUser.Name,
                        PhoneNumber = identityUser.PhoneNumber,
                        Email = identityUser.Email,
                        Status = userCards.Status
                    };
                var response = new ResponseData<UserCardsDto>();
                // FirstOrDefault runs the query. The filter is on the user-card id, so at most one
                // row is expected; null means the card was not found or is not the caller's.
                response.Data = query.FirstOrDefault();
                if (response.Data == null)
                {
                    response.Status = ResponseStatus.NotExist;
                    response.Message = "信用卡不存在";
                    return response;
                }

                // The extra profile fields are stored as extra properties on the returned user DTO
                // and are read one by one by key, so a key that was never set gives null for that
                // field.
                ResponseData<IdentityUserDto> data =
                    await _usersAdminAppService.SelectAsync(response.Data.UserId);
                response.Data.Grade = data.Data.GetProperty<string>(UserDataConstants.Grade);
                response.Data.Major = data.Data.GetProperty<string>(UserDataConstants.Major);
                response.Data.HighSchool = data.Data.GetProperty<string>(UserDataConstants.HighSchool);
                response.Data.Hobbies = data.Data.GetProperty<string>(UserDataConstants.Hobbies);
                response.Data.State = data.Data.GetProperty<string>(UserDataConstants.State);
                response.Data.City = data.Data.GetProperty<string>(UserDataConstants.City);
                response.Data.StudentCardId = data.Data.GetProperty<string>(UserDataConstants.StudentCardId);
                response.Data.ExamCode = data.Data.GetProperty<string>(UserDataConstants.ExamCode);
                response.Data.StudentId = data.Data.GetProperty<string>(UserDataConstants.StudentId);
                response.Data.JobNumber = data.Data.GetProperty<string>(UserDataConstants.JobNumber);
                response.Data.Company = data.Data.GetProperty<string>(UserDataConstants.Company);
                response.Status = ResponseStatus.Success;
                return response;
            }
            catch (Exception e)
            {
                Logger.LogError(e, "查看用户信用卡详情失败");
                // A bare throw keeps the original stack trace, so the logged exception still
                // reaches the caller's error handling.
                throw;
            }
        }

        /// <summary>
        /// 新增用户信用卡
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public async Task<ResponseData<CreateUserCardResponseDto>> CreateAsync(CreateUserCardRequestDto input)
        {

            var response = new ResponseData<CreateUserCardResponseDto>();

            try
            {
                // Uses the field if it is set, otherwise resolves the service from the lazy
                // provider on first use.
                var channelsRepository = _channelsRepository ?? LazyServiceProvider.LazyGetRequiredService<IChannelsRepository>();
                var userCardsManager = _userCardsManager ?? LazyServiceProvider.LazyGetRequiredService<UserCardsManager>();

                //验证频道是否存在
                var channel = await channelsRepository.FindAsync(x => x.Id == input.ChannelId);
                // A missing channel stops the request before anything is created. ChannelId is
                // used only for this check and is not passed to the manager.
                if (channel == null)
                {

                    response.Status = ResponseStatus.NotExist;
                    response.Message = "频道不存在";
                    return response;
                }

                // CurrentUser.Id.Value throws if the id is null, which the class-level Authorize
                // guards against. Every new application starts as UnAudited.
                var userCard = await userCardsManager.CreateAsync(CurrentUser.Id.Value, input.CardId,
                    UserCardStatus.UnAudited);

                response.Status = ResponseStatus.Success;
                response.Data = new CreateUserCardResponseDto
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
        /// 用户申请的卡片查询
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public async Task<ResponseData<PagedResultDto<UserCardsPageDto>>> GetPageAsync(UserCardsPageRequestDto input)
        {
            try
            {
                // The anonymous projection keeps whole entities, so the later Where and OrderBy
                // clauses can reach any column before the final DTO projection.
                var query = from cards in await _cardsRepository.GetQueryableAsync()
                    join userCards in await _userCardsRepository.GetQueryableAsync() on cards.Id equals userCards.CardId
                    join identityUser in await _identityUserRepository.GetQueryableAsync() on userCards.UserId equals
                        identityUser.Id
                    select new
                    {
                        Cards = cards,
                        IdentityUser = identityUser,
                        UserCards = userCards
                    };
                // Filters are added only when supplied. A null Status and a blank Keyword leave
                // the query unfiltered, so every joined row is listed.
                if (input.Status.HasValue)
                {
                    query = query.Where(x => x.UserCards.Status == input.Status.Value);
                }

                if (!string.IsNullOrWhiteSpace(input.Keyword))
                {
                    // The keyword matches in three ways: anywhere in the name, as a prefix of the
                    // phone number, or as a suffix of the email. For example, "abc" matches the
                    // name "xabcx", a phone number starting "abc" or an email ending "abc".
                    query = query.Where(x => x.IdentityUser.Name.Contains(input.Keyword)
                                             || x.IdentityUser.PhoneNumber.StartsWith(input.Keyword)
                                             || x.IdentityUser.Email.EndsWith(input.Keyword));
                }

                // Counting the filtered query first gives a TotalCount that does not depend on
                // paging. It also lets an empty result skip the page query.
                var queryCount = query.LongCount();
                List<UserCardsPageDto> list;
                if (queryCount == 0)
                {
                    list = new List<UserCardsPageDto>();
                }
                else
                {
                    var pageResultRequest = new PagedAndSortedResultRequestDto
                    {
                        SkipCount = input.GetSkipCount(),
                        MaxResultCount = input.PageSize,
                    };
                    // Ordering by CreationTime ascending before PageBy keeps page boundaries
                    // stable between requests. PageBy skips and then takes, so SkipCount 20 with
                    // PageSize 10 returns rows 21 to 30 of the ordered result.
                    list = query.OrderBy(x => x.UserCards.CreationTime).PageBy(pageResultRequest).Select(x =>
                        new UserCardsPageDto
                        {
                            CardId = x.Cards.Id,
                            UserCardId = x.UserCards.Id,
                            CardImage = x.Cards.CardImageUrl,
                            Title = x.Cards.Name,
                            UserName = x.IdentityUser.Name,
                            PhoneNumber = x.IdentityUser.PhoneNumber,
                            Email = x.IdentityUser.Email,
                            Status = x.UserCards.Status
                        }).ToList();
                }

                // TotalCount is the full filtered count, not the size of this page, so clients can
                // work out how many pages there are.
                return new ResponseData<PagedResultDto<UserCardsPageDto>>
                {
                    Status = ResponseStatus.Success,
                    Data = new PagedResultDto<UserCardsPageDto>()
                    {
                        Items = list,
                        TotalCount = queryCount
                    }
                };
            }
            catch (Exception e)
            {
                Logger.LogError(e, "用户申请的卡片查询失败");
                throw;
            }
        }

        #endregion
    }
}
