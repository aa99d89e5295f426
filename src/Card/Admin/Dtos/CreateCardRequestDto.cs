/*
 * Card creation input: the update fields plus site, channel and code, which CardsManager sets only
 * on creation.
 */
namespace QuaviNia.XTime.CreditCard.Card.Admin.Dtos;

public class CreateCardRequestDto : UpdateCardRequestDto
{
    public Guid SiteId { get; set; }

    public Guid ChannelId { get; set; }

    public string Code { get; set; }
}
