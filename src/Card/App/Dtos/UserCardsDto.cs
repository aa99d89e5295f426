/*
 * A user card as the app shows it: the holder's id and contact details, the card's image and name,
 * the review status and the holder's profile fields.
 */
using QuaviNia.XTime.Enum;

namespace QuaviNia.XTime.CreditCard.Card.App.Dtos;

public class UserCardsDto
{
    public Guid UserId { get; set; }

    public string Image { get; set; }

    public string CardName { get; set; }

    public string UserName { get; set; }

    public string PhoneNumber { get; set; }

    public string Email { get; set; }

    public UserCardStatus Status { get; set; }

    /// <summary>
    /// The eleven fields from Grade to Company have the same names as the UserDataConstants keys
    /// under which profile data sits in a user's ExtraProperties.
    /// </summary>
    public string Grade { get; set; }

    public string Major { get; set; }

    public string HighSchool { get; set; }

    public string Hobbies { get; set; }

    public string State { get; set; }

    public string City { get; set; }

    public string StudentCardId { get; set; }

    public string ExamCode { get; set; }

    public string StudentId { get; set; }

    public string JobNumber { get; set; }

    public string Company { get; set; }
}
