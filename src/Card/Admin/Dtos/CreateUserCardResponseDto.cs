/*
 * Carries only the id of the new user-card record; the App response inherits it.
 */
namespace QuaviNia.XTime.CreditCard.Card.Admin.Dtos;

public class CreateUserCardResponseDto
{
    public Guid UserCardId { get; set; }
}
