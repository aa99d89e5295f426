/*
 * Serves read-only card lookups for public callers: a single card by id, and a page of cards
 * within one channel. Both methods query the card repository and consider only cards whose status
 * is Enable. Each wraps its outcome in a ResponseData whose Status reports Success or NotExist.
 * Any exception is logged with a message specific to the method and then rethrown unchanged, so
 * callers get the original error instead of a failed response object.
 */
using Microsoft.Extensions.Logging;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.AutoMapper;
using Volo.Abp.Auditing;
using Volo.Abp.ObjectMapping;
using QuaviNia.XTime.CreditCard.Card.Manager;
using QuaviNia.XTime.CreditCard.Card.Public;
using QuaviNia.XTime.CreditCard.Card.Public.Dtos;
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Site.Site;
using QuaviNia.XTime.Site.User;
using QuaviNia.XTime.Helper;
using AutoMapper;
using Volo.Abp.Identity;

namespace QuaviNia.XTime.CreditCard.Card;

public class CardsPublicAppService: ApplicationService, ICardsPublicAppService
{
    private readonly CardsManager _cardsManager;
    private readonly ISitesRepository _sitesRepository;
    private readonly IChannelsRepository _channelsRepository;
    private readonly ICardsRepository _cardsRepository;
    public CardsPublicAppService(
        CardsManager cardsManager,
        ISitesRepository sitesRepository,
        IChannelsRepository channelsRepository,
        ICardsRepository cardsRepository
        )
    {
        _cardsManager = cardsManager;
        _sitesRepository = sitesRepository;
        _channelsRepository = channelsRepository;
        _cardsRepository = cardsRepository;
    }
    
    /// <summary>
    /// 获取信用卡详情
    /// </summary>
    /// <param name="id">信用卡Id</param>
    public async Task<ResponseData<CardDto>> GetAsync(Guid id)
    {
        var response = new ResponseData<CardDto>();
        try
        {
            // Filtering on Enable here means a disabled card returns NotExist, the same
            // as an unknown id.
            var card = (await _cardsRepository.GetListAsync(x => x.Id == id && x.Status == EStatus.Enable)
                .ConfigureAwait(false)).FirstOrDefault();
            if (card == null)
            {
                response.Status = ResponseStatus.NotExist;
                response.Message = "信用卡不存在";
                return response;
            }

            // The entity itself is not returned: CopyProperties is given the entity and a new
            // CardDto, and that DTO is what the response carries.
            var cardDto = new CardDto();
            card.CopyProperties(cardDto);

            response.Status = ResponseStatus.Success;
            response.Data = cardDto;
            return response;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "获取信用卡详情失败");
            // A bare throw rethrows the same exception with its stack trace intact, after the log
            // entry has been written.
            throw;
        }
    }

    /// <summary>
    /// 分页获取信用卡列表
    /// </summary>
    /// <param name="input">请求参数</param>
    public async Task<ResponseData<PagedResultDto<CardPageDto>>> GetPageAsync(CardPageRequestDto input)
    {
        var response = new ResponseData<PagedResultDto<CardPageDto>>();
        try
        {
            // The request's page size and skip count are moved into an ABP paging DTO because
            // PageBy reads MaxResultCount and SkipCount from it.
            var dto = new PagedAndSortedResultRequestDto();
            dto.MaxResultCount = input.PageSize;
            dto.SkipCount = input.GetSkipCount();

            var queryable = await _cardsRepository.GetQueryableAsync().ConfigureAwait(false);
            
            // Cards from other channels and cards that are not enabled are removed before any
            // optional filter is applied. The Status filter below can therefore only narrow the
            // result further, and a requested Status other than Enable leaves no rows.
            queryable = queryable.Where(card => card.ChannelId == input.ChannelId &&
                                                card.Status == EStatus.Enable);    
            
            // The keyword is trimmed before it is tested and before it is matched. A null, empty
            // or whitespace-only keyword adds no filter, and "  gold " matches names that contain
            // "gold".
            queryable = queryable
                .WhereIf(!string.IsNullOrEmpty(input.Keyword?.Trim()), x => x.Name.Contains(input.Keyword.Trim()))
                .WhereIf(input.Status != null, x => x.Status == input.Status);
            
            // The total is counted on the filtered query before paging, so it is the full match
            // count. For example, 23 matches with a page size of 10 give a total of 23 and at most
            // 10 items.
            var total = queryable.Count();
            var items = queryable
                .PageBy(dto)
                .ToList();

            // Mapping to page DTOs runs on the list already loaded from the database, not inside
            // the query.
            var data = ObjectMapper.Map<List<Cards>, List<CardPageDto>>(items);

            response.Data = new PagedResultDto<CardPageDto>(
                total,
                data
            );
            response.Status = ResponseStatus.Success;
            return response;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "分页获取信用卡列表异常");
            throw;
        }
    }
}
