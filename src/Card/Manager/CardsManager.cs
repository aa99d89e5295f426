/*
 * Writes cards through ICardsRepository and keeps each card's ExtraProperties derived from its
 * Config JSON. CreateAsync and UpdateAsync both pass the editable fields through Change, so the
 * two paths set those fields the same way; only creation sets site, channel and code. The update
 * methods load the card first and throw AbpException when it is missing, while GetAsync just
 * returns null.
 */
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Helper;

namespace QuaviNia.XTime.CreditCard.Card.Manager;

/// <summary>
/// 信用卡领域服务；卡的 ExtraProperties 与 Config 保持一致，Config 的每一项就是一项权益
/// </summary>
public class CardsManager : ITransientDependency
{
    private readonly ICardsRepository _cardsRepository;

    public CardsManager(ICardsRepository cardsRepository)
    {
        _cardsRepository = cardsRepository;
    }

    public async Task<Cards> CreateAsync(Guid siteId, Guid channelId, string code, string name, string logo, string thumb, string latitude, string synopsis, string description, EStatus status, int periodValidityType, int periodValidityValue, string config, int sort)
    {
        var card = new Cards { SiteId = siteId, ChannelId = channelId, Code = code };
        // Change runs before the insert, so a new card already carries the ExtraProperties parsed
        // from config.
        Change(card, name, logo, thumb, latitude, synopsis, description, status, periodValidityType, periodValidityValue, config, sort);
        return await _cardsRepository.InsertAsync(card).ConfigureAwait(false);
    }

    /// <summary>
    /// Gives null for an unknown id; LoadAsync turns that into an exception.
    /// </summary>
    public Task<Cards> GetAsync(Guid id)
    {
        return _cardsRepository.FindAsync(x => x.Id == id);
    }

    public async Task<Cards> UpdateAsync(Guid id, string name, string logo, string thumb, string latitude, string synopsis, string description, EStatus status, int periodValidityType, int periodValidityValue, string config, int sort)
    {
        var card = await LoadAsync(id).ConfigureAwait(false);
        Change(card, name, logo, thumb, latitude, synopsis, description, status, periodValidityType, periodValidityValue, config, sort);
        return await _cardsRepository.UpdateAsync(card).ConfigureAwait(false);
    }

    public async Task<Cards> UpdateStatusAsync(Guid id, EStatus status)
    {
        var card = await LoadAsync(id).ConfigureAwait(false);
        // Only Status changes; Config and ExtraProperties keep their stored values.
        card.Status = status;
        return await _cardsRepository.UpdateAsync(card).ConfigureAwait(false);
    }

    /// <summary>
    /// Unlike the update methods, this does not check that the card exists.
    /// </summary>
    public Task DeleteAsync(Guid id)
    {
        return _cardsRepository.DeleteAsync(id);
    }

    private async Task<Cards> LoadAsync(Guid id)
    {
        return await GetAsync(id).ConfigureAwait(false) ?? throw new AbpException("信用卡不存在");
    }

    private static void Change(Cards card, string name, string logo, string thumb, string latitude, string synopsis, string description, EStatus status, int periodValidityType, int periodValidityValue, string config, int sort)
    {
        card.Name = name;
        card.Logo = logo;
        card.Thumb = thumb;
        card.Latitude = latitude;
        card.Synopsis = synopsis;
        card.Description = description;
        card.Status = status;
        card.PeriodValidityType = periodValidityType;
        card.PeriodValidityValue = periodValidityValue;
        card.Config = config;
        card.Sort = sort;
        // A null Config or a JSON null gives an empty dictionary, so ExtraProperties is never null
        // after Change; {"fuel":1} yields one entry, fuel. Text that is not a JSON object makes
        // the deserializer throw.
        card.ExtraProperties = (config != null ? JsonHelper.DeserializeObject<ExtraPropertyDictionary>(config) : null) ?? new ExtraPropertyDictionary();
    }
}
