/*
 * A user's own card application: channel and card only, with no user id or status.
 */
namespace QuaviNia.XTime.CreditCard.Card.App.Dtos;

public class CreateUserCardRequestDto
{
    public Guid ChannelId { get; set; }

    public Guid CardId { get; set; }
}
