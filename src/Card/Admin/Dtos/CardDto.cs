/*
 * A card as returned to callers, field for field the Cards entity without its ExtraProperties; the
 * public, page and create and update response DTOs derive from it.
 */
using QuaviNia.XTime.Enum;

namespace QuaviNia.XTime.CreditCard.Card.Admin.Dtos;

public class CardDto
{
    public Guid Id { get; set; }

    public Guid SiteId { get; set; }

    public Guid ChannelId { get; set; }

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
    /// Holds the JSON text as stored, while the update request takes Config as an object.
    /// </summary>
    public string Config { get; set; }

    public int Sort { get; set; }

    public string CardImageUrl { get; set; }

    public string Type { get; set; }
}
