/*
 * Admin detail of a user's card: the card's name, description, image and type together with the
 * holder's name, email and phone. ExtraProperties carries the card's benefits, the dictionary that
 * CardsManager builds from Config.
 */
using Volo.Abp.Data;

namespace QuaviNia.XTime.CreditCard.Card.Admin.Dtos;

public class UserCardsDto
{
    public string Name { get; set; }

    public string Description { get; set; }

    public string CardImageUrl { get; set; }

    public string Type { get; set; }

    public string UserName { get; set; }

    public string Email { get; set; }

    public string PhoneNumber { get; set; }

    /// <summary>
    /// 权益，例如 加油、景区门票
    /// </summary>
    public ExtraPropertyDictionary ExtraProperties { get; set; }
}
