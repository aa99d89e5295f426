/*
 * Body for moving a user card between UnAudited, Approved and Rejected.
 */
using QuaviNia.XTime.Enum;

namespace QuaviNia.XTime.CreditCard.Card.Admin.Dtos;

public class UpdateUserCardStatusRequestDto
{
    public UserCardStatus Status { get; set; }
}
