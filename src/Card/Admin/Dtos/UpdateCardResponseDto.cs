/*
 * The updated card, returned with CardDto's fields and nothing else.
 */
namespace QuaviNia.XTime.CreditCard.Card.Admin.Dtos;

public class UpdateCardResponseDto : CardDto
{
}
