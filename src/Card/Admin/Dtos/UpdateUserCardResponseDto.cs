/*
 * The outcome of a user-card change, reported as a single flag.
 */
namespace QuaviNia.XTime.CreditCard.Card.Admin.Dtos;

public class UpdateUserCardResponseDto
{
    public bool Result { get; set; }
}
