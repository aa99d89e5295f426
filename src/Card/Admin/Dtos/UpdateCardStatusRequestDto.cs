/*
 * Body for switching a card's Enable or Disable status while leaving its other fields alone.
 */
using QuaviNia.XTime.Enum;

namespace QuaviNia.XTime.CreditCard.Card.Admin.Dtos;

public class UpdateCardStatusRequestDto
{
    public EStatus Status { get; set; }
}
