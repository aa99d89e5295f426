/*
 * A card row in a paged list; it has only CardDto's fields.
 */
namespace QuaviNia.XTime.CreditCard.Card.Admin.Dtos;

public class CardPageDto : CardDto
{
}
