/*
 * Card fields an admin may change, and also the base of the create request. Config may be any JSON
 * value and is kept as a string. Site, channel and code are absent, so an update cannot move a
 * card.
 */
using QuaviNia.XTime.Enum;

namespace QuaviNia.XTime.CreditCard.Card.Admin.Dtos;

public class UpdateCardRequestDto
{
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
    /// JSON 对象，保存为字符串
    /// </summary>
    public object Config { get; set; }

    public int Sort { get; set; }
}
