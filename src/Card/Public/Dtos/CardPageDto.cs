/*
 * Public card list row; it has only the admin CardPageDto's fields.
 */
namespace QuaviNia.XTime.CreditCard.Card.Public.Dtos;

public class CardPageDto : Admin.Dtos.CardPageDto
{
}
