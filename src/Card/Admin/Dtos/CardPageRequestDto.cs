/*
 * Paging query for cards: page and size from PageRequestDto, plus channel, keyword and an optional
 * status.
 */
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Helper;

namespace QuaviNia.XTime.CreditCard.Card.Admin.Dtos;

public class CardPageRequestDto : PageRequestDto
{
    public Guid ChannelId { get; set; }

    public string Keyword { get; set; }

    public EStatus? Status { get; set; }
}
