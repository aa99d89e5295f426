/*
 * One row of the admin user-card list: the record id, the card title, the holder's contact
 * details, the creation time and the review status.
 */
using QuaviNia.XTime.Enum;

namespace QuaviNia.XTime.CreditCard.Card.Admin.Dtos;

public class UserCardsPageDto
{
    public Guid Id { get; set; }

    public string CardTitle { get; set; }

    public string Name { get; set; }

    public string PhoneNumber { get; set; }

    public string Email { get; set; }

    public DateTime CreatedAt { get; set; }

    public UserCardStatus Status { get; set; }
}
