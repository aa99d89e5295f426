/*
 * Public card view; it has only the admin CardDto's fields.
 */
namespace QuaviNia.XTime.CreditCard.Card.Public.Dtos;

public class CardDto : Admin.Dtos.CardDto
{
}
