/*
 * Adds an optional review-status filter to the inherited keyword and paging query.
 */
using QuaviNia.XTime.Enum;

namespace QuaviNia.XTime.CreditCard.Card.App.Dtos;

public class UserCardsPageRequestDto : Admin.Dtos.UserCardsPageRequestDto
{
    public UserCardStatus? Status { get; set; }
}
