/*
 * Admin service for credit cards that checks input, hands writes and single reads to CardsManager,
 * and wraps the returned Cards entity in a ResponseData DTO. CreateAsync first looks up the site
 * and the channel through their repositories. GetPageAsync skips the manager and queries the cards
 * repository directly. Only CreateAsync and GetAsync report a missing record as NotExist; the
 * other wrapped methods report only Success. Every method except DeleteAsync logs any exception
 * and rethrows it, so the caller gets the exception, not an error status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Logging;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using QuaviNia.XTime.CreditCard.Card.Admin.Dtos;
using QuaviNia.XTime.CreditCard.Card.Manager;
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Helper;
using QuaviNia.XTime.Site.Site;

namespace QuaviNia.XTime.CreditCard.Card;

/// <summary>
/// The attribute covers every public method, so each call needs an authenticated user; it names no
/// policy or role.
/// </summary>
[Authorize]
public class CardsAdminAppService : ApplicationService, ICardsAdminAppService
{
    /// <summary>
    /// Set once through constructor injection: the manager does the writes and single reads, and
    /// the repositories serve only the existence checks in CreateAsync and the list query in
    /// GetPageAsync.
    /// </summary>
    private readonly CardsManager _cardsManager;
    private readonly ISitesRepository _sitesRepository;
    private readonly IChannelsRepository _channelsRepository;
    private readonly ICardsRepository _cardsRepository;

    public CardsAdminAppService(CardsManager cardsManager, ISitesRepository sitesRepository, IChannelsRepository channelsRepository, ICardsRepository cardsRepository)
    {
        _cardsManager = cardsManager;
        _sitesRepository = sitesRepository;
        _channelsRepository = channelsRepository;
        _cardsRepository = cardsRepository;
    }

    /// <summary>
    /// 新建信用卡
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public async Task<ResponseData<CreateCardResponseDto>> CreateAsync(CreateCardRequestDto input)
    {
        var response = new ResponseData<CreateCardResponseDto>();
        try
        {
            // Both the site and the channel must exist before the manager is called; a missing one
            // returns NotExist with a message instead of throwing.
            var site = await _sitesRepository.FindAsync(x => x.Id == input.SiteId).ConfigureAwait(false);
            if (site == null)
            {
                response.Status = ResponseStatus.NotExist;
                response.Message = "站点不存在";
                return response;
            }

            var channel = await _channelsRepository.FindAsync(x => x.Id == input.ChannelId).ConfigureAwait(false);
            if (channel == null)
            {
                response.Status = ResponseStatus.NotExist;
                response.Message = "频道不存在";
                return response;
            }
            // A non-null Config is stored as a JSON string, and a null Config passes null rather
            // than serialized text; Code is passed only here, since UpdateAsync takes no code.
            var card = await _cardsManager.CreateAsync(input.SiteId, input.ChannelId, input.Code, input.Name, input.Logo, input.Thumb, input.Latitude, input.Synopsis, input.Description, input.Status, input.PeriodValidityType, input.PeriodValidityValue, input.Config != null ? JsonHelper.SerializeObject(input.Config) : null, input.Sort).ConfigureAwait(false);

            response.Status = ResponseStatus.Success;
            // Uses the Cards to CreateCardResponseDto map registered in the admin AutoMapper
            // profile.
            response.Data = ObjectMapper.Map<Cards, CreateCardResponseDto>(card);
            return response;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "新建信用卡失败");
            // A bare throw keeps the original stack trace; the response built so far is dropped.
            throw;
        }
    }

    /// <summary>
    /// 获取信用卡详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task<ResponseData<CardDto>> GetAsync(Guid id)
    {
        var response = new ResponseData<CardDto>();
        try
        {
            // A null result is reported as NotExist; anything else maps to a CardDto.
            var card = await _cardsManager.GetAsync(id).ConfigureAwait(false);
            if (card == null)
            {
                response.Status = ResponseStatus.NotExist;
                response.Message = "信用卡不存在";
                return response;
            }

            response.Data = ObjectMapper.Map<Cards, CardDto>(card);

            response.Status = ResponseStatus.Success;
            return response;

        }
        catch (Exception e)
        {
            Logger.LogError(e, "获取信用卡详情失败");
            throw;
        }
    }

    /// <summary>
    /// 更新信用卡
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    public async Task<ResponseData<UpdateCardResponseDto>> UpdateAsync(Guid id, UpdateCardRequestDto input)
    {
        var response = new ResponseData<UpdateCardResponseDto>();
        try
        {
            // No NotExist check here: whatever the manager does with an unknown id reaches the
            // caller through the catch below; Config is serialized as in CreateAsync.
            var card = await _cardsManager.UpdateAsync(id, input.Name, input.Logo, input.Thumb, input.Latitude, input.Synopsis, input.Description, input.Status, input.PeriodValidityType, input.PeriodValidityValue, input.Config != null ? JsonHelper.SerializeObject(input.Config) : null, input.Sort).ConfigureAwait(false);

            response.Status = ResponseStatus.Success;
            response.Data = ObjectMapper.Map<Cards, UpdateCardResponseDto>(card);
            return response;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "更新信用卡失败");
            throw;
        }
    }

    /// <summary>
    /// 删除信用卡
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task DeleteAsync(Guid id)
    {
        // No try/catch or ResponseData wrapper, so a failure here is not logged by this method and
        // goes straight to the caller.
        await _cardsManager.DeleteAsync(id).ConfigureAwait(false);

    }

    /// <summary>
    /// 更新信用卡状态
    /// </summary>
    /// <param name="id"></param>
    /// <param name="input"></param>
    /// <returns></returns>
    public async Task<ResponseData<UpdateCardResponseDto>> UpdateStatusAsync(Guid id, UpdateCardStatusRequestDto input)
    {
        var response = new ResponseData<UpdateCardResponseDto>();
        try
        {
            // Changes only the status, but returns the same DTO type as a full update.
            var card = await _cardsManager.UpdateStatusAsync(id, input.Status).ConfigureAwait(false);

            response.Status = ResponseStatus.Success;
            response.Data = ObjectMapper.Map<Cards, UpdateCardResponseDto>(card);
            return response;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "更新信用卡状态异常");
            throw;
        }
    }

    /// <summary>
    /// 分页获取信用卡列表
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public async Task<ResponseData<PagedResultDto<CardPageDto>>> GetPageAsync(CardPageRequestDto input)
    {
        var response = new ResponseData<PagedResultDto<CardPageDto>>();
        try
        {
            // PageSize becomes the page length and input.GetSkipCount() supplies the number of
            // rows to skip, in the form PageBy expects.
            var dto = new PagedAndSortedResultRequestDto
            {
                MaxResultCount = input.PageSize,
                SkipCount = input.GetSkipCount()
            };

            // The channel filter always applies, so a listing never mixes cards from different
            // channels.
            var queryable = (await _cardsRepository.GetQueryableAsync().ConfigureAwait(false)).Where(card => card.ChannelId == input.ChannelId);
            // WhereIf adds each filter only when its condition holds; a keyword of only spaces
            // passes the IsNullOrEmpty check and trims to an empty string, which Contains treats
            // as matching every name.
            var query = queryable
                .WhereIf(!string.IsNullOrEmpty(input.Keyword), x => x.Name.Contains(input.Keyword.Trim()))
                .WhereIf(input.Status.HasValue, x => x.Status == input.Status);

            // The count runs on the filtered query before paging, so the total covers all matches
            // and not just this page.
            var count = query.Count();
            var resultList = query.PageBy(dto).ToList();

            var items = ObjectMapper.Map<List<Cards>, List<CardPageDto>>(resultList);

            response.Data = new PagedResultDto<CardPageDto>(count, items);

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
