/*
 * Admin input for granting a card to a user; unlike the App request, it names the user and the
 * starting review status itself.
 */
using QuaviNia.XTime.Enum;

namespace QuaviNia.XTime.CreditCard.Card.Admin.Dtos;

public class CreateUserCardRequestDto
{
    public Guid SiteId { get; set; }

    public Guid ChannelId { get; set; }

    public Guid UserId { get; set; }

    public Guid CardId { get; set; }

    public UserCardStatus Status { get; set; }
}
