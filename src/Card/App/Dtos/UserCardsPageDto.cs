/*
 * One row of a user's card list: the card and user-card ids, the card's image and title, the
 * holder's contacts and the review status.
 */
using QuaviNia.XTime.Enum;

namespace QuaviNia.XTime.CreditCard.Card.App.Dtos;

public class UserCardsPageDto
{
    public Guid CardId { get; set; }

    public Guid UserCardId { get; set; }

    public string CardImage { get; set; }

    public string Title { get; set; }

    public string UserName { get; set; }

    public string PhoneNumber { get; set; }

    public string Email { get; set; }

    public UserCardStatus Status { get; set; }
}
