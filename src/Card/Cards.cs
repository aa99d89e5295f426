/*
 * A card offered on one site and channel. CardsManager writes Config and, from the same JSON, the
 * inherited ExtraProperties, so the two hold the same benefits only while every write goes through
 * CardsManager.
 */
using Volo.Abp.Domain.Entities;
using QuaviNia.XTime.Enum;

namespace QuaviNia.XTime.CreditCard.Card;

/// <summary>
/// 信用卡；ExtraProperties 保存 Config 中的权益
/// </summary>
public class Cards : AggregateRoot<Guid>
{
    public Guid SiteId { get; set; }

    public Guid ChannelId { get; set; }

    /// <summary>
    /// CardsManager sets Code, SiteId and ChannelId only at creation; its updates leave them as
    /// they are.
    /// </summary>
    public string Code { get; set; }

    public string Name { get; set; }

    public string Logo { get; set; }

    public string Thumb { get; set; }

    public string Latitude { get; set; }

    public string Synopsis { get; set; }

    public string Description { get; set; }

    public EStatus Status { get; set; }

    public int PeriodValidityType { get; set; }

    public int PeriodValidityValue { get; set; }

    /// <summary>
    /// JSON 对象字符串
    /// </summary>
    public string Config { get; set; }

    public int Sort { get; set; }

    public string CardImageUrl { get; set; }

    public string Type { get; set; }
}
