/*
 * Paging query for user cards with a keyword; the App request adds a status filter.
 */
using QuaviNia.XTime.Helper;

namespace QuaviNia.XTime.CreditCard.Card.Admin.Dtos;

public class UserCardsPageRequestDto : PageRequestDto
{
    public string Keyword { get; set; }
}
