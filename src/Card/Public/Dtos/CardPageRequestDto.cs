/*
 * Public card list query; it has the same filters and paging as the admin request.
 */
namespace QuaviNia.XTime.CreditCard.Card.Public.Dtos;

public class CardPageRequestDto : Admin.Dtos.CardPageRequestDto
{
}
