/*
 * The App response carries only the new user-card id it inherits.
 */
namespace QuaviNia.XTime.CreditCard.Card.App.Dtos;

public class CreateUserCardResponseDto : Admin.Dtos.CreateUserCardResponseDto
{
}
